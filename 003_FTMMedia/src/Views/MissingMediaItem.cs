using System.IO;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
	/// <summary>
	/// A media item whose file is missing, with the file found for it (File: at first the missing
	/// file itself) and the user's choices for it.
	/// </summary>
	public class MissingMediaItem
	{
		public MissingMediaItem(IMedia media)
		{
			Media = media;
			File = new FileInfo(media.Filename);
		}

		public IMedia Media { get; }

		/// <summary>
		/// The missing file, or the file found in its place.
		/// </summary>
		public FileInfo File { get; private set; }

		/// <summary>
		/// Ticked to take the found file in the update.
		/// </summary>
		public bool ItemChecked { get; set; }

		/// <summary>
		/// Selected in the dialog's list, for a search.
		/// </summary>
		public bool Selected { get; set; }

		public bool Restored { get; set; }

		/// <summary>
		/// Whether the found file is copied into the media folder or used where it is.
		/// </summary>
		public MediaCopyType CopyType { get; set; } = MediaCopyType.Link;

		/// <summary>
		/// A file was found for the item: it is taken in the next update.
		/// </summary>
		public void UpdateLocation(string path)
		{
			File = new FileInfo(path);
			ItemChecked = true;
		}
	}
}
