/*
 * Wraps an opened COM structured-storage root and keeps a dictionary cache of the storages and
 * streams inside it, keyed by FileObject.GetFullPath. The protected storage field is never
 * assigned in this class, so a subclass must set it before any enumeration or lookup.
 * EnumIStorageObject can fill the cache with a depth-first walk. The Find methods try the cache
 * first and, on a miss, enumerate or open entries on the COM storage, copying results into a
 * caller's FileObject. Some lookups add what they open to the cache and others do not, and Close
 * closes every cached entry and empties the dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace FTM.Import.FTW.CompoundFile.Storage
{
    using Interop = TaldaTor.FTM.Import.FTW.CompoundFile.Storage.ComTypes.Interop;

    public class IBaseStorageWrapper
    {
        #region Definition

        /// <summary>
        /// Access mode passed to every OpenStorage and OpenStream call in this class and its
        /// subclass.
        /// </summary>
        protected const int ReadExclusiveMode = 134217744;

        /// <summary>
        /// Root storage, and the storage used by every lookup that is given a null storage.
        /// </summary>
        protected Interop.IStorage storage;
        public Interop.IStorage Storage { get { return storage; } }

        /// <summary>
        /// Static, so it is shared by all wrappers; the most recent assignment wins.
        /// </summary>
        private static string baseUrl;
        public static string BaseUrl
        {
            get { return baseUrl; }
            // Appends "::/" to the value, so "tree.ftw" becomes "tree.ftw::/"; a null value gives
            // just "::/".
            set { baseUrl = "" + value + "::/"; }
        }

        #endregion Definition

        /// <summary>
        /// Keys come from FileObject.GetFullPath. Dictionary.Add throws ArgumentException when a
        /// key is already present, and no Add call in this class catches that.
        /// </summary>
        public Dictionary<string, FileObject> foCollection;

        public IBaseStorageWrapper()
        {
            // The capacity of 1000 only presizes the dictionary; it still grows past that.
            foCollection = new Dictionary<string, FileObject>(1000);
        }

        public virtual void EnumIStorageObject()
        {
            EnumIStorageObject(this.storage, "");
        }

        /// <summary>
        /// Depth-first walk: each child of enumStorage is cached, and each sub-storage is kept open
        /// in the cache and walked in turn with its own path as the new base.
        /// </summary>
        protected void EnumIStorageObject(Interop.IStorage enumStorage, string BasePath)
        {
            Interop.IEnumSTATSTG enumX = null;
            // The reserved arguments of EnumElements are passed as zero, as the COM interface
            // requires.
            enumStorage.EnumElements(0, System.IntPtr.Zero, 0, out enumX);
            enumX.Reset();

            ComTypes.STATSTG[] array = new ComTypes.STATSTG[1];
            int DataReceive;
            // Next returns 0 (S_OK) only when it fetched the one requested element, and
            // DataReceive holds how many it fetched, so a zero count also ends the walk.
            while (enumX.Next(1, out array[0], out DataReceive) == 0)
            {
                if (DataReceive == 0) break;

                FileObject fo = new FileObject();
                fo.FileType = array[0].type;
                switch (array[0].type)
                {
                    case 1: // A storage object, Microsoft Compound File
                        {
                            Interop.IStorage subStorage = enumStorage.OpenStorage(array[0].pwcsName, System.IntPtr.Zero, ReadExclusiveMode, System.IntPtr.Zero, 0);
                            // A null sub-storage is skipped along with its whole subtree.
                            if (subStorage != null)
                            {
                                // The child base path is plain concatenation with no separator. A
                                // root storage "A" gives "A", and its child storage "B" is walked
                                // with base "AB".
                                string filePath = BasePath + array[0].pwcsName.ToString();
                                fo.STATSTG = array[0];
                                fo.FileStorage = subStorage;
                                // FilePath holds the parent's path, not the entry's own path.
                                fo.FilePath = BasePath;
                                fo.FileUrl = null;
                                fo.FileName = array[0].pwcsName.ToString();
                                // Cached before descending, so a duplicate key throws before any
                                // children are visited.
                                foCollection.Add(FileObject.GetFullPath(BasePath, fo.FileName), fo);
                                this.EnumIStorageObject(subStorage, filePath);
                            }
                        }
                        break;
                    case 2: // A stream object.
                        {
                            ComTypes.IStream stream = enumStorage.OpenStream(array[0].pwcsName, System.IntPtr.Zero, ReadExclusiveMode, 0);
                            fo.FileStream = stream;
                            fo.STATSTG = array[0];
                            fo.FilePath = BasePath;
                            fo.FileUrl = null;
                            fo.FileName = array[0].pwcsName.ToString();
                            foCollection.Add(FileObject.GetFullPath(BasePath, fo.FileName), fo);
                        }
                        break;
                    // Lock-bytes and property-storage entries never reach the cache.
                    case 3: // A ILockBytes object, low level byte array
                        break;
                    case 4: // An IPropertyStorage object.
                        break;
                }
            }
            return;
        }

        public virtual bool FindFileObject(string FileName, FileObject fo)
        {
            return this.FindFileObject(storage, FileName, fo);
        }

        /// <summary>
        /// Looks up the cache under GetFullPath(null, StreamName). On a miss it scans only the
        /// direct children of enumStorage for a stream whose name equals StreamName exactly
        /// (ordinal, case-sensitive). Storages with that name are ignored. Any exception is
        /// swallowed and gives false.
        /// </summary>
        protected bool FindFileObject(Interop.IStorage enumStorage, string StreamName, FileObject FileObj)
        {
            try
            {
                string fullPath = FileObject.GetFullPath(null, StreamName);
                FileObject fo = null;
                // The Count > 0 test sends lookups on an empty cache straight to the COM storage.
                if (foCollection != null && foCollection.Count > 0 && foCollection.TryGetValue(fullPath, out fo))
                {
                    // The caller's object receives copies of the cached fields, so it shares the
                    // cached stream and storage references.
                    FileObj.STATSTG = fo.STATSTG;
                    FileObj.FilePath = fo.FilePath;
                    FileObj.FileName = fo.FileName;
                    FileObj.FileStorage = fo.FileStorage;
                    FileObj.FileStream = fo.FileStream;
                    FileObj.FileUrl = fo.FileUrl;
                    FileObj.FileType = fo.FileType;
                    return true;
                }

                Interop.IEnumSTATSTG enumX = null;
                enumStorage.EnumElements(0, System.IntPtr.Zero, 0, out enumX);
                enumX.Reset();
                ComTypes.STATSTG[] array = new ComTypes.STATSTG[1];
                int DataReceive;
                while (enumX.Next(1, out array[0], out DataReceive) == 0)
                {
                    if (DataReceive == 0)
                    {
                        return false;
                    }

                    if (array[0].type == 2 && array[0].pwcsName.Equals(StreamName))
                    {
                        FileObj.FileType = (int)array[0].type;
                        // The stream opened here is not cached, so Close does not reach it and the
                        // caller holds the only reference.
                        ComTypes.IStream stream = enumStorage.OpenStream(StreamName, System.IntPtr.Zero, ReadExclusiveMode, 0);
                        FileObj.FileName = array[0].pwcsName.ToString();
                        FileObj.FileStream = stream;
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Searches at most one level below the root: a root storage named BasePath, then a stream
        /// named StreamName inside it. A root stream named StreamName also matches, and whichever
        /// matching entry the enumeration yields first wins. Failures to open a matched entry
        /// return false, but an exception from EnumElements itself reaches the caller.
        /// </summary>
        public virtual bool FindFileObject(Interop.IStorage enumStorage, string BasePath, string StreamName, out FileObject FileObj)
        {
            FileObj = new FileObject();
            string fullPath = FileObject.GetFullPath(BasePath, StreamName);
            FileObject fo = null;
            if (foCollection != null && foCollection.Count > 0 && foCollection.TryGetValue(fullPath, out fo))
            {
                FileObj.STATSTG = fo.STATSTG;
                FileObj.FilePath = fo.FilePath;
                FileObj.FileName = fo.FileName;
                FileObj.FileStorage = fo.FileStorage;
                FileObj.FileStream = fo.FileStream;
                FileObj.FileUrl = fo.FileUrl;
                FileObj.FileType = fo.FileType;
                return true;
            }

            if (enumStorage == null)
            {
                enumStorage = storage;
            }
            // The flag is false when enumStorage is the root, so the storage branch below runs
            // only at root level. In the recursive call it is true, which stops any deeper
            // descent.
            bool isRootStorage = enumStorage == storage ? false : true;
            Interop.IEnumSTATSTG enumX = null;
            enumStorage.EnumElements(0, System.IntPtr.Zero, 0, out enumX);
            enumX.Reset();
            ComTypes.STATSTG[] array = new ComTypes.STATSTG[1];
            int DataReceive;
            while (enumX.Next(1, out array[0], out DataReceive) == 0)
            {
                if (DataReceive == 0)
                {
                    return false;
                }
                if (!isRootStorage && array[0].type == 1 && array[0].pwcsName.Equals(BasePath))
                {
                    try
                    {
                        Interop.IStorage subStorage = null;
                        // The storage key uses a null base, the same form FindSubObject uses, so
                        // both methods share cached storages.
                        string storagePath = FileObject.GetFullPath(null, array[0].pwcsName);
                        if (foCollection != null && foCollection.TryGetValue(storagePath, out fo))
                        {
                            subStorage = fo.FileStorage;
                        }
                        else
                        {
                            // A newly opened storage is cached with FilePath set to its own key,
                            // unlike the enumeration, which stores the parent path.
                            subStorage = enumStorage.OpenStorage(array[0].pwcsName, System.IntPtr.Zero, ReadExclusiveMode, System.IntPtr.Zero, 0);
                            if (subStorage != null)
                            {
                                FileObject fot = new FileObject();
                                fot.FileType = 1;
                                fot.STATSTG = array[0];
                                fot.FileStorage = subStorage;
                                fot.FilePath = storagePath;
                                fot.FileUrl = null;
                                fot.FileName = array[0].pwcsName.ToString();
                                foCollection.Add(storagePath, fot);
                            }
                        }
                        if (subStorage != null)
                        {
                            string filePath = BasePath + array[0].pwcsName.ToString();
                            FileObj.STATSTG = array[0];
                            FileObj.FileStorage = subStorage;
                            FileObj.FilePath = BasePath;
                            FileObj.FileName = array[0].pwcsName.ToString();
                            // The recursive call only matches streams inside the sub-storage,
                            // because that storage is not the root.
                            return this.FindFileObject(subStorage, BasePath, StreamName, out FileObj);
                        }
                    }
                    catch
                    {
                        // Any failure here ends the whole search with false rather than moving on
                        // to later entries.
                        return false;
                    }
                }

                if (array[0].type == 2 && array[0].pwcsName.Equals(StreamName))
                {
                    try
                    {
                        // The stream is opened but not cached.
                        ComTypes.IStream stream = enumStorage.OpenStream(StreamName, System.IntPtr.Zero, ReadExclusiveMode, 0);
                        FileObj.FileType = (int)array[0].type;
                        FileObj.FileName = array[0].pwcsName.ToString();
                        FileObj.FileStream = stream;
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike the other lookups, this one uses the raw StreamName as the cache key without
        /// GetFullPath. On a miss it opens the stream directly on the root, without enumerating.
        /// </summary>
        public virtual bool FindRootObject(string StreamName, out FileObject FileObj)
        {
            FileObj = new FileObject();
            FileObject fo = null;
            if (foCollection != null && foCollection.Count > 0 && foCollection.TryGetValue(StreamName, out fo))
            {
                FileObj.STATSTG = fo.STATSTG;
                FileObj.FilePath = fo.FilePath;
                FileObj.FileName = fo.FileName;
                FileObj.FileStorage = fo.FileStorage;
                FileObj.FileStream = fo.FileStream;
                FileObj.FileUrl = fo.FileUrl;
                FileObj.FileType = fo.FileType;
                return true;
            }
            try
            {
                // A missing name surfaces as an exception from OpenStream, which the catch turns
                // into false. The opened stream is not cached.
                ComTypes.IStream stream = storage.OpenStream(StreamName, System.IntPtr.Zero, ReadExclusiveMode, 0);
                FileObj.FileType = 2;
                FileObj.FileName = StreamName;
                FileObj.FileStream = stream;
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Resolves the storage NodeName under enumStorage (root when null) and then the stream
        /// StreamName inside it. The storage and the stream both go into the cache, so a repeated
        /// call is answered by the first lookup. Any exception gives false.
        /// </summary>
        public virtual bool FindSubObject(Interop.IStorage enumStorage, string NodeName, string StreamName, out FileObject FileObj)
        {
            FileObj = new FileObject();
            if (enumStorage == null)
            {
                enumStorage = storage;
            }
            try
            {
                FileObject fo = null;
                string fullPath = FileObject.GetFullPath(NodeName, StreamName);
                if (foCollection != null && foCollection.Count > 0 && foCollection.TryGetValue(fullPath, out fo))
                {
                    FileObj.STATSTG = fo.STATSTG;
                    FileObj.FilePath = fo.FilePath;
                    FileObj.FileName = fo.FileName;
                    FileObj.FileStorage = fo.FileStorage;
                    FileObj.FileStream = fo.FileStream;
                    FileObj.FileUrl = fo.FileUrl;
                    FileObj.FileType = fo.FileType;
                    return true;
                }

                Interop.IStorage subStorage = null;
                // fullPath is reused as the storage key, computed with a null base like
                // FindFileObject's storage key.
                fullPath = FileObject.GetFullPath(null, NodeName);
                if (foCollection != null && foCollection.ContainsKey(fullPath))
                {
                    fo = foCollection[fullPath];
                    subStorage = fo.FileStorage;
                }
                else
                {
                    // The opened storage is cached before the stream is tried, so it stays cached
                    // even when the stream open fails.
                    subStorage = enumStorage.OpenStorage(NodeName, System.IntPtr.Zero, ReadExclusiveMode, System.IntPtr.Zero, 0);
                    FileObject fot = new FileObject();
                    fot.FileType = 1;
                    fot.FileStorage = subStorage;
                    fot.FilePath = fullPath;
                    fot.FileUrl = null;
                    fot.FileName = NodeName;
                    foCollection.Add(fullPath, fot);
                }

                if (subStorage != null)
                {
                    try
                    {
                        // On success the caller's own FileObj instance is cached, with FilePath
                        // set to the full path, and later hits return copies of it.
                        ComTypes.IStream stream = subStorage.OpenStream(StreamName, System.IntPtr.Zero, ReadExclusiveMode, 0);
                        FileObj.FileType = 2;
                        FileObj.FileName = StreamName;
                        FileObj.FileUrl = null;
                        FileObj.FileStream = stream;
                        fullPath = FileObject.GetFullPath(NodeName, StreamName);
                        FileObj.FilePath = fullPath;
                        foCollection.Add(fullPath, FileObj);
                        return true;
                    }
                    catch
                    {
                    }
                    subStorage = null;
                }
            }
            catch
            {
            }
            return false;
        }

        #region Close

        /// <summary>
        /// Streams and storages opened by the lookups that do not cache are not closed here. After
        /// Clear, the empty cache sends later lookups back to the COM storage.
        /// </summary>
        public void Close()
        {
            if (this.foCollection != null)
            {
                foreach (FileObject fo in this.foCollection.Values)
                {
                    fo.Close();
                }
                this.foCollection.Clear();
            }
        }

        #endregion Close
    }
}
