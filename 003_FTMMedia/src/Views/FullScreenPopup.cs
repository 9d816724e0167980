using System.Drawing;
using System.Windows.Forms;

namespace FTM.Media.Views
{
	/// <summary>
	/// Plays the album full screen: a borderless maximized window holding the player's control;
	/// Escape closes it.
	/// </summary>
	internal class FullScreenPopup : Form
	{
		public FullScreenPopup(Control content)
		{
			FormBorderStyle = FormBorderStyle.None;
			WindowState = FormWindowState.Maximized;
			StartPosition = FormStartPosition.Manual;
			BackColor = Color.Black;
			ShowInTaskbar = false;
			KeyPreview = true;
			content.Dock = DockStyle.Fill;
			Controls.Add(content);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				Close();
			}
			base.OnKeyDown(e);
		}
	}
}
