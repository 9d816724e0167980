using FTM.BaseWPF.Reports.Document;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports
{
    /// <summary>
    /// Provides additional services for report document rendering.
    /// </summary>
    internal interface IBaseReportRenderContext : IDocumentRenderContext
    {
        /// <summary>
        /// Determines whether the render context should generate a full report or just the person name index.
        /// </summary>
        ReportDocumentRenderMode RenderMode { get; }
        /// <summary>
        /// Processes the person index paragraph, rendering it appropriately for the given person.
        /// </summary>
        /// <param name="par">paragraph for person index content</param>
        /// <param name="personId">person whose index should be rendered</param>
        void ProcessPersonIndex(IParagraph par, PersonID personId);
    }

}
