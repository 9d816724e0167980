using System.Windows.Forms;
using FTM.Shared;
using FTM.Shared.Services;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// The sync options of the tree linked online (FTMController's SyncOptions command, the Plan
    /// workspace's linked-tree widget): whether changes sync by themselves and whether private
    /// facts and notes go online, kept in the tree's sync database.
    /// </summary>
    public class SyncOptionsController : WorkItemController
    {
        public override void Run()
        {
            ISyncService sync = WorkItem.Services.Get<ISyncService>(true);
            FtmSyncSetting settings = sync.GetSettings();
            using (var dialog = new SyncOptionsDialog(settings))
            {
                if (dialog.ShowDialog(Form.ActiveForm) == DialogResult.OK)
                    sync.SetSetting(dialog.Settings);
            }
        }
    }
}
