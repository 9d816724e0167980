using FTM.Shared;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
	/// <summary>
	/// Opens the story dialog on a story of the tree (Story), or on a new story for the media
	/// container given (MediaContainer; the whole tree when null).
	/// </summary>
	public class StoryDialogController : WorkItemController
	{
		public IMediaContainer MediaContainer { get; set; }

		public IMedia Story { get; set; }

		public override void Run()
		{
			using (var dialog = WorkItem.Items.AddNew<StoryDialog>())
			{
				dialog.Presenter.MediaContainer = MediaContainer;
				dialog.Presenter.Story = Story;
				dialog.ShowDialog(FTMApplicationContext.Instance.MainForm);
			}
		}
	}
}
