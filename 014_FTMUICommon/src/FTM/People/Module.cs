using FTM.UI.Common.Constants;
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
            // The Media, Places and Sources modules run People_ViewPerson through the root, where the
            // shell makes no such command: it is made there, so the controller's handler binds to it.
            _ = _rootWorkItem.Commands[CommandNames.People_ViewPerson];
            _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<PeopleModuleController>>().Run();
        }
    }
}
