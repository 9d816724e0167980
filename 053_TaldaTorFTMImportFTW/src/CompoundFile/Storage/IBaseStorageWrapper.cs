using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using Interop = TaldaTor.FTM.Import.FTW.CompoundFile.Storage.ComTypes.Interop;

namespace TaldaTor.FTM.Import.FTW.CompoundFile.Storage
{
    /// <summary>
    /// Wraps an open compound-file storage and caches its storages and streams in foCollection,
    /// keyed by FileObject.GetFullPath(path, name). (This part's version of the FTW reader's
    /// storage wrapper: the members its IStorageWrapper and Db use.)
    /// </summary>
    public class IBaseStorageWrapper
    {
        /// <summary>
        /// Read-only with other openers denied (STGM SIMPLE | SHARE_EXCLUSIVE).
        /// </summary>
        protected const int ReadExclusiveMode = 134217744;

        protected Interop.IStorage storage;

        private static string baseUrl;
        /// <summary>
        /// Shared by all wrappers: the last path opened, as "path::/".
        /// </summary>
        public static string BaseUrl
        {
            get { return baseUrl; }
            set { baseUrl = "" + value + "::/"; }
        }

        public Dictionary<string, FileObject> foCollection = new Dictionary<string, FileObject>(1000);

        public virtual void EnumIStorageObject()
        {
            EnumIStorageObject(storage, "");
        }

        /// <summary>
        /// Walks the tree depth first and caches every storage and stream.
        /// </summary>
        protected void EnumIStorageObject(Interop.IStorage enumStorage, string basePath)
        {
            Interop.IEnumSTATSTG enumX;
            enumStorage.EnumElements(0, System.IntPtr.Zero, 0, out enumX);
            enumX.Reset();
            STATSTG stat;
            int received;
            while (enumX.Next(1, out stat, out received) == 0 && received != 0)
            {
                FileObject fo = new FileObject { FileType = stat.type, STATSTG = stat, FilePath = basePath, FileName = stat.pwcsName };
                if (stat.type == 1) // a storage
                {
                    fo.FileStorage = enumStorage.OpenStorage(stat.pwcsName, System.IntPtr.Zero, ReadExclusiveMode, System.IntPtr.Zero, 0);
                    foCollection.Add(FileObject.GetFullPath(basePath, fo.FileName), fo);
                    EnumIStorageObject(fo.FileStorage, basePath + stat.pwcsName);
                }
                else if (stat.type == 2) // a stream
                {
                    fo.FileStream = enumStorage.OpenStream(stat.pwcsName, System.IntPtr.Zero, ReadExclusiveMode, 0);
                    foCollection.Add(FileObject.GetFullPath(basePath, fo.FileName), fo);
                }
            }
        }

        /// <summary>
        /// Fills the caller's FileObject from the cache; false when the element is not there.
        /// </summary>
        public virtual bool FindFileObject(string FileName, FileObject fo)
        {
            FileObject found;
            if (!foCollection.TryGetValue(FileObject.GetFullPath(null, FileName), out found))
                return false;
            fo.STATSTG = found.STATSTG;
            fo.FilePath = found.FilePath;
            fo.FileName = found.FileName;
            fo.FileStorage = found.FileStorage;
            fo.FileStream = found.FileStream;
            fo.FileUrl = found.FileUrl;
            fo.FileType = found.FileType;
            return true;
        }
    }
}
