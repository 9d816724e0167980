using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.MediaModule
{
	public partial class MediaCollectionMediaView
	{
		/// <summary>
		/// Asked before the citation media are downloaded: the media of every citation, or only of
		/// the citations whose media files are missing.
		/// </summary>
		public class MediaDownloadOptionsMessageBox : Form
		{
			public enum DownloadOption
			{
				Missing,
				All
			}

			private readonly RadioButton radioMissing = new RadioButton();
			private readonly RadioButton radioAll = new RadioButton();

			public MediaDownloadOptionsMessageBox()
			{
				ComponentResourceManager resources = new ComponentResourceManager(typeof(MediaCollectionMediaView));
				Text = GlobalStrings.DownloadFenberaCitationMedia;
				FormBorderStyle = FormBorderStyle.FixedDialog;
				MinimizeBox = MaximizeBox = ShowInTaskbar = false;
				StartPosition = FormStartPosition.CenterParent;

				var layout = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(10) };
				resources.ApplyResources(radioMissing, "radioMissing");
				resources.ApplyResources(radioAll, "radioAll");
				radioMissing.AutoSize = radioAll.AutoSize = true;
				radioMissing.Checked = true;
				var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
				var buttonCancel = new Button { Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel };
				var buttonOK = new Button { Text = GlobalStrings.OK, DialogResult = DialogResult.OK };
				buttons.Controls.Add(buttonCancel);
				buttons.Controls.Add(buttonOK);
				layout.Controls.Add(radioMissing);
				layout.Controls.Add(radioAll);
				layout.Controls.Add(buttons);
				Controls.Add(layout);
				AcceptButton = buttonOK;
				CancelButton = buttonCancel;
				AutoSize = true;
				AutoSizeMode = AutoSizeMode.GrowAndShrink;
			}

			public DownloadOption OptionChosen
			{
				get { return radioAll.Checked ? DownloadOption.All : DownloadOption.Missing; }
			}
		}
	}
}
