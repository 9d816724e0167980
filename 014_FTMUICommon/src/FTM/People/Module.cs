using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.People
{
    /// <summary>
    /// The People module: runs the people work item (PeopleModuleController) when the module
    /// catalog loads FTM.UI.Common.
    /// </summary>
    public class Module : ModuleInit
    {
        private readonly WorkItem _rootWorkItem;

        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();
            _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<PeopleModuleController>>().Run();
        }
    }
}
