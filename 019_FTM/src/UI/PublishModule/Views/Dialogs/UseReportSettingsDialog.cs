namespace FTM.UI.PublishModule.Views.Dialogs
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Asks whether a report goes back to the factory settings or to the preferred settings
    /// saved for its kind; the caller applies the choice on OK.
    /// </summary>
    public class UseReportSettingsDialog : Form
    {
        private RadioButton radioButtonDefault;
        private RadioButton radioButtonPreferred;
        private Button buttonOK;
        private Button buttonCancel;

        public UseReportSettingsDialog()
        {
            this.radioButtonDefault = new RadioButton { Text = "Use default settings", Location = new Point(16, 16), AutoSize = true, Checked = true };
            this.radioButtonPreferred = new RadioButton { Text = "Use preferred settings", Location = new Point(16, 42), AutoSize = true };
            this.buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(96, 80) };
            this.buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(180, 80) };
            this.Text = "Use Settings";
            this.ClientSize = new Size(270, 116);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.Controls.AddRange(new Control[] { this.radioButtonDefault, this.radioButtonPreferred, this.buttonOK, this.buttonCancel });
        }

        /// <summary>
        /// True for the factory settings, false for the preferred settings.
        /// </summary>
        public bool UseDefaultSettings
        {
            get { return this.radioButtonDefault.Checked; }
        }
    }
}
