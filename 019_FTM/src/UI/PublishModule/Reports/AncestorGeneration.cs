/*
 * Builds one generation section of the ancestor report. It shows a heading carrying the generation
 * number, followed by one AncestorDataSubreport per ancestor, stacked vertically in the
 * DetailGeneration band. Init must run after construction. Dispose disposes each created subreport
 * and its source report.
 */
using System.Drawing;
using System.Collections;
using DevExpress.XtraReports.UI;
using System.Drawing.Printing;
using System.Collections.Generic;
using FTM.UI.PublishModule.Models.Reports;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Reports
{
    public partial class AncestorGeneration : GenerationReport
    {
        private List<XRSubreport> _subReports;

        public AncestorGeneration()
        {
            InitializeComponent();
            _subReports = new List<XRSubreport>();
        }

        public void Init(int generationNumber, IList<AncestorReportData> list, int width, FontOptions fontOptions)
        {
            // The number is appended after a space to whatever text the label already holds, and
            // each call appends again.
            xrLabelGenerationNumber.Text += " " + generationNumber;

            //Make sure the "Info" white space fits
            //the width of the Page
            TextOptions options;
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Headers, out options);
            ReportUtils.SetControlOptions(xrLabelGenerationNumber, options, false);
            // The heading spans the full width passed in, the same width given to every ancestor
            // subreport.
            xrLabelGenerationNumber.Width = width;

            int generationY = 0;

            // Each ancestor starts at the running Y, which then grows by that subreport's height,
            // so entries stack in list order.
            foreach (AncestorReportData ardSubreport in list)
            {
                AncestorDataSubreport ancestorSubReport = new AncestorDataSubreport();
                ancestorSubReport.Init(ardSubreport, width, fontOptions);

				XRSubreport subreport  = new XRSubreport();
				subreport.ReportSource = ancestorSubReport;                    
				subreport.Location = new Point(0, generationY);
				XRSubreport infoPieceBox = subreport; 
				
                DetailGeneration.Controls.Add(infoPieceBox);
                this._subReports.Add(infoPieceBox);

                generationY += infoPieceBox.Height;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Child subreports are released only on explicit disposal, each source report first,
            // then the list itself is dropped.
            if (disposing && _subReports != null)
            {
                foreach (XRSubreport subReport in _subReports)
                {
                    if (subReport.ReportSource != null)
                        subReport.ReportSource.Dispose();
                    subReport.ReportSource = null;
                    subReport.Dispose();
                }
                _subReports.Clear();
                _subReports = null;
            }
            base.Dispose(disposing);
        }

    }
}
