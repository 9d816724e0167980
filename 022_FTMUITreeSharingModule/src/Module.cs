namespace FTM.UI.TreeSharingModule
{
    #region Using Directives

    using System.Configuration;

    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.SmartClient.Library;
    using Microsoft.Practices.ObjectBuilder;

    #endregion Using Directives

    // This is the entry point for this module when it is being demand loaded.
    public class Module : MyModule
    {
        /// <summary>
        /// The root WorkItem is supplied by ObjectBuilder when the module is created.
        /// </summary>
        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
            : base(rootWorkItem)
        {
        }

        public override void Load()
        {
            // Base loading runs first, then the module's controller gets its own child WorkItem
            // under the root.
            base.Load();

            // Create our controlled work item and let it run
            // ControlledWorkItems allow us to have a controller per segment of the
            // application.  For example, you may have 1 controller running for a
            // complex/large screen, and another function may have several sub-controllers
            // running for various pieces within. `Controlled Work Items take on the
            // Lifetime of these architectures.

            ControlledWorkItem<ModuleController> ControlledWorkItem;
            ControlledWorkItem = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
            ControlledWorkItem.Run();
        }

        /// <summary>
        /// A new array each time, holding only this module's settings.
        /// </summary>
        public override ApplicationSettingsBase[] Settings
        {
            get { return new[] { FTM.UI.TreeSharingModule.Properties.Settings.Default }; }
        }
    }
}
