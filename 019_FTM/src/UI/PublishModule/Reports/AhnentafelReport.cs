/*
 * Formats the person-number labels of an ahnentafel genealogy report by generation and sets up the
 * report's designer layout. The bands and data set it names come from BaseGenealogyReport.
 * GenealogyReportItem is an abstract holder of a person with generation and order numbers.
 */
using System;
using DevExpress.XtraReports.UI;


using System.Collections.Generic;

using FTM.UI.PublishModule.Utilities;

using System.Windows.Forms;
using FTM.UI.PublishModule.Models;

using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;

using System.Drawing.Printing;
using DevExpress.Utils;


using System.ComponentModel;
namespace FTM.UI.PublishModule.Reports
{
    public class AhnentafelReport : BaseGenealogyReport
    {
        private IContainer components;

        public AhnentafelReport()
        {
            InitializeComponent();
            reportName = "AhnentafelReport";
            Name = GenealogyReportsResource.GenealogyReport_B_Ahnentafel;
        }


        /// <summary>
        /// Runs after the base handler. Tag and Text must both parse as integers, or int.Parse
        /// throws. Example: Text "12" with Tag "4" prints "+ 12." at left 33, while Tag "2" prints
        /// "12." at left 0. Generations other than 1 to 4 keep their designed position.
        /// </summary>
        protected override void xrLabelPersonNo_BeforePrint(object sender, PrintEventArgs e)
        {
            base.xrLabelPersonNo_BeforePrint(sender, e);

            XRLabel xrLabelPersonNo = sender as XRLabel;

            int gen = int.Parse(xrLabelPersonNo.Tag as string);

            int personNo = int.Parse(xrLabelPersonNo.Text);

            // The value 99999 still has to parse above, and then prints as an empty label.
            if (xrLabelPersonNo.Text == "99999")
            {
                xrLabelPersonNo.Text = "";
            }
            else
            {
                if (gen == 4)
                {
                    xrLabelPersonNo.Text = "+ " + personNo + ".";
                }
                else
                {
                    xrLabelPersonNo.Text = personNo + ".";
                }
            }

            if (gen == 1 || gen == 2 || gen == 3)
            {
                xrLabelPersonNo.Left = 0;
            }
            else if (gen == 4)
            {
                xrLabelPersonNo.Left = 33;
            }

            // Resizing comes after the text and position change, so the label fits the final
            // string.
            ReportUtils.SizeXRControlToFitText(ReportUnit, xrLabelPersonNo);

            return;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AhnentafelReport));
            ((System.ComponentModel.ISupportInitialize)(this.xrDataSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrLabelPersonBio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextNotes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // xrXRefSource
            // 
            this.xrXRefSource.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            resources.ApplyResources(this.xrXRefSource, "xrXRefSource");
            this.xrXRefSource.StylePriority.UsePadding = false;
            this.xrXRefSource.StylePriority.UseTextAlignment = false;
            // 
            // xrDataSource
            // 
            resources.ApplyResources(this.xrDataSource, "xrDataSource");
            // 
            // PageHeader
            // 
            this.PageHeader.StylePriority.UseBackColor = false;
            // 
            // Detail
            // 
            this.Detail.StylePriority.UseBackColor = false;
            // 
            // PageFooter
            // 
            this.PageFooter.StylePriority.UseBackColor = false;
            // 
            // xrLabelReportTitle
            // 
            resources.ApplyResources(this.xrLabelReportTitle, "xrLabelReportTitle");
            // 
            // xrLabelBookFooter
            // 
            this.xrLabelBookFooter.StylePriority.UseBackColor = false;
            this.xrLabelBookFooter.StylePriority.UseFont = false;
            this.xrLabelBookFooter.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelBookHeader
            // 
            this.xrLabelBookHeader.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelPageNumber
            // 
            this.xrLabelPageNumber.StylePriority.UseBackColor = false;
            this.xrLabelPageNumber.StylePriority.UseFont = false;
            this.xrLabelPageNumber.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelDateTime
            // 
            this.xrLabelDateTime.StylePriority.UseFont = false;
            this.xrLabelDateTime.StylePriority.UseTextAlignment = false;
            // 
            // AhnentafelReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.topMarginBand1,
            this.bottomMarginBand1,
            this.DetailReportPeople,
            this.DetailReportSources});
            this.Version = "10.1";
            ((System.ComponentModel.ISupportInitialize)(this.xrDataSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrLabelPersonBio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextNotes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
    }


    public abstract class GenealogyReportItem
    {
        private int generation;
        private int order;

        public abstract IPerson Person { get; }

        public int Generation
        {
            get { return generation; }
            set { generation = value; }
        }


        public int Order
        {
            get { return order; }
            set { order = value; }
        }
    }



}
