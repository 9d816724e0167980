using TaldaTor.Shared.Interfaces;
using ChartingSharedModels = FTM.Charting.Shared.Models;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Utilities;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.ReportOptions;

namespace FTM.UI.PublishModule.Reports
{
    public partial class DescendantReport : FTM.UI.PublishModule.Reports.BaseReport
    {
        #region Public Properties

        public List<XRSubreport> Subreports;
        /// <summary>
        /// Property to get or set current numbering system.
        /// </summary>
        public DescendantNumberingSystem NumberingSystem { get; set; }

        public Dictionary<int, IList<DescendantReportData>> ReportDataDictionary { get; set; }

        /// <summary>
        /// Property to get or set Sources.
        /// </summary>
        public ReportSources Sources { get; set; }

        /// <summary>
        /// Get or set whether divider lines are shown between generations.
        /// </summary>
        public  bool ShowGenerationDividerLines { get; set; } 
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DescendantReport"/> class.
        /// </summary>
        public DescendantReport()
        {
            InitializeComponent();
            // Starts empty so setting up sections before any data source is assigned creates no
            // generation subreports.
            this.ReportDataDictionary = new Dictionary<int, IList<DescendantReportData>> ();
            this.Subreports = new List<XRSubreport>();
        }
        #endregion
        #region Protected and Private Methods

        /// <summary>
        /// Setting up the report specific sections.
        /// </summary>
        protected override void SetupReportSpecificSections()
        {
            // Y offset where the next subreport goes; each generation is placed directly below the
            // previous one.
            int currentLocation = 0;
            xrLineTitle.Width = this.width;
            // Generations are stacked in the order the dictionary enumerates them, which is not
            // sorted by key.
            foreach (var item in this.ReportDataDictionary)
            {
                // The divider is only drawn above a generation that has something above it, so the
                // first generation never gets one.
                var showGenerationDividerLine = ShowGenerationDividerLines && currentLocation > 0;
                if (!ShowGenerationDividerLines)
                    showGenerationDividerLine = false;

                DescendantGeneration  genSubreport = new DescendantGeneration() { ShowGenerationDividerLine = showGenerationDividerLine };
                genSubreport.Init(item.Key, item.Value, this.width, this.fontOptions, this.NumberingSystem);
                var genXrSubreport = new XRSubreport
                {
                    ReportSource = genSubreport,
                    Location = new Point(0, currentLocation)
                };
                this.Detail.Controls.Add(genXrSubreport);
                // Kept in Subreports as well as Detail.Controls so callers can reach every
                // generated subreport.
                this.Subreports.Add(genXrSubreport);
                // Advance by this subreport's height. For example, generations of height 120 and
                // 80 put the third one at 200.
                currentLocation += genXrSubreport.Height;
            }
            // The sources section is added only when there is at least one source, and always goes
            // after the last generation.
            if (Sources != null && Sources.Items.Count > 0)
            {
                var sourcesSubreport = new SourcesSubreport();
                sourcesSubreport.Init(Sources, width, this.fontOptions);
                var xrSource = new XRSubreport
                {
                    ReportSource = sourcesSubreport,
                    Location = new Point(0, currentLocation)
                };
                this.Detail.Controls.Add(xrSource);
                this.Subreports.Add(xrSource);
            }
        }

        /// <summary>
        /// Initializes the report by the Options chosen (and saved) by the user.  We should run through all the properties
        /// in the/a Dictionary of the/a class that inherits from BaseReportOptions.
        /// </summary>
        /// <param name="options">The options.</param>
        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            base.InitializeFromOptions(options, dataManager);
            // Base options are applied even for other option types. In that case the numbering
            // system and divider setting keep their previous values.
            DescendantReportOptions descendantOptions = options as DescendantReportOptions;
            if (descendantOptions == null)
            {
                return;
            }
            this.NumberingSystem = descendantOptions.NumberingSystem;
            this.ShowGenerationDividerLines = descendantOptions.ShowGenerationDividerLine;
        }

        /// <summary>
        /// Sets the report data source.
        /// </summary>
        /// <value>The report data source for the report.  We get it from the input data.</value>
        public override object ReportDataSource
        {
            set
            {
                // Any other value is ignored, and the previous generation data and sources stay in
                // place.
                var reportDataSource = value as DescendantReportDataProvider;
                if (reportDataSource == null)
                {
                    return;
                }
                // Replaces the generation data as a whole; nothing is merged.
                this.ReportDataDictionary = reportDataSource.ReportDataByGeneration;
                this.Sources = reportDataSource.Sources;
            }
        }

        /// <summary>
        /// Sets up the dataset that will be the driver for the report.
        /// </summary>
        protected override void CreateDataSet()
        {
           
        }
        #endregion
    }
}
