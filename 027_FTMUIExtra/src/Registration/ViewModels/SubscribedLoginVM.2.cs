/*
 * Login step view model that keeps all of LoginVM's behaviour, except that its Hide override does
 * nothing.
 */
using FTM.UI.Extra.Registration.ControlService;
using FTM.UI.Extra.Registration.ViewModels;
using InstallerLib.Registration;
using Library.Security;

namespace FTM.UI.Extra.Registration.ViewModels
{
    public class SubscribedLoginVM : LoginVM
    {
        public SubscribedLoginVM(IRegistrationSharedContext c)
            : base(c)
        { 
        }

        public override void Hide()
        {
        }
    }
}
