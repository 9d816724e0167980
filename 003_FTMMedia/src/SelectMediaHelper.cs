using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using FTM.Shared;

namespace FTM.Media
{
	/// <summary>
	/// Lets the user pick media files from disk. SelectFiles returns the picked paths (empty when
	/// cancelled) and leaves the first one in Filename; the folder picked from is kept for the
	/// next pick.
	/// </summary>
	public class SelectMediaHelper
	{
		static string lastDirectory;

		public SelectMediaHelper() : this(false)
		{
		}

		public SelectMediaHelper(bool multiselect)
		{
			Multiselect = multiselect;
		}

		public string Title { get; set; }

		public string Directory { get; set; }

		public string Filename { get; set; }

		public bool ImagesOnly { get; set; }

		public bool Multiselect { get; set; }

		public IList<string> SelectFiles()
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Multiselect = Multiselect;
				dlg.CheckFileExists = true;
				if (!String.IsNullOrEmpty(Title))
					dlg.Title = Title;
				string images = String.Join(";", ImageUtils.GetImageExtensions.Select(x => "*" + x));
				dlg.Filter = (ImagesOnly ? "" : GlobalStrings.AllFiles + " (*.*)|*.*|") + GlobalStrings.ImageFiles + " (" + images + ")|" + images;
				dlg.InitialDirectory = !String.IsNullOrEmpty(Directory) ? Directory : lastDirectory;
				if (!String.IsNullOrEmpty(Filename))
					dlg.FileName = Path.GetFileName(Filename);

				if (dlg.ShowDialog(FTMApplicationContext.Instance?.MainForm) != DialogResult.OK)
				{
					Filename = null;
					return new List<string>();
				}

				Filename = dlg.FileName;
				lastDirectory = Path.GetDirectoryName(dlg.FileName);
				return new List<string>(dlg.FileNames);
			}
		}
	}
}
