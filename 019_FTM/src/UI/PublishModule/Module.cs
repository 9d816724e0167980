using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.PublishModule
{
    public class Module : ModuleInit
    {
        private WorkItem _rootWorkItem;

        /// <summary>
        /// The root work item is injected as a service dependency.
        /// </summary>
        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            this._rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();
            _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>().Run();
        }
    }
}
