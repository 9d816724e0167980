using System.Collections.Generic;
using System.Linq;
using FTM.Media.Controllers;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
	/// <summary>
	/// Adds a new story file (already in the media folder) to the tree, in the media container
	/// given; SavedFiles tells whether it was added.
	/// </summary>
	public class SaveStoryController : AddMediaController
	{
		public IMediaContainer MediaContainer { get; set; }

		public IList<string> SelectedFiles { get; set; }

		public bool SavedFiles { get; private set; }

		public override void Run()
		{
			AddItems(SelectedFiles, MediaContainer);
			SavedFiles = SelectedFiles.All(file => FindMediaHelper.IsFileInDatabase(WorkItem, file) != null);
		}
	}
}
