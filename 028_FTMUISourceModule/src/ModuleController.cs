using System;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Shared.Constants;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.SourceModule
{
    /// <summary>
    /// Puts the Sources workspace button on the main toolbar and shows the sources collection in the
    /// main workspace when Sources_View runs.
    /// </summary>
    public class ModuleController : WorkItemController
    {
        private ToolStripButton _toolStripButton;
        private SourceCollectionView _view;

        public override void Run()
        {
            _toolStripButton = new ToolStripButton(GlobalStrings.TabSourcesText, GlobalResources.ToolStripSources) {
                ToolTipText = GlobalStrings.TabSourcesToolTip
            };
            WorkItem.Commands["Sources_View"].AddInvoker(_toolStripButton, "Click");
            WorkItem.UIExtensionSites[UIExtensionSiteNames.MainToolbar].Add(_toolStripButton);
        }

        [CommandHandler("Sources_View")]
        public void OnSourcesView(object sender, EventArgs e)
        {
            if (_view == null)
                _view = WorkItem.Items.AddNew<SourceCollectionView>();
            WorkItem.Workspaces["MainWorkspace"].Show(_view);
        }
    }
}
