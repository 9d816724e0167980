/*
 * Export plugin that only carries a name, display name and description: it has no settings,
 * configuring it does nothing, and exporting always reports failure with an empty message.
 * ModuleController creates one for each plugin DLL in which no plugin class was found, and marks
 * it as an old version.
 */
using TaldaTor.Shared.Interfaces;
using FTM.Plugins.External;
namespace FTM.Plugins
{
	/// <summary>
	/// Summary description for EmptyPlugin.
	/// </summary>
	internal class EmptyPlugin : ISupportsFileExport
	{
		public EmptyPlugin(string name, string displayName, string displayDescription)
		{
			_name = name;
			_displayName = displayName;
			_displayDescription = displayDescription;
		}

		public string Name
		{
			get{return _name;}
		}

		public string DisplayName
		{
			get{return _displayName;}
		}

		public string DisplayDescription
		{
			get{return _displayDescription;}
		}

		public FileExportPluginSettings PluginSettings
		{
			get{return null;}
		}


		public FileOperationResults PerformExport(IDataService dataService, string path)
		{
			return new FileOperationResults {Success = false, Messsage = string.Empty};
		}

		public void Configure()
		{
		}

		private string _displayDescription = string.Empty;
		private string _displayName = string.Empty;
		private string _name = string.Empty;
	}
}
