namespace FTM.Workspace.Publish.Reports
{
    /// <summary>
    /// Defines a set of standard formatting attributes for set pieces of text in a report.
    /// </summary>
    public enum ReportFontInfoPreset
    {
        /// <summary>
        /// Undefined is 0, so a default value carries no preset formatting.
        /// </summary>
        Undefined,
        ChageLogTitle
    }
}
