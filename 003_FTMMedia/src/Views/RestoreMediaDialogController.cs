using FTM.Shared;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.Media.Views
{
	/// <summary>
	/// Find missing media: the dialog lists the tree's media items whose files are missing (its
	/// presenter looks for them as the work item is activated); with none missing it says so and
	/// does not open.
	/// </summary>
	public class RestoreMediaDialogController : WorkItemController
	{
		public override void Run()
		{
			using (var dialog = WorkItem.Items.AddNew<RestoreMediaDialog>())
			{
				WorkItem.Activate();
				if (dialog.ItemCollection != null && !dialog.IsDisposed)
				{
					dialog.ShowDialog(FTMApplicationContext.Instance.MainForm);
				}
			}
		}
	}
}
