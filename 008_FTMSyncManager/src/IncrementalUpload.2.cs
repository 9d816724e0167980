/*
 * Specializes the upload flow for incremental syncs: the constructor tags the schema and sync
 * state as incremental, the change-uploaded and import hooks do nothing, and push and completion
 * defer to the base upload. EndIncremenalSync closes the incremental sync on the server, then
 * records the complete upload state and pushes it as a finished sync.
 */
using FTM.Shared.Logger;
using System;
using FTM.Sync.Mapping;
using FTM.Sync.Shared;
using FTM.Data.NextDB;
using System.Collections.Generic;
using Sync.Mapping;

namespace FTM.Sync.Manager
{
    internal class IncrementalUpload : ProjectUpload
    {
        internal IncrementalUpload(Data.Project project, string extraDataFilePath, Dictionary<int, string> mediasLocalPathes) :
            base(project, extraDataFilePath, mediasLocalPathes)
        {
            this.schemaType = SchemaType.Incremental;
            syncState.TaskType = FTM.Shared.SyncType.Incremental;
        }

        protected override void ChangesUploaded()
        {

        }

        protected override void PrepareImport()
        {

        }

        protected override void PushChanges()
        {
            base.PushChanges();
        }

        protected override void UploadComplete()
        {
            base.UploadComplete();
        }

        internal void EndIncremenalSync()
        {
            // Up to three attempts with a 15-second pause between them; the third failure is
            // rethrown, and the first success breaks out so its status is kept.
            int retryCount = 0;
            int maxRetries = 3;

            while (retryCount < maxRetries)
            {
                try
                {
                    syncState.Status = syncManager.EndIncrementalSync(syncState.SyncId);
                }
                catch(Exception ex)
                {
                    retryCount++;
                    if (retryCount == maxRetries)
                        throw ex;
                    System.Threading.Thread.Sleep(15000);
                    continue;
                }
                break;
            }
            
            uploadState = UploadState.Complete;
            UpdateState((int)uploadState, true);

        }
    }
}
