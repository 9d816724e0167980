/*
 * Adapts the shared TreeVault login view model to the ConnectToTreeVault step by supplying its
 * caption and header text. Both outcomes lead to the Welcome step: a successful login goes
 * straight there, while remind-me-later also goes there but first sets the next registration
 * launch to open at TreeVaultCreateAccount.
 */
using InstallerLib.Registration;

using Microsoft.Practices.CompositeUI;

namespace FTM.UI.Extra.Registration.ViewModels
{
    public class ConnectToTreeVaultVM : TreeVaultLoginVM
    {
        #region Ctor

        public ConnectToTreeVaultVM(IRegistrationSharedContext c, WorkItem workItem) : base(c, workItem)
        {

        }

        #endregion

        public override bool ShowLogOutButton { get { return true; } }

        #region implementation

        public override RegistrationSteps ImplementedStep
        {
            get { return RegistrationSteps.ConnectToTreeVault; }
        }

        public override string Title
        {
            get
            {
                return FTM.Shared.GlobalStrings.TreeVaultWidgetCaption;
            }
        }

        public override string TVLoginStepHeader
        {
            get { return Properties.Resources.ConnectToTreeVaultStepHeaderText; }
        }

        protected override void OnAfterLogin()
        {
            _sharedContext.Go(RegistrationSteps.Welcome);
        }

        protected override void RemindMeLaterExecute()
        {
            _sharedContext.Go(RegistrationSteps.Welcome);
            // This runs after the navigation, so it changes only the start step of the next
            // launch, not the current screen.
            RegistrationDialogOptions.Instance.SetStartupOptions(RegistrationSteps.TreeVaultCreateAccount);
        }
        #endregion
    }
}
