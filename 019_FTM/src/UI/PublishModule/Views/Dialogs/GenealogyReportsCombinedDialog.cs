namespace FTM.UI.PublishModule.Views.Dialogs
{
    using System.Drawing;
    using System.Windows.Forms;
    using FTM.Charting.Shared.Models;

    /// <summary>
    /// Told once when the Ahnentafel or descendant report is opened: the genealogy report styles
    /// of that report are chosen in its options now. The caller keeps showing it while ShowPrompt
    /// stays true.
    /// </summary>
    public class GenealogyReportsCombinedDialog : Form
    {
        private Label labelMessage;
        private CheckBox checkBoxDontShowAgain;
        private Button buttonOK;

        public GenealogyReportsCombinedDialog(ChartReportType reportType)
        {
            string report = reportType == ChartReportType.Ancestor ? "Ahnentafel report" : "Descendant report";
            this.labelMessage = new Label
            {
                Text = string.Format("The genealogy report styles of the {0} are combined in one report: choose the style in the report's options.", report),
                Location = new Point(16, 16),
                Size = new Size(328, 48)
            };
            this.checkBoxDontShowAgain = new CheckBox { Text = "Don't show this message again", Location = new Point(16, 72), AutoSize = true };
            this.buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(268, 104) };
            this.Text = report;
            this.ClientSize = new Size(360, 140);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.AcceptButton = this.buttonOK;
            this.Controls.AddRange(new Control[] { this.labelMessage, this.checkBoxDontShowAgain, this.buttonOK });
        }

        /// <summary>
        /// False once the user asked not to be told again.
        /// </summary>
        public bool ShowPrompt
        {
            get { return !this.checkBoxDontShowAgain.Checked; }
        }
    }
}
