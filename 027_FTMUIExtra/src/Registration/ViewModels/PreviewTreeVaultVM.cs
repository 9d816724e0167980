/*
 * Backs the TreeVault preview step. Show and Hide do nothing; one command advances to
 * TreeVaultCreateAccount, and another opens a learn-more page in the browser.
 */
using FTM.Connectivity;
using FTM.Shared;
using FTM.UI.Extra.Properties;

using InstallerLib.Registration;

using TaldaTor.Shared.LocationConfiguration;

using Sync.SMK.SSO.Client;

using System;

namespace FTM.UI.Extra.Registration.ViewModels
{
    public class PreviewTreeVaultVM : RegistrationBaseVM
    {
        #region  ctor

        public PreviewTreeVaultVM(IRegistrationSharedContext ctx) : base(ctx)
        {

        }

        #endregion

        #region RegistrationBaseVM implementation

        public override RegistrationSteps ImplementedStep
        {
            get { return RegistrationSteps.TreeVaultPreview; }
        }

        public override void Show()
        {
        }

        public override void Hide()
        {

        }
        #endregion

        #region GoNextStepCommand

        private RelayCommand _goNextStepCommand;

        public RelayCommand GoNextStepCommand
        {
            get { return this._goNextStepCommand ?? (this._goNextStepCommand = new RelayCommand(this.GoNextStepExecute)); }
        }

        private void GoNextStepExecute()
        {
            _sharedContext.Go(RegistrationSteps.TreeVaultCreateAccount);

        }

        #endregion

        #region LearnMoreCommand

        private RelayCommand _learnMoreCommand;

        public RelayCommand LearnMoreCommand
        {
            get { return this._learnMoreCommand ?? (this._learnMoreCommand = new RelayCommand(this.LearnMoreExecute)); }
        }

        private void LearnMoreExecute()
        {
            Uri url = new Uri(new Uri(HttpConfiguration.Default.BasePath), LocationProvider.Current.TreeVaultLearnMorePath);
            Utils.OpenUrlInBrowser(url.AbsoluteUri);
        }
        #endregion
    }
}
