/*
 * Adds the plugin feature when the module loads. It puts a Plugins menu under the ToolsMenu
 * extension site, with an export submenu and a manage item, then starts a ModuleController child
 * work item that fills and drives that submenu.
 */
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.ObjectBuilder;
namespace FTM.Plugins
{
	/// <summary>
	/// Summary description for Module.
	/// </summary>
	public class Module : ModuleInit
	{
		[InjectionConstructor]
		public Module([ServiceDependency] WorkItem rootWorkItem)
		{
			this._rootWorkItem = rootWorkItem;
		}
		
		public override void  Load()
		{
			base.Load();
			
			//Add Menu
			ExtendMenu();
			ControlledWorkItem<ModuleController> CHILD = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
			// Must be assigned before Run, because Run loads the plugins and fills this submenu
			// straight away.
			CHILD.Controller.FileExportMenu = this._exportWithPluginItem;
			CHILD.Run();
		}
		
		private void  ExtendMenu()
		{
			//Add Plugins to menu in toolbar.
			this._mnuPlugins = new ToolStripMenuItem(GlobalStrings.PLugins);
			this._rootWorkItem.UIExtensionSites["ToolsMenu"].Add(new ToolStripSeparator());
			this._rootWorkItem.UIExtensionSites["ToolsMenu"].Add(_mnuPlugins);
			
			this._exportWithPluginItem = new ToolStripMenuItem(FTM.Plugins.Properties.Resources.ExportWithPlugin);
			this._mnuPlugins.DropDownItems.Add(this._exportWithPluginItem);
			
			ToolStripMenuItem LISTEN_PLUGINS = new ToolStripMenuItem(FTM.Plugins.Properties.Resources.ManagePlugins);
			this._mnuPlugins.DropDownItems.Add(LISTEN_PLUGINS);
			
			// The manage item's Click invokes the ManagePlugins command, which
			// ModuleController.ManagePlugins handles.
			this._rootWorkItem.Commands["ManagePlugins"].AddInvoker(LISTEN_PLUGINS, "Click");
		}
		
		private WorkItem _rootWorkItem;
		private ToolStripMenuItem _mnuPlugins;
		private ToolStripMenuItem _exportWithPluginItem;
	}
}
