using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM
{
    /// <summary>
    /// The small notice the main form shows under its top right corner while a tree goes up to
    /// the online service. The form places it and closes it.
    /// </summary>
    public class BalloonTip : Form
    {
        public BalloonTip()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = SystemColors.Info;
            Size = new Size(260, 48);
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                ForeColor = SystemColors.InfoText,
                Text = string.Format(GlobalStrings.ProductNameWorldExpress, GlobalStrings.ProductName)
            });
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }
    }
}
