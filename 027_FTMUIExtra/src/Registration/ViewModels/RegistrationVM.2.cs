/*
 * Runs the registration step of the registration dialog. Bound properties read and write an
 * FTMRegistrationForm and raise change notifications, and choosing a country loads that country's
 * state list from a XAML resource dictionary. Show either forwards to the step set in the dialog
 * options or reloads the form from saved registration info. Register-now turns validation on and
 * re-raises each validated property so Validate can flag errors, then saves the form and moves to
 * LoginUpdate. Register-later postpones on a first launch and skips otherwise, then moves to
 * Finish.
 */
using FTM.UI.Extra.Registration.ControlService;
using FTM.UI.Extra.Registration.Helper;
using FTM.UI.Extra.Registration.Utils;
using InstallerLib;
using InstallerLib.Registration;
using Microsoft.Practices.CompositeUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace FTM.UI.Extra.Registration.ViewModels
{
    public class RegistrationVM : RegistrationBaseVM
    {
        /// <summary>
        /// Stays false until the first register-now attempt, so Validate reports nothing while the
        /// form is still being filled in; once set, it stays set.
        /// </summary>
        public bool IsEnabledValidation = false;

        private ResourceDictionary _countryDictionary;
        private ResourceDictionary _oldVersionsDictionary;

        /// <summary>
        /// Only Validate sets this and only ForceValidation clears it, so RegisterNowExecute sees
        /// an error only if Validate ran for a failing property after that clear.
        /// </summary>
        private bool _hasValidationError = false;
        /// <summary>
        /// Maps five country names to the label used for their subdivisions.
        /// </summary>
        private Dictionary<string, string> _defaultStatesDictionaty;
        private string _nameForState;
        private bool _firstLaunch = false;
        public string NameForState
        {
            get
            {
                return _nameForState;
            }
            set
            {
                _nameForState = value;
                RaisePropertyChanged("NameForState");
            }
        }

        public override RegistrationSteps ImplementedStep
        {
            get { return RegistrationSteps.Registration; }
        }

        /// <summary>
        /// Starts as the default form and is replaced in Show by a form built from saved
        /// registration info; every bound property reads and writes it.
        /// </summary>
        private FTMRegistrationForm _form = FTMRegistrationForm.CreateDefault();

        public RegistrationVM(IRegistrationSharedContext c) : base(c)
        {
            _countryDictionary = new ResourceDictionary();
            // The same dictionary holds the "Countries" list and, under each country's name, that
            // country's state list.
            _countryDictionary.Source = new Uri("pack://application:,,,/FTM.UI.Extra;component/Registration/Resources/CountriesDictionary.xaml");

            _oldVersionsDictionary = new ResourceDictionary();
            _oldVersionsDictionary.Source = new Uri("pack://application:,,,/FTM.UI.Extra;component/Registration/Resources/OldVersionsDictionary.xaml");

            _defaultStatesDictionaty = new Dictionary<string, string>
            {
            { Properties.Resources.UnitedStates, Properties.Resources.State },
            { Properties.Resources.Australia, Properties.Resources.Region },
            { Properties.Resources.NewZealand, Properties.Resources.Region },
            { Properties.Resources.Canada, Properties.Resources.Province },
            { Properties.Resources.UnitedKingdom, Properties.Resources.UKpart }
            };
        }

        public string[] Countries
        {
            // Null if the entry is missing or is not a string array.
            get { return _countryDictionary["Countries"] as string[]; }
        }

        public string[] OldVersions
        {
            get { return _oldVersionsDictionary["OldVersions"] as string[]; }
        }

        private string[] _countriesState;
        public string[] CountriesState
        {
            get
            {
                return this._countriesState;
            }
            set
            {
                this._countriesState = value;
                this.RaisePropertyChanged(() => this.CountriesState);
            }
        }

        public string SelectedCountryState
        {
            // A stored empty state reads as null, so the empty string written by the else branch
            // of ApplyCurrentCountry leaves no selection.
            get { return string.IsNullOrEmpty(_form.State) ? null : _form.State; }
            set { _form.State = value; this.RaisePropertyChanged(() => SelectedCountryState); }
        }

        public string FirstName
        {
            get { return _form.FirstName; }
            set { _form.FirstName = value; this.RaisePropertyChanged(() => FirstName); }
        }

        public string LastName
        {
            get { return _form.LastName; }
            set { _form.LastName = value; this.RaisePropertyChanged(() => LastName); }
        }

        public string Email
        {
            get { return _form.Email; }
            set { _form.Email = value; this.RaisePropertyChanged(() => Email); }
        }
        public string SelectedCountry
        {
            get { return _form.Country; }
            // The form is updated before ApplyCurrentCountry runs, because that method reads the
            // new country back through SelectedCountry and _form.Country.
            set { _form.Country = value; ApplyCurrentCountry(); this.RaisePropertyChanged(() => SelectedCountry); }
        }

        public string SelectedOldVersion
        {
            get { return _form.PrevVersion; }
            set { _form.PrevVersion = value; this.RaisePropertyChanged(() => SelectedOldVersion); }
        }

        private bool SelectedCountryHasStates
        {
            get { return CountriesState != null && CountriesState.Length != 0; }
        }

        /// <summary>
        /// Loads the state list for the selected country and keeps the chosen state only if it
        /// appears in that list. Example: switching to a country whose list lacks the current state
        /// makes FirstOrDefault return null, which clears the selection. A country that is not in
        /// the dictionary clears both the list and the state.
        /// </summary>
        private void ApplyCurrentCountry()
        {
            if (SelectedCountry != null && _countryDictionary.Contains(SelectedCountry))
            {
                CountriesState = _countryDictionary[_form.Country] as String[];

                if (SelectedCountryState != null)
                {
                    SelectedCountryState = CountriesState.FirstOrDefault(s => SelectedCountryState == s);
                }

                // Only the five mapped countries change the label; any other country keeps the
                // previous one.
                if (_defaultStatesDictionaty.ContainsKey(_form.Country)) NameForState = _defaultStatesDictionaty[_form.Country];
            }
            else
            {
                CountriesState = null;
                SelectedCountryState = String.Empty;
            }
        }

        public bool CheckBoxNews
        {
            get { return _form.News; }
            set { _form.News = value; this.RaisePropertyChanged(() => CheckBoxNews); }
        }

        public bool CheckBoxLicenses
        {
            get { return _form.SchoolGroupLicenses; }
            set { _form.SchoolGroupLicenses = value; this.RaisePropertyChanged(() => CheckBoxLicenses); }
        }

        public bool CheckBoxNewProduct
        {
            get { return _form.NewProductAnnouncments; }
            set { _form.NewProductAnnouncments = value; this.RaisePropertyChanged(() => CheckBoxNewProduct); }
        }

        public bool CheckBoxFreeUpdate
        {
            get { return _form.FreeUpdates; }
            set { _form.FreeUpdates = value; this.RaisePropertyChanged(() => CheckBoxFreeUpdate); }
        }

        public bool CheckBoxNewsletter
        {
            get { return _form.Newsletter; }
            set { _form.Newsletter = value; this.RaisePropertyChanged(() => CheckBoxNewsletter); }
        }

        public Uri PrivacyStatement
        {
            get { return new Uri(Properties.Resources.URLPrivacyStatement); }
        }

        public string RegisterLaterButtonText
        {
            // Depends on _firstLaunch, which is set only in Show; before Show runs, the
            // DontRegister text is used.
            get { return _firstLaunch ? Properties.Resources.RegisterLater : Properties.Resources.DontRegister; }
        }

        public override void Show()
        {
            // With non-default dialog options this step is skipped entirely and the form is not
            // loaded.
            if(!RegistrationDialogOptions.Instance.IsDefaultOptions)
            {
                _sharedContext.Go(RegistrationDialogOptions.Instance.OnStartup);
                return;
            }

            // A first launch means no registration result has been saved yet; this value also
            // decides between postponing and skipping in RegisterLaterExecute.
            _firstLaunch = RegistrationTools.SavedRegistrationResult == RegistrationResult.Undefined;

            var registrationInfo = RegistrationTools.GetRegistrationInfo();
            // Without saved info, the default form stays and the state list is not rebuilt.
            if (registrationInfo == null)
                return;

            _form = new FTMRegistrationForm(registrationInfo);

            // Assigning _form directly raises no notifications, so this call rebuilds the state
            // list and label for the loaded country.
            ApplyCurrentCountry();
        }

        public override void Hide()
        {
        }

        private RelayCommand _registerNowCommand;
        public RelayCommand RegisterNowCommand
        {
            get
            {
                // Created on first access and cached, so bindings always get the same command
                // instance.
                return _registerNowCommand ?? (_registerNowCommand = new RelayCommand(
                           () =>
                           {
                               RegisterNowExecute();
                           }));
            }
        }

        private void RegisterNowExecute()
        {
            ForceValidation();
            if (!_hasValidationError)
            {
                _sharedContext.Register = true;
                RegistrationTools.SaveRegistrationInfo(_form.ToDictionary());
                _sharedContext.Go(RegistrationSteps.LoginUpdate);
            }
        }

        private RelayCommand _registerLaterCommand;
        public RelayCommand RegisterLaterCommand
        {
            get
            {
                return _registerLaterCommand ?? (_registerLaterCommand = new RelayCommand(
                           () =>
                           {
                               RegisterLaterExecute();
                           }));
            }
        }

        private void RegisterLaterExecute()
        {
            _sharedContext.Register = false;
            if (_firstLaunch)
            {
                RegistrationTools.PostponeRegistration();
            }
            else
            {
                RegistrationTools.SkipRegistration();
            }
            _sharedContext.Go(RegistrationSteps.Finish);
        }

        /// <summary>
        /// Returns an error message for the named property, or an empty string when the value is
        /// valid or validation is still off; unlisted properties always pass. A failure also sets
        /// _hasValidationError, which this method never clears.
        /// </summary>
        protected override string Validate(string propertyName)
        {
            string result = string.Empty;
            if (IsEnabledValidation)
            {
                switch (propertyName)
                {
                    case "Email":
                        if (!CorrectMailFormat(Email))
                        {
                            _hasValidationError = true;
                            result = "Incorrect Email";
                        }
                        break;
                    case "FirstName":
                        if (!CheckIsNullOrEmpty(FirstName))
                        {
                            _hasValidationError = true;
                            result = "Incorrect FirstName";
                        }
                        break;
                    case "LastName":
                        if (!CheckIsNullOrEmpty(LastName))
                        {
                            _hasValidationError = true;
                            result = "Incorrect LastName";
                        }
                        break;
                    case "SelectedCountry":
                        if (!CheckIsNullOrEmpty(SelectedCountry))
                        {
                            _hasValidationError = true;
                            result = "Incorrect Country";
                        }
                        break;
                    case "SelectedCountryState":
                        // The state is required only when the selected country has a state list.
                        // With NameForState "Province" the message reads "Select your province."
                        if (SelectedCountryHasStates && !CheckIsNullOrEmpty(SelectedCountryState))
                        {
                            _hasValidationError = true;
                            result = string.Format("Select your {0}.", NameForState?.ToLower());
                        }
                        break;
                    case "SelectedOldVersion":
                        if (!CheckIsNullOrEmpty(SelectedOldVersion))
                        {
                            _hasValidationError = true;
                            result = "Select version";
                        }
                        break;

                    default:
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true when the text has at least one non-whitespace character, so each caller
        /// negates it to catch a blank field.
        /// </summary>
        private bool CheckIsNullOrEmpty(String text)
        {
            return !String.IsNullOrWhiteSpace(text);
        }

        public static bool CorrectMailFormat(String text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return false;
            }

            Regex regex = new Regex(@"[A-Za-z0-9._%+!#$'*/=?^`~\-]+@[A-Za-z0-9.-]+\.[A-Za-z0-9]{2,4}");

            return regex.Match(text).Length == text.Trim().Length;
        }

        /// <summary>
        /// Turns validation on and clears the error flag first, then raises a change for each
        /// validated property so that Validate can run for every one of them.
        /// </summary>
        private void ForceValidation()
        {
            IsEnabledValidation = true;
            _hasValidationError = false;

            this.RaisePropertyChanged(() => FirstName);
            this.RaisePropertyChanged(() => LastName);
            this.RaisePropertyChanged(() => Email);
            this.RaisePropertyChanged(() => SelectedCountry);
            this.RaisePropertyChanged(() => SelectedCountryState);
            this.RaisePropertyChanged(() => SelectedOldVersion);
        }
    }
}
