/*
 * Finds, loads and lists file-export plugins, and routes clicks on export menu items to them. Run
 * resolves a plugins folder next to the executable and calls LoadAssemblies. That reads every .xml
 * or .config file in the folder into a dictionary keyed by plugin name, loads each enabled
 * plugin's assembly, writes the merged list back into the Plugins setting and rebuilds the export
 * submenu. Database open and close events keep _nextDb and the submenu's enabled state in step,
 * and an export runs only while a database is open. The ManagePlugins command lets the user edit
 * the list; the plugins it marks as modified are then loaded, and the menu and the setting are
 * rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using FTM.Data;
using FTM.Data.NextDB;
using FTM.Plugins.External;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.SmartClient.Library;
using System.Windows;

namespace FTM.Plugins
{
    public class ModuleController : WorkItemController
    {
        /// <summary>
        /// Map Type PlugName
        /// </summary>
        private Dictionary<string, PluginWrapper> plugins = new Dictionary<string, PluginWrapper>();

        /// <summary>
        /// List of export plugins and their availability (if the plugin is old or the asembly is unauthorized, uses EmptyPlugin to create a non-functional plugin )
        /// </summary>
        private List<Tuple<ISupportsFileExport, bool, string>> exportPlugins = new List<Tuple<ISupportsFileExport, bool, string>>();

        /// <summary>
        /// List of old plugins with missing Assembly
        /// </summary>
        private Dictionary<string, Tuple<ISupportsFileExport, bool, string>> illegalOldPlugins = new Dictionary<string, Tuple<ISupportsFileExport, bool, string>>();

        /// <summary>
        /// Plugin Directory
        /// </summary>
        private string pluginDirectory = "plugins";

        /// <summary>
        /// Database object
        /// </summary>
        private IFtmDatabaseNext _nextDb = null;

        /// <summary>
        /// File Menu FileExportMenu (MainForm side)
        /// </summary>
        public ToolStripMenuItem FileExportMenu = null;

        /// <summary>
        /// Plugins Manu
        /// </summary>
        public ToolStripMenuItem ManagePluginsMenu = null;
        
        /// <summary>
        /// Workitem Run
        /// </summary>
        public override void Run()
        {
            // For an executable at X\app.exe this gives X\plugins, so plugins are found regardless
            // of the current working directory.
            pluginDirectory = System.IO.Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "plugins");
            LoadAssemblies();
        }


        /// <summary>
        /// Handled on the UI thread because it changes the enabled state of a menu item.
        /// </summary>
        [EventSubscription("FtmDatabaseOpened", ThreadOption.UserInterface)]
        public void OnFtmDatabaseOpened(object sender, EventArgs e)
        {
            // The as cast gives null for any IDataService that is not a DataManager; _nextDb then
            // keeps its previous value, although the menu is still enabled below.
            DataManager dataManager = this.WorkItem.Services.Get<IDataService>(false) as DataManager;
            if (dataManager != null)
            {
                _nextDb = dataManager.NextDB;

            }
            SetMenuEnabledState(true);
        }
        [EventSubscription("FtmDatabaseClosed", ThreadOption.UserInterface)]
        public void OnFtmDatabaseClosed(object sender, EventArgs e)
        {
            // After this, clicking an export item shows the no-database message instead of calling
            // the plugin.
            _nextDb = null;
            SetMenuEnabledState(false);
        }

        /// <summary>
        /// Loads Assemblies for External Plugins defined on plugin directory
        /// </summary>
        private void LoadAssemblies()
        {
            // Failures in resetting the setting or in resolving the path are swallowed, and
            // loading goes on with whatever pluginDirectory already holds.
            try
            {
                //  Clean Default Settings->Plugins Configuration (old configuration, we move to XML control file)
                CleanDefaultSettingsConfiguratoin();

                //  Path to Absolute Path if neccesary
                pluginDirectory = Path.GetFullPath(pluginDirectory);
		
            }
            catch { }
           
            // Loop on configuration xml files
            if(Directory.Exists(pluginDirectory))
            {
                // GetFiles is not recursive, so only configuration files directly in the plugins
                // folder are read, in the order the file system returns them.
                foreach(string file in Directory.GetFiles(pluginDirectory))
                {
                    string fileExtension = System.IO.Path.GetExtension(file);
                    // Path.GetExtension keeps the leading dot, so only the ".xml" and ".config"
                    // comparisons can match; ToLower lets "a.XML" match as well.
                    if( fileExtension.ToLower() == "xml" || fileExtension.ToLower() == "config" || fileExtension.ToLower() == ".xml" || fileExtension.ToLower() == ".config")
                    {
                        ReadXmlConfiguration(file,false);
                    }    
                }
            }
            
            Dictionary<string, PluginWrapper> loadedPlugins = new Dictionary<string, PluginWrapper>();
            // The loop works on a copy because LoadAssembly removes failed plugins from the
            // plugins dictionary, and enumerating that dictionary directly would throw when it
            // changes.
            Dictionary<string, PluginWrapper> plugins2Load = new Dictionary<string, PluginWrapper>(plugins);
            foreach (PluginWrapper pWrapper in plugins2Load.Values)
            {
                if (pWrapper.Enabled)
                {
                    // Keyed by FullPath, so when two configuration entries point at the same DLL
                    // the assembly is loaded only once. If a load fails, a later entry with that
                    // path is tried again.
                    if (!loadedPlugins.ContainsKey(pWrapper.FullPath))
                    {
                        if (LoadAssembly(pWrapper))
                        {
                            loadedPlugins.Add(pWrapper.FullPath, pWrapper);
                        }
                    }
                }
            }

            // Writes every surviving wrapper into the Plugins setting, which
            // CleanDefaultSettingsConfiguratoin emptied at the start. Refused or failed plugins
            // are already gone from the dictionary, so they are left out.
            WriteXmlConfiguration(null, true);
            RefreshMenuSystem();
        }

        /// <summary>
        /// Read Plugin Configuration XML
        /// </summary>
        /// <param name="filename">Plugin Configuration XML (master -> Settings file)</param>
        /// <param name="master">Configuration file (master -> Settings file)</param>
        private void ReadXmlConfiguration(string filename,bool master)
        {
            // Any exception ends the reading of this file silently. Plugins added from earlier
            // nodes in the same file stay in the dictionary.
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched.
                doc.XmlResolver = null;
                if (master)
                {
                    doc.LoadXml(Properties.Settings.Default.Plugins);
                }
                else
                {
                    doc.Load(filename);
                }  

                // Read Configuration Options (disabled by one reading master configuration if it is set to false)
                foreach (XmlNode node in doc.ChildNodes)
                {
                    // Only children of a top-level element named "plugins" (in any letter case)
                    // are read; other elements are ignored.
                    if (node.Name.ToLower() == "plugins")
                    {
                        foreach (XmlNode pluginNode in node.ChildNodes)
                        {
                            if (pluginNode.Name.ToLower() == "plugin")
                            {
                                // All four attributes are required. A missing one makes the
                                // indexer return null, and the InnerText access then throws, which
                                // ends the reading of this file.
                                string name = pluginNode.Attributes["name"].InnerText;
                                string active = pluginNode.Attributes["active"].InnerText;
                                string location = pluginNode.Attributes["location"].InnerText;
                                string dll = pluginNode.Attributes["dll"].InnerText;
                                // An empty location attribute means the DLL lives in the plugins
                                // folder itself.
                                if( (location == null) || (location.Length == 0)) location = pluginDirectory;
                                // Entries with an empty name are skipped, because the name is the
                                // dictionary key.
                                if (name != null && name.Length > 0)
                                {
                                    PluginWrapper plugin;
                                    // For a name already seen, Enabled changes only in master
                                    // mode. When a second configuration file repeats a name, the
                                    // first file's active value stays, while the source file,
                                    // location and dll are overwritten.
                                    if (plugins.ContainsKey(name))
                                    {
                                        plugin = plugins[name];
                                        if (master)
                                        {
                                            // Disabling first means an unparsable active value
                                            // such as "yes" leaves the plugin disabled.
                                            // Boolean.TryParse accepts "True" or "false" in any
                                            // case, but not "1".
                                            plugin.Enabled = false;
                                            bool value = false;
                                            if (Boolean.TryParse(active, out value))
                                            {
                                                plugin.Enabled = value;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        plugin = new PluginWrapper();
                                        plugins.Add(name, plugin);
                                        plugin.Enabled = false;
                                        bool value = false;
                                        if (Boolean.TryParse(active, out value))
                                        {
                                            plugin.Enabled = value;
                                        }
                                    }
                                    // Records which file the entry came from; in master mode this
                                    // is whatever filename argument was passed.
                                    plugin.XmlFilename = filename;
                                    plugin.Name = name;
                                    plugin.Location = location;
                                    plugin.Dll = dll;
                                }
                            }                          
                        }
                    }
                }
            }
            catch { }
        }

        private void CleanDefaultSettingsConfiguratoin()
        {
            // Replaces the Plugins setting with an empty plugins element, so the setting is
            // rebuilt only from the configuration files read afterwards.
            MemoryStream mem = new MemoryStream();
            XmlWriter writer = new XmlTextWriter(mem, Encoding.UTF8);
            //  <plugins></plugins>
            writer.WriteStartDocument();
            writer.WriteStartElement("plugins");
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();
            // Rewinds the buffer so the reader starts at the XML declaration. StreamReader also
            // skips the UTF-8 byte order mark that the writer emits.
            mem.Seek(0, SeekOrigin.Begin);
            using (StreamReader reader = new StreamReader(mem))
            {
                Properties.Settings.Default.Plugins = reader.ReadToEnd();
            }
            writer.Close();

        }

        /// <summary>
        /// Writes local plugin configuration into and XML file. Puts into master settings the local xml filename path
        /// </summary>
        /// <param name="filename">Plugin Configuration XML (master -> Settings file)</param>
        /// <param name="master">Configuration file (master -> Settings file)</param>
        private void WriteXmlConfiguration(string filename, bool master)
        {
            // Failures are swallowed and leave the setting or file as it was; the caller cannot
            // tell whether the write happened.
            try
            {
                XmlTextWriter writer = null;
                MemoryStream mem = new MemoryStream();
                // Master mode writes into a memory buffer that becomes the Plugins setting;
                // otherwise the XML goes straight to the named file.
                if (master)
                {
                    //  We write llocal Plugins configuration into master configuration file
                    writer = new XmlTextWriter(mem, Encoding.UTF8);
                }
                else
                {
                    writer = new XmlTextWriter(filename, Encoding.UTF8);
                }

                writer.WriteStartDocument();
                writer.WriteStartElement("plugins");
                
                foreach (PluginWrapper plugin in plugins.Values)
                {
                    writer.WriteStartElement("plugin");

                    writer.WriteAttributeString("name", plugin.Name);
                    // Enabled.ToString() gives "True" or "False", which Boolean.TryParse reads
                    // back when the configuration is parsed again.
                    writer.WriteAttributeString("active", plugin.Enabled.ToString());
                    writer.WriteAttributeString("location", plugin.Location);
                    writer.WriteAttributeString("dll", plugin.Dll);
                    writer.WriteEndElement();
                }
                            
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                // Only the in-memory copy has to be read back and stored; a file write is complete
                // once it is flushed.
                if (master)
                {
                    mem.Seek(0, SeekOrigin.Begin);
                    StreamReader reader = new StreamReader(mem);
                    Properties.Settings.Default.Plugins = reader.ReadToEnd();
                }
                writer.Close();
                 
            }
            catch { }
        }

        /// <summary>
        /// Loads plugin Assembly
        /// </summary>
        /// <param name="pluginWrapper"></param>
        /// <returns></returns>
        private bool LoadAssembly(PluginWrapper pluginWrapper)
        {
            // While the assembly and its types load, dependency requests are answered from
            // assemblies already loaded in the process. The finally block removes the handler;
            // removal matches because both delegates wrap the same static method.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            try
            {
                
                Assembly asm = Assembly.LoadFrom(pluginWrapper.FullPath);
                string company;
                bool old = false;
                string oldURL = string.Empty;
                // Besides the yes or no answer, this reports the expected publisher, whether the
                // plugin counts as an old version, and where to get an update.
                if(!PluginSecurityManager.IsAuthorized(asm, out company, out old, out oldURL))
                {
                    
                    //  Not Authorized Plugin or Plugin from another publisher
                    string assemblyCompany = FileVersionInfo.GetVersionInfo(asm.Location).CompanyName;
                    using (UnauthorizedPluginDialog dlg = new UnauthorizedPluginDialog (
                        String.Format (Properties.Resources.UnauthorizedPluginMessage, company, assemblyCompany))) 
                    {
                        DialogResult res = DialogResult.OK;
                        // The dialog is owned by the most recently opened form and shown through
                        // Invoke on that form's thread. If no form is open, Last throws, and the
                        // catch below removes the plugin.
                        var owner = (Form) Application.OpenForms.Cast<Form> ().Last ();
                        if (owner != null) {
                            owner.Invoke (new Action (() => res = dlg.ShowDialog (owner)));
                        } else {
                            res = dlg.ShowDialog ();
                        }
                        // OK sends the user to the page for finding plugins; any other result just
                        // closes the dialog.
                        if (res == DialogResult.OK) {
                            Utils.OpenUrlInBrowser (Properties.Resources.FindPluginUrl);
                        }
                    }  
                    // Remove from Plugin Collection
                    if (plugins.ContainsKey(pluginWrapper.Name))
                    {
                        plugins.Remove(pluginWrapper.Name);
                    }
                    return false;
                }
                bool anyNew = false;
                // GetTypes throws if a plugin type's dependencies cannot be resolved; that goes to
                // the catch, which drops the plugin.
                foreach (Type t in asm.GetTypes())
                {
                    if (t.IsClass && typeof(IPlugin).IsAssignableFrom(t))
                    {
                        anyNew = true;
                        // Every class implementing IPlugin is created through its parameterless
                        // constructor, so one DLL can provide several plugins.
                        IPlugin plugin = (IPlugin)asm.CreateInstance(t.FullName);

                        // I just loaded a plugin I've found in plugin wrapper, so need to include the plugin instance
                        if (plugins.ContainsKey(plugin.Name))
                        {
                            plugins[plugin.Name].Plugin = plugin;
                        }

                        // Export-capable instances also go into exportPlugins, carrying the old
                        // flag and URL from the authorization check.
                        if (typeof(ISupportsFileExport).IsAssignableFrom(t) )
                        {
                            exportPlugins.Add(new Tuple<ISupportsFileExport, bool, string>((ISupportsFileExport)plugin, old, oldURL));
                        }
                    }
                }
                //  Plugin with unknown content, must be install again
                if(!anyNew)
                {
                    old = true;
                    //  Create an Empty Plugin
                    if(!string.IsNullOrEmpty(pluginWrapper.Name) && !illegalOldPlugins.ContainsKey(pluginWrapper.Name))
                    {
                        illegalOldPlugins.Add(pluginWrapper.Name, new Tuple<ISupportsFileExport, bool, string>( new EmptyPlugin(pluginWrapper.Name,pluginWrapper.DisplayName, pluginWrapper.DisplayDescription), true, oldURL));
                    } 
                }

                    // RefreshMenuSystem reads these flags to decide whether a click exports or
                    // shows the update dialog.
                    pluginWrapper.IsOldVersion = old;
                    pluginWrapper.OldVersionURL = oldURL;

                }
            catch 
            {
                // Remove this plugin if something is wrong with it...
                if (plugins.ContainsKey(pluginWrapper.Name))
                {
                    // Any failure, whether an unreadable file, an exception from the dialog, from
                    // GetTypes or from a constructor, removes the wrapper by name, just as a
                    // refusal does.
                    plugins.Remove(pluginWrapper.Name);
                }
                return false;
            }
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            }
                // Also returned for a DLL with no IPlugin class, which still counts as loaded and
                // is kept by its EmptyPlugin entry.
                return true;
        }

        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // This should be called when we try to load our 'exe' file
            Assembly resultingAssembly = null;

            string assemblyNameToResolve = args?.Name?.Split(',')?.FirstOrDefault();
            if (assemblyNameToResolve != null)
            {
                resultingAssembly = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(asm => asm.GetName().Name == assemblyNameToResolve)
                    .FirstOrDefault();
            }
            // Null lets the runtime go on with its normal handling, which fails the load if
            // nothing else finds the assembly.
            return resultingAssembly;
        }

        /// <summary>
        /// Refreshes Plugin Menu
        /// </summary>
        private void RefreshMenuSystem()
        {
            // Before refresh menu, FileExportMenu ref must be provided
            if (null == FileExportMenu)
                return;

            // Clears the submenu first, so calling this again after plugin changes does not
            // duplicate entries.
            FileExportMenu.DropDownItems.Clear();
            // The submenu is enabled only while a database is open, matching the open and close
            // events.
            SetMenuEnabledState((_nextDb != null));
            foreach (PluginWrapper pWrapper in plugins.Values)
            {
                if (pWrapper.Enabled)
                {
                    // Only FileExport wrappers get an entry; enabled plugins of any other type are
                    // skipped.
                    PluginType type = pWrapper.PluginType;
                    switch (type)
                    {
                        case PluginType.FileExport:
                            // The tuple is built from the wrapper's own old flag and URL, not
                            // taken from exportPlugins, so the update-or-export choice follows the
                            // wrapper.
                            AddExportMenuItem(
                            new Tuple<ISupportsFileExport, bool, string>((ISupportsFileExport)pWrapper.Plugin, pWrapper.IsOldVersion, pWrapper.OldVersionURL)
                            , exportPlugins.Count - 1);
                            break;
                    }
                }
            }
            // Add Empty Plugins if mandatory
            foreach (Tuple<ISupportsFileExport, bool, string> plugin in illegalOldPlugins.Values)
            {
                // A placeholder is listed only while a wrapper with its name is still in the
                // dictionary and enabled, so disabling it in the manager hides it too.
                if ((plugin.Item1 is EmptyPlugin) && !(string.IsNullOrEmpty(plugin.Item1.Name)))
                    if (plugins.ContainsKey(plugin.Item1.Name))
                        if (plugins[plugin.Item1.Name].Enabled)
                            AddExportMenuItem(plugin, exportPlugins.Count - 1);
            }

        }

        /// <summary>
        /// Add Menu Item into FileExportMenu for a Plugin in plugin collection
        /// </summary>
        /// <param name="plugin"></param>
        /// <param name="index"></param>
        private void AddExportMenuItem(Tuple<ISupportsFileExport, bool, string> plugin, int index)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(plugin.Item1.DisplayName);
            item.ToolTipText = plugin.Item1.DisplayDescription;
            // The tuple travels in Tag, and the click handler reads it back to know which plugin
            // and flags to use.
            item.Tag = plugin;
            item.Click += new EventHandler(exportWithPluginItem_Click);
            FileExportMenu.DropDownItems.Add(item);
        }

        private void SetMenuEnabledState(bool enabled)
        {
            // No null check: both callers depend on FileExportMenu having been assigned first.
            FileExportMenu.Enabled = enabled;
        }

        private void exportWithPluginItem_Click(object sender, EventArgs e)
        {
            // The resolve handler stays active during the export, so dependencies the plugin loads
            // lazily resolve to assemblies already in the process.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            try
            {
                PerformExport((Tuple<ISupportsFileExport, bool, string>)((ToolStripMenuItem)sender).Tag);
            }
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            }
        }
        /// <summary>
        /// Manages Plugins Form instance( for Plugin deactivation and new plugins )
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandlerAttribute("ManagePlugins")]
        public void ManagePlugins(object sender, EventArgs e)
        {
            // The form is disposed after use whatever the result; plugins change only if it
            // returns OK with modifications.
            using (PluginManagerForm form = new PluginManagerForm())
            {
                // The form gets the same dictionary instance, so wrappers it edits are the ones
                // PluginsModified then processes.
                form.SetPlugins(plugins);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    if (form.ItemWasModified == true)
                    {
                        // Records a plugin-settings change before the changes are applied.
                        Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, 7, "General.Plugins", null);
                        // A false result means an exception occurred while applying the changes; a
                        // plugin that merely fails to load is dropped without this message.
                        if (!PluginsModified())
                        {
                            MessageBox.Show(Shared.GlobalStrings.ModificationsMadeToThePluginsWereNotSaved);
                        }
                    }
                }
            }
        }

        // Plugins Configuration Manager Dialog has perform the modification into plugins
        private bool PluginsModified()
        {

            try
            {
                //  Load the assembly of each modified plugin that has no instance yet
                foreach (PluginWrapper plugin in new List<PluginWrapper>(plugins.Values))
                {
                    if (plugin.Modified)
                    {
                        // The flag is cleared before loading, so a failed load is not retried on
                        // the next pass.
                        plugin.Modified = false; 
                        // Only wrappers without an instance load their assembly. A plugin that is
                        // just switched on or off changes only what RefreshMenuSystem shows.
                        if (plugin.Plugin == null)
                        {
                            LoadAssembly(plugin);
                        }      
                    }
                }
                // The menu is rebuilt before the setting is written, so an exception from the
                // write still leaves the menu in step with the dictionary.
                RefreshMenuSystem();

                // Save configuration XML ( link between plugins and local xml )
                WriteXmlConfiguration(null, true);


            }
            catch { return false; }
            return true;
        }

        /// <summary>
        /// Performs the export with the plugin at the given index
        /// </summary>
        protected void PerformExport(int commandIndex)
        {
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            try
            {
                // An index outside exportPlugins throws ArgumentOutOfRangeException to the caller,
                // after the finally block has removed the handler.
                PerformExport(exportPlugins[commandIndex]);
            }
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            }
        }

        /// <summary>
        /// Performs the export with the given plugin, or offers an update for an old plugin
        /// </summary>
        /// <param name="plugin"></param>
        protected void PerformExport(Tuple<ISupportsFileExport, bool, string> plugin)
        {
            // Guards against a missing tuple or a tuple whose plugin is null.
            if(plugin?.Item1 == null)
                return;

            // When the old flag is set, the export is skipped and only the update dialog below is
            // shown.
            if(!plugin.Item2)
            {
                // Stays null when the plugin does not ask for a save dialog; the plugin then
                // receives a null path.
                string path = null;
                try
                {
                    // A null settings object, or any exception in the dialog, is caught below and
                    // reported as an export error.
                    FileExportPluginSettings pluginSettings = plugin.Item1.PluginSettings;
                    if (pluginSettings.DisplaySaveFileDialog)
                    {
                        using (SaveFileDialog dlg = new SaveFileDialog())
                        {
                            dlg.FileName = pluginSettings.FileName;
                            dlg.Filter = pluginSettings.FileFilter;
                            if (dlg.ShowDialog() == DialogResult.OK)
                            {
                                path = dlg.FileName;
                            }
                            else
                            {
                                // Cancelling the save dialog ends the export without any message.
                                return;
                            }
                        }
                    }
                }

                catch
                {
                    MessageBox.Show(Shared.GlobalStrings.ErrorPerformingExport, Shared.GlobalStrings.PlugInError);
                    return;
                }

                if (_nextDb != null)
                {
                    // The plugin gets its own DataManager over the open database, disposed as soon
                    // as the export ends.
                    using (var newMDS = new DataManager(_nextDb, false))
                    {
                        try
                        {
                            FileOperationResults results = plugin.Item1.PerformExport(newMDS, path);
                            // Both success and failure show the plugin's own message, with the
                            // title telling which one happened.
                            if (results.Success)
                            {
                                MessageBox.Show(results.Messsage, Shared.GlobalStrings.ExportSuccessful);
                            }
                            else
                            {
                                MessageBox.Show(results.Messsage, Shared.GlobalStrings.ErrorPerformingExport);
                            }
                        }
                        catch
                        {
                            // An exception thrown by the plugin is shown as a general plugin
                            // error, and the application carries on.
                            MessageBox.Show(Shared.GlobalStrings.ErrorPerformingExport, Shared.GlobalStrings.PlugInError);
                        }
                    }
                }
                else
                {
                    MessageBox.Show(Shared.GlobalStrings.NoDatabaseToExport, Shared.GlobalStrings.ThereMustBeAnOpenFtmDatabaseToPerformAnExport);
                }
                return;
            }
            // Old plugins, including EmptyPlugin placeholders, only offer an update, with the
            // plugin's name filled into the message.
            using (OldPluginDialog dlg = new OldPluginDialog (String.Format(Properties.Resources.OldPluginMessage, plugin.Item1.Name)))
            {
                DialogResult res = DialogResult.OK;
                // Shown the same way as the unauthorized-plugin dialog: owned by the last open
                // form and shown through Invoke on that form's thread.
                var owner = (Form) Application.OpenForms.Cast<Form> ().Last ();
                if (owner != null) {
                    owner.Invoke (new Action (() => res = dlg.ShowDialog (owner)));
                } else {
                    res = dlg.ShowDialog ();
                }
                // The browser opens only if the user confirms and an update URL is known; a blank
                // URL just closes the dialog.
                if (res == DialogResult.OK && !String.IsNullOrWhiteSpace (plugin.Item3)) {
                    Utils.OpenUrlInBrowser (plugin.Item3);
                }
            }
        }

    }

}
