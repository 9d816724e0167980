namespace FTM.UI.PublishModule.Views.Dialogs
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using FTM.UI.PublishModule.Models.ReportOptions;

    /// <summary>
    /// Edits a copy of a report's header and footer options: the title on every page, the
    /// preparer information and the footer with its page number, print date and print time. In a
    /// book (not a single report) the book's own footer is used, so the footer options are off.
    /// ReportOptions gives the edited copy; the caller applies it on OK.
    /// </summary>
    public class ReportHeaderFooterDialog : Form
    {
        private readonly BaseReportOptions reportOptions;
        private CheckBox checkBoxTitleOnEveryPage;
        private CheckBox checkBoxPreparerInfo;
        private CheckBox checkBoxShowFooter;
        private CheckBox checkBoxPageNumber;
        private CheckBox checkBoxPrintDate;
        private CheckBox checkBoxPrintTime;
        private Button buttonOK;
        private Button buttonCancel;

        public ReportHeaderFooterDialog(BaseReportOptions options, bool isSingleReport)
        {
            this.reportOptions = (BaseReportOptions)options.Clone();

            this.checkBoxTitleOnEveryPage = new CheckBox { Text = "Show report title on every page", Location = new Point(16, 16), AutoSize = true, Checked = reportOptions.ShowReportTitleOnEveryPage };
            this.checkBoxPreparerInfo = new CheckBox { Text = "Include preparer information", Location = new Point(16, 40), AutoSize = true, Checked = reportOptions.IncludePreparerInfo };
            this.checkBoxShowFooter = new CheckBox { Text = "Show footer", Location = new Point(16, 72), AutoSize = true, Checked = reportOptions.ShowFooter, Enabled = isSingleReport };
            this.checkBoxPageNumber = new CheckBox { Text = "Page number", Location = new Point(36, 96), AutoSize = true, Checked = reportOptions.FooterIncludePageNumber };
            this.checkBoxPrintDate = new CheckBox { Text = "Print date", Location = new Point(36, 120), AutoSize = true, Checked = reportOptions.FooterIncludePrintDate };
            this.checkBoxPrintTime = new CheckBox { Text = "Print time", Location = new Point(36, 144), AutoSize = true, Checked = reportOptions.FooterIncludePrintTime };
            this.checkBoxShowFooter.CheckedChanged += (s, e) => UpdateFooterControls(isSingleReport);
            UpdateFooterControls(isSingleReport);

            this.buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(116, 180) };
            this.buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(200, 180) };
            this.buttonOK.Click += buttonOK_Click;
            this.Text = "Header/Footer";
            this.ClientSize = new Size(290, 216);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.Controls.AddRange(new Control[] { checkBoxTitleOnEveryPage, checkBoxPreparerInfo, checkBoxShowFooter, checkBoxPageNumber, checkBoxPrintDate, checkBoxPrintTime, buttonOK, buttonCancel });
        }

        public BaseReportOptions ReportOptions
        {
            get { return this.reportOptions; }
        }

        private void UpdateFooterControls(bool isSingleReport)
        {
            bool on = isSingleReport && this.checkBoxShowFooter.Checked;
            this.checkBoxPageNumber.Enabled = on;
            this.checkBoxPrintDate.Enabled = on;
            this.checkBoxPrintTime.Enabled = on;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            reportOptions.ShowReportTitleOnEveryPage = checkBoxTitleOnEveryPage.Checked;
            reportOptions.IncludePreparerInfo = checkBoxPreparerInfo.Checked;
            reportOptions.ShowFooter = checkBoxShowFooter.Checked;
            reportOptions.FooterIncludePageNumber = checkBoxPageNumber.Checked;
            reportOptions.FooterIncludePrintDate = checkBoxPrintDate.Checked;
            reportOptions.FooterIncludePrintTime = checkBoxPrintTime.Checked;
        }
    }
}
