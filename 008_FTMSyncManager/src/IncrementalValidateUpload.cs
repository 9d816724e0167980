/*
 * Validates an incremental sync as an upload. The project goes to the base upload with the other
 * three arguments null, and the state is tagged IncrementalValidate. The hooks before import,
 * after the changes upload and on completion do nothing, and PushChanges only defers to the base
 * push.
 */
namespace FTM.Sync.Manager
{
    using System.IO.Compression;
    using FTM.Sync.Data;
    using FTM.Sync.Shared;
    using FTM.Shared;

    /// <summary>
    /// Class representing an incremental sync validate upload.
    /// </summary>
    internal class IncrementalValidateUpload : ProjectUpload
    {
        #region Constructors

        internal IncrementalValidateUpload(Project project)
            : base(project, null, null, null)
        {
            // This runs after the base constructor, so it replaces any schema the base assigned.
            this.schemaType = SchemaType.IncrementalApi3;

            syncState.TaskType = SyncType.IncrementalValidate;
        }

        #endregion

        #region Abstract Implementation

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

        /// <summary>
        /// Performs actions after the upload is completed.
        /// </summary>
        protected override void UploadComplete()
        {
        }

        #endregion
    }
}
