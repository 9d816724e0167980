/*
 * Root report builder that uses the grouped detail writer for ISmkBaseReport reports with groups
 * and the default writer otherwise. The chosen writer is created lazily once and then reused both
 * to write group footers and to find a page footer band.
 */
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraReports.UI;

namespace FTM.UI.PublishModule.Reports
{
    public class JaltalorRootReportBuilder : RootReportBuilder
    {
        private DetailWriterBase _detailWriter;
        private bool _beforeWriteWasCalled;
        private bool _endOfDataWasReached;
        public JaltalorRootReportBuilder(XtraReport report, DocumentBand docBand) : base(report, docBand)
        {
        }

        /// <summary>
        /// The first access decides the writer type. Later calls reuse it even if the report's
        /// HasGroups value changes.
        /// </summary>
        private DetailWriterBase DetailWriter => _detailWriter ??= CreateDetailWriterInstance();

        private DetailWriterBase CreateDetailWriterInstance()
        {
            if (report is ISmkBaseReport jaltalorReport && jaltalorReport.HasGroups)
            {
                return new JaltalorDetailWriterWithGroups(report, RootBand);
            }
            return DetailWriterBase.CreateInstance(report, RootBand);
        }

        public override void EnsureGroupFooter(DocumentBand documentBand)
        {
            // Footers are written only when the writer reports they are due, and the Write call
            // passes null as its second argument.
            if (!DetailWriter.ShouldWriteGroupFooters(documentBand))
            {
                return;
            }
            DetailWriter.Write(documentBand, null);
        }

        public override DocumentBand GetPageFooterBand(DocumentBand band)
        {
            // A page footer attached to the band itself takes priority, and the writer is asked
            // only when none exists.
            return band.GetPageBand(DocumentBandKind.PageFooter) ?? DetailWriter.GetPageFooterBand(band);
        }
    }
}
