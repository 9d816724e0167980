using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.SmartClient.Library;
using FTM.Shared;
using static FTM.Shared.Utils;
using FTM.UI.Common;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Controller for the Plan module.
    /// 
    /// Runs the PlanMainPanel view.
    /// </summary>
	public class PlanController : WorkItemController
	{
		private PlanMainPanelView planMainPanel;
		private NonSplitPanel PlanNonSplitPanel;

	    /// <summary>
	    /// Run method of the workitem.
	    /// 
	    /// Subscribes to activation and deactivation, and adds the views.
	    /// </summary>
	    public override void Run()
	    {
	        this.WorkItem.Activated += this.WorkItem_Activated;
	        this.WorkItem.Deactivated += this.WorkItem_Deactivated;

	        this.AddViews();
	    }

        /// <summary>
        /// Deactivation of workitem.
        /// 
        /// Disable and hide the panels of the workitem when deactivated.
        /// </summary>
        private void WorkItem_Deactivated(object sender, EventArgs e)
        {
            // Without workspace mode the panel is hidden in place rather than swapped out of a
            // workspace.
            if (FTMApplicationContext.IsUsingWorkspaceEnabled == false)
            {
                this.PlanNonSplitPanel.Enabled = false;
                this.PlanNonSplitPanel.Visible = false;
            }

            if (null != this.planMainPanel)
            {
                this.planMainPanel.Deactivating();
            }
        }

        /// <summary>
        /// Activation of workitem.
        /// 
        /// Show the panels and refresh UI on activation.
        /// </summary>
        private void WorkItem_Activated(object sender, EventArgs e)
        {
            if (!FTMApplicationContext.IsUsingWorkspaceEnabled)
            {
                this.PlanNonSplitPanel.Enabled = true;
                this.PlanNonSplitPanel.Visible = true;
            }
            else
            {
                // In workspace mode the panel is brought back through the workspace instead of by
                // toggling visibility.
                WorkItem.Workspaces[@"MainWorkspace"].Show(PlanNonSplitPanel);
            }
            // Focus moves to the panel on every activation so keyboard input goes to this module.
            PlanNonSplitPanel.Focus();
            if (null != this.planMainPanel)
            {
                this.planMainPanel.Activating();
            }
        }

        /// <summary>
        /// Add views to module.
        /// 
        /// Add a view to the main workspace, and a child view to the detail workspace.
        /// </summary>
        private void AddViews()
        {
            //Add the NonSplitPanel
            this.PlanNonSplitPanel = this.WorkItem.Items.AddNew<NonSplitPanel>();
            // The container panel is shown first; the main view goes into its own whole-window
            // deck workspace.
            this.WorkItem.Workspaces[@"MainWorkspace"].Show(this.PlanNonSplitPanel);
            // Add a view to the workspace.
            this.planMainPanel = this.WorkItem.Items.AddNew<PlanMainPanelView>();
            //Add the PlanMainPanel
            this.WorkItem.Workspaces[@"DeckWorkspaceWholeWindow"].Show(this.planMainPanel);
        }
	}
}
