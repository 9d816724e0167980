/*
 * Registration step for AboutTreeVault with a fixed localized title. Show and Hide do nothing, and
 * Cancel ends the wizard by running the base DoneCommand with this instance.
 */
using FTM.Shared;
using InstallerLib.Registration;

namespace FTM.UI.Extra.Registration.ViewModels
{
    public class WebViewAboutTreeVaultVM : RegistrationBaseVM
    {
        public WebViewAboutTreeVaultVM(IRegistrationSharedContext c) : base(c)
        {
        }

        public override string Title => GlobalStrings.WelcomeToTreeVaultNoExclamation;        

        public override RegistrationSteps ImplementedStep => RegistrationSteps.AboutTreeVault;

        public override void Show()
        {
        }

        public override void Hide()
        {
        }

        public void Cancel()
        {
            DoneCommand.Execute(this);
        }
    }
}
