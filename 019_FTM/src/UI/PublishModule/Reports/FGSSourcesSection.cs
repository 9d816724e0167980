using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.Reports;

namespace FTM.UI.PublishModule.Reports
{
    /// <summary>
    /// The sources of the family group sheet: the family's numbered sources, printed through a
    /// SourcesSubreport (its "Sources" heading and one line per source). The data source is a
    /// one-item list holding the FGSFamily.
    /// </summary>
    public class FGSSourcesSection : FGSClickableReport
    {
        private FontOptions sourceFontOptions;
        private int sourceWidth;
        private SourcesSubreport sourcesSubreport;
        private XRSubreport xrSubreportSources;

        public FGSSourcesSection()
        {
            InitializeComponent();
            sourcesSubreport = new SourcesSubreport();
            xrSubreportSources.ReportSource = sourcesSubreport;
        }

        public void SetupReportSpecificSections(FontOptions fontOptions, int width, Margins margins)
        {
            this.Margins = margins;
            sourceFontOptions = fontOptions;
            sourceWidth = width;
            xrSubreportSources.Width = width;
        }

        /// <summary>
        /// Hands the family's sources to the sources subreport.
        /// </summary>
        private void Detail_BeforePrint(object sender, PrintEventArgs e)
        {
            FGSFamily family = GetCurrentRow() as FGSFamily;
            if (family == null || family.Sources == null || family.Sources.Count == 0)
            {
                e.Cancel = true;
                return;
            }
            ReportSources sources = new ReportSources();
            sources.Items.AddRange(family.Sources);
            sourcesSubreport.Init(sources, sourceWidth, sourceFontOptions);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && sourcesSubreport != null)
            {
                xrSubreportSources.ReportSource = null;
                sourcesSubreport.Dispose();
                sourcesSubreport = null;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.xrSubreportSources = new XRSubreport();
            ((ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new XRControl[] {
            this.xrSubreportSources});
            this.Detail.Height = 25;
            this.Detail.BeforePrint += new PrintEventHandler(this.Detail_BeforePrint);
            // 
            // xrSubreportSources
            // 
            this.xrSubreportSources.Location = new Point(0, 0);
            this.xrSubreportSources.Name = "xrSubreportSources";
            this.xrSubreportSources.Size = new Size(650, 25);
            ((ISupportInitialize)(this)).EndInit();
        }
    }
}
