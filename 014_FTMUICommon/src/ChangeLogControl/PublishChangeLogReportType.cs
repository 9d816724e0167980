namespace FTM.UI.Common.ChangeLogControl
{
    /// <summary>
    /// Which change log the change-log view asks the Publish workspace to print: the whole
    /// file's, or the changes to one person.
    /// </summary>
    public enum PublishChangeLogReportType
    {
        ChangeLogForFile,
        ChangeLogForPerson
    }
}
