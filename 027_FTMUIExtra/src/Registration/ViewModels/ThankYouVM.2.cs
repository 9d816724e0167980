/*
 * View model for the ThankYou registration step. It only holds a ThankYouMessage that raises a
 * change notification when set, and its Show and Hide overrides do nothing.
 */
using FTM.UI.Extra.Registration.ControlService;
using FTM.UI.Extra.Registration.Views;
using InstallerLib.Registration;

namespace FTM.UI.Extra.Registration.ViewModels
{
    public class ThankYouVM : RegistrationBaseVM
    {
        private string _thankYouMessage;

        public override RegistrationSteps ImplementedStep
        {
            get { return RegistrationSteps.ThankYou; }
        }

        public ThankYouVM(IRegistrationSharedContext c) : base(c) 
        { 
        }
        public string ThankYouMessage
        {
            get { return _thankYouMessage; }
            // The message stays null until a caller assigns it.
            set { _thankYouMessage = value;this.RaisePropertyChanged(() => ThankYouMessage);}
        }


        public override void Show()
        {
            
        }

        public override void Hide()
        {

        }
    }
}
