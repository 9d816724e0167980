/*
 * Plugs the plan module into the composite UI. The root WorkItem is injected into the constructor.
 * Load runs the base loading, then creates a ControlledWorkItem hosting a ModuleController as a
 * child of the root work item and runs it.
 */
using System.Configuration;
using System.Windows.Forms;
using FTM.Data.DB;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.PlanModule
{
    public class Module : MyModule
    {
        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
            : base(rootWorkItem)
        {

        }

        public override void Load()
        {
            base.Load();
            ExtendMenu();
            // The module's controller starts only after the base Load has finished.
            _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>().Run();
        }



        private void ExtendMenu()
        {
        }
        /// <summary>
        /// Each access returns a new one-element array holding this assembly's default settings.
        /// </summary>
        public override ApplicationSettingsBase[] Settings => new [] { Properties.Settings.Default };
    }
}
