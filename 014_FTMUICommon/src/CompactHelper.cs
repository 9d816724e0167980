using System;
using System.Threading;
using FTM.Data;
using FTM.Data.DB;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// Compacts the open tree's file (before it is uploaded again to its cloud copy).
    /// </summary>
    public class CompactHelper
    {
        private readonly WorkItem _rootWorkItem;

        public CompactHelper(WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        /// <summary>
        /// Compacts on a worker thread behind a wait dialog; throws when no tree is open or the
        /// file could not be compacted.
        /// </summary>
        public void CompactTree()
        {
            var storage = (_rootWorkItem.Services.Get<IDataService>() as DataManager)?.NextDB?.Storage as ICompactible;
            if (storage == null)
                throw new InvalidOperationException(GlobalStrings.CompactFileDialogTitle);

            bool compacted = false;
            var worker = new Thread(() => compacted = storage.Compact()) { IsBackground = true };
            using (var dialog = new WaitDialog(GlobalStrings.CompactingFileDialogTitle, worker))
                dialog.ShowDialog();
            if (!compacted)
                throw new InvalidOperationException(GlobalStrings.CompactFileDialogTitle);
        }
    }
}
