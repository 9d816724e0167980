using FTM.BaseWPF.Reports.Document;

namespace FTM.Workspace.Publish.Reports
{
    /// <summary>
    /// Interface for a Report Source-like class to share setup code between base reports and composites.
    /// </summary>
    internal interface IBaseReportSource
    {
        /// <summary>
        /// Sets up the given document parts container to contain the reports and composites that make up the publishing
        /// project.
        /// </summary>
        /// <param name="container">container to populate</param>
        /// <param name="callbacks">host-provided callbacks</param>
        /// <returns>info about the document</returns>
        DocumentPartsInfo SetupDocumentParts(DocumentPartsContainer container, IReportDocumentSetupCallbacks callbacks);
    }

}
