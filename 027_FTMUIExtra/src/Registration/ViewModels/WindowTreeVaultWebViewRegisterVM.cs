/*
 * Holds the WorkItem, set by the constructor or injected through CompositeUI's ServiceDependency,
 * and a ConnectionResult flag that window code sets and reads; it has no logic of its own.
 */
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.Extra.Registration.ViewModels
{
    public class WindowTreeVaultWebViewRegisterVM
    {
        private WorkItem _workItem;

        [ServiceDependency]
        public WorkItem WorkItem
        {
            get
            {
                return _workItem;
            }
            set
            {
                _workItem = value;
            }
        }

        public bool ConnectionResult { get; set; }

        public WindowTreeVaultWebViewRegisterVM(WorkItem workItem)
        {
            this.WorkItem = workItem;
        }
    }
}
