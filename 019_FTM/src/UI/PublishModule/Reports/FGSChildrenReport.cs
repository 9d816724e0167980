using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Reports
{
    /// <summary>
    /// The children of the family group sheet: a heading, then one FGSChildSection per child,
    /// stacked top to bottom in the family's order.
    /// </summary>
    public class FGSChildrenReport : FGSClickableReport
    {
        private bool includeThumbnails;
        private bool includeOtherSpouses;
        private bool includeBlankFacts;
        private bool useSilhouettes;
        private FontOptions childFontOptions;
        private int sectionWidth;
        private List<XRSubreport> childSubreports = new List<XRSubreport>();

        private ReportHeaderBand ReportHeader;
        private XRLabel xrLabelChildren;
        private XRLine xrLineChildren;

        public FGSChildrenReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the layout for the child sections, which are made when the children arrive
        /// (InitDataSources runs after this).
        /// </summary>
        public void SetupReportSpecificSections(bool includeThumbnails, FontOptions fontOptions, int width, Margins margins, bool includeOtherSpouses, bool includeBlankFacts, bool useSilhouettes)
        {
            this.Margins = margins;
            this.includeThumbnails = includeThumbnails;
            this.includeOtherSpouses = includeOtherSpouses;
            this.includeBlankFacts = includeBlankFacts;
            this.useSilhouettes = useSilhouettes;
            this.childFontOptions = fontOptions;
            this.sectionWidth = width;

            TextOptions textOptions;
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Headers, out textOptions);
            if (textOptions != null)
            {
                ReportUtils.SetControlOptions(xrLabelChildren, textOptions, false);
            }
            xrLabelChildren.Width = width;
            xrLineChildren.Width = width;
        }

        /// <summary>
        /// One section per child, set up with the sheet's layout and bound to the child; with no
        /// children the heading is left out too.
        /// </summary>
        public void InitDataSources(List<FGSChild> children, IDataService dbManager, WorkItem workItem, bool viewBlended)
        {
            this.dbManager = dbManager;
            this.workItem = workItem;
            ReportHeader.Visible = children.Count > 0;

            int childY = 0;
            foreach (FGSChild child in children)
            {
                FGSChildSection section = new FGSChildSection();
                section.SetupReportSpecificSections(includeThumbnails, childFontOptions, sectionWidth, includeOtherSpouses, includeBlankFacts, useSilhouettes, viewBlended);
                section.InitDataSource(child, dbManager, workItem);

                XRSubreport subreport = new XRSubreport();
                subreport.ReportSource = section;
                subreport.Location = new Point(0, childY);
                subreport.Width = sectionWidth;
                Detail.Controls.Add(subreport);
                childSubreports.Add(subreport);

                childY += subreport.Height;
            }
            Detail.Height = childY;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && childSubreports != null)
            {
                foreach (XRSubreport subreport in childSubreports)
                {
                    if (subreport.ReportSource != null)
                        subreport.ReportSource.Dispose();
                    subreport.ReportSource = null;
                    subreport.Dispose();
                }
                childSubreports.Clear();
                childSubreports = null;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ReportHeader = new ReportHeaderBand();
            this.xrLabelChildren = new XRLabel();
            this.xrLineChildren = new XRLine();
            ((ISupportInitialize)(this)).BeginInit();
            // 
            // ReportHeader
            // 
            this.ReportHeader.Controls.AddRange(new XRControl[] {
            this.xrLabelChildren,
            this.xrLineChildren});
            this.ReportHeader.Height = 33;
            this.ReportHeader.Name = "ReportHeader";
            // 
            // xrLabelChildren
            // 
            this.xrLabelChildren.Location = new Point(0, 0);
            this.xrLabelChildren.Name = "xrLabelChildren";
            this.xrLabelChildren.Size = new Size(650, 25);
            this.xrLabelChildren.Text = GlobalStrings.Children;
            // 
            // xrLineChildren
            // 
            this.xrLineChildren.BorderWidth = 3;
            this.xrLineChildren.LineWidth = 3;
            this.xrLineChildren.Location = new Point(0, 25);
            this.xrLineChildren.Name = "xrLineChildren";
            this.xrLineChildren.Size = new Size(650, 8);
            // 
            // Detail
            // 
            this.Detail.Height = 0;
            // 
            // FGSChildrenReport
            // 
            this.Bands.AddRange(new Band[] {
            this.ReportHeader});
            ((ISupportInitialize)(this)).EndInit();
        }
    }
}
