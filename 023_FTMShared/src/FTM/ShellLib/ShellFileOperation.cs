using System;
using System.Runtime.InteropServices;

namespace FTM.ShellLib
{
    /// <summary>
    /// One shell file operation (SHFileOperation): the files and the flags that govern it.
    /// </summary>
    public class ShellFileOperation
    {
        public enum FileOperations : uint
        {
            FO_DELETE = 0x0003
        }

        [Flags]
        public enum ShellFileOperationFlags : ushort
        {
            FOF_SILENT = 0x0004,
            FOF_NOCONFIRMATION = 0x0010,
            FOF_ALLOWUNDO = 0x0040,
            FOF_NOCONFIRMMKDIR = 0x0200,
            FOF_NOERRORUI = 0x0400
        }

        public FileOperations Operation { get; set; }

        public ShellFileOperationFlags OperationFlags { get; set; }

        public string[] SourceFiles { get; set; }

        public string[] DestFiles { get; set; }

        public IntPtr OwnerWindow { get; set; }

        /// <summary>
        /// Runs the operation; true when the shell reports success and the user did not cancel.
        /// </summary>
        public bool DoOperation()
        {
            var op = new SHFILEOPSTRUCT
            {
                hwnd = OwnerWindow,
                wFunc = (uint)Operation,
                pFrom = MultiString(SourceFiles),
                pTo = MultiString(DestFiles),
                fFlags = (ushort)OperationFlags
            };
            int result = SHFileOperation(ref op);
            return result == 0 && !op.fAnyOperationsAborted;
        }

        /// <summary>
        /// The shell takes a list of names each ended by a null character, the list by a second one.
        /// </summary>
        private static string MultiString(string[] names)
        {
            if (names == null || names.Length == 0)
                return null;
            return string.Join("\0", names) + "\0\0";
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEOPSTRUCT
        {
            public IntPtr hwnd;
            public uint wFunc;
            public string pFrom;
            public string pTo;
            public ushort fFlags;
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int SHFileOperation(ref SHFILEOPSTRUCT fileOp);
    }
}
