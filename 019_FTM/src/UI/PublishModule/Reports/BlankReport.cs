/*
 * Produces a page with no content other than the book header and footer it inherits. The page
 * number, date and time, report title and footer line are all hidden. The constructor runs
 * InitializeComponent first, then sets label visibility and the footer height.
 */
using System;
using DevExpress.XtraReports.UI;

namespace FTM.UI.PublishModule.Reports
{
    public class BlankReport : BaseReport
    {
        #region Components
        private System.ComponentModel.IContainer components;
        #endregion

        #region Constructor
        public BlankReport()
            : base()
        {
            InitializeComponent();
            this.xrLabelPageNumber.Visible = false;
            this.xrLabelBookFooter.Visible = true;
            this.xrLabelBookHeader.Visible = true;
            this.xrLabelDateTime.Visible = false;
            // Shrinks the footer band from its designer height of 32 to the footer label's own
            // height.
            this.PageFooter.Height = this.xrLabelBookFooter.Height;
        }
        #endregion

        /// <summary>
        /// Places an empty, visible label in the detail band.
        /// </summary>
        protected override void SetupReportSpecificSections()
        {
            XRLabel xrLabelContent = new XRLabel();
            xrLabelContent.Visible = true;
            xrLabelContent.Text = string.Empty;
            Detail.Controls.Add(xrLabelContent);
        }

        #region Implementation of BaseReport

        protected override void CreateDataSet()
        {
            //Intentionally empty.
        }
        #endregion

        #region Disposing
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Initialize
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageFooter
            // 
            this.PageFooter.Height = 32;
            // 
            // xrLabelReportTitle
            // 
            this.xrLabelReportTitle.Visible = false;
            // 
            // xrLineFooter
            // 
            this.xrLineFooter.Visible = false;
            // 
            // xrLabelPageNumber
            // 
            this.xrLabelPageNumber.Visible = false;
            // 
            // xrLabelDateTime
            // 
            this.xrLabelDateTime.Visible = false;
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
            // BlankReport
            //           
            this.Version = "8.2";
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
        #endregion
    }
}
