namespace FTM.UI.PublishModule.Views
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraPrinting;
    using FTM.Shared;

    /// <summary>
    /// Runs the print and export commands of a chart converted to a report on its printing system.
    /// Shown, it offers sending the chart as a PDF; the tree's submitter is the PDF's author.
    /// </summary>
    public class ReportPreviewDialog : Form
    {
        private readonly PrintingSystemBase _printingSystem;
        private Button buttonSendPdf;
        private Button buttonCancel;

        public ReportPreviewDialog(PrintingSystemBase printingSystem)
        {
            this._printingSystem = printingSystem;
            this.buttonSendPdf = new Button { Name = "buttonSendPdf", Text = GlobalStrings.Report_ContextMenu_SendPdf, Location = new Point(16, 16), Size = new Size(160, 23), Visible = false };
            this.buttonCancel = new Button { Name = "buttonCancel", Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel, Location = new Point(188, 16) };
            this.buttonSendPdf.Click += new EventHandler(this.buttonSendPdf_Click);
            this.Text = printingSystem.Document.Name;
            this.ClientSize = new Size(280, 55);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.CancelButton = this.buttonCancel;
            this.Controls.AddRange(new Control[] { this.buttonSendPdf, this.buttonCancel });
        }

        /// <summary>
        /// The submitter's full name becomes the exported PDF's author.
        /// </summary>
        public void SubmitterInfo(FTM.Shared.SubmitterInfo submitter)
        {
            this._printingSystem.ExportOptions.Pdf.DocumentOptions.Author = submitter == null ? string.Empty : submitter.FullName;
        }

        /// <summary>
        /// Shown after this, the dialog offers only sending the chart as a PDF.
        /// </summary>
        public void DisplaySendPdfOnlyOptions()
        {
            this.buttonSendPdf.Visible = true;
            this.AcceptButton = this.buttonSendPdf;
        }

        /// <summary>
        /// Runs a printing system command; an exception from it is reported as an error.
        /// </summary>
        public void ExecuteCommand(PrintingSystemCommand command, out bool noErrorOccured)
        {
            try
            {
                this._printingSystem.ExecCommand(command);
                noErrorOccured = true;
            }
            catch (Exception)
            {
                noErrorOccured = false;
            }
        }

        private void buttonSendPdf_Click(object sender, EventArgs e)
        {
            bool noErrorOccured;
            this.ExecuteCommand(PrintingSystemCommand.SendPdf, out noErrorOccured);
            this.DialogResult = noErrorOccured ? DialogResult.OK : DialogResult.Cancel;
        }
    }
}
