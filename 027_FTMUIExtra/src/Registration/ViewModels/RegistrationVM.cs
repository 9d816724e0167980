/*
 * Backs the product registration form step. Every field property reads and writes an
 * FTMRegistrationForm instance, and selecting a country reloads the state list and its label from
 * resource dictionaries. Validate reports per-field messages only after ForceValidation turns
 * validation on, and RegisterNowExecute saves the form and moves to RegisterOnUs only when none of
 * them flagged an error. RegisterLaterExecute postpones or skips registration depending on whether
 * a saved result exists, then asks the dialog to close. Show either redirects to a configured
 * startup step or reloads saved registration data into the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using FTM.Shared;
using FTM.UI.Extra.Properties;
using InstallerLib.Registration;
using TaldaTor.Shared.LocationConfiguration;


namespace FTM.UI.Extra.Registration.ViewModels
{
	public class RegistrationVM : RegistrationBaseVM
	{
		#region Fields


		/// <summary>
		/// Stays false until ForceValidation runs, so before the first register attempt Validate
		/// returns an empty message for every property.
		/// </summary>
		public bool IsEnabledValidation;

		/// <summary>
		/// Loaded from XAML in this assembly. It holds the country list under the key "Countries"
		/// and, keyed by country name, the state arrays used by ApplyCurrentCountry.
		/// </summary>
		ResourceDictionary _countryDictionary;
		ResourceDictionary _oldVersionsDictionary;

		/// <summary>
		/// Replaced in Show when saved registration info exists; every property below forwards to
		/// whichever instance is current.
		/// </summary>
		private FTMRegistrationForm _form = FTMRegistrationForm.CreateDefault();

		/// <summary>
		/// Set by Validate on any failing field and reset only by ForceValidation.
		/// </summary>
		private bool _hasValidationError;

		private static readonly Regex NamePattern = new Regex(@"", RegexOptions.Compiled);

		/// <summary>
		/// Maps localized country names to the label for their subdivisions, for example Canada to
		/// Province; countries not listed keep the previous label.
		/// </summary>
		private Dictionary<string, string> _defaultStatesDictionaty;

		private string _nameForState;

		/// <summary>
		/// True when no registration result has been saved yet; set in Show.
		/// </summary>
		private bool _firstLaunch;

		private string[] _countriesState;

		private bool _showOtherCountry;

		private RelayCommand _registerNowCommand;

		private RelayCommand _registerLaterCommand;

		#endregion

		#region Constructors

		public RegistrationVM(IRegistrationSharedContext c)
					: base(c)
		{
			_countryDictionary = new System.Windows.ResourceDictionary();

			// Pack URI naming this assembly's own component resource, so it resolves inside the
			// assembly that contains this class.
			_countryDictionary.Source = new Uri(@"pack://application:,,,/" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ";component/Registration/Resources/CountriesDictionary.xaml", UriKind.Absolute);
			_oldVersionsDictionary = new System.Windows.ResourceDictionary();

			_oldVersionsDictionary.Source = new Uri(@"pack://application:,,,/" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ";component/Registration/Resources/OldVersionsDictionary.xaml", UriKind.Absolute);

			_defaultStatesDictionaty = new Dictionary<string, string>()
			{
				{Resources.UnitedStates, Resources.State},
				{Resources.Australia, Resources.Region},
				{Resources.NewZealand, Resources.Region},
				{Resources.Canada, Resources.Province},
				{Resources.UnitedKingdom, Resources.UKpart}
			};
		}

		#endregion

		#region Properties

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

		public string[] Countries
		{
			get { return _countryDictionary["Countries"] as string[]; }
		}

		public string[] OldVersions
		{
			get { return _oldVersionsDictionary["OldVersions"] as string[]; }
		}

		public string[] CountriesState
		{
			get
			{
				return _countriesState;
			}

			set
			{
				_countriesState = value;
				RaisePropertyChanged("CountriesState");
			}
		}

		public string SelectedCountryState
		{
			get
			{
				// Empty strings are reported as null, so a cleared state reads the same as no
				// selection.
				if (string.IsNullOrEmpty(_form.State)) return null;
				else return _form.State;
			}
			set
			{
				_form.State = value;
				RaisePropertyChanged("SelectedCountryState");
			}
		}

		public string FirstName
		{
			get { return _form.FirstName; }
			set
			{
				_form.FirstName = value;
				RaisePropertyChanged("FirstName");
			}
		}

		public string LastName
		{
			get { return _form.LastName; }
			set
			{
				_form.LastName = value;
				RaisePropertyChanged("LastName");
			}
		}

		public string Email
		{
			get
			{
				return _form.Email;
			}
			set
			{
				_form.Email = value;
				RaisePropertyChanged("Email");
			}
		}

		public string SelectedCountry
		{
			get
			{
				return _form.Country;
			}
			set
			{
				_form.Country = value;
				// Runs before the change event, so the state list and label are already updated
				// when bindings react to the new country.
				ApplyCurrentCountry();
				RaisePropertyChanged("SelectedCountry");
			}
		}
		public string SelectedOldVersion
		{
			get
			{
				return _form.PrevVersion;
			}
			set
			{
				_form.PrevVersion = value;
				RaisePropertyChanged("SelectedOldVersion");
			}
		}

		/// <summary>
		/// True only when the selected country has a non-empty state list; Validate uses it to
		/// require a state just for such countries.
		/// </summary>
		private bool SelectedCountryHasStates
		{
			get
			{
				return CountriesState != null && CountriesState.Length > 0;
			}
		}

		#region Commands

		public RelayCommand RegisterNowCommand
		{
			get
			{
				// Created on first access and reused afterwards.
				return _registerNowCommand ??
						 (_registerNowCommand = new RelayCommand(RegisterNowExecute));
			}
		}

		public RelayCommand RegisterLaterCommand
		{
			get
			{
				return _registerLaterCommand ??
						 (_registerLaterCommand = new RelayCommand(RegisterLaterExecute));
			}
		}

		/// <summary>
		/// Обрабатывает выбор новой страны.
		/// </summary>
		private void ApplyCurrentCountry()
		{
			// For a country with an entry in the dictionary, this loads its states and keeps the
			// chosen state only if it also appears in the new list; otherwise FirstOrDefault gives
			// null. It also updates the label when one is defined. Any other country clears the
			// list and sets the state to empty.
			if (SelectedCountry != null && _countryDictionary.Contains(SelectedCountry))
			{
				CountriesState = _countryDictionary[_form.Country] as string[];

				if (this.SelectedCountryState != null)
				{
					SelectedCountryState = CountriesState.FirstOrDefault(s => SelectedCountryState == s);
				}
				if (_defaultStatesDictionaty.ContainsKey(_form.Country))
				{
					this.NameForState = _defaultStatesDictionaty[_form.Country];
				}
			}
			else
			{
				CountriesState = null;
				SelectedCountryState = String.Empty;
			}
			// Selecting the last entry of the country list shows the free-text country field; any
			// other choice hides and clears it.
			ShowOtherCountry = (SelectedCountry == Countries.LastOrDefault());
		}

		#region CheckBoxes

		public bool ShowOtherCountry
		{
			get
			{
				return _showOtherCountry;
			}
			set
			{
				// Hiding the field discards any typed country, so the form no longer carries it.
				if (value == false)
				{
					OtherCountry = null;
				}
				_showOtherCountry = value;
				RaisePropertyChanged("ShowOtherCountry");
			}
		}
		public string OtherCountry
		{
			get
			{
				return _form.OtherCountry;
			}
			set
			{
				_form.OtherCountry = value;
				RaisePropertyChanged("OtherCountry");
			}
		}

		public bool CheckBoxLicenses
		{
			get { return _form.SchoolGroupLicenses; }
			set
			{
				_form.SchoolGroupLicenses = value;
				RaisePropertyChanged("CheckBoxLicenses");
			}
		}

		public bool CheckBoxNewProduct
		{
			get { return _form.NewProductAnnouncments; }
			set
			{
				_form.NewProductAnnouncments = value;
				RaisePropertyChanged("CheckBoxNewProduct");
			}
		}

		public bool CheckBoxFreeUpdate
		{
			get { return _form.FreeUpdates; }
			set
			{
				_form.FreeUpdates = value;
				RaisePropertyChanged("CheckBoxFreeUpdate");
			}
		}

		public bool CheckBoxNewsletter
		{
			get { return _form.Newsletter; }
			set
			{
				_form.Newsletter = value;
				RaisePropertyChanged("CheckBoxNewsletter");
			}
		}

		public bool CheckBoxRegistrationAgreement
		{
			get { return _form.RegistrationAgreement; }
			set
			{
				_form.RegistrationAgreement = value;
				RaisePropertyChanged("CheckBoxRegistrationAgreement");
			}
		}

		#endregion

		public Uri PrivacyStatement
		{
			get
			{
				return ((ILocationSet)LocationProvider.Current).FamilyTreeMakerPrivacyStatementURL;
			}
		}

		public string RegisterLaterButtonText
		{
			get
			{
				// Picks the button text from _firstLaunch, which Show sets.
				return _firstLaunch ? Resources.RegisterLater : Resources.DontRegister;
			}
		}

		#endregion

		#endregion

		#region Handlers

		#region Commands

		private void RegisterNowExecute()
		{
			// The error flag is reset and recomputed first. The form is saved and the dialog moves
			// on only when no Validate call since the reset has set an error.
			this.ForceValidation();
			if (!_hasValidationError)
			{
				_sharedContext.Register = true;
				RegistrationTools.SaveRegistrationInfo(_form.ToDictionary());
				_sharedContext.Go(RegistrationSteps.RegisterOnUs);
			}
		}

		private void RegisterLaterExecute()
		{
			// Register false records that the user declined. A first launch postpones registration
			// and later launches skip it; then a close is requested, which Go may redirect to
			// ThankYou.
			_sharedContext.Register = false;
			if (_firstLaunch)
			{
				RegistrationTools.PostponeRegistration();
			}
			else
			{
				RegistrationTools.SkipRegistration();
			}
			_sharedContext.Go(RegistrationSteps.CloseDialog);
		}

		#endregion

		#region Validate

		/// <summary>
		/// Returns the message for one property, or an empty string when the value is valid,
		/// validation is off or the property has no rule. Each failure also sets
		/// _hasValidationError.
		/// </summary>
		protected override string Validate(string propertyName)
		{
			string v = string.Empty;

			if (IsEnabledValidation)
			{
				switch (propertyName)
				{
					case "Email":
						if (!Utils.IsValidMail(this.Email))
						{
							v = Resources.IncorrectEmailMessage;
							_hasValidationError = true;
						}
						break;

					case "FirstName":
						if (!CheckIsNullOrEmpty(this.FirstName))
						{
							_hasValidationError = true;
							v = Resources.EnterFirstNameMessage;
						}
						else if (!ValidateName(FirstName))
						{
							v = Resources.IncorrectFirstNameMessage;
							_hasValidationError = true;
						}
						break;

					case "LastName":
						if (!CheckIsNullOrEmpty(this.LastName))
						{
							_hasValidationError = true;
							v = Resources.EnterLastNameMessage;
						}
						else if (!ValidateName(LastName))
						{
							_hasValidationError = true;
							v = Resources.IncorrectLastNameMessage;
						}
						break;

					case "SelectedCountry":
						if (!CheckIsNullOrEmpty(this.SelectedCountry))
						{
							_hasValidationError = true;
							v = Resources.IncorrectCountryMessage;
						}
						break;

					case "SelectedCountryState":
						if (SelectedCountryHasStates && !CheckIsNullOrEmpty(this.SelectedCountryState))
						{
							_hasValidationError = true;
							// The state label keeps its case for the United Kingdom and is
							// lower-cased otherwise; Canada, for example, gives the Province label
							// in lower case.
							v = String.Format(Resources.IncorrectStateMessage, (SelectedCountry.Equals(Resources.UnitedKingdom) ? NameForState : NameForState.ToLower()));
						}
						break;
					case "SelectedOldVersion":
						if(!CheckIsNullOrEmpty(this.SelectedOldVersion))
						{
							_hasValidationError = true;
							v = Resources.SelectVersionMessage;
						}
						break;

					case "CheckBoxRegistrationAgreement":
						if (!this.CheckBoxRegistrationAgreement)
						{
							v = Resources.SelectPrivacyPolicy;
							_hasValidationError = true;
						}
						break;

					case "OtherCountry":
						// Only required while the free-text country field is shown.
						if (ShowOtherCountry && String.IsNullOrWhiteSpace(OtherCountry) == true)
						{
							_hasValidationError = true;
							v = Resources.TypeOtherCountry;
						}
						break;


				}
			}

			return v;
		}

		#endregion

		#region UIFormat

		/// <summary>
		/// Returns true when text contains a non-whitespace character; callers negate it to flag a
		/// missing value.
		/// </summary>
		private bool CheckIsNullOrEmpty(string text)
		{
			return !String.IsNullOrWhiteSpace(text);
		}

		private bool ValidateName(string name)
		{
			return RegistrationVM.NamePattern.IsMatch(name);
		}

		#endregion

		public override RegistrationSteps ImplementedStep { get { return RegistrationSteps.Registration; } }

		public override void Show()
		{
			// Non-default dialog options skip this form and jump straight to the configured
			// startup step.
			if (!RegistrationDialogOptions.Instance.IsDefaultOptions)
			{
				this._sharedContext.Go(RegistrationDialogOptions.Instance.OnStartup);
				return;
			}

			// Decided before the saved-info check, so it is updated even when that check returns
			// early.
			_firstLaunch = RegistrationTools.SavedRegistrationResult == RegistrationResult.Empty;

			var propertySource = RegistrationTools.GetRegistrationInfo();
			// Without saved info, the current form, whether default or loaded earlier, stays in
			// place.
			if (propertySource == null)
			{
				return;
			}
			_form = new FTMRegistrationForm(propertySource);
			// Rebuilds the state list and label for the restored country.
			ApplyCurrentCountry();
		}

		public override void Hide()
		{

		}

		/// <summary>
		/// Вызывается при завершении регистрации
		/// </summary>
		private void ForceValidation()
		{
			// Turns validation on for good and clears the error flag, then raises change events
			// for every validated property.
			IsEnabledValidation = true;
			_hasValidationError = false;
			RaisePropertyChanged("FirstName");
			RaisePropertyChanged("LastName");
			RaisePropertyChanged("Email");
			RaisePropertyChanged("SelectedCountry");
			RaisePropertyChanged("SelectedCountryState");
			RaisePropertyChanged("SelectedOldVersion");
			RaisePropertyChanged("CheckBoxRegistrationAgreement");
			RaisePropertyChanged("OtherCountry");
		}

		#endregion
	}

}
