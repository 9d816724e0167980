/*
 * Shows the master facts view in the "ModalWindows" workspace, creating it in the controller's
 * work item on the first run, and then terminates that work item.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.UI.Common;

namespace FTM.UI.Common
{
	public class MasterFactsViewController : WorkItemController
	{
        private MasterFactsView _MasterFact = null;

		public override void Run()
		{
            // The view is created and docked only once per controller, so a repeated Run call
            // shows the same instance again.
            if (_MasterFact == null)
            {
                _MasterFact = this.WorkItem.SmartParts.AddNew<MasterFactsView>();
                _MasterFact.Dock = System.Windows.Forms.DockStyle.Fill;
            }
            this.WorkItem.Workspaces["ModalWindows"].Show(_MasterFact);
            this.WorkItem.Terminate();
		}
	}
}
