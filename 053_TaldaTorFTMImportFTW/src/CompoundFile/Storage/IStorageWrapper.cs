/*
 * Opens a structured-storage compound file for reading and fails with an IOException if no storage
 * object comes back. It records the path in the static BaseUrl shared by every wrapper, so the
 * last wrapper constructed sets it for all of them. It can then enumerate the storage's contents
 * through the base class, and its overrides only forward to the base implementation.
 */
using System;
using TaldaTor.FTM.Import.FTW.CompoundFile.Storage.ComTypes;

namespace TaldaTor.FTM.Import.FTW.CompoundFile.Storage
{
    public class IStorageWrapper : IBaseStorageWrapper
    {
        public IStorageWrapper(string workPath, bool enumStorage)
        {
            // SHARE_DENY_WRITE lets other processes read the file but not write it while it is
            // open. The null and zero arguments pass no priority storage and no exclusion list.
            Interop.StgOpenStorage(
               workPath,
               null,
               STGM.SHARE_DENY_WRITE,
               IntPtr.Zero,
               0,
               out storage);

            // Failure is detected from the out parameter being null, not from the status the call
            // returns.
            if (storage == null)
            {
                throw new System.IO.IOException("Could not open compound file: " + workPath);
            }

            IBaseStorageWrapper.BaseUrl = workPath;

            if (enumStorage)
            {
                // Enumeration runs only when storage is open.
                if (storage != null)
                {
                    base.EnumIStorageObject();
                }
            }
        }

        public override void EnumIStorageObject()
        {
            base.EnumIStorageObject();
        }

        public override Boolean FindFileObject(String FileName, FileObject fo)
        {
            return base.FindFileObject(FileName, fo);
        }

    }
}
