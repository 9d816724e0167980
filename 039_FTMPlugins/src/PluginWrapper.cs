/*
 * Holds one configured plugin entry: the name, location, DLL file and enabled flag read from XML,
 * plus the plugin instance once its DLL loads. Loading sets the old-version flag and link text,
 * and the manager form sets Modified. Display name and description come from the loaded plugin and
 * stay empty until then. PluginType has no setter, so every wrapper reports FileExport.
 */
using System;
using FTM.Plugins.External;
namespace FTM.Plugins
{
	/// <summary>
	/// Summary description for PluginWrapper.
	/// </summary>
    public enum PluginType{     General = 0,
                                FileImport,
                                FileExport,
                                } ;

	public class PluginWrapper
	{
		readonly string _undefinedDescription = String.Empty;
		readonly string _undefinedDisplayName = String.Empty;
		
		public PluginWrapper()
		{
		}

		public IPlugin Plugin
		{
			get{ return _plugin;}
			set{ _plugin = value;}
		}

		public bool Enabled
		{
			get{ return _enabled;}
			set{ _enabled = value;}
		}

		public string XmlFilename
		{
			get{ return _xmlFile;}
			set{ _xmlFile = value;}
		}

		public string Name
		{
			get{ return _name;}
			set{ _name = value;}
		}

		public string DisplayName
		{
			get
			{ 
				return _plugin == null ? _undefinedDisplayName : _plugin.DisplayName;
			}
		}

		public string DisplayDescription
		{
			get
			{
				return _plugin == null ? _undefinedDescription : _plugin.DisplayDescription;
			}
		}

		public string Location
		{
			get{ return _location;}
			set{ _location = value;}
		}

		public string Dll
		{
			get{ return _dll;}
			set{ _dll = value;}
		}
		public string FullPath
		{
			// Joins the parts with a backslash and no checks: Location "plugins" and Dll "A.dll"
			// give "plugins\A.dll", and a null Location gives "\A.dll". This is the path passed to
			// LoadFrom and the key that stops one DLL from loading twice.
			get{ return _location + @"\" + _dll;}
		}

		public PluginType PluginType
		{
			get {return _pluginType;}
		}
		
		public bool Modified
		{
			get {return _modified;}
			set {_modified = value;}
		}
		
		public string OldVersionURL
		{
			get {return _oldVersionURL;}
			set {_oldVersionURL = value;}
		}

		public bool IsOldVersion
		{
			get {return _isOldVersion;}
			set {_isOldVersion = value;}
		}
		
		private FTM.Plugins.External.IPlugin _plugin;
		private PluginType _pluginType = PluginType.FileExport;
		private bool _enabled = false;
		private string _oldVersionURL = String.Empty;
		private bool _isOldVersion = false;
		private bool _modified = false;
		private string _xmlFile;
		private string _location;
		private string _dll;
		private string _name;
	}
}
