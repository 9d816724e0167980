/*
 * Selects between rendering the full report and rendering only the person name index.
 */
namespace FTM.Workspace.Publish.Reports
{
    enum ReportDocumentRenderMode
    {
        Full,
        PersonIndex
    }
}
