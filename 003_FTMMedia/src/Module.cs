/*
 * Loads the media module into the shell by creating a ControlledWorkItem wrapping ModuleController
 * under the injected root work item, then running it.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.Media
{
    public class Module : ModuleInit
    {
        private WorkItem _rootWorkItem;

        [InjectionConstructor]
        public Module([ServiceDependency]WorkItem rootWorkItem)
        {
            this._rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();
            _rootWorkItem.WorkItems.AddNew<Microsoft.Practices.SmartClient.Library.ControlledWorkItem<ModuleController>>().Run();
        }
    }
}
