using System;

namespace FTM.Shared.TreeVault.ArgsEvent
{
    /// <summary>
    /// Progress snapshot for an upload. Percent is stored as given, and nothing here derives it
    /// from the two counts.
    /// </summary>
    public class UploadProgressReportArgs : EventArgs
    {
        /// <summary>
        /// Gets <see cref="ProgressState"/> value.
        /// </summary>
        public ProgressState State { get; }

        /// <summary>
        /// Gets <see cref="ProgressAction"/> value.
        /// </summary>
        public ProgressAction UploadAction { get; }

        public double Percent { get; }

        /// <summary>
        /// Count của tất cả items cần upload.
        /// </summary>
        public long CountOfAllItems { get; }

        /// <summary>
        /// Count của tất cả items đã upload.
        /// </summary>
        public long CountOfUploadedItems { get; }

        /// <summary>
        /// Sets only State and Percent. The public constructor chains here and fills in the rest.
        /// </summary>
        private UploadProgressReportArgs(ProgressState state, double percent)
        {
            State = state;
            Percent = percent;
        }

        public UploadProgressReportArgs(ProgressState state, ProgressAction uploadAction, double percent, long allItems, long uploadedItems)
            : this(state, percent)
        {
            CountOfAllItems = allItems;
            UploadAction = uploadAction;
            CountOfUploadedItems = uploadedItems;
        }
    }
}
