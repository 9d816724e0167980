using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;

namespace FTM.Media.Views
{
	/// <summary>
	/// Fixes the media of the given citations whose files are missing: each is looked for on this
	/// computer (as the find-missing-media command does) and linked to the file found.
	/// </summary>
	public class FixMediaDialog : Form, IFixMediaDialog
	{
		private readonly ListBox listCitations = new ListBox();

		public FixMediaDialog()
		{
			Text = GlobalStrings.DownloadFenberaCitationMedia;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			listCitations.Dock = DockStyle.Fill;
			Controls.Add(listCitations);
		}

		[ServiceDependency]
		public WorkItem WorkItem { get; set; }

		/// <summary>
		/// The citations whose media are fixed.
		/// </summary>
		public List<ICitation> Citations { get; set; }

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			listCitations.Items.AddRange((Citations ?? new List<ICitation>()).Cast<object>().ToArray());
			FixScrewedUpMedia();
		}

		public void FixScrewedUpMedia()
		{
			foreach (ICitation citation in Citations ?? new List<ICitation>())
			{
				var container = citation as IMediaContainer;
				if (container == null)
				{
					continue;
				}

				foreach (IMedia media in container.Media.GetAll())
				{
					if (!File.Exists(media.Filename))
					{
						FindMediaHelper.FindMedia(WorkItem, media);
					}
				}
			}

			CloseDialog();
		}

		public void CloseDialog(string message = "")
		{
			if (!string.IsNullOrEmpty(message))
			{
				MessageBox.Show(this, message, Text);
			}

			Close();
		}
	}
}
