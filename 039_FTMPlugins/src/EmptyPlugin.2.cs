/*
 * A placeholder export plugin that holds only a name, display name and description. It reports no
 * export settings, and its export always returns a failed result with an empty message.
 * ModuleController creates one for a plugin assembly that holds no IPlugin class, so the export
 * menu can still show an entry for that plugin.
 */
using FTM.Plugins.External;
using TaldaTor.Shared.Interfaces;

namespace FTM.Plugins
{
    internal class EmptyPlugin : ISupportsFileExport
    {
        private string _displayDescription = string.Empty;
        private string _displayName = string.Empty;
        private string _name = string.Empty;

        public EmptyPlugin(string name, string displayName, string displayDescription)
        {
            _name = name;
            _displayName = displayName;
            _displayDescription = displayDescription;
        }

        public string DisplayDescription
        {
            get
            {
                return _displayDescription;
            }
        }

        public string DisplayName
        {
            get
            {
                return _displayName;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public FileExportPluginSettings PluginSettings
        {
            get { return null; }
        }

        public FileOperationResults PerformExport(IDataService dataService, string path)
        {
            // The result is fixed: nothing is exported, whatever service or path is passed.
            return new FileOperationResults() { Success = false, Messsage = string.Empty };
        }
    }
}
