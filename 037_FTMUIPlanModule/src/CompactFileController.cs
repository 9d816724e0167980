/*
 * Compacts the plan storage on a background thread behind a modal wait dialog. Afterwards it can
 * report the size reduction and publish the "Update_Summary_Panel" event. The starting size comes
 * from WorkItem.State["InitialFileSize"], or from the file on disk before compaction when that key
 * is absent.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using FTM.Data.DB;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.PlanModule
{
    public class CompactFileController : WorkItemController
    {
        public Form Owner { get; set; }

        public bool ShowSummary { get; set; } = true;

        public override void Run()
        {
            IFtmFileDatabase storage = (IFtmFileDatabase)WorkItem.State["Plan_Storage"];
            // A missing key gives null, which casts to an empty long?.
            var initialSize = (long?)WorkItem.State["InitialFileSize"];
            if (!initialSize.HasValue)
            {
                FileInfo info = new FileInfo(storage.FileName);
                initialSize = info.Length;
            }
            Thread compactDatabaseThread = new Thread(CompactDatabase);
            compactDatabaseThread.IsBackground = true;
            WaitDialog dlg = new WaitDialog(GlobalStrings.CompactingFileDialogTitle, compactDatabaseThread);
            if (Owner != null)
            {
                dlg.Owner = Owner;
            }
            // ShowDialog blocks until the wait dialog closes, so the size below is read after
            // compaction.
            dlg.ShowDialog();
            if (ShowSummary)
            {
                FileInfo info = new FileInfo(storage.FileName);
                var finalSize = info.Length;
                // Fraction saved: 1000 bytes compacted to 600 gives 1 − 0.6 = 0.4; a file that
                // grew is clamped to 0.
                double factor = Math.Max(0, 1 - (double)finalSize / (double)initialSize.Value);
                MessageBox.Show(String.Format(GlobalStrings.CompactingCompleteInfo, factor), GlobalStrings.CompactFileDialogTitle, MessageBoxButtons.OK);
                OnUpdateSummary();
            }
        }
        [EventPublication("Update_Summary_Panel")]
        public event EventHandler<EventArgs> UpdateSummary;
        private void OnUpdateSummary()
        {
            if (UpdateSummary != null)
            {
                // The sender is this controller and the event arguments are null.
                UpdateSummary(this, null);
            }
        }
        private void CompactDatabase()
        {
            ((ICompactible)WorkItem.State["Plan_Storage"]).Compact();
        }
    }
}
