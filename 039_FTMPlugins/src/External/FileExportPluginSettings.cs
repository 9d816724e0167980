namespace FTM.Plugins.External
{
    /// <summary>
    /// Whether the host asks the user where to save before the export, and what the save
    /// dialog proposes.
    /// </summary>
    public class FileExportPluginSettings
    {
        public bool DisplaySaveFileDialog { get; set; }

        public string FileName { get; set; }

        public string FileFilter { get; set; }
    }
}
