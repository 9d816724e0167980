// Stand-in for the TWAIN scanner wrapper the image scanner falls back on: no TWAIN data source
// manager is present, so a scan finds no scanner.
using System;
using System.IO;

namespace WIALib
{
    public class TwainScanner : IDisposable
    {
        public enum ImageType
        {
            Bmp,
            Jpg,
            Png,
            Tif
        }

        public delegate void ImageScannedHandler(string filePath, bool hasError);

        public delegate void ScanCompleteHandler();

#pragma warning disable 67 // no scanner: neither event is raised
        public event ImageScannedHandler OnImageScanned;

        public event ScanCompleteHandler OnScanCompete;
#pragma warning restore 67

        public static string GetTempFile(ImageType type)
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "." + type.ToString().ToLowerInvariant());
        }

        /// <summary>
        /// No TWAIN data source manager is installed: the scan cannot start.
        /// </summary>
        public void ScanImage(IntPtr owner)
        {
            throw new InvalidOperationException("No TWAIN data source is installed: no scanner was found.");
        }

        public void Dispose()
        {
        }
    }
}
