using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FTM.Plugins;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;
using Xunit;
using static FTM.Tests.ModalDialogs;

namespace FTM.Tests
{
    /// <summary>
    /// The plug-ins module (039) loaded from its assembly as the module catalog loads it.
    /// </summary>
    public class PluginsTests : TreeFileTestBase
    {
        public PluginsTests() : base("Plugins") { }

        // The Tools menu's Plug-ins items. A plug-in the master list disables is kept and shown
        // by Manage plug-ins with its state and location; an active one that fails to load is
        // dropped; Export with plug-in opens up once a tree is open.
        [Fact]
        public void ManagePluginsListsTheKeptPluginAndExportOpensWithTheTree()
        {
            var settings = FTM.Plugins.Properties.Settings.Default;
            string before = settings.Plugins;
            try
            {
                string master = "<plugins><plugin name=\"Off\" active=\"False\" location=\"\" dll=\"Off.dll\" /></plugins>";
                settings.Plugins = master;
                var root = new WorkItem();
                var tools = new ToolStripMenuItem("Tools");
                root.UIExtensionSites.RegisterSite("ToolsMenu", tools);
                new ModuleLoaderService().Load(root, new ModuleInfo(typeof(PluginWrapper).Assembly.Location));
                var plugins = (ToolStripMenuItem)tools.DropDownItems[1];
                var export = (ToolStripMenuItem)plugins.DropDownItems[0];
                Assert.False(export.Enabled);

                // Run reads the plugins folder beside the program (the test host's holds none): the
                // same load over a folder of the test's, whose file names both plug-ins as active.
                string folder = Path.Combine(_dir, "plugins");
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "plugins.xml"), "<plugins><plugin name=\"Off\" active=\"True\" location=\"\" dll=\"Off.dll\" />"
                    + "<plugin name=\"Unsigned\" active=\"True\" location=\"\" dll=\"Unsigned.dll\" /></plugins>");
                settings.Plugins = master;
                var controller = root.WorkItems.FindByType<ControlledWorkItem<ModuleController>>().Single().Controller;
                typeof(ModuleController).GetField("pluginDirectory", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, folder);
                typeof(ModuleController).GetMethod("LoadAssemblies", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(controller, null);

                // The master list's flag wins; the active one that can't load is dropped.
                Assert.Contains("<plugin name=\"Off\" active=\"False\"", settings.Plugins);
                Assert.DoesNotContain("Unsigned", settings.Plugins);
                Assert.Empty(export.DropDownItems);

                root.Services.Add<IDataService>(Open(true));
                root.EventTopics["FtmDatabaseOpened"].Fire(this, EventArgs.Empty, root, PublicationScope.Global);
                Assert.True(export.Enabled);

                string enabled = null, location = null;
                // The dialog is modal: shown on a thread of its own, whose loop runs the timer.
                OnUiThread(() => Modal(() => plugins.DropDownItems[1].PerformClick(), form =>
                {
                    Assert.IsType<PluginManagerForm>(form);
                    var installed = (ListBox)form.Controls.Find("listboxInstalled", true).Single();
                    installed.SelectedIndex = 0;
                    enabled = (string)((ListBox)form.Controls.Find("listboxEnabled", true).Single()).SelectedItem;
                    location = form.Controls.Find("txtLocation", true).Single().Text;
                    ((Button)form.Controls.Find("btnOk", true).Single()).PerformClick();
                }));
                Assert.Equal("False", enabled);
                Assert.Equal(folder, location);
                Assert.Contains("<plugin name=\"Off\" active=\"False\"", settings.Plugins);
            }
            finally
            {
                settings.Plugins = before;
            }
        }
        // Manage plug-ins › Browse to a plug-in's configuration file: the plug-in it names is
        // listed with its state and location (beside the file, as the file gives none).
        [Fact]
        public void BrowsingToAPluginsConfigurationFileListsThePluginItNames()
        {
            var settings = FTM.Plugins.Properties.Settings.Default;
            string before = settings.Plugins;
            try
            {
                settings.Plugins = "<plugins />";
                var root = new WorkItem();
                var tools = new ToolStripMenuItem("Tools");
                root.UIExtensionSites.RegisterSite("ToolsMenu", tools);
                new ModuleLoaderService().Load(root, new ModuleInfo(typeof(PluginWrapper).Assembly.Location));
                var plugins = (ToolStripMenuItem)tools.DropDownItems[1];
                string config = Path.Combine(_dir, "maps.xml");
                File.WriteAllText(config, "<plugins><plugin name=\"Maps\" active=\"True\" location=\"\" dll=\"Maps.dll\" /></plugins>");

                string enabled = null, location = null;
                OnUiThread(() => Modal(() => plugins.DropDownItems[1].PerformClick(), form =>
                {
                    // The file dialog, shown over the manager, takes the file's path.
                    var pick = new Timer { Interval = 100 };
                    pick.Tick += (s, e) =>
                    {
                        Form files = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal && f != form);
                        if (files == null)
                            return;
                        pick.Stop();
                        files.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = config;
                        files.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
                    };
                    pick.Start();
                    ((Button)form.Controls.Find("btnBrowse", true).Single()).PerformClick();
                    pick.Dispose();

                    var installed = (ListBox)form.Controls.Find("listboxInstalled", true).Single();
                    installed.SelectedIndex = installed.Items.Count - 1;
                    enabled = (string)((ListBox)form.Controls.Find("listboxEnabled", true).Single()).SelectedItem;
                    location = form.Controls.Find("txtLocation", true).Single().Text;
                    ((Button)form.Controls.Find("btnOk", true).Single()).PerformClick();
                }));
                Assert.Equal("True", enabled);
                Assert.Equal(_dir, location);
            }
            finally
            {
                settings.Plugins = before;
            }
        }
    }
}
