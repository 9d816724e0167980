using System.Windows.Forms;
using FTM.Shared;
using FTM.Shared.Services;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Unlinks the open tree from its online tree (FTMController's UnlinkTrees): once the user
    /// agrees, the sync unlinks both (the online tree stays) and the tree's sync data goes.
    /// </summary>
    public class UnlinkTreesController : WorkItemController
    {
        public override void Run()
        {
            ISyncService sync = WorkItem.Services.Get<ISyncService>(true);
            FtmSyncState state = sync.GetCurrentState();
            if (state == null)
                return;
            if (MessageBox.Show(Form.ActiveForm, GlobalStrings.ChoosingToUnlinkTheseTreesWillSeverTheLinkBetweenThem, GlobalStrings.FenberaTreeShared_UnlinkTreeHeader,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                return;
            if (!sync.UnlinkTrees(state, state.TreeName))
                throw new System.InvalidOperationException(GlobalStrings.AnErrorOccurreWwhileTryingToUnlinkYourTrees);
        }
    }
}
