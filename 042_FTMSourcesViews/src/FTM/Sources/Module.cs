/*
 * Sets up the sources module: the root WorkItem is injected at construction, and Load adds a child
 * WorkItem driven by a ModuleController, then runs it.
 */
using Microsoft.Practices.CompositeUI;

using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;


namespace FTM.Sources
{
    public class Module : ModuleInit
    {

        private WorkItem _rootWorkItem;

        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            this._rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();
            // The child is created under the injected root, so the constructor must have set the
            // root before Load is called.
            _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>().Run();
        }
    }
}
