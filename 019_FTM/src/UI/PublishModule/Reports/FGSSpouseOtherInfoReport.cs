using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Reports
{
    /// <summary>
    /// The lines under a spouse's facts on the family group sheet: father, mother and, when
    /// included, the other spouses. The data source is a one-item list holding the FGSSpouse.
    /// A line with nothing to show is left out unless blank facts are included.
    /// </summary>
    public class FGSSpouseOtherInfoReport : FGSClickableReport
    {
        private const int RowHeight = 20;

        private bool includeOtherSpouses;
        private bool includeBlankFacts;

        private XRLine xrLineDivider;
        private XRLabel xrLabelFather;
        private XRRichText xrDataFather;
        private XRLabel xrLabelMother;
        private XRRichText xrDataMother;
        private XRLabel xrLabelOtherSpouses;
        private XRRichText xrDataOtherSpouses;

        public FGSSpouseOtherInfoReport()
        {
            InitializeComponent();
            RegisterClickableReportItem(xrDataFather);
            RegisterClickableReportItem(xrDataMother);
        }

        /// <summary>
        /// The labels take a quarter of the width given, the names the rest; a thin divider line
        /// tops the section when section dividers are included.
        /// </summary>
        public void SetupReportSpecificSections(FontOptions fontOptions, bool includeSectionDividers, bool includeOtherSpouses, bool includeBlankFacts, int width)
        {
            this.includeOtherSpouses = includeOtherSpouses;
            this.includeBlankFacts = includeBlankFacts;

            TextOptions textOptions;
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_BodyLabel, out textOptions);
            if (textOptions != null)
            {
                ReportUtils.SetControlOptions(xrLabelFather, textOptions, true);
                ReportUtils.SetControlOptions(xrLabelMother, textOptions, true);
                ReportUtils.SetControlOptions(xrLabelOtherSpouses, textOptions, true);
            }
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out textOptions);
            if (textOptions != null)
            {
                ReportUtils.SetControlOptions(xrDataFather, textOptions, false);
                ReportUtils.SetControlOptions(xrDataMother, textOptions, false);
                ReportUtils.SetControlOptions(xrDataOtherSpouses, textOptions, false);
            }

            xrLineDivider.Visible = includeSectionDividers;
            xrLineDivider.Width = width;
            foreach (XRControl label in new XRControl[] { xrLabelFather, xrLabelMother, xrLabelOtherSpouses })
            {
                label.Width = width / 4;
            }
            foreach (XRControl data in new XRControl[] { xrDataFather, xrDataMother, xrDataOtherSpouses })
            {
                data.Left = width / 4;
                data.Width = width - data.Left;
            }
        }

        /// <summary>
        /// Stacks the lines the spouse has something for (all of them with blank facts included)
        /// under the divider, and sizes the band to them.
        /// </summary>
        private void Detail_BeforePrint(object sender, PrintEventArgs e)
        {
            FGSSpouse spouse = GetCurrentRow() as FGSSpouse;
            int y = xrLineDivider.Visible ? xrLineDivider.Height : 0;
            y = PlaceLine(xrLabelFather, xrDataFather, spouse == null ? null : spouse.Father, true, y);
            y = PlaceLine(xrLabelMother, xrDataMother, spouse == null ? null : spouse.Mother, true, y);
            y = PlaceLine(xrLabelOtherSpouses, xrDataOtherSpouses, spouse == null ? null : spouse.OtherSpouses, includeOtherSpouses, y);
            Detail.Height = y;
        }

        private int PlaceLine(XRControl label, XRControl data, string value, bool included, int y)
        {
            bool show = included && (includeBlankFacts || !string.IsNullOrEmpty(Utils.RtfToText(value ?? string.Empty, true).Trim()));
            label.Visible = data.Visible = show;
            if (!show)
            {
                return y;
            }
            label.Top = data.Top = y;
            return y + RowHeight;
        }

        private void InitializeComponent()
        {
            this.xrLineDivider = new XRLine();
            this.xrLabelFather = new XRLabel();
            this.xrDataFather = new XRRichText();
            this.xrLabelMother = new XRLabel();
            this.xrDataMother = new XRRichText();
            this.xrLabelOtherSpouses = new XRLabel();
            this.xrDataOtherSpouses = new XRRichText();
            ((ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new XRControl[] {
            this.xrLineDivider,
            this.xrLabelFather,
            this.xrDataFather,
            this.xrLabelMother,
            this.xrDataMother,
            this.xrLabelOtherSpouses,
            this.xrDataOtherSpouses});
            this.Detail.Height = 68;
            this.Detail.BeforePrint += new PrintEventHandler(this.Detail_BeforePrint);
            // 
            // xrLineDivider
            // 
            this.xrLineDivider.Location = new Point(0, 0);
            this.xrLineDivider.Name = "xrLineDivider";
            this.xrLineDivider.Size = new Size(650, 8);
            // 
            // xrLabelFather
            // 
            this.xrLabelFather.Location = new Point(0, 8);
            this.xrLabelFather.Name = "xrLabelFather";
            this.xrLabelFather.Size = new Size(150, RowHeight);
            this.xrLabelFather.Text = GlobalStrings.Father + ":";
            // 
            // xrDataFather
            // 
            this.xrDataFather.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "Father"),
            new XRBinding("Tag", null, "FatherId")});
            this.xrDataFather.Location = new Point(150, 8);
            this.xrDataFather.Name = "xrDataFather";
            this.xrDataFather.Size = new Size(500, RowHeight);
            // 
            // xrLabelMother
            // 
            this.xrLabelMother.Location = new Point(0, 28);
            this.xrLabelMother.Name = "xrLabelMother";
            this.xrLabelMother.Size = new Size(150, RowHeight);
            this.xrLabelMother.Text = GlobalStrings.Mother + ":";
            // 
            // xrDataMother
            // 
            this.xrDataMother.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "Mother"),
            new XRBinding("Tag", null, "MotherId")});
            this.xrDataMother.Location = new Point(150, 28);
            this.xrDataMother.Name = "xrDataMother";
            this.xrDataMother.Size = new Size(500, RowHeight);
            // 
            // xrLabelOtherSpouses
            // 
            this.xrLabelOtherSpouses.Location = new Point(0, 48);
            this.xrLabelOtherSpouses.Name = "xrLabelOtherSpouses";
            this.xrLabelOtherSpouses.Size = new Size(150, RowHeight);
            this.xrLabelOtherSpouses.Text = GlobalStrings.OtherSpouses + ":";
            // 
            // xrDataOtherSpouses
            // 
            this.xrDataOtherSpouses.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "OtherSpouses")});
            this.xrDataOtherSpouses.Location = new Point(150, 48);
            this.xrDataOtherSpouses.Name = "xrDataOtherSpouses";
            this.xrDataOtherSpouses.Size = new Size(500, RowHeight);
            ((ISupportInitialize)(this)).EndInit();
        }
    }
}
