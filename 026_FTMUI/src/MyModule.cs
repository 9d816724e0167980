using System.Configuration;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI
{
    /// <summary>
    /// Base of the workspace modules the shell loads from the module catalog: keeps the root work
    /// item the module's controllers are added under, and names the module's own user settings.
    /// </summary>
    public abstract class MyModule : ModuleInit
    {
        protected WorkItem _rootWorkItem;

        protected MyModule(WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        /// <summary>
        /// The module's own settings classes; none unless the module names them.
        /// </summary>
        public virtual ApplicationSettingsBase[] Settings
        {
            get { return new ApplicationSettingsBase[0]; }
        }
    }
}
