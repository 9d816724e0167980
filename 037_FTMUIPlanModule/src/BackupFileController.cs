/*
 * Starts the backup dialog: it clears the work item's Succeeded flag, then creates a
 * BackupFileView inside the work item and shows it in the ModalWindows workspace.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared;
using Microsoft.Practices.SmartClient;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.CompositeUI.Commands;

namespace FTM.UI.PlanModule
{
	public class BackupFileController : WorkItemController
	{
		public override void Run()
		{
			// Starts false on each run; BackupFilePresenter sets it true only after a backup
			// succeeds.
			base.WorkItem.State["Succeeded"] = false;
			BackupFileView backupFileView = WorkItem.Items.AddNew<BackupFileView>();
			WorkItem.Workspaces["ModalWindows"].Show(backupFileView);
		}
	}
}
