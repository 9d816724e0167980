/*
 * Registration step that either continues to EnterTreeVaultCode or opens the order page configured
 * in the current location settings; Show and Hide do nothing.
 */
using System;
using System.Diagnostics;
using FTM.Shared;
using FTM.Data;
using InstallerLib.Registration;
using TaldaTor.Shared.LocationConfiguration;

namespace FTM.UI.Extra.Registration.ViewModels
{
    public class LinkToDNA_VM : RegistrationBaseVM
    {
        private RelayCommand _goNextStepCommand;
        private RelayCommand _orderNowCommand;

        public LinkToDNA_VM(IRegistrationSharedContext ctx) : base(ctx)
        {
        }

        public override RegistrationSteps ImplementedStep => RegistrationSteps.LinkToDNA;

        public override void Show()
        {
        }

        public override void Hide()
        {
        }

        public RelayCommand GoNextStepCommand => _goNextStepCommand ?? (_goNextStepCommand = new RelayCommand(GoNextStepExecute));
        
        private void GoNextStepExecute()
        {
            _sharedContext.Go(RegistrationSteps.EnterTreeVaultCode);
        }

        public RelayCommand OrderNowCommand => _orderNowCommand ?? (_orderNowCommand = new RelayCommand(OrderNowExecute));
        
        private void OrderNowExecute()
        {
            try
            {
                // Starts the absolute order URL as a process. Any exception from the start is
                // discarded, so the step stays usable.
                Process.Start(this.GetLocalized().AbsoluteUri);
            }
            catch
            {
                //do nothing
            }
        }

        private Uri GetLocalized()
        {
            // The URL depends on the active LocationProvider configuration.
            return LocationProvider.Current.RallaNixOrderURL;
        }
    }
}
