using System;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// The controller of the Connect workspace's own work item (the module controller's child,
    /// made anew after each tree close). It creates the workspace view with its four tabs, offers
    /// it to the module controller as IConnectWorkspaceView, and shows it in the main workspace
    /// whenever its work item is activated.
    /// </summary>
    public class TreeSharingController : WorkItemController
    {
        private ConnectWorkspaceView _view;

        public override void Run()
        {
            WorkItem.Activated += WorkItem_Activated;
            WorkItem.Deactivated += WorkItem_Deactivated;

            // Added to the work item's items so that its event subscriptions are wired; the
            // work item disposes it when it terminates.
            _view = new ConnectWorkspaceView(WorkItem);
            WorkItem.Items.Add(_view);
            _view.CreateTabs();
            WorkItem.Services.Add<IConnectWorkspaceView>(_view);
        }

        private void WorkItem_Activated(object sender, EventArgs e)
        {
            // Without workspace mode the view is shown and hidden in place, as the other
            // workspaces do.
            if (!FTMApplicationContext.IsUsingWorkspaceEnabled)
            {
                _view.Enabled = true;
                _view.Visible = true;
            }
            else
            {
                WorkItem.Workspaces["MainWorkspace"].Show(_view);
            }
        }

        private void WorkItem_Deactivated(object sender, EventArgs e)
        {
            if (!FTMApplicationContext.IsUsingWorkspaceEnabled)
            {
                _view.Enabled = false;
                _view.Visible = false;
            }
        }
    }
}
