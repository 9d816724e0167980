// Stand-in for the WIA automation interop (WIALib) the image scanner calls: the device manager
// lists no device, and the acquire dialog finds no scanner.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace WIALib
{
    public enum WiaDeviceType
    {
        ScannerDeviceType = 1
    }

    public enum WiaImageIntent
    {
        ColorIntent = 1
    }

    public enum WiaImageBias
    {
        MinimizeSize = 65536
    }

    public class DeviceInfo
    {
        public WiaDeviceType Type { get; }
    }

    /// <summary>
    /// The devices WIA knows: none here.
    /// </summary>
    public class DeviceInfos : IEnumerable
    {
        public int Count => 0;

        public IEnumerator GetEnumerator()
        {
            return new DeviceInfo[0].GetEnumerator();
        }
    }

    public class DeviceManagerClass
    {
        public DeviceInfos DeviceInfos { get; } = new DeviceInfos();
    }

    public class ImageFile
    {
        public void SaveFile(string filename)
        {
            throw new COMException("No image was acquired.");
        }
    }

    public class CommonDialogClass
    {
        /// <summary>
        /// WIA answers "no device available" (WIA_S_NO_DEVICE_AVAILABLE).
        /// </summary>
        public ImageFile ShowAcquireImage(WiaDeviceType deviceType, WiaImageIntent intent, WiaImageBias bias, string formatID, bool alwaysSelectDevice, bool useCommonUI, bool cancelError)
        {
            throw new COMException("No scanner is available.", unchecked((int)0x80210015));
        }
    }
}
