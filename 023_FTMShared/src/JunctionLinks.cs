using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace FTM.Shared
{
    /// <summary>
    /// Reads where a directory junction (mount point reparse point) leads.
    /// </summary>
    public static class JunctionLinks
    {
        private const uint GENERIC_READ = 0x80000000;
        private const uint FILE_SHARE_ALL = 0x7;
        private const uint OPEN_EXISTING = 3;
        private const uint FILE_FLAG_BACKUP_SEMANTICS = 0x02000000;
        private const uint FILE_FLAG_OPEN_REPARSE_POINT = 0x00200000;
        private const uint FSCTL_GET_REPARSE_POINT = 0x000900A8;
        private const uint IO_REPARSE_TAG_MOUNT_POINT = 0xA0000003;
        private const string NonInterpretedPathPrefix = @"\??\";

        /// <summary>
        /// The target folder of a junction, or null when the directory is not one.
        /// </summary>
        public static string GetTargetDir(DirectoryInfo directory)
        {
            if ((directory.Attributes & FileAttributes.ReparsePoint) == 0)
                return null;

            using (SafeFileHandle handle = CreateFile(directory.FullName, GENERIC_READ, FILE_SHARE_ALL, IntPtr.Zero,
                OPEN_EXISTING, FILE_FLAG_BACKUP_SEMANTICS | FILE_FLAG_OPEN_REPARSE_POINT, IntPtr.Zero))
            {
                if (handle.IsInvalid)
                    throw new IOException("Unable to open reparse point.", Marshal.GetHRForLastWin32Error());

                byte[] buffer = new byte[16 * 1024];
                int returned;
                if (!DeviceIoControl(handle, FSCTL_GET_REPARSE_POINT, IntPtr.Zero, 0, buffer, buffer.Length, out returned, IntPtr.Zero))
                    throw new IOException("Unable to read reparse point.", Marshal.GetHRForLastWin32Error());

                // REPARSE_DATA_BUFFER: tag, data length, reserved, then the mount point's name offsets
                // relative to the path buffer that starts at byte 16.
                if (BitConverter.ToUInt32(buffer, 0) != IO_REPARSE_TAG_MOUNT_POINT)
                    return null;
                int nameOffset = BitConverter.ToUInt16(buffer, 8);
                int nameLength = BitConverter.ToUInt16(buffer, 10);
                string target = Encoding.Unicode.GetString(buffer, 16 + nameOffset, nameLength);
                if (target.StartsWith(NonInterpretedPathPrefix))
                    target = target.Substring(NonInterpretedPathPrefix.Length);
                return target;
            }
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern SafeFileHandle CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes,
            uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool DeviceIoControl(SafeFileHandle device, uint ioControlCode, IntPtr inBuffer, int inBufferSize,
            byte[] outBuffer, int outBufferSize, out int bytesReturned, IntPtr overlapped);
    }
}
