using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;
using Interop = TaldaTor.FTM.Import.FTW.CompoundFile.Storage.ComTypes.Interop;

namespace TaldaTor.FTM.Import.FTW.CompoundFile.Storage
{
    /// <summary>
    /// One element of an open compound file: a storage (FileType 1) or a stream (FileType 2), kept
    /// in IBaseStorageWrapper.foCollection under GetFullPath(FilePath, FileName). Reading, writing
    /// and seeking go to the element's stream; an element without one can neither be read nor
    /// written.
    /// </summary>
    public class FileObject : Stream
    {
        public int FileType;
        public STATSTG STATSTG;
        public string FilePath;
        public string FileName;
        public string FileUrl;
        public Interop.IStorage FileStorage;
        public IStream FileStream;

        /// <summary>
        /// The cache key of an element: its name alone at the root, else "storage/name".
        /// </summary>
        public static string GetFullPath(string path, string name)
        {
            return string.IsNullOrEmpty(path) ? name : path + "/" + name;
        }

        private STATSTG Stat()
        {
            STATSTG stat;
            FileStream.Stat(out stat, 1); // STATFLAG_NONAME
            return stat;
        }

        public override bool CanRead { get { return FileStream != null; } }
        public override bool CanSeek { get { return FileStream != null; } }
        /// <summary>True only when the stream was opened with write or read-write access.</summary>
        public override bool CanWrite { get { return FileStream != null && (Stat().grfMode & 3) != 0; } }
        public override long Length { get { return Stat().cbSize; } }

        public override long Position
        {
            get { return Seek(0, SeekOrigin.Current); }
            set { Seek(value, SeekOrigin.Begin); }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            IntPtr newPos = Marshal.AllocHGlobal(8);
            try
            {
                FileStream.Seek(offset, (int)origin, newPos);
                return Marshal.ReadInt64(newPos);
            }
            finally { Marshal.FreeHGlobal(newPos); }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            byte[] data = offset == 0 ? buffer : new byte[count];
            IntPtr done = Marshal.AllocHGlobal(4);
            try
            {
                FileStream.Read(data, count, done);
                int read = Marshal.ReadInt32(done);
                if (data != buffer)
                    Array.Copy(data, 0, buffer, offset, read);
                return read;
            }
            finally { Marshal.FreeHGlobal(done); }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            byte[] data = buffer;
            if (offset != 0)
            {
                data = new byte[count];
                Array.Copy(buffer, offset, data, 0, count);
            }
            FileStream.Write(data, count, IntPtr.Zero);
        }

        public override void SetLength(long value)
        {
            FileStream.SetSize(value);
        }

        public override void Flush()
        {
            if (FileStream != null)
                FileStream.Commit(0);
        }

        /// <summary>
        /// The whole stream as text in the system's single-byte code page, so UTF-16 text keeps
        /// its zero bytes.
        /// </summary>
        public string ReadFromFile()
        {
            return ReadFromFile(Encoding.Default);
        }

        /// <summary>
        /// Reads the whole stream from its start and leaves it positioned at the start again.
        /// </summary>
        public string ReadFromFile(Encoding encoding)
        {
            byte[] bytes = new byte[Length];
            Seek(0, SeekOrigin.Begin);
            Read(bytes, 0, bytes.Length);
            Seek(0, SeekOrigin.Begin);
            return encoding.GetString(bytes);
        }

        /// <summary>
        /// Releases the element's stream and storage.
        /// </summary>
        public override void Close()
        {
            if (FileStream != null && Marshal.IsComObject(FileStream))
                Marshal.ReleaseComObject(FileStream);
            if (FileStorage != null && Marshal.IsComObject(FileStorage))
                Marshal.ReleaseComObject(FileStorage);
            FileStream = null;
            FileStorage = null;
            base.Close();
        }
    }
}
