/*
 * Base for file-backed storage: the constructor fixes the file name and read-only state once, and
 * subclasses supply the open state and closing.
 */
using System.IO;

using FTM.Shared;

namespace FTM.Data.DB
{
    public abstract class StorageProvider
    {
        private string _filename;


        public abstract bool IsOpen { get; }
        protected abstract void Close();


        protected StorageProvider(string filename)
        {
            _filename = filename;

            // A missing file counts as writable; an existing one is read-only if it lacks write
            // permission or has the read-only attribute.
            if (File.Exists(_filename))
            {
                bool hasWriteAccess = FileUtils.HasWritePermissionOnFile(_filename);
                FileAttributes attributes = File.GetAttributes(_filename);
                bool isReadonly = (attributes & FileAttributes.ReadOnly) > 0;

                IsReadOnly = !hasWriteAccess || isReadonly;
            }
            else
            {
                IsReadOnly = false;
            }
        }


        public static string GetMediaDirectory(string filename)
        {
            // Example: "C:\Trees\Smith.ftm" gives "C:\Trees\Smith Media"; a name with no dot makes
            // LastIndexOf return -1 and Substring throw.
            return filename.Substring(0, filename.LastIndexOf(".")) + " Media";
        }

        protected void Delete()
        {
            // Closes first, so the file is not held open when it is deleted.
            Close();
            if (File.Exists(FileName))
            {
                File.Delete(FileName);
            }
        }

        public string FileName
        {
            get { return _filename; }
        }

        public bool IsReadOnly { get; protected set; }
    }
}
