/*
 * Builds a subreport for one parent that prints a preliminary-info line followed by one nested
 * ChildReport per child. Init binds the parent as the single data record and applies the body text
 * style to the info label. For each child it creates a ChildReport wrapped in an XRSubreport and
 * stacks these vertically in the detail band. Every subreport created is recorded in a list so
 * that Dispose can release both the nested report and its container. The two Init overloads differ
 * only in whether a numbering system is passed on and used for the label layout.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;

#endregion

namespace FTM.UI.PublishModule.Reports
{
    public class ChildListSubreport : XtraReport
    {
        #region Private

        /// <summary>
        /// Owns every subreport added by Init; Dispose walks this list to release them.
        /// </summary>
        private List<XRSubreport> subReportsCreated;
        private IContainer components;
        private DetailBand Detail;
        private DetailReportBand DetailReport;
        private DetailBand Detail1;
        private GroupHeaderBand GroupHeaderParentInfo;
        private XRLabel xrLabelPreliminaryInfo;
        private TopMarginBand topMarginBand1;
        private BottomMarginBand bottomMarginBand1;

        #endregion

        public ChildListSubreport()
        {
            InitializeComponent();

            // Created after InitializeComponent and before any Init call, which adds to it.
            subReportsCreated = new List<XRSubreport>();
        }

        #region Public Methods

        public void Init(ParentChildInfo parentChildInfo, int width, FontOptions fontOptions,
                         DescendantNumberingSystem numberingSystem)
        {

            TextOptions to;

            // If no Report_Body entry exists, `to` stays null and is passed on as null.
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out to);
            ReportUtils.SetControlOptions(xrLabelPreliminaryInfo, to, false);
            // Stretches the label from its left edge to the given width; for example, width 650
            // with Left 20 gives 630. Math.Abs keeps the value positive if Left exceeds width.
            xrLabelPreliminaryInfo.Width = Math.Abs(width - xrLabelPreliminaryInfo.Left);
            // With these two numbering systems the label loses its indent and spans the full
            // width.
            if (numberingSystem == DescendantNumberingSystem.FawcettGenerationNumber
                || numberingSystem == DescendantNumberingSystem.HendrickDynastyNumber)
            {
                xrLabelPreliminaryInfo.Left = 0;
                xrLabelPreliminaryInfo.Width = width;
            }

            // A one-element list makes the report run exactly once, binding the label to this
            // parent's ParentsPreliminaryInfo and PersonIds.
            IList<ParentChildInfo> parentChildInfos = new List<ParentChildInfo>();
            parentChildInfos.Add(parentChildInfo);
            DataSource = parentChildInfos;

            // Running vertical offset. Each subreport is placed at the sum of the heights of those
            // before it: heights 20 and 30 put the third child at 50. An empty ChildrenInfo adds
            // no subreports.
            int top = 0;
            // Child list
            foreach (var child in parentChildInfo.ChildrenInfo)
            {
                var childReport = new ChildReport();
                childReport.Init(child, width, fontOptions, numberingSystem);

                var childReportSubreport = new XRSubreport();
                childReportSubreport.ReportSource = childReport;
                childReportSubreport.Location = new System.Drawing.Point(0, top);

                Detail1.Controls.Add(childReportSubreport);

                top += childReportSubreport.Height;
                subReportsCreated.Add(childReportSubreport);
            }
        }

        /// <summary>
        /// Same as the other overload, except that there is no numbering-system label adjustment
        /// and ChildReport.Init is called without a numbering system.
        /// </summary>
        public void Init(ParentChildInfo parentChildInfo, int width, FontOptions fontOptions)
        {

            TextOptions to;

            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out to);
            ReportUtils.SetControlOptions(xrLabelPreliminaryInfo, to, false);
            xrLabelPreliminaryInfo.Width = Math.Abs(width - xrLabelPreliminaryInfo.Left);

            IList<ParentChildInfo> parentChildInfos = new List<ParentChildInfo>();
            parentChildInfos.Add(parentChildInfo);
            DataSource = parentChildInfos;

            int top = 0;
            // Child list
            foreach (var child in parentChildInfo.ChildrenInfo)
            {
                var childReport = new ChildReport();
                childReport.Init(child, width, fontOptions);

                var childReportSubreport = new XRSubreport();
                childReportSubreport.ReportSource = childReport;
                childReportSubreport.Location = new System.Drawing.Point(0, top);

                Detail1.Controls.Add(childReportSubreport);

                top += childReportSubreport.Height;
                subReportsCreated.Add(childReportSubreport);
            }
        }

        #endregion

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (subReportsCreated != null)
                {
                    // The nested ChildReport is disposed explicitly along with its XRSubreport
                    // wrapper.
                    foreach (var subreport in subReportsCreated)
                    {
                        subreport.ReportSource.Dispose();
                        subreport.Dispose();
                    }

                    subReportsCreated.Clear();
                    // Nulling the list makes a repeated Dispose skip this block.
                    subReportsCreated = null;
                }

                // Releases the reference to the parent record bound in Init.
                DataSource = null;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ChildListSubreport));
            Detail = new DevExpress.XtraReports.UI.DetailBand();
            xrLabelPreliminaryInfo = new DevExpress.XtraReports.UI.XRLabel();
            GroupHeaderParentInfo = new DevExpress.XtraReports.UI.GroupHeaderBand();
            DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            Detail1 = new DevExpress.XtraReports.UI.DetailBand();
            topMarginBand1 = new DevExpress.XtraReports.UI.TopMarginBand();
            bottomMarginBand1 = new DevExpress.XtraReports.UI.BottomMarginBand();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            resources.ApplyResources(Detail, "Detail");
            Detail.Name = "Detail";
            Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            // 
            // xrLabelPreliminaryInfo
            // 
            resources.ApplyResources(xrLabelPreliminaryInfo, "xrLabelPreliminaryInfo");
            xrLabelPreliminaryInfo.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "ParentsPreliminaryInfo"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "PersonIds")});
            xrLabelPreliminaryInfo.Name = "xrLabelPreliminaryInfo";
            xrLabelPreliminaryInfo.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            xrLabelPreliminaryInfo.StylePriority.UseBackColor = false;
            xrLabelPreliminaryInfo.StylePriority.UsePadding = false;
            // 
            // GroupHeaderParentInfo
            // 
            GroupHeaderParentInfo.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrLabelPreliminaryInfo});
            resources.ApplyResources(GroupHeaderParentInfo, "GroupHeaderParentInfo");
            GroupHeaderParentInfo.Name = "GroupHeaderParentInfo";
            // 
            // DetailReport
            // 
            DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            Detail1});
            DetailReport.Level = 0;
            DetailReport.Name = "DetailReport";
            // 
            // Detail1
            // 
            resources.ApplyResources(Detail1, "Detail1");
            Detail1.Name = "Detail1";
            Detail1.StylePriority.UseBackColor = false;
            // 
            // topMarginBand1
            // 
            resources.ApplyResources(topMarginBand1, "topMarginBand1");
            topMarginBand1.Name = "topMarginBand1";
            // 
            // bottomMarginBand1
            // 
            resources.ApplyResources(bottomMarginBand1, "bottomMarginBand1");
            bottomMarginBand1.Name = "bottomMarginBand1";
            // 
            // ChildListSubreport
            // 
            Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            Detail,
            GroupHeaderParentInfo,
            DetailReport,
            topMarginBand1,
            bottomMarginBand1});
            Margins = new System.Drawing.Printing.Margins(100, 100, 50, 50);
            Version = "12.2";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion
        
    }
}
