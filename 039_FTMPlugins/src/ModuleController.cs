/*
 * Finds, loads and runs export plugins. Run sets the plugin folder beside the executable, and
 * LoadAssemblies rebuilds the plugin dictionary from the XML files found there. Each entry's
 * enabled flag comes from the master list kept in application settings; each enabled DLL is
 * checked by PluginSecurityManager and any whitelists, and the export submenu is then filled.
 * Database open and close events store or drop the database handle and toggle that menu. A menu
 * click runs the chosen plugin, or shows OldPluginDialog for old versions, and the manage command
 * lets the user edit the same wrappers before they are loaded and saved.
 */
using System;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using TaldaTor.Shared.Interfaces;
using FTM.Data;
using FTM.Shared;
using FTM.Plugins.External;
using FTM.Shared.Services;
using MessageBoxService = FTM.Shared.Services.MessageBoxService;
using FTM.Data.NextDB;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.UI.CustomMessageBoxes;
using FTM.UI.Common.Services;
using System.Linq;

namespace FTM.Plugins
{
	/// <summary>
	/// Summary description for ModuleController.
	/// </summary>
	public class ModuleController : WorkItemController
	{
		/// <summary>
		/// Assigned by Module before Run. RefreshMenuSystem does nothing while it is null, but
		/// SetMenuEnabledState needs it to be set.
		/// </summary>
		public ToolStripMenuItem FileExportMenu;
		public ToolStripMenuItem ManagePluginsMenu;

		/// <summary>
		/// Keyed by the name attribute from the XML. PluginManagerForm receives this same
		/// dictionary and the same wrapper objects.
		/// </summary>
		private Dictionary<string,PluginWrapper> plugins = new Dictionary<string,PluginWrapper>();
		/// <summary>
		/// One entry per export-capable plugin class found while loading. Item2 is the old-version
		/// flag and Item3 is the message from the security check, which PerformExport later opens
		/// as a link.
		/// </summary>
		private List<Tuple<ISupportsFileExport, bool, string>> exportPlugins = new List<Tuple<ISupportsFileExport, bool, string>>();
		/// <summary>
		/// Keyed by configured name: DLLs in which no plugin class was found, each held as an
		/// EmptyPlugin flagged old-version, so a click on it shows the old-plugin dialog.
		/// </summary>
		private Dictionary<string, Tuple<ISupportsFileExport, bool, string>> illegalOldPlugins = new Dictionary<string, Tuple<ISupportsFileExport, bool, string>>();

		/// <summary>
		/// Relative default. Run replaces it with the plugins folder beside the executable before
		/// anything reads it.
		/// </summary>
		string pluginDirectory = "plugins";

		/// <summary>
		/// Set while a database is open. PerformExport refuses to export while it is null.
		/// </summary>
		private IFtmDatabaseNext _nextDb = null;

		public override void  Run()
		{
			this.pluginDirectory = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),"plugins");
			this.LoadAssemblies();
		}

		[EventSubscription("FtmDatabaseOpened", ThreadOption.UserInterface)]
		public void OnFtmDatabaseOpened(object sender, EventArgs e)
		{
			// Passing false makes Get return null instead of throwing when no data service is
			// registered. If the service is not a DataManager, the previous handle stays, yet the
			// menu is still enabled.
			var dm = this.WorkItem.Services.Get<IDataService>(false) as DataManager;
			if (dm != null)
			{
				_nextDb = dm.NextDB;
			}
			//Set Menu enabled state
			this.SetMenuEnabledState(true);
		}

		[EventSubscription("FtmDatabaseClosed", ThreadOption.UserInterface)]
		public void OnFtmDatabaseClosed(object sender, EventArgs e)
		{
			_nextDb = null;
			//Set Menu enabled state
			this.SetMenuEnabledState(false);
		}

		/// <summary>
		/// The master list is read first only to snapshot enabled flags, and is then cleared, so
		/// only entries described by a folder file survive. For example, if a file says
		/// active=false for A but the master list said True, A ends up enabled. The master list is
		/// rewritten only after loading, so entries removed by failed loads are not saved back.
		/// </summary>
		private void LoadAssemblies()
		{
			//Load Master File List
			this.ReadXmlConfiguration(null, true);
			//Resave Old Settings
			Dictionary<string, PluginWrapper> oldSaved = new Dictionary<string, PluginWrapper>(this.plugins);

			// Failures here are swallowed, which leaves the directory path as Run set it.
			try
			{
				//Zero out the Master settings because we are going to write it out again if we need to.
				CleanDefaultSettingsConfiguratoin();

				//Find Full path to plugins directory.
				this.pluginDirectory = System.IO.Path.GetFullPath(this.pluginDirectory);
			}
			catch {}


			//Search the plugin directory and load each xml file there.
			if(System.IO.Directory.Exists(this.pluginDirectory))
			{
				//Read each XML file for plugin definitions
				string[] files = System.IO.Directory.GetFiles(this.pluginDirectory);
				foreach(string xmlFile in files)
				{
					// GetExtension includes the dot, so ".Config" lowers to ".config" and matches.
					// Every other file in the folder, the DLLs included, is skipped.
					string ext = System.IO.Path.GetExtension(xmlFile);

					if(ext.ToLower() == "xml" || ext.ToLower() == "config" || ext.ToLower() == ".xml" || ext.ToLower() == ".config")
					{
						this.ReadXmlConfiguration(xmlFile, false);
					}
				}
			}
			
			//Restore Old Enabled State
			foreach(KeyValuePair<string, PluginWrapper> kvp in this.plugins)
			{
				PluginWrapper org;
				if(oldSaved.TryGetValue(kvp.Key, out org))
				{
					kvp.Value.Enabled = org.Enabled;
				}
			}

			Dictionary<string, PluginWrapper> loadedAssemblies = new Dictionary<string, PluginWrapper>();
			// Iterates a copy, because LoadAssembly removes rejected entries from this.plugins and
			// changing the live dictionary would break the enumeration.
			Dictionary<string, PluginWrapper> pluginClone = new Dictionary<string, PluginWrapper>(this.plugins);
			foreach(PluginWrapper p in pluginClone.Values)
			{
				// Keyed by FullPath, so a DLL named by several entries loads only once; that
				// single load gives each of its plugin classes to the wrapper whose name matches.
				// Disabled entries are not loaded here.
				if(p.Enabled == true && !loadedAssemblies.ContainsKey(p.FullPath))
				{
					if(this.LoadAssembly(p))
					{
						loadedAssemblies.Add(p.FullPath, p);
					}
				}
			}

			//Resave the master file list
			this.WriteXmlConfiguration(null, true);

			//Refresh the Export control with the new plugins
			this.RefreshMenuSystem();
		}
		
		/// <summary>
		/// The plugin information is stored either in the global setting or each individual XML file.
		/// Read each of the fields and save them in our local dictionary.
		/// The plugins that have been deleted will not exist in the dictionary and the plugins that we 
		/// have added will also not be in the dictionary.
		/// </summary>
		private void ReadXmlConfiguration(string filename, bool master)
		{
			// Only top-level plugins elements and their direct plugin children are read, with
			// names compared case-insensitively. A missing name, active, location or dll attribute
			// throws, and the single catch ends the whole file while keeping the entries already
			// added. The active value goes through bool.TryParse, so "true" or "TRUE" enables the
			// entry and any other value disables it.
			try
			{
				XmlDocument doc = new XmlDocument();
				
				//Master file is stored as a setting.
				if(master == true)
				{
					// The master list is an XML string stored in the Plugins setting, not a file.
					doc.LoadXml(FTM.Plugins.Properties.Settings.Default.Plugins);
				}
				else
				{
					doc.Load(filename);
				}
			
				//Iterate through all the Nodes looking for <plugins>
				foreach(XmlNode child in doc.ChildNodes)
				{
					if(child.Name.ToLower() == "plugins")
					{
						//Look for <plugin> node info
						foreach(XmlNode pluginNode in child.ChildNodes)
						{
							if(pluginNode.Name.ToLower() == "plugin")
							{
								string name = pluginNode.Attributes["name"].InnerText;
								string active = pluginNode.Attributes["active"].InnerText;
								string location = pluginNode.Attributes["location"].InnerText;
								string dll = pluginNode.Attributes["dll"].InnerText;
								
								//Validate the location.
								if(location == null || location.Length == 0)
								{
									// An empty location means the DLL sits in the plugin folder.
									location = this.pluginDirectory;
								}
								
								if(name != null && name.Length > 0)
								{
									PluginWrapper temp;
                                    if(this.plugins.ContainsKey(name))
                                    {
                                        // For a name already present, only the master list resets
                                        // the enabled flag. A later folder file that repeats a
                                        // name keeps the flag but still overwrites the file,
                                        // location and DLL below, so the last file read wins.
                                        temp = this.plugins[name];
                                        //Only update active state from master file
                                        if(master == true)
                                        {
                                            temp.Enabled = false;
                                            bool ret = false;
                                            if(bool.TryParse(active, out ret))
                                            {
                                                temp.Enabled = ret;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        temp = new PluginWrapper();
                                        this.plugins.Add(name, temp);
                                        
                                        temp.Enabled = false;
                                        bool ret = false;
                                        if(bool.TryParse(active, out ret))
                                        {
                                            temp.Enabled = ret;
                                        }
                                    }

                                    temp.XmlFilename = filename;
                                    temp.Name = name;
                                    temp.Location = location;
                                    temp.Dll = dll;
								}
							}
						}
					}
				}
				
			}
			catch{}
		}

		/// <summary>
		/// Replaces the master setting with an empty plugins document and empties the dictionary.
		/// LoadAssemblies calls it after taking its snapshot, so until the list is written again
		/// that snapshot is the only copy of the old flags.
		/// </summary>
		private void CleanDefaultSettingsConfiguratoin()
		{
			System.IO.MemoryStream memoryStream = new MemoryStream();
			XmlWriter writer = new XmlTextWriter(memoryStream,Encoding.UTF8);

			writer.WriteStartDocument();
			writer.WriteStartElement("plugins");
			writer.WriteEndElement();//plugins
			writer.WriteEndDocument();
			// Flush, then rewind, so the reader sees the complete document the writer produced.
			writer.Flush();
			
			memoryStream.Seek(0, SeekOrigin.Begin);
			
			using(StreamReader reader = new StreamReader(memoryStream))
			{
				FTM.Plugins.Properties.Settings.Default.Plugins = reader.ReadToEnd();
			}
			
			writer.Close();

			//Zero out saved plugin settings
			this.plugins.Clear();
		}
			
		/// <summary>
		/// With master true the document goes into the settings string; otherwise it is written to
		/// the named file. Every entry is written, enabled or not, and active is written as "True"
		/// or "False" by bool.ToString, which ReadXmlConfiguration parses back. Any error is
		/// swallowed.
		/// </summary>
		private void WriteXmlConfiguration(string filename, bool master)
		{
			//Write it out
			try
			{
				XmlTextWriter writer = null;
				MemoryStream memoryStream = new MemoryStream();
				
				if(master == true)
				{
					writer = new XmlTextWriter(memoryStream,Encoding.UTF8);
				}
				else
				{
					writer = new XmlTextWriter(filename,Encoding.UTF8);
				}
				
				writer.WriteStartDocument();
				writer.WriteStartElement("plugins");

				foreach(PluginWrapper p in this.plugins.Values)
				{
					writer.WriteStartElement("plugin");
					writer.WriteAttributeString("name", p.Name);
					writer.WriteAttributeString("active", p.Enabled.ToString());
					writer.WriteAttributeString("location", p.Location);
					writer.WriteAttributeString("dll", p.Dll);
					writer.WriteEndElement(); //plugin						
				}
				
				writer.WriteEndElement(); //plugins
				writer.WriteEndDocument();
				writer.Flush();
				
				if(master == true)
				{
					memoryStream.Seek(0, SeekOrigin.Begin);
					
					StreamReader reader = new StreamReader(memoryStream);
					FTM.Plugins.Properties.Settings.Default.Plugins = reader.ReadToEnd();
				}
				
				writer.Close();
			}
			catch{}
		}
		/// <summary>
		/// Returns false, and removes the wrapper from the dictionary, when the DLL cannot be
		/// loaded or its types read, or when it fails the authorization check or a whitelist.
		/// Otherwise it returns true, including when no plugin class was found.
		/// </summary>
		private bool LoadAssembly(PluginWrapper pluginWrapper)
		{
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
			

			try
			{
				string filePath = pluginWrapper.FullPath;
				Assembly theAssembly = Assembly.LoadFrom(filePath);

				string pluginAssemblyShortName;
				bool pluginIsOldVersion = false;
				string oldMessage = string.Empty;
				List<string> customAssemblyWhiteList = null; // also look for a "whitelist" of pre-approved plugin assembly files.
				List<string> customPluginWhiteList = null;

				// Besides authorizing, IsAuthorized reports whether the plugin is an old version,
				// the message stored with it, and optional whitelists of DLL file hashes and of
				// plugin display-name hashes.
				if (!PluginSecurityManager.IsAuthorized(theAssembly, out pluginAssemblyShortName, out pluginIsOldVersion, out oldMessage, out customPluginWhiteList, out customAssemblyWhiteList))
				{
					ShowUnauthorizedDialog(theAssembly, pluginAssemblyShortName);

					if (plugins.ContainsKey(pluginWrapper.Name))
					{
						plugins.Remove(pluginWrapper.Name);
					}

					return false;
				}

				// When the assembly whitelist is not empty, it must contain the SHA-256 of the DLL
				// file. A null or empty list skips this check.
				if (customAssemblyWhiteList != null && customAssemblyWhiteList.Any())
				{
					var sha256 = SharedFTMSecure.HashUtil.GetFileSHA256(filePath);
					if (!customAssemblyWhiteList.Contains(sha256))
					{
						ShowUnauthorizedDialog(theAssembly, pluginAssemblyShortName);

						if (plugins.ContainsKey(pluginWrapper.Name))
						{
							plugins.Remove(pluginWrapper.Name);
						}
						
						return false;
					}
				}

				//Try to find a type in the loaded assembly 
				//that implements a IPlugin interface.
				bool found = false;
				Type[] types = null;
				try
				{
					types = theAssembly.GetTypes();
				}
					//For old plugins GetTypes() may fail on some classes; in that case we retrieve
					//what we can and then check which of the readable classes implement IPlugin.
				catch (ReflectionTypeLoadException e)
				{
					// Old-version plugins keep the types that did load;
					// ReflectionTypeLoadException.Types holds null for the rest, which is why
					// there is a null test below. For newer plugins the exception is rethrown and
					// ends in the outer catch.
					if (pluginIsOldVersion)
					{
						types = e.Types;
					}
					else
					{
						throw;
					}
				}
				if (types != null)
				{
					foreach (Type myTypes in types)
					{
						// Each non-null class implementing IPlugin is instantiated, even one whose
						// name matches no wrapper.
						if ((myTypes != null) && myTypes.IsClass && typeof(IPlugin).IsAssignableFrom(myTypes))
						{
							found = true;
							var plugin = (IPlugin) theAssembly.CreateInstance(myTypes.FullName);
							// Matched by the Name the plugin object reports, not by the wrapper's
							// configured name, so a plugin whose Name differs from its XML entry
							// leaves its wrapper with no Plugin.
							if (this.plugins.ContainsKey(plugin.Name))
							{

								// give one last chance to verify the file
								if (customPluginWhiteList != null && customPluginWhiteList.Any())
								{
									// The plugin whitelist holds hex SHA-256 hashes of display
									// names; a null DisplayName is hashed as the empty string.
									string plgHash = SharedFTMSecure.HashUtil.GetHash(plugin.DisplayName ?? string.Empty, SharedFTMSecure.HashUtil.HashType.SHA256, SharedFTMSecure.HashStandard.Hex);
									if (!customPluginWhiteList.Contains(plgHash))
									{
										ShowUnauthorizedDialog(theAssembly, pluginAssemblyShortName);

										if (plugins.ContainsKey(pluginWrapper.Name))
										{
											plugins.Remove(pluginWrapper.Name);
										}
										
										return false;
										
									}
								}

								this.plugins[plugin.Name].Plugin = plugin;
							}

							// Export-capable classes are recorded here whether or not a wrapper
							// matched them.
							if (typeof(ISupportsFileExport).IsAssignableFrom(myTypes))
							{
								exportPlugins.Add(new Tuple<ISupportsFileExport, bool, string>((ISupportsFileExport)plugin, pluginIsOldVersion, oldMessage));
							}
						}
					}
				}

				//plugin code is correct, but an old version.
				if (!found)
				{
					// With no plugin class found, the entry counts as old and is listed once per
					// name with an EmptyPlugin. Its display text comes from the wrapper, which
					// returns empty strings while it holds no plugin.
					pluginIsOldVersion = true;
					if (!string.IsNullOrEmpty(pluginWrapper.Name) && !illegalOldPlugins.ContainsKey(pluginWrapper.Name))
					{
						illegalOldPlugins.Add(pluginWrapper.Name, new Tuple<ISupportsFileExport, bool, string>(new EmptyPlugin(pluginWrapper.Name, pluginWrapper.DisplayName, pluginWrapper.DisplayDescription), true, oldMessage));
					}
				}

                // Stored on the wrapper so that RefreshMenuSystem builds the menu tuple with the
                // same flag and message.
                pluginWrapper.IsOldVersion = pluginIsOldVersion;
                pluginWrapper.OldVersionURL = oldMessage;

			}
			catch
			{
				if(this.plugins.ContainsKey(pluginWrapper.Name))
				{
					this.plugins.Remove(pluginWrapper.Name);
				}
				return false;
			}
			finally
			{
				// Removing a new delegate works, because delegates to the same static method
				// compare equal.
				AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
			}

			return true;
		}

		private void ShowUnauthorizedDialog(Assembly pluginAssembly, string pluginName)
		{
		}

		static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly MyAssembly = null;
			string[] splits = args?.Name?.Split(',');
			string assemblyNameToResolve = splits != null && splits.Length > 0 ? splits[0] : null;
            if (assemblyNameToResolve != null)
            {
                MyAssembly = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(asm => asm.GetName().Name == assemblyNameToResolve).FirstOrDefault();
            }
            return MyAssembly;
		}
		
		/// <summary>
		/// Rebuilds the export submenu from scratch. It adds one item per enabled wrapper that
		/// holds a loaded export plugin, then one per DLL without plugin classes whose wrapper is
		/// still present and enabled. Items come from the wrappers, not from exportPlugins, so an
		/// export class with no matching wrapper gets no menu item.
		/// </summary>
		private void RefreshMenuSystem()
		{
			if(this.FileExportMenu == null)
			{
				return;
			}
			
			this.FileExportMenu.DropDownItems.Clear();
            SetMenuEnabledState(_nextDb != null);
			foreach(PluginWrapper p in this.plugins.Values)
			{
                // A wrapper's PluginType is always FileExport, so the type test on Plugin is the
                // one that decides.
                if (p.Enabled && p.PluginType == PluginType.FileExport && p.Plugin is ISupportsFileExport)
                {
                    this.AddExportMenuItem(new Tuple<ISupportsFileExport, bool,string>((ISupportsFileExport)p.Plugin, p.IsOldVersion, p.OldVersionURL), this.exportPlugins.Count - 1);
                }
			}
			foreach (Tuple<ISupportsFileExport, bool,string> p in illegalOldPlugins.Values)
			{
				if( p.Item1 is EmptyPlugin && !string.IsNullOrEmpty(p.Item1.Name) && plugins.ContainsKey(p.Item1.Name) && plugins[p.Item1.Name].Enabled)
				{
					AddExportMenuItem(p, this.exportPlugins.Count - 1);
				}
			}
		}
		
		private void AddExportMenuItem(Tuple<ISupportsFileExport, bool, string> plugin, int index)
		{
			ToolStripMenuItem myMenuItem = new ToolStripMenuItem(plugin.Item1.DisplayName);
			myMenuItem.ToolTipText = plugin.Item1.DisplayDescription;
			// The tuple travels in Tag and the click handler casts it back, so Tag must keep
			// exactly this type.
			myMenuItem.Tag = plugin;
			myMenuItem.Click += exportWithPluginItem_Click;
			this.FileExportMenu.DropDownItems.Add(myMenuItem);
		}

		private void SetMenuEnabledState(bool enabled)
		{
			this.FileExportMenu.Enabled = enabled;
		}
		
		private void exportWithPluginItem_Click(object sender, EventArgs e)
		{
            // The resolve handler stays attached during the export, so types the plugin loads on
            // demand also resolve against assemblies already loaded.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
			try
			{
			    this.PerformExport((Tuple<ISupportsFileExport, bool, string>)((ToolStripMenuItem)sender).Tag);
			}
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
            }
		}

		[CommandHandlerAttribute("ManagePlugins")]
		public void ManagePlugins(object sender, EventArgs e)
		{
			using(PluginManagerForm dlg = new PluginManagerForm())
			{
				// The form lists these same wrapper objects and, on OK, adds wrappers from browsed
				// files into this dictionary, so the changes are already in place when ShowDialog
				// returns.
				dlg.SetPlugins(plugins);
				// ItemWasModified is also true after merely selecting an entry, so the branch
				// below runs then too.
				if(dlg.ShowDialog() == DialogResult.OK)
				{
                    //Log plugin updates.  We don't care about the version of installed plugins at this point.
                    if (dlg.ItemWasModified)
                    {
                        FTM.Shared.Utils.InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 7, "General.Plugins", null);

                        if (!this.PluginsModified())
                        {
                            MessageBox.Show(GlobalStrings.ModificationsMadeToThePluginsWereNotSaved);
                        }
                    }
				}
			}
		}

		/// <summary>
		/// Loads only wrappers flagged Modified that have no plugin yet, whatever their enabled
		/// flag, and clears that flag. It then rebuilds the menu and saves the master list.
		/// LoadAssembly's result is not used: false comes only from an exception escaping this
		/// block.
		/// </summary>
		private bool PluginsModified()
		{
			//Retrieve the changes not the entire list because this will be faster!
			try
			{
				// Iterates a copy, because LoadAssembly can remove the entry being visited.
				foreach(PluginWrapper p in new List<PluginWrapper>(this.plugins.Values))
				{
					if(p.Modified)
					{
						p.Modified = false;
						//If not loaded try to load it.
						if(p.Plugin == null)
						{
							LoadAssembly(p);
						}
					}
				}
				
				this.RefreshMenuSystem();
				
				this.WriteXmlConfiguration(null, true);
			}
			catch
			{
				return false;
			}
			return true;
		}

		#region Export Actions
		/// <summary>
		/// Index into exportPlugins, which holds entries in load order; an index past its end
		/// throws.
		/// </summary>
		protected void PerformExport(int commandIndex)
		{
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            try
            {
                this.PerformExport(this.exportPlugins[commandIndex]);
            }
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
            }
		}
		
		/// <summary>
		/// Item2 true sends the user to OldPluginDialog instead of exporting. Otherwise the
		/// plugin's settings decide whether a save dialog picks the path; without that dialog the
		/// plugin receives a null path, and cancelling the dialog ends without an export.
		/// </summary>
		protected void PerformExport(Tuple<ISupportsFileExport, bool, string>plugin)
		{
			if(plugin == null || plugin.Item1 == null)
			{
				return;
			}

			//Plugin object is valid
			if(!plugin.Item2)
			{
				string filePath = null;
				try
				{
					//Where should the file be saved?
					FileExportPluginSettings settings = plugin.Item1.PluginSettings;
					// A plugin returning null settings throws here and lands in the catch, which
					// shows the export error.
					if(settings.DisplaySaveFileDialog == true)
					{
						//Display SaveFileDialog
						using(SaveFileDialog dlg = new SaveFileDialog())
						{
							dlg.FileName = settings.FileName;
							dlg.Filter = settings.FileFilter;
							DialogResult res = dlg.ShowDialog();
							if(res == DialogResult.OK)
							{
								filePath = dlg.FileName;
							}
							else
							{
								return;
							}
						}
					}
				}
				catch
				{
					MessageBox.Show(GlobalStrings.ErrorPerformingExport, GlobalStrings.PlugInError);
					return;
				}	
					
				//Run the export process
				//Assemble a dataservice
                if (_nextDb != null)
                {
                    // A fresh DataManager over the open database is built for each export and
                    // disposed in finally.
                    IDataService dm = new DataManager(_nextDb, true);
                    try
                    {
                        (dm as DataManager).AccessDenied += ModuleController_AccessDenied;
                        // The first open form stays disabled while the plugin runs and is
                        // re-enabled in finally, whatever happens.
                        Application.OpenForms[0].Enabled = false;

                        FileOperationResults res = RunPluginWithDialog(plugin, dm, filePath);
                        // A null result counts as success; only an explicit failure shows the
                        // plugin's message.
                        if (res != null && !res.Success)
                        {
                            MessageBox.Show(res.Messsage, GlobalStrings.ErrorPerformingExport);
                        }
                    }
                    catch
                    {
                        MessageBox.Show(GlobalStrings.ErrorPerformingExport, GlobalStrings.PlugInError);
                        return;
                    }
                    finally
                    {
                        if (dm is DataManager)
                        {
                            (dm as DataManager).AccessDenied -= ModuleController_AccessDenied;
                        }
                        dm.Dispose();
                        dm = null;
                        Application.OpenForms[0].Enabled = true;
                    }
                }
                else
                {
                    MessageBox.Show(GlobalStrings.NoDatabaseToExport, GlobalStrings.ThereMustBeAnOpenFtmDatabaseToPerformAnExport);
                }
			}
			else
			{
				//Plugin is an old version
				//Display a message and bail out (exit)
				using(OldPluginDialog dlg = new OldPluginDialog(string.Format(FTM.Plugins.Properties.Resources.OldPluginMessage, plugin.Item1.Name)))
				{
					DialogResult res = DialogResult.OK;
					// The dialog is owned by the most recently opened form and shown through
					// Invoke on that form's thread.
					Form frm = Application.OpenForms.Cast<Form>().Last();
					if (frm != null)
					{
						frm.Invoke((Action) (() => { res = dlg.ShowDialog(frm); }));
					}
					else
					{
						res = dlg.ShowDialog();
					}
					// OK comes only from the download button. Item3, the message from the security
					// check, is then opened as a URL if it is not blank.
					if (res == DialogResult.OK && !string.IsNullOrWhiteSpace(plugin.Item3))
					{
						FTM.Shared.Utils.OpenUrlInBrowser(plugin.Item3);
					}

				}
				return ;
			}
		}

        /// <summary>
        /// Shows a progress box with no buttons around the synchronous export. Closing it in
        /// finally means an exception from the plugin still closes the box before it reaches
        /// PerformExport's catch.
        /// </summary>
        private FileOperationResults RunPluginWithDialog(Tuple<ISupportsFileExport, bool, string> plugin, IDataService dm, string filePath)
        {
            IMessageBox processDlg = CustomMessageBoxHelper.CreateStandardDialog(WorkItem.Services.Get<IFTMMessageBoxService>(), GlobalStrings.ProductName, string.Format(FTM.Plugins.Properties.Resources.PluginRunningHeader, plugin.Item1.DisplayName),
            FTM.Plugins.Properties.Resources.PluginRunningDescription, MessageBoxService.Image.Information, new MessageBoxService.ButtonInfo[0], null, null, false);
            processDlg.Show();

          
            FileOperationResults fileOperationResults;
            try
            {
                fileOperationResults = plugin.Item1.PerformExport(dm, filePath);
            }
            finally
            {
                processDlg.Close();
            }

            return fileOperationResults;
        }
        #endregion Export Actions

		#region events
		private void ModuleController_AccessDenied(object sender, AccessDeniedEventArgs e)
		{

		}
        #endregion
    }
}
