/*
 * Module entry point that adds a Plugins submenu to the host's Tools menu and then starts the
 * plugin controller. Load builds the menus first, so the "export with plugin" item exists before
 * it is handed to a new ModuleController work item. Run is called only after that, because Run
 * fills that item with one entry per loaded export plugin.
 */
using System.Reflection;

using System.Windows.Forms;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.UIElements;

using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;


namespace FTM.Plugins
{
    public class Module : ModuleInit
    {
        /// <summary>
        /// Supplied by the container through the injection constructor; it gives access to the
        /// host's extension sites, commands and child work items.
        /// </summary>
        private WorkItem _rootWorkItem = null;


        private ToolStripMenuItem _mnuPlugins;  
        private ToolStripMenuItem _exportWithPluginItem = null;
        
        [InjectionConstructorAttribute]
        public Module( [ServiceDependencyAttribute] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }
        
        
        public override void Load()
        {
            base.Load();
         
            // Build Menus
            ExtendMenu();
            
            ControlledWorkItem<ModuleController>  moduleWI = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
            // Must be assigned before Run, since the controller rebuilds and enables this item and
            // has no other way to reach it.
            moduleWI.Controller.FileExportMenu = _exportWithPluginItem;
            moduleWI.Run();
        }
 
        /// <summary>
        /// Extend Menu System in Base Window
        /// </summary>
        private void ExtendMenu()
        {

            _mnuPlugins = new ToolStripMenuItem(Shared.GlobalStrings.PLugins);
            // The separator goes in first, so it sits between the existing Tools entries and the
            // new Plugins submenu.
            _rootWorkItem.UIExtensionSites["ToolsMenu"].Add<ToolStripSeparator>(new ToolStripSeparator());
            _rootWorkItem.UIExtensionSites["ToolsMenu"].Add<ToolStripMenuItem>(_mnuPlugins);

            _exportWithPluginItem = new ToolStripMenuItem(Properties.Resources.ExportWithPlugin);
            _mnuPlugins.DropDownItems.Add(_exportWithPluginItem);

            ToolStripMenuItem pluginManagerMenu = new ToolStripMenuItem(Properties.Resources.ManagePlugins);
            _mnuPlugins.DropDownItems.Add(pluginManagerMenu);

            // The item has no click handler of its own; clicks fire the "ManagePlugins" command,
            // which ModuleController handles through its command handler attribute.
            _rootWorkItem.Commands["ManagePlugins"].AddInvoker(pluginManagerMenu, "Click");
        }
    }
}
