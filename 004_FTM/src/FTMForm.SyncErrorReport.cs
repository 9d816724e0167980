using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Shared.Services;

namespace FTM
{
    public partial class FTMForm
    {
        /// <summary>
        /// Help › Send sync error report: runs SyncErrorReporting.exe (beside FTM.exe) with the
        /// tree's FTM id, sync id, online tree id and file path; it zips the files onto the desktop.
        /// </summary>
        private void sendSyncErrorReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FtmSyncState state = _currentSyncState ?? WorkItem.Services.Get<ISyncService>()?.GetCurrentState();
            string ftmId = state != null && state.FtmId != Guid.Empty ? state.FtmId.ToString() : FileUtils.FtmProjectId.ToString();
            string syncId = state != null ? state.SyncId.ToString() : Guid.Empty.ToString();
            string treeId = state != null ? state.TreeId.ToString() : "0";
            var startInfo = new ProcessStartInfo(Path.Combine(Application.StartupPath, "SyncErrorReporting.exe"))
            {
                Arguments = string.Join(" ", new[] { ftmId, syncId, treeId, "\"" + FileUtils.FtmTreeDataFilePath + "\"" }),
                UseShellExecute = false
            };
            try
            {
                Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
