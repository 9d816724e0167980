using System.Collections.Generic;

namespace FTM.Media.Views
{
	/// <summary>
	/// Takes files made outside the tree (scanned images in the temporary folder) into the tree's
	/// media folder: each file is copied there (named anew when its name is taken), and the state
	/// hands back the copies with the categories chosen.
	/// </summary>
	public class RenameAndCopyMediaController : CopyMediaViewController
	{
		public override bool CopyFiles => true;

		public override void Run()
		{
			base.Run();

			IList<string> mediaFiles = WorkItem.State["SelectedMediaFiles"] as IList<string>;
			if ((mediaFiles != null) && (mediaFiles.Count > 0))
			{
				// The source files are temporary, so they are always copied.
				CopySelectedFiles(mediaFiles);
				SaveSelectedCategories();
			}
		}
	}
}
