/*
 * Hosts the registration wizard and is the shared context that each step reads and updates. The
 * constructor registers one view model per step in _stepsLocator, snapshots which accounts were
 * already registered, and opens the Registration step. Go maps a requested step to a view model,
 * or to a browser launch or a dialog close; setting CurrentStepVM hides the old step and shows the
 * new one. On reaching ThankYou, the snapshot, the current account state and each login step's
 * LoginState decide which services the message names, or whether the dialog simply closes.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using FTM.Connectivity;
using FTM.Shared;
using FTM.UI.Extra.Properties;
using FTM.UI.Extra.Registration.Views;
using InstallerLib.Registration;
using WebServiceProxies.FamilySearch;
using static FTM.UI.Extra.Registration.ViewModels.LoginState;

namespace FTM.UI.Extra.Registration.ViewModels
{
    public class RegistrationDialogVM : BaseVM, IRegistrationSharedContext
    {
        /// <summary>
        /// Only one step is remembered, so Back switches between the last two steps: after Login
        /// then FSLogin, Back shows Login and sets this to FSLogin.
        /// </summary>
        private RegistrationSteps? _prevStep;
        private bool _thankYouMessageWasShown;

        /// <summary>
        /// Occurs when a close view action is raised
        /// </summary>
        public event Action CloseDialogView = () => { };

        /// <summary>
        /// Occurs when an alert message should be shown
        /// </summary>
        public event Action<string> ShowAlert = (c) => { };

        #region LoginState
        internal LoginState FenberaLoginState { get; set; }
        internal LoginState FSLoginState { get; set; }

        /// <summary>
        /// Copies the outgoing step's LoginState before it is hidden. The value remains after that
        /// step is left, so the ThankYou check sees the latest choice.
        /// </summary>
        private void UpdateFenberaOrFSLoginState()
        {
            if (_currentStepVM is LoginVM)
            {
                FenberaLoginState = ((LoginVM)_currentStepVM).LoginState;
            }
            else if (_currentStepVM is FSLoginVM)
            {
                FSLoginState = ((FSLoginVM)_currentStepVM).LoginState;
            }
        }
        #endregion

        #region Step VM
        private RegistrationBaseVM _currentStepVM;
        public RegistrationBaseVM CurrentStepVM
        {
            get =>
                _currentStepVM;
            private set
            {
                if (_currentStepVM == value)
                {
                    return;
                }

                // This runs before _currentStepVM changes, so it reads the step being left.
                UpdateFenberaOrFSLoginState();

                if (_currentStepVM != null)
                {
                    _currentStepVM.Hide();
                    _prevStep = _currentStepVM.ImplementedStep;
                }

                _currentStepVM = value;

                if (_currentStepVM != null)
                {
                    if (_currentStepVM.ImplementedStep == RegistrationSteps.ThankYou)
                    {
                        // Make it so we have two arrays (in this case) of bools of currentState of fenbera vs FS... so then below in the next if statements 
                        // we check this info. _currentStepVM is set in the first go() and remains the same since the view does not get refreshed.
                        // Since it's an array, it can be dynamically accessed and compared.

                        CurrentRegState[(int)RegistrationApplications.Fenbera] = RegistrationTools.FenberaAccountHasSubscription();
                        // Fenbera counts from the account's subscription and FamilySearch from a
                        // ThankYou registration result.
                        CurrentRegState[(int)RegistrationApplications.FamilySearch] = RegistrationTools.FamilySearchRegistrationResult == FSRegistrationResult.ThankYou;

                        var thankYouState = ThankYouState.None;

                        // Update the Fenbera Stuff.
                        {
                            // A service is only named if it is registered now, was not registered
                            // when the dialog opened (or registration is manual), and its login
                            // step ended in Connect.
                            if (CurrentRegState[(int)RegistrationApplications.Fenbera])
                            {
                                if (!PreviousRegState[(int)RegistrationApplications.Fenbera] || IsManualRegistration)
                                {
                                    if (FenberaLoginState == Connect)
                                    {
                                        thankYouState += (int)ThankYouState.FenberaOnly;
                                    }
                                }
                            }
                        }

                        {
                            // Update the FS Stuff.
                            if (CurrentRegState[(int)RegistrationApplications.FamilySearch])
                            {
                                if (!PreviousRegState[(int)RegistrationApplications.FamilySearch] || IsManualRegistration)
                                {
                                    if (FSLoginState == Connect)
                                    {


                                        // The flags add up like bits. For example, Fenbera newly
                                        // subscribed and connected gives 1, FamilySearch newly
                                        // registered and connected adds 2, and 3 equals Both.
                                        thankYouState += (int)ThankYouState.FSOnly;
                                    }
                                }
                            }
                        }
                        var _sync = new { none = thankYouState == ThankYouState.None, both = thankYouState == ThankYouState.Both, anc = thankYouState == ThankYouState.FenberaOnly, fs = thankYouState == ThankYouState.FSOnly };

                        if (_sync.none)
                        {

                            // CloseView sets CurrentStepVM to null, which reenters this setter,
                            // hides the thank-you step and raises the change. The return then
                            // skips Show on a step that is no longer current.
                            CloseView();
                            return;
                        }
                        // Both gives "Fenbera.com and FamilySearch", Fenbera only gives
                        // "Fenbera.com", and FamilySearch only gives "FamilySearch".
                        string _syncAppText = string.Concat((_sync.both || _sync.anc) ? "Fenbera.com" : "", _sync.both ? " and " : "", (_sync.both || _sync.fs) ? "FamilySearch" : "");


                        if (_currentStepVM is ThankYouVM)
                        {
                            ((ThankYouVM)_currentStepVM).ThankYouMessage = string.Format(Resources.Step3Text, _syncAppText);
                        }


                    }

                    _currentStepVM.Show();
                }

                RaisePropertyChanged(() => CurrentStepVM);
            }
        }
        #endregion

        public string Title
        {
            get
            {
                // Default options always show the generic title; otherwise the current step's
                // title is used, with the generic one as the fallback when there is no step.
                return RegistrationDialogOptions.Instance.IsDefaultOptions
                    ? Resources.Title
                    : CurrentStepVM?.Title ?? Resources.Title;
            }
        }

        public string FenberaLogin { get; set; }
        public string FenberaPassword { get; set; }

        private bool _allowToSaveFenberaCredentials = true;

        public bool AllowToSaveFenberaCredentials
        {
            get =>
                _allowToSaveFenberaCredentials;
            set =>
                _allowToSaveFenberaCredentials = value;
        }

        public bool NewFenberaAccount { get; set; }

        public string FamilySearchLogin { get; set; }
        public string FamilySearchPassword { get; set; }

        private bool _allowToSaveFamilySearchCredentials = true;

        public bool AllowToSaveFamilySearchCredentials
        {
            get =>
                _allowToSaveFamilySearchCredentials;
            set =>
                _allowToSaveFamilySearchCredentials = value;
        }

        public bool NewFamilySearchAccount { get; set; }
        public bool Register { get; set; }
        public bool IsManualRegistration { get; set; }


        // For Thank You
        internal bool[] PreviousRegState = new bool[(int)RegistrationApplications.Both];
        /// <summary>
        /// Both arrays are indexed by RegistrationApplications values, so Fenbera and FamilySearch
        /// must be below Both. The previous array is filled once in the constructor; the current
        /// one is refilled on each ThankYou.
        /// </summary>
        internal bool[] CurrentRegState = new bool[(int)RegistrationApplications.Both];


        /// <summary>
        /// Represent Thank you dialog state 
        /// </summary>
        private enum ThankYouState
        {
            /// <summary>
            /// The values act as flags, so adding FenberaOnly and FSOnly gives Both.
            /// </summary>
            None = 0,
            FenberaOnly = 1,
            FSOnly = 2,
            Both = 3
        }

        /// <summary>
        /// Keys come from each view model's ImplementedStep, so a later registration for the same
        /// step replaces the earlier one.
        /// </summary>
        private Dictionary<RegistrationSteps, RegistrationBaseVM> _stepsLocator = new Dictionary<RegistrationSteps, RegistrationBaseVM>();

        public RegistrationDialogVM()
        {
            var regVM = new RegistrationVM(this);
            _stepsLocator[regVM.ImplementedStep] = regVM;

            var linkToDnaVM = new LinkToDNA_VM(this);
            _stepsLocator[linkToDnaVM.ImplementedStep] = linkToDnaVM;

            // Update to reflect the current vs past account state. Since this is part of the RegistrationDialogVM, the initialize state will stay with it since we aren't 
            // refresshign the page each time we click "Done".
            // Get fenbera account status.
            if (RegistrationTools.FenberaAccountHasSubscription())
            {
                // We use a bool, because then we can use an index, the idea being each record represents an Fenbera or FamilySearch account,
                // starting at the first account in use.

                // This is where we update fenbera to the new state .
                PreviousRegState[(int)RegistrationApplications.Fenbera] = true;
            }

            var loginVM = new LoginVM(this);
            _stepsLocator[loginVM.ImplementedStep] = loginVM;

            var fsloginVM = new FSLoginVM(this);
            _stepsLocator[fsloginVM.ImplementedStep] = fsloginVM;

            var thankYouVM = new ThankYouVM(this);
            _stepsLocator[thankYouVM.ImplementedStep] = thankYouVM;


            // Get FS account status. For our screen to show FS correctly after our refresh.
            if (RegistrationTools.FamilySearchRegistrationResult == FSRegistrationResult.ThankYou)
            {
                // This is where we update FS to the new state
                PreviousRegState[(int)RegistrationApplications.FamilySearch] = true;
            }

            // The snapshot above must be taken before this first Go, because the ThankYou check
            // compares against it.
            Go(RegistrationSteps.Registration);
        }


        #region Dialog close action

        public bool OnDialogViewClosing()
        {
            // Clearing the step hides it and stores its login state; returning true lets the close
            // go ahead.
            CurrentStepVM = null;
            return true;
        }

        private void CloseView()
        {
            CurrentStepVM = null;
            // The event starts with an empty handler, so raising it works even with no
            // subscribers.
            CloseDialogView();
        }
        #endregion

        public void Go(RegistrationSteps nextStep)
        {
            if (nextStep == RegistrationSteps.Done)
            {
                var nextStepVm = CurrentStepVM?.ImplementedStep;
                // Done closes at once from the Registration step or once ThankYou has been shown;
                // otherwise it is turned into ThankYou, so the summary appears once before
                // closing.
                if (_thankYouMessageWasShown || nextStepVm == RegistrationSteps.Registration)
                {
                    CloseView();

                    return;
                }

                nextStep = RegistrationSteps.ThankYou;
            }

            if (nextStep == RegistrationSteps.ThankYou)
            {
                _thankYouMessageWasShown = true;
            }

            // Trial and FSTrial only open a browser page and leave the current step as it is.
            if (nextStep == RegistrationSteps.Trial)
            {
                Shared.Utils.OpenUrlInBrowser(TrialUtils.GetTrialLink());
                return;
            }

            if (nextStep == RegistrationSteps.FSTrial)
            {
                Shared.Utils.OpenUrlInBrowser(Resources.FSLoginNewAccountURL);
                return;
            }

            // Steps with no registered view model are ignored.
            if (!_stepsLocator.ContainsKey(nextStep))
            {
                return;
            }

            CurrentStepVM = _stepsLocator[nextStep];
        }

        public void Back()
        {
            if (!_prevStep.HasValue)
            {
                return;
            }

            Go(_prevStep.Value);
        }

        public void ShowAlertMessage(string message)
        {
            ShowAlert(message);
        }
    }
}
