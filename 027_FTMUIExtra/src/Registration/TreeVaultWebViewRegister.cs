/*
 * Exposes Cancel and Connect for tree vault registration and records the outcome in
 * ConnectionResult. When the 'TreeVaultRegistrationConnected' command of the injected WorkItem is
 * enabled, both methods execute that command instead of closing View. If WorkItem is null, the
 * null-conditional comparison is false and the fallback branch runs.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.SmartParts;
using System.Runtime.InteropServices;

namespace FTM.UI.Extra.Registration
{
    [SmartPart]
    [ComVisible(true)]
    public class TreeVaultWebViewRegister : ITreeVaultWebViewRegister
    {
        private WorkItem _workItem;

        [ServiceDependency]
        public WorkItem WorkItem
        {
            get => _workItem;
            set => _workItem = value;
        }

        public Views.WindowWebWiewTVRegistration View;

        public bool ConnectionResult { get; set; }

        public void Cancel()
        {
            ConnectionResult = false;

            if (WorkItem?.Commands["TreeVaultRegistrationConnected"].Status == CommandStatus.Enabled)
            {
                WorkItem.Commands["TreeVaultRegistrationConnected"].Execute();
                // Only Cancel disables the command after running it.
                WorkItem.Commands["TreeVaultRegistrationConnected"].Status = CommandStatus.Disabled;
                return;
            }

            View?.Close();
        }

        public void Connect()
        {
            ConnectionResult = true;

            if (WorkItem?.Commands["TreeVaultRegistrationConnected"].Status == CommandStatus.Enabled)
            {
                WorkItem?.Commands["TreeVaultRegistrationConnected"].Execute();
                return;
            }

            // The fallback path closes the view and then opens the login window command.
            View?.Close();
            WorkItem?.Commands["LoginWindowTreeVault"].Execute();
        }
    }
}
