/*
 * Moves media between the application and the Windows clipboard. AddData puts the files of media
 * items on the clipboard as a file-drop list, and GetData reads a file-drop list back as paths.
 * GetMedia reads media IDs stored under the list view's own media format.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

using System.Windows.Forms;

using TaldaTor.Shared.Interfaces;

using FTM.Shared;
using FTM.Media.Views.DragDrop;
using FTM.Media.Views.Internal;
using TaldaTor.Shared;

namespace FTM.Media.Views.Helpers
{
	public class ClipboardHelper
	{
		#region Public properties
		public static bool HasData
		{
			// True when the clipboard holds either a file list or media IDs.
			get { return HasFiles || HasMedia; }
		}

		public static bool HasFiles
		{
			get { return Clipboard.ContainsData(DataFormats.FileDrop); }
		}

		public static bool HasMedia
		{
			get { return Clipboard.ContainsData(MediaListViewDragDrop.MediaFormat.Name); }
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Copies only files that still exist on disk. If none exist, the clipboard is left
		/// unchanged rather than cleared.
		/// </summary>
		public static void AddData(IList<IMedia> mediaList)
		{
			StringCollection stringCollection = new StringCollection();

			// Add filenames
			foreach (IMedia media in mediaList)
			{
				if (FileUtils.Exists(media.Filename))
				{
					stringCollection.Add(media.Filename);
				}
			}

			if (stringCollection.Count > 0)
			{
				Clipboard.SetFileDropList(stringCollection);
			}
		}

		public static IList<string> GetData()
		{
			IList<string> filenames = new List<string>();

            // Returns an empty list when no file list is on the clipboard.
            if (Clipboard.ContainsData(DataFormats.FileDrop))
            {
                // Retrieve files
                foreach (string filename in Clipboard.GetFileDropList())
                {
                    filenames.Add(filename);
                }
            }

			return filenames;
		}

		/// <summary>
		/// Reads media IDs that were stored as a StringCollection of numbers.
		/// </summary>
		public static IList<MediaID> GetMedia()
		{
			IList<MediaID> mediaList = new List<MediaID>();

			if (Clipboard.ContainsData(MediaListViewDragDrop.MediaFormat.Name))
			{
				StringCollection ids = Clipboard.GetData(MediaListViewDragDrop.MediaFormat.Name) as StringCollection;
				foreach (string id in ids)
				{
					// Each string is parsed as an int and cast to MediaID; a string that isn't a
					// number throws FormatException.
					mediaList.Add((MediaID)int.Parse(id));
				}
			}

			return mediaList;
		}
		#endregion
	}
}
