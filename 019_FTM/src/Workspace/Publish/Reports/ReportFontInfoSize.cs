/*
 * Named font size steps for report text; Normal is first, so it is the default value.
 */
namespace FTM.Workspace.Publish.Reports
{
    public enum ReportFontInfoSize
    {
        Normal, Tiny, Small, Large, Huge
    }
}
