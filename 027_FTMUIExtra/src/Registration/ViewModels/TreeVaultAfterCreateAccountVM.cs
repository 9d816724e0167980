/*
 * Backs the step shown after a TreeVault account is created: it picks where the registration flow
 * goes next and opens two informational web pages. Each command is fetched through Get under its
 * property name, falling back to CreateCommand.
 */
using FTM.Shared;

using InstallerLib.Registration;

using TaldaTor.Shared.LocationConfiguration;

namespace FTM.UI.Extra.Registration.ViewModels
{
    public class TreeVaultAfterCreateAccountVM : RegistrationBaseVM
    {
        #region ctor

        public TreeVaultAfterCreateAccountVM(IRegistrationSharedContext ctx) : base(ctx)
        {
        }

        #endregion

        #region RegistrationBaseVM impl

        public override RegistrationSteps ImplementedStep
        {
            get { return RegistrationSteps.TreeVaultAfterCreateAccount; }
        }

        public override void Hide() { }

        public override void Show() { }

        #endregion

        #region NextCommand

        public RelayCommand NextCommand
        {
            get { return this.Get<RelayCommand>(nameof(NextCommand)) ?? this.CreateCommand(NextExecute, propertyName: nameof(NextCommand)); }
        }

        private void NextExecute()
        {
            // Manual registration, or a run not started with login startup options, always goes to
            // the Login step; the result checks below apply only otherwise.
            if (_sharedContext.IsManualRegistration || !this.IsLoginStartupOptions)
            {
                _sharedContext.Go(RegistrationSteps.Login);
                return;
            }
            var fenberaResult = RegistrationTools.FenberaRegistrationResult;
            var fsResult = RegistrationTools.FamilySearchRegistrationResult;

            // The checks run in order and the first match wins. A cancelled Fenbera result, or a
            // deferred one without an FTMSecurity session, returns to TreeVaultStatus. Next, a
            // cancelled or deferred FamilySearch result without a FamilySearch session goes to
            // FSLogin, and everything else reaches Welcome. Example: Fenbera Login with
            // FamilySearch Remindmelater and no FamilySearch session leads to FSLogin.
            if (fenberaResult == FenberaRegistrationResult.Cancel || (fenberaResult == FenberaRegistrationResult.Remindmelater && !WebServiceProxies.FTMSecurity.IsLoggedIn))
            {
                _sharedContext.Go(RegistrationSteps.TreeVaultStatus);
                return;
            }

            if (fsResult == FSRegistrationResult.Cancel || fsResult == FSRegistrationResult.Remindmelater)
            {

                if (!WebServiceProxies.FamilySearch.FamilySearchSecurity.IsLoggedIn)
                {
                    _sharedContext.Go(RegistrationSteps.FSLogin);
                    return;
                }
            }

            _sharedContext.Go(RegistrationSteps.Welcome);

        }

        #endregion

        public RelayCommand LearnMoreCommand
        {
            get { return this.Get<RelayCommand>(nameof(LearnMoreCommand)) ?? this.CreateCommand(LearnMoreExecute, propertyName: nameof(LearnMoreCommand)); }
        }

        private void LearnMoreExecute()
        {
            Utils.OpenUrlInBrowser(LocationProvider.Current.TreeVaultWelcomeTreeVaultURL.AbsoluteUri);
        }

        public RelayCommand FTMConnectLinkCommand
        {
            get { return this.Get<RelayCommand>(nameof(FTMConnectLinkCommand)) ?? this.CreateCommand(FTMConnectLinkExecute, propertyName: nameof(FTMConnectLinkCommand)); }
        }

        private void FTMConnectLinkExecute()
        {
            Utils.OpenUrlInBrowser(LocationProvider.Current.TreeVaultConnectURL.AbsoluteUri);
        }
    }
}
