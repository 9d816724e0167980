using FTM.BaseWPF.Reports.Document;

namespace FTM.Workspace.Publish.Reports
{
    /// <summary>
    /// Provides a set of callbacks for the document setup code.
    /// </summary>
    public interface IReportDocumentSetupCallbacks
    {
        /// <summary>
        /// Gets whether the footer for the report should be replaced with a custom footer function.
        /// </summary>
        bool OverrideFooter { get; }

        /// <summary>
        /// Called to allow customization of the header.
        /// </summary>
        /// <param name="hdr">header being set up</param>
        void HeaderPreSetup(IHeader hdr);
        /// <summary>
        /// Called to provide an updated footer, if requested by <see cref="OverrideFooter"/>.
        /// </summary>
        /// <param name="footer">template footer</param>
        void FooterSetup(IFooter footer);

        /// <summary>
        /// Called to customize the styles for the document.
        /// </summary>
        /// <param name="part">document whose styles are being set up</param>
        void StylesPostSetup(IDocumentPart part);
    }

}
