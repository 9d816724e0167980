using System;
using System.Windows.Forms;

namespace FTM.UI.PlanModule.Views
{
    /// <summary>
    /// A modal window showing the web page at Location (the locator's endpoint address).
    /// </summary>
    public class ModalBrowserDialog : Form
    {
        private readonly WebBrowser _browser = new WebBrowser();

        public ModalBrowserDialog()
        {
            Width = 800;
            Height = 600;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            _browser.Dock = DockStyle.Fill;
            Controls.Add(_browser);
        }

        /// <summary>
        /// The address the dialog shows when it opens.
        /// </summary>
        public new string Location { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!string.IsNullOrEmpty(Location))
            {
                _browser.Navigate(Location);
            }
        }
    }
}
