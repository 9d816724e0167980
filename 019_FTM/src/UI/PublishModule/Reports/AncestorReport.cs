/*
 * Top-level ancestor report. The ReportDataSource setter takes an AncestorReportDataProvider and
 * stores its per-generation data and its sources. The SetupReportSpecificSections override then
 * builds one AncestorGeneration subreport per dictionary entry, stacked in the Detail band,
 * followed by a SourcesSubreport when there are sources. Subreports records every XRSubreport
 * added, so Dispose can release them together with the data.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Printing;
using DevExpress.XtraReports.UI;
using FTM.UI.PublishModule.Models.Reports;

namespace FTM.UI.PublishModule.Reports
{
    public partial class AncestorReport : BaseReport
    {
        /// <summary>
        /// Every subreport added to Detail; Dispose disposes each one and then sets this list to
        /// null.
        /// </summary>
        public List<XRSubreport> Subreports;

        public AncestorReport()
        {
            InitializeComponent();

            // Starts empty, so no generation sections are built if no provider is ever assigned.
            ReportDataDictionary = new Dictionary<int, IList<AncestorReportData>>();
            Subreports = new List<XRSubreport>();
        }

        protected override void SetupReportSpecificSections()
        {
            int generationY = 0;

            // The title rule spans the same width used for every section.
            xrLineTitle.Width = width;

            // Generations are laid out in the dictionary's enumeration order, not sorted by key.
            foreach (KeyValuePair<int, IList<AncestorReportData>> kvPair in ReportDataDictionary)
            {
                // A divider is requested only when lines are enabled and a generation has already
                // been placed, that is, the running Y is past 0.
                bool drawDividerLines = ShowGenerationDividerLines && (0 < generationY);
                if (ShowGenerationDividerLines == false)
                {
                    drawDividerLines = false;
                }

                AncestorGeneration generation = new AncestorGeneration()
                {
                    ShowGenerationDividerLine = drawDividerLines
                };
                // The generation builds its own ancestor subreports from the same width and font
                // options as this report.
                generation.Init(kvPair.Key, kvPair.Value, width, fontOptions);

                XRSubreport subreport = new XRSubreport();
                subreport.ReportSource = generation;
                subreport.Location = new Point(0, generationY);
                XRSubreport infoPieceBox = subreport;

                Detail.Controls.Add(infoPieceBox);
                this.Subreports.Add(infoPieceBox);

                generationY += infoPieceBox.Height;
            }

            //Add the sources at the end of the report
            if ((null != Sources) && (0 < Sources.Items.Count))
            {
                SourcesSubreport sourceSubreport = new SourcesSubreport();
                sourceSubreport.Init(Sources, width, fontOptions);

                XRSubreport subreport = new XRSubreport();
                subreport.ReportSource = sourceSubreport;
                subreport.Location = new Point(0, generationY);
                XRSubreport infoPieceBox = subreport;

                Detail.Controls.Add(infoPieceBox);
                this.Subreports.Add(infoPieceBox);
            }
        }
        
        public override object ReportDataSource
        {
            set
            {
                // Any other value, including null, is ignored and leaves the current data in
                // place.
                AncestorReportDataProvider ardProvider = value as AncestorReportDataProvider;
                if (ardProvider == null)
                {
                    return;
                }

                // The provider's dictionary and sources are stored by reference, so the clearing
                // in Dispose also empties the provider's own instances.
                ReportDataDictionary = ardProvider.ReportDataByGeneration;
                Sources = ardProvider.Sources;
            }
        }

        /// <summary>
        /// Do not do anything
        /// </summary>
        protected override void CreateDataSet()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Data is cleared before the child reports are disposed; Sources is only reset
                // when its Items list exists.
                if (Sources != null && Sources.Items != null)
                {
                    Sources.Items.Clear();
                    Sources = null;
                }

                if (ReportDataDictionary != null)
                {
                    ReportDataDictionary.Clear();
                    ReportDataDictionary = null;
                }

                if (Subreports != null)
                {
                    // Each source report is disposed and detached before its subreport is
                    // disposed.
                    foreach (XRSubreport infoPieceBox in Subreports)
                    {
                        if (infoPieceBox.ReportSource != null)
                            infoPieceBox.ReportSource.Dispose();
                        infoPieceBox.ReportSource = null;
                        infoPieceBox.Dispose();
                    }
                    Subreports.Clear();
                    Subreports = null;
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The key for this dictionary is the generation count (1 based value).
        /// The List contains all the AncestorReportData for a given generation
        /// theDictionary contains all of the information for this report
        /// </summary>
        public Dictionary<int, IList<AncestorReportData>> ReportDataDictionary { get; set; }

        /// <summary>
        /// Printed after all generations, but only when non-null and holding items.
        /// </summary>
        public ReportSources Sources { get; set; }

        /// <summary>
        /// True to show a thin line between the generations
        /// </summary>
        public bool ShowGenerationDividerLines { get; set; }
    }
}
