using TaldaTor.Shared.Interfaces;

namespace FTM.Plugins.External
{
    /// <summary>
    /// A plug-in listed under File › Export with plug-in: it writes the open tree to a file.
    /// </summary>
    public interface ISupportsFileExport : IPlugin
    {
        FileExportPluginSettings PluginSettings { get; }

        /// <summary>
        /// path is null when the plug-in asks for no save dialog.
        /// </summary>
        FileOperationResults PerformExport(IDataService dataService, string path);
    }
}
