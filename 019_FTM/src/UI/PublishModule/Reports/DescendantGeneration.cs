/*
 * Builds one generation section of a descendant report. Init appends the generation number to the
 * header label, styles that label from the text options stored under key 10, and then stacks one
 * subreport per data package down the generation detail band. Each subreport it creates is kept in
 * a list, so Dispose can release the subreport's report source and then the subreport itself
 * before the base disposal runs. Init appends to the label text and adds controls, so calling it a
 * second time repeats the number and adds another set of subreports.
 */
using System.Collections.Generic;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.Reports;
using DevExpress.XtraReports.UI;
using FTM.UI.PublishModule.Utilities;


namespace FTM.UI.PublishModule.Reports
{
    public partial class DescendantGeneration : GenerationReport
    {
        /// <summary>
        /// Holds every subreport that Init creates, so Dispose can release it. Dispose sets this to
        /// null.
        /// </summary>
        private List<XRSubreport> subReportsCreated;
        public DescendantGeneration()
        {

            InitializeComponent();
            subReportsCreated = new List<XRSubreport>();
        }
        public void Init(int generationNumber, IList<DescendantReportData> list,int width, FontOptions fontOptions, DescendantNumberingSystem numberingSystem)
        {
                xrLabelGenerationNumber.Text += " " + generationNumber;

                TextOptions textOptions = null;
                // If key 10 is missing, textOptions stays null and is passed on unchanged.
                fontOptions.TextOptionsDictionary.TryGetValue(10,out textOptions);
                xrLabelGenerationNumber.SetControlOptions(textOptions);
                xrLabelGenerationNumber.Width = width;

                int detailReportLocationY = 0;

                // With an empty list the section holds only the header label.
                foreach (var package in list)
                {               
                DescendantDataSubreport descData = new DescendantDataSubreport();
                    descData.Init(package, width, fontOptions, numberingSystem);
                    XRSubreport subReport = new XRSubreport();
                    subReport.ReportSource = descData;
                    // Each subreport is placed below the previous one. With heights 50 and 30, the
                    // subreports land at Y 0 and Y 50, and the next would land at 80.
                    subReport.Location = new System.Drawing.Point(0, detailReportLocationY);
                    DetailGeneration.Controls.Add(subReport);
                    detailReportLocationY += subReport.Height;
                    subReportsCreated.Add(subReport);
                }
            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (subReportsCreated != null)
                {
                    foreach (var subReport in subReportsCreated)
                    {
                        // The source report was created by Init, so it is disposed here. The
                        // reference is then cleared before the subreport itself is disposed.
                        if (subReport.ReportSource != null)
                            subReport.ReportSource.Dispose();
                        subReport.ReportSource = null;
                        subReport.Dispose();
                    }
                    subReportsCreated.Clear();
                    // Setting this to null makes a repeated Dispose call skip the loop.
                    subReportsCreated = null;
                }
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
