/*
 * Plugs the media module into the host: Load starts a ModuleController work item under the root
 * work item, and Settings returns this module's default settings.
 */
using System.Configuration;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;
using FTM.UI.MediaModule.Properties;

namespace FTM.UI.MediaModule
{
	public class Module : MyModule
	{
		[InjectionConstructor]
		public Module([ServiceDependency] WorkItem rootWorkItem) : base(rootWorkItem){}

		public override void Load()
		{
            // Base Load runs before the controller work item is created and started.
            base.Load();
			var cwi = _rootWorkItem.WorkItems
				.AddNew<ControlledWorkItem<ModuleController>>();
			cwi.Run();
		}

		public override ApplicationSettingsBase[] Settings
		{
			get
			{
				return new ApplicationSettingsBase[]
				       {
				       	Properties.Settings.Default
				       };
			}
		}
	}
}
