using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Reports
{
    /// <summary>
    /// The facts of a person on the family group sheet: one row per formatted fact, its type
    /// (a label ending in a colon) and its text beside it. The data source is the person's list of
    /// FormattedFact.
    /// </summary>
    public class FGSSpouseFactSection : FGSClickableReport
    {
        private XRLabel xrLabelFactType;
        private XRRichText xrDataFact;

        public FGSSpouseFactSection()
        {
            InitializeComponent();
            RegisterClickableReportItem(xrDataFact);
        }

        /// <summary>
        /// The type takes a quarter of the width given, the fact text the rest.
        /// </summary>
        public void SetupReportSpecificSections(FontOptions fontOptions, int width)
        {
            TextOptions textOptions;
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_BodyLabel, out textOptions);
            if (textOptions != null)
            {
                ReportUtils.SetControlOptions(xrLabelFactType, textOptions, true);
            }
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out textOptions);
            if (textOptions != null)
            {
                ReportUtils.SetControlOptions(xrDataFact, textOptions, false);
            }
            xrLabelFactType.Width = width / 4;
            xrDataFact.Left = xrLabelFactType.Width;
            xrDataFact.Width = width - xrDataFact.Left;
        }

        private void InitializeComponent()
        {
            this.xrLabelFactType = new XRLabel();
            this.xrDataFact = new XRRichText();
            ((ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new XRControl[] {
            this.xrLabelFactType,
            this.xrDataFact});
            this.Detail.Height = 20;
            // 
            // xrLabelFactType
            // 
            this.xrLabelFactType.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "Type")});
            this.xrLabelFactType.Location = new Point(0, 0);
            this.xrLabelFactType.Name = "xrLabelFactType";
            this.xrLabelFactType.Size = new Size(150, 20);
            // 
            // xrDataFact
            // 
            this.xrDataFact.CanGrow = true;
            this.xrDataFact.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "FactText"),
            new XRBinding("Tag", null, "PersonId")});
            this.xrDataFact.Location = new Point(150, 0);
            this.xrDataFact.Name = "xrDataFact";
            this.xrDataFact.Size = new Size(500, 20);
            ((ISupportInitialize)(this)).EndInit();
        }
    }
}
