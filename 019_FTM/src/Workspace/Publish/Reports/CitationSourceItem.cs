#nullable enable
using FTM.Reports;

namespace FTM.Workspace.Publish.Reports;

/// <summary>
/// Citation source item of a book. Encapsulates all settings and data necessary for displaying a source on the report.
/// </summary>
public class CitationSourceItem(string numberStr, string text, int id, ReportContext ctx) : ReportDataItem(id, ctx)
{
    public override string DataTemplateKey => "CitationSourceItem";
    /// <summary>
    /// Citation sources are laid out with the summary table.
    /// </summary>
    public override string TableId => ReportDataSource.SUMMARY_TABLE_ID;

    /// <summary>
    /// The citation number and text are shown exactly as given.
    /// </summary>
    public string NumberString { get; } = numberStr;
    public string Text { get; } = text;
}
