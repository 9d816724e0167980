using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FTM.Shared;
using FTM.Shared.ViewModels;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Text.RegularExpressions;
using ITaldaTorPersonName = TaldaTor.Shared.Interfaces.IPersonName;

namespace FTM.UI.PersonNameEditing
{
    /// <summary>
    /// Holds the edited name fields and the parse warnings from NameAuthority, and decides when OK,
    /// Auto Fix and Ignore are offered.
    /// </summary>
    public class PersonNameInputViewModel : ViewModelBase
    {
        const string HelpTopic = @"z_CS_Help\edit_name.htm";

        private string _errorText;

        TaldaTor.Shared.NameAuthority _auth;
        /// <summary>
        /// Set only by the ParseFailure handler, and cleared before every ParseName call, so it
        /// belongs to the latest parse.
        /// </summary>
        NameParseError _authError;

        private bool _allowEmptyName;
        ITaldaTorPersonName _authName;
        ITaldaTorPersonName _name;
        NameParseError _parseError;
        // NameAuthority should really provide the fixes it used ...
        Dictionary<FactTypeID, string> _fixes;

        private string _status;
        private string _givenNames;
        private string _surname;
        private string _suffix;

        private readonly RelayCommand _helpCommand;
        private readonly RelayCommand _autofixCommand;
        private readonly RelayCommand _ignoreCommand;
        private readonly RelayCommand _storeNameCommand;
        private readonly RelayCommand _cancelCommand;

        #region Constructor

        /// <summary>
        /// With no callback, Ignore, OK and Cancel only set Result.
        /// </summary>
        public PersonNameInputViewModel()
            : this(null, null)
        {
        }

        /// <summary>
        /// Stays Cancel unless a command changes it, so closing the window any other way reports
        /// Cancel.
        /// </summary>
        private System.Windows.Forms.DialogResult _result = System.Windows.Forms.DialogResult.Cancel;
        Action<System.Windows.Forms.DialogResult> _onFinishedEditing;

        public PersonNameInputViewModel(string errorText, Action<System.Windows.Forms.DialogResult> onFinishedEditing)
        {
            _onFinishedEditing = onFinishedEditing;
            _errorText = errorText;

            _auth = new NameAuthority();
            _auth.ParseFailure += NameAuth_ParseFailure;

            _helpCommand = new RelayCommand(Help);
            // Auto Fix starts enabled. It is turned off once a fix attempt finds nothing to
            // change, and this class never turns it back on.
            _canAutoFix = true;
            _autofixCommand = new RelayCommand(DoAutoFix, () => _canAutoFix);
            _ignoreCommand = new RelayCommand(Ignore);
            _storeNameCommand = new RelayCommand(StoreName, StoreNameCanExecute);
            _cancelCommand = new RelayCommand(Cancel);

            // Both buttons stay visible until LoadName decides from the status.
            IgnoreAllowed = true;
            AutoFixAllowed = true;
        }

        #endregion

        #region Commands

        public ICommand HelpCommand { get { return _helpCommand; } }
        public ICommand AutoFixCommand { get { return _autofixCommand; } }
        public ICommand IgnoreCommand { get { return _ignoreCommand; } }
        public ICommand StoreNameCommand { get { return _storeNameCommand; } }
        public ICommand CancelCommand { get { return _cancelCommand; } }

        #endregion

		#region Properties

		public bool AllowEmptyName
		{
			set { _allowEmptyName = value; }
			get { return _allowEmptyName; }
		}

        public ITaldaTorPersonName PersonName { get { return _name; } }
        public NameParseError ParseError { get { return _authError; } }
        public System.Windows.Forms.DialogResult Result { get { return _result; } }
        public Dictionary<FactTypeID, string> Fixes { get { return _fixes; } }

        #endregion

        #region Parse Methods

        /// <summary>
        /// Clearing _errorText here means the caller's error text is shown only by a LoadName call
        /// made before any parse. A null or empty name is not parsed and loads a null name, which
        /// keeps OK disabled.
        /// </summary>
        public void ParseName(string name)
        {
            _authError = null;
            _authName = null;
            _errorText = null;

            if (!string.IsNullOrEmpty(name))
            {
                _authName = _auth.ParseName(name);
            }

            LoadName(_authName, _authError);
        }

        #endregion

        #region Bound UI Properties

        public string Status { get { return Get<string>(); } set { Set(value); } }
        public ImageSource StatusIcon { get { return Get<ImageSource>(); } set { Set(value); } }

        public bool AutoFixAllowed { get { return Get<bool>(); } set { Set(value); } }
        public bool IgnoreAllowed { get { return Get<bool>(); } set { Set(value); } }

        public string GivenNames
        {
            get
            {
                return _givenNames;
            }
            set
            {
                if (_givenNames != value)
                {
                    _givenNames = value;
                    GivenNamesChanged();
                    RaisePropertyChanged(nameof(GivenNames));
                    (StoreNameCommand as RelayCommand)?.RaiseCanExecuteChanged();
                }
            }
        }

        public string Surname
        {
            get
            {
                return _surname;
            }
            set
            {
                if (_surname != value)
                {
                    _surname = value;
                    SurnameChanged();
                    RaisePropertyChanged(nameof(Surname));
                    (StoreNameCommand as RelayCommand)?.RaiseCanExecuteChanged();
                }
            }
        }

        public string Suffix
        {
            get
            {
                return _suffix;
            }
            set
            {
                if (_suffix != value)
                {
                    _suffix = value;
                    SuffixChanged();
                    RaisePropertyChanged(nameof(Suffix));
                    (StoreNameCommand as RelayCommand)?.RaiseCanExecuteChanged();
                }
            }
        }

        public bool CanBeStored { get { return Get<bool>(); } set { Set(value); } }

        #endregion

        #region Interface

        /// <summary>
        /// Caller error text alone gives a warning with Ignore but no Auto Fix. A parse error lists
        /// each flagged reason. An empty status hides the icon and both buttons.
        /// </summary>
        public void LoadName(ITaldaTorPersonName name, NameParseError errors)
        {
            _name = name;
            _parseError = errors;

            var hasErrors = false;
            Status = string.Empty;

            if (_parseError == null)
            {
                if (!string.IsNullOrEmpty(_errorText))
                {
                    StatusIcon = ConvertIconToImageSource(System.Drawing.SystemIcons.Warning);
                    Status = _errorText;
                    AutoFixAllowed = false;
                    IgnoreAllowed = true;
                    hasErrors = true;
                }
            }
            else
            {
                StatusIcon = ConvertIconToImageSource(System.Drawing.SystemIcons.Warning);

                StringBuilder sb = new StringBuilder();
                sb.Append(GlobalStrings.ThereArePossibleErrorsInTheName);

                // Reason is a set of flags, so both the title and the nickname lines can appear
                // together.
                if ((_parseError.Reason & NameParseErrorType.TitleFound) == NameParseErrorType.TitleFound)
                    sb.AppendFormat("\n  - {0}", GlobalStrings.TheNameMayContainATitle);
                if ((_parseError.Reason & NameParseErrorType.NickNameFound) == NameParseErrorType.NickNameFound)
                    sb.AppendFormat("\n  - {0}", GlobalStrings.TheNameMayContainANickname);

                if (sb.Length > 0)
                {
                    Status = sb.ToString();
                    hasErrors = true;
                }
            }

            // Reached both with no warning at all and with a parse error that produced no text.
            if (Status == string.Empty)
            {
                StatusIcon = null;
                Status = string.Empty;
                AutoFixAllowed = false;
                IgnoreAllowed = false;
            }

            // Show RESULTING name fields if the name is valid.
            if (_name != null)
            {
                // These setters run the *Changed handlers, which may switch CanBeStored before its
                // final value is set below.
                GivenNames = _name.GivenName;
                Surname = _name.FamilyName;
                Suffix = _name.NameSuffix;
            }

            // OK starts enabled only for a parsed name with no warnings. Editing a field
            // afterwards can enable it again.
            CanBeStored = _name != null && !hasErrors;
        }

        #endregion

        #region Helper methods

        ImageSource ConvertIconToImageSource(Icon icon)
        {
            return Imaging.CreateBitmapSourceFromHBitmap(icon.ToBitmap().GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Records the error NameAuthority reports while parsing, for ParseName to pass on to
        /// LoadName.
        /// </summary>
        void NameAuth_ParseFailure(object sender, NameParseEventArgs e)
        {
            _authError = e.Error;
        }

        #endregion

        #region Help menu handler

        public void Help()
        {
            HelpUtility.ShowHelp(Utils.GetHelpFilePath(), System.Windows.Forms.HelpNavigator.Topic, HelpTopic);
        }

        #endregion

		#region Command Handler Methods

		/// <summary>
		/// Keep the Store name button and let store empty name based on the AllowEmptyName properties
		/// </summary>
		private void GivenNamesChanged()
		{
			// this is used when the name is not valid, because validation has not finished
			// so CanBeStored should not change a state from false to true
			if (!CanBeStored)
			{
				// we check if the Given name is OK (valid), this dos not guarantee:
				// 1) Validations has not finished, so there still processing name
				// 2) GivenName is valid, but there are other Invalid fields in the dialog
				if (!string.IsNullOrEmpty(GivenNames?.Trim()))
				{
					// Any non-blank field is enough to enable OK here, even while a warning is
					// showing.
					CanBeStored = true;
				}
			}
			// This piece is for when all the fields are empties
			else
			{
				// we empty all the name, only if it is not valid to be empty
				if (!_allowEmptyName &&
					 string.IsNullOrEmpty(GivenNames?.Trim()) &&
					 string.IsNullOrEmpty(Surname?.Trim()) &&
					 string.IsNullOrEmpty(Suffix?.Trim()))
					CanBeStored = false;
			}
		}

		/// <summary>
		/// Same rule as GivenNamesChanged, checked after the surname changes.
		/// </summary>
		private void SurnameChanged()
		{
			// this is used when the name is not valid, because validation has not finished
			// so CanBeStored should not change a state from false to true
			if (!CanBeStored)
			{
				// we check if the Surname is OK (valid), this dos not guarantee:
				// 1) Validations has not finished, so there still processing name
				// 2) Surname is valid, but there are other Invalid fields in the dialog
				if (!string.IsNullOrEmpty(Surname?.Trim()))
				{
					CanBeStored = true;
				}
			}
			// This piece is for when all the fields are empties
			else
			{
				// we empty all the name, only if it is not valid to be empty
				if (!_allowEmptyName &&
					 string.IsNullOrEmpty(Surname?.Trim()) &&
					 string.IsNullOrEmpty(GivenNames?.Trim()) &&
					 string.IsNullOrEmpty(Suffix?.Trim()))
					CanBeStored = false;
			}
		}

		/// <summary>
		/// Same rule as GivenNamesChanged, checked after the suffix changes.
		/// </summary>
		private void SuffixChanged()
		{
			// this is used when the name is not valid, because validation has not finished
			// so CanBeStored should not change a state from false to true
			if (!CanBeStored)
			{
				// we check if the Suffix is OK (valid), this dos not guarantee:
				// 1) Validations has not finished, so there still processing name
				// 2) Suffix is valid, but there are other Invalid fields in the dialog
				if (!string.IsNullOrEmpty(Suffix?.Trim()))
				{
					CanBeStored = true;
				}
			}
			// This piece is for when all the fields are empties
			else if (CanBeStored)
			{
				// we empty all the name, only if it is not valid to be empty
				if (!_allowEmptyName &&
					 string.IsNullOrEmpty(Suffix?.Trim()) &&
					 string.IsNullOrEmpty(GivenNames?.Trim()) &&
					 string.IsNullOrEmpty(Surname?.Trim()))
					CanBeStored = false;
			}
		}


		#endregion

		#region Name editing helpers

		/// <summary>
		/// Returns the nickname and title the parser found, keyed by fact type, and strips them
		/// from txt. Example: with nickname Bill, John "Bill" Smith becomes John Smith. parseError
		/// must not be null.
		/// </summary>
		public static Dictionary<FactTypeID, string> GenerateNameFixes(ref string txt, NameParseError parseError, bool doTitle, bool doNickname)
        {
            Dictionary<FactTypeID, string> fixes = new Dictionary<FactTypeID, string>();

            // The nickname goes into the pattern unescaped. A nickname containing a backslash is
            // skipped entirely. If the pattern cannot be built, the nickname is still recorded but
            // txt is left unchanged.
            if (doNickname && !string.IsNullOrEmpty(parseError.Nickname) && !parseError.Nickname.Contains("\\"))
            {
                fixes.Add(FactTypeID.Nickname, parseError.Nickname);
                try
                {
                    Regex r = new Regex(@"\s?[\('""]" + parseError.Nickname + @"[""'\)]\s?");
                    txt = r.Replace(txt, " ");
                }
				
                catch
                { }
            }

            if (doTitle && !string.IsNullOrEmpty(parseError.Title))
            {
                fixes.Add(FactTypeID.Title, parseError.Title);
                // Every occurrence that stands as a whole word is removed; the surrounding spaces
                // are left.
                txt = Regex.Replace(txt, @"(?<!\w)" + Regex.Escape(parseError.Title) + @"(?!\w)", string.Empty);
            }

            return fixes;
        }

		# endregion // Name editing helpers

		#region Interface Action Methods

		private bool _canAutoFix;
		/// <summary>
		/// Returns -1 when there is no name or parse error, 0 when nothing was applied, and 1 when
		/// the stripped text was parsed again. Any result except 0 turns CanBeStored on.
		/// </summary>
		private int FixNameErrors()
        {
            int result = -1;
            if (_name == null || _parseError == null)
                result = -1;
            else
            {
                string txt = _parseError.OriginalNameParsed;
                _fixes = GenerateNameFixes(ref txt, _parseError, true, true);

				// Test edge case where paring cause the name to be empty
				// options for a empty name not enabled
				if (!_allowEmptyName && (string.IsNullOrEmpty(txt.Trim()) || txt.Trim().Equals("/ /"))) {
					// The fix would leave only whitespace or "/ /", and empty names are not
					// allowed. The original text is parsed again, no fixes are kept, and a warning
					// is shown.
					result = 0; // AutoFix didn't baaldly applied
					_fixes = null;
					// go back to the origial name
					ParseName(_parseError.OriginalNameParsed);
					// show a message box with a warning
					System.Windows.Forms.MessageBox.Show(GlobalStrings.NameWillBeEmptyIfAutoFix, GlobalStrings.ErrorCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
                else if (_fixes == null || _fixes.Count == 0)
                {
                    // There is nothing to fix, so Auto Fix stays disabled for the rest of this
                    // dialog.
                    result = 0;
                    _canAutoFix = false;
                    _autofixCommand.RaiseCanExecuteChanged();
                }
                else
                {
                    // Reparsing reloads the fields and the status, while Fixes keeps what was
                    // removed for the caller.
                    ParseName(txt);
                    result = 1;
                }
            }

			if (result != 0 && !CanBeStored)
				CanBeStored = true;

            return result;
        }

        void DoAutoFix()
        {
			FixNameErrors();
        }

        /// <summary>
        /// Nothing is parsed again here, so PersonName keeps the last loaded name.
        /// </summary>
        void Ignore()
        {
            _result = System.Windows.Forms.DialogResult.Ignore;
            _onFinishedEditing?.Invoke(_result);
        }

        /// <summary>
        /// Also needs one non-empty field. Unlike the *Changed checks, this does not trim, so a
        /// field holding only spaces counts here.
        /// </summary>
        bool StoreNameCanExecute()
        {
            return (
				!string.IsNullOrEmpty(GivenNames) ||
				!string.IsNullOrEmpty(Surname) ||
				!string.IsNullOrEmpty(Suffix)) && 
				CanBeStored;
        }

        /// <summary>
        /// The typed fields are parsed again, so PersonName and ParseError describe the stored text
        /// before OK is reported.
        /// </summary>
        void StoreName()
        {
            var resultName = new TaldaTor.Shared.PersonName(GivenNames, Surname, Suffix);
            ParseName(resultName.Text);
            _result = System.Windows.Forms.DialogResult.OK;
            _onFinishedEditing?.Invoke(_result);
        }

        void Cancel()
        {
            _result = System.Windows.Forms.DialogResult.Cancel;
            _onFinishedEditing?.Invoke(_result);
        }

		# endregion // Interface Action Methods

	}
}
