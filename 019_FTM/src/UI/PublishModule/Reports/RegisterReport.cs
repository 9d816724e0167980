/*
 * Prints a register-style genealogy report on top of BaseGenealogyReport and changes only how each
 * person number label appears. After the base handler runs, the number gets a trailing period, is
 * placed by generation and is sized to fit its text. The designer code only adjusts styles of
 * inherited controls.
 */
using System.ComponentModel;
using System.Drawing.Printing;
using DevExpress.XtraReports.UI;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Reports
{
    public class RegisterReport : BaseGenealogyReport
    {
        private IContainer components;

        public RegisterReport()
        {
            InitializeComponent();
            reportName = "RegisterReport";
            Name = GenealogyReportsResource.GenealogyReport_A_Register;
        }

        #region Event Handlers

        protected override void xrLabelPersonNo_BeforePrint(object sender, PrintEventArgs e)
        {
            base.xrLabelPersonNo_BeforePrint(sender, e);


            XRLabel label = sender as XRLabel;
            // Tag carries the generation and Text the person number; int.Parse throws if either is
            // null or not numeric, and both are parsed before the 99999 check.
            int generationNumber = int.Parse(label.Tag as string);
            int personNumber = int.Parse(label.Text);

            if (label.Text == "99999")
            {
                // Cancelling the print leaves this row's number label empty.
                e.Cancel = true; // blank label
                return;
            }

            // Example: the text "12" becomes "12.".
            label.Text = personNumber + ".";

            // Generations 1 to 3 start at the left edge and generation 4 is indented by 33; any
            // other generation keeps the Left it already has.
            if (generationNumber == 1 || generationNumber == 2 || generationNumber == 3)
            {
                label.Left = 0;
            }
            else if (generationNumber == 4)
            {
                // indent spaces for generation 4
                label.Left = 33;
            }

            // ensure it's sized correctly to fit the text
            ReportUtils.SizeXRControlToFitText(ReportUnit, label);
        }

        #endregion

        #region Disposal

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegisterReport));
            ((System.ComponentModel.ISupportInitialize)(this.xrDataSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrLabelPersonBio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextNotes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // xrLabelChildNo
            // 
            this.xrLabelChildNo.StylePriority.UseBackColor = false;
            this.xrLabelChildNo.WordWrap = false;
            // 
            // xrLabelPersonNo
            // 
            this.xrLabelPersonNo.StylePriority.UseBackColor = false;
            this.xrLabelPersonNo.WordWrap = false;
            // 
            // xrLabelPersonBio
            // 
            this.xrLabelPersonBio.StylePriority.UseBackColor = false;
            // 
            // xrRichTextNotes
            // 
            this.xrRichTextNotes.StylePriority.UseBackColor = false;
            // 
            // xrLabelReportTitle
            // 
            resources.ApplyResources(this.xrLabelReportTitle, "xrLabelReportTitle");
            // 
            // xrLabelBookFooter
            // 
            this.xrLabelBookFooter.StylePriority.UseFont = false;
            this.xrLabelBookFooter.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelBookHeader
            // 
            this.xrLabelBookHeader.StylePriority.UseTextAlignment = false;
            // 
            // Version
            // 
            this.Version = "8.2";
            ((System.ComponentModel.ISupportInitialize)(this.xrDataSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrLabelPersonBio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextNotes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
    }
}
