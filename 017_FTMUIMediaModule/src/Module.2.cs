/*
 * Registers the media module with the composite UI shell: loading adds a controlled work item for
 * the module's controller under the root work item and runs it, and the module exposes its
 * settings.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;
using System.Configuration;

namespace FTM.UI.MediaModule
{
    public class Module : MyModule
    {
        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem) : base(rootWorkItem) { }

        public override void Load()
        {
            base.Load();

            // The work item is created inside the root's WorkItems collection, so the root work
            // item that was injected in the constructor must be set before Load runs.
            _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>().Run();
        }

        /// <summary>
        /// Each read builds a new one-element array around the shared default settings instance.
        /// </summary>
        public override ApplicationSettingsBase[] Settings => new ApplicationSettingsBase[] { Properties.Settings.Default };
    }
}
