using System;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;
using FTM.Shared.ViewModels;
using System.Windows.Input;
using FTM.Shared;
using FTM.UI.Common;
using FTM.Data;
using static TaldaTor.Shared.DataChecker;
using FTM.UI.TreeSharingModule.Controls.SelectIndividualControl;
using FTM.UI.TreeSharingModule.Controls.SpouseSelectionControls;
using System.ComponentModel;
using static FTM.UI.Common.DateCalculatorDlg;
using FTM.UI.Common.Properties;
using FTM.UI.TreeSharingModule.Views.StickyNotesTab.StickyNotesList;
using System.Drawing;
using System.Windows;
using FTM.UI.Common.Helpers;
using FTM.Shared.Controls;

namespace FTM.UI.TreeSharingModule.Views.StickyNotesTab.AddFactDialog
{
    /// <summary>
    /// View Model for the add fact from hint dialog
    /// </summary>
    public class AddFactFromHintDialogViewModel : ViewModelBase, IDisposable, IDialogViewModel
    {
        #region Fields
        private readonly WorkItem _workItem;
        private DataManager _dataManager;
        private IFactType _factType;
        private SpouseSelectionControlViewModel _spouseData;

        #region Date Fields

        private DateAuthority _dAuth;
        // The date the fact originally (including empty)
        private IDate _origDate;
        // The date actively being parsed or being used
        private IDate _date;
        // The date string that the date object was created from
        private string _origValue;
        // Parsed "normalized" datestring, could possible be what needs to be reparsed
        private string _parsedText;
        // The error object
        private DateParseError _parseError;
        // A db of all errors - does not get reset to null on new errors
        private DateParseError _statusError;
        // Any improbable dates
        private ImprobableDate? _improbableDate;
        // Description of improbable date error
        private string _improbableDesc;

        #endregion
        #endregion

        #region Main Constructor
        /// <summary>
        /// Prefers the user's selected part of the note over the whole note text, but only when the
        /// caller asks for it and something is selected.
        /// </summary>
        public AddFactFromHintDialogViewModel(WorkItem wi, IFactType factType,StickyNoteListItem stickyNoteListItem, bool useSelectionIfEnable)
        {
            _workItem = wi;
            _dataManager = _workItem.Services.Get<IDataService>() as DataManager;

            _factType = factType;
            Title = string.Format(FTM.Shared.GlobalStrings.RH_AddFactDialogTitleTemplate, factType.Label);
            HintCitationText = stickyNoteListItem.NoteText;
            if (useSelectionIfEnable && !string.IsNullOrEmpty(stickyNoteListItem.SelectedText))
            {
                HintCitationText = stickyNoteListItem.SelectedText;
            }
            IsNeedAddCitation = true;
            SelectIndividualViewModel = new SelectIndividualControlViewModel(wi);
            
            // The spouse list is built from the person selected when the dialog opens.
            _spouseData = new SpouseSelectionControlViewModel(_workItem, SelectIndividualViewModel.Person as FtmPerson);
            // Any change in the spouse selection re-evaluates whether OK is enabled.
            _spouseData.PropertyChanged+= _spouseData_PropertyChanged;

            InitDateControls();
        }

        #endregion

        #region Runtime Data
        /// <summary>
        /// Provides direct access to the workitems DataManager
        /// </summary>
        public IDataService DataManager
        {
            get { return _dataManager; }
        }
        #endregion

        #region Dialog Properties
        /// <summary>
        /// Dialog Title
        /// </summary>
        public string Title
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
         
        public string HintCitationText
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
        public bool IsNeedAddCitation
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public SelectIndividualControlViewModel SelectIndividualViewModel { get; }

        /// <summary>
        /// Person data
        /// </summary>
        public (PersonID, IPersonName, Sex)? Spouse
        {
            get { return Get<(PersonID, IPersonName, Sex)?>(); }
            set { Set(value); }
        }
        /// <summary>
        /// True if this is union fact->Husband/Wife details needed
        /// </summary>
        public bool IsUnionFact
        {
            get
            {
                // All of the Union bits must be set, and the Name fact never counts as a union
                // even if it has them.
                return _factType != null && (_factType.Info & FactTypeInfo.Union) == FactTypeInfo.Union && IsNameFact == false;
            }
        }
        /// <summary>
        /// True if this fact contains a date
        /// </summary>
        public bool HasDate
        {
            get
            {
                return _factType != null && (_factType.Info & FactTypeInfo.Date) == FactTypeInfo.Date && IsNameFact == false;
            }
        }
        /// <summary>
        /// True if this fact contains a place
        /// </summary>
        public bool HasPlace
        {
            get
            {
                return _factType != null && (_factType.Info & FactTypeInfo.HasPlace) == FactTypeInfo.HasPlace && IsNameFact == false;
            }
        }
        /// <summary>
        /// True if this fact provides the option to add descriptive text
        /// </summary>
        public bool HasText
        {
            get
            {
                return _factType != null && (_factType.Info & FactTypeInfo.HasText) == FactTypeInfo.HasText && IsNameFact == false;
            }
        }
        /// <summary>
        /// True if this fact is the Name fact - special handling is needed
        /// </summary>
        public bool IsNameFact
        {
            get { return _factType != null && _factType.ID == FactTypeID.Name; }
        }
        /// <summary>
        /// The description of the fact 
        /// NOTE: Some facts are designed to have the descriptive text in their description
        /// so this is merely a convienence function to allow display of this data
        /// </summary>
        public string FactText
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
        #endregion
        #region Date control handling

        #region Date Properties

        /// <summary>
        /// String version of the date field.
        /// Parsing of this entry happens on focus loss or if error
        /// </summary>
        public string DateString
        {
            get
            {
                return Get<string>();
            }
            set
            {
                // Null and empty are treated as the same value, so switching between them neither
                // re-validates nor raises a change.
                if ((string.IsNullOrEmpty(DateString) && string.IsNullOrEmpty(value)) || 
                    (!string.IsNullOrEmpty(DateString) && DateString == value))
                {
                    return;
                }
                // Only text that differs from the last accepted text is validated. ValidateDate
                // may rewrite value to its normalized form, or throw, in which case Set is not
                // reached and the old text stays.
                if (_origValue != value)
                {
                    ValidateDate(ref value);
                }
                Set(value);
                // Becomes the baseline that the next edit is compared against.
                _origValue = value;
            }
        }

        /// <summary>
        /// The authoritative date thats being edited
        /// </summary>
        public IDate Date
        {
            get { return _date; }
            set
            {
                // Resets both the working and the original date, so a later cancel restores this
                // value.
                _origDate = _date = value;
                _origValue = value != null ? value.ToString() : string.Empty;
                // _origValue already equals this text, so the DateString setter stores it without
                // parsing it again.
                this.DateString = _origValue;
            }
        }
        /// <summary>
        /// The image to show beside the date - changes depending on date condition
        /// </summary>
        public Bitmap DateIcon
        {
            get { return Get<Bitmap>(); }
            set { Set(value); }
        }
        /// <summary>
        /// Tooltip for date calc - can include error text
        /// </summary>
        public string DateTooltip
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
        public IPlaceName PlaceName
        {
            get;set;
        }

        #endregion
        /// <summary>
        /// Init controls - setup event handlers
        /// </summary>
        private void InitDateControls()
        {
            _dAuth = new DateAuthority();
            _dAuth.ParseFailure += ParseFailureHandler;

            DateIcon = GlobalResources.EditFactCalculator;

            SetTooltip();
        }
        public ICommand OnDateCalculatorCommand
        {
            get
            {
                return Get<ICommand>() ?? CreateCommand(OnDateCalculatorExecute);
            }
        }
        private void OnDateCalculatorExecute()
        {
            // A copy is needed because the property can't be passed by ref.
            string tp = DateString;
            // Passing clicked as true lets double-date and ambiguous-year errors open their own
            // dialogs, which focus loss alone never does.
            OpenEditDialog(_origDate, ref tp, true);
            //Only copy if new
            if (tp != DateString)
            {
                this.DateString = tp;
            }
        }
        #region Dialog handling - OnDateCalculator

        private bool ShowNonCritcalErrors
        {
            get
            {
                return FTM.Shared.Settings.Default.DisplayNonCriticalWarnings;
            }
        }
        private bool ShowImprobableErrors
        {
            get
            {
                return FTM.Shared.Settings.Default.DisplayImprobableDataWarnings;
            }
        }

        #region Date Parsing & validation
        /// <summary>
        /// Normalizes and validates the string prior to any type
        /// of WPF event handling - the code behind connecting this
        /// function to WPF focus events occur prior to
        /// the DateString set property take place.
        ///
        /// This function is the most powerful of the validation
        /// just prior to actual execution.
        /// </summary>
        /// <param name="value">Date string to be validated</param>
        private void ValidateDate(ref string value)
        {
            TextChangedHandler(ref value);

            // Non-empty text that yields no date is rejected, for example when a critical error
            // dialog was cancelled and no earlier date existed.
            if (Date == null && !string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("Illegal date entered");
            }
        }

        private void TextChangedHandler(ref string value)
        {
            TextChangedHandler(ref value, false);
        }


        private void TextChangedHandler(ref string newvalue, bool force)
        {
            // Unless forced, text that only differs by surrounding spaces from the accepted value
            // is ignored.
            if (!force && newvalue.Trim() == _origValue)
            {
                return;
            }

            // _parseError is read right after ParseDate and is filled by the ParseFailure handler,
            // so the earlier error must be cleared first.
            SetParseError(null, false);
            bool settingsChanged = false;

            _parsedText = newvalue.Trim();
            //full text entry
            if (string.IsNullOrEmpty(_parsedText))
            {
                this._date = null;
            }
            else
            {
                _date = _dAuth.ParseDate(_parsedText);

                if (_parseError != null)
                {
                    if (_parseError.Severity == DateParseError.SeverityLevel.Critical)
                    {
                        System.Media.SystemSounds.Beep.Play();
                    }

                    // A saved double-date decision is applied without asking. Without a saved
                    // decision the error stays until the user clicks the calculator.
                    if ((_parseError.Reason == DateParseErrorType.DoubleDateAmbiguous)
                        && FTM.Shared.Settings.Default.DateDoubleDateDecision != DateAuthority.DoubleDate.PromptMe)
                    {
                        settingsChanged = true;

                        FixDoubleDate(FTM.Shared.Settings.Default.DateDoubleDateDecision, ref newvalue);
                    }
                    else if ((_parseError.Reason == DateParseErrorType.AmbiguousYear
                        || _parseError.Reason == DateParseErrorType.AmbiguousYearDoubleDate)
                        && FTM.Shared.Settings.Default.OneTwoDigitYear != DateAuthority.Century.PromptMe)
                    {
                        settingsChanged = true;

                        FixAmbiguousYear(FTM.Shared.Settings.Default.OneTwoDigitYear, false, ref newvalue);

                    }
                }
            }

            // A clean parse replaces the typed text with the date's own string form, so the field
            // shows the normalized date.
            if (_parseError == null || _parseError.Severity == DateParseError.SeverityLevel.NoError)
            {
                if (_origDate != _date)
                {
                    _origDate = _date;
                    newvalue = _date != null ? _date.ToString() : "";
                    _origValue = newvalue;
                }
            }
            else if (_parseError != null && _parseError.Severity == DateParseError.SeverityLevel.Critical)
            {
                _statusError = null;
                OpenEditDialog(null, ref newvalue, false);
            }


            // A saved decision has resolved the error, so the error icon and any stored status
            // error are cleared.
            if (settingsChanged)
            {
                SetParseError(null, true);
                _statusError = null;
            }
        }
        #endregion
        #region OpenDateDialogs
        /// <summary>
        /// Opens the double date dialog.
        /// </summary>
        private void OpenDoubleDateDialog(ref string dateString)
        {
            // Relies on _parseError being set; it is only reached from OpenEditDialog when an
            // error exists.
            using (DoubleDateErrorDialog dlg = new DoubleDateErrorDialog(_parseError.FirstDate))
            {
                if (dlg.ShowDialog(new Win32Window(OwnerHandle)) == System.Windows.Forms.DialogResult.OK)
                {
                    FixDoubleDate(dlg.Decision, ref dateString);
                    // The error is cleared only on OK; cancelling leaves the double date flagged.
                    SetParseError(null, true);
                }
            }
        }
        /// <summary>
        /// Opens the year dialog
        /// </summary>
        private void OpenAmbiguousYearDialog(ref string dateString)
        {
            using (AmbiguousYearErrorDialog dlg = new AmbiguousYearErrorDialog(_parseError.Data))
            {
                if (dlg.ShowDialog(new Win32Window(OwnerHandle)) == System.Windows.Forms.DialogResult.OK)
                {
                    // Reparse is requested so the fixed text goes through normal parsing and
                    // normalization.
                    FixAmbiguousYear(dlg.Decision, true, ref dateString);
                }
            }
        }
        /// <summary>
        /// Opens the generic date entry - in this case this
        /// dialog will be used to fix errors automatically
        /// </summary>
        private void OpenDateEntryDialog(IDate date, ref string text)
        {
            string reason = GlobalStrings.DateEntryNoError;
            if (_parseError != null)
            {
                reason = StatusFormatter.Default.GenericDateError(_parseError, _parsedText, date);
            }
            else if (_improbableDate != null)
            {
                if (string.IsNullOrEmpty(_improbableDesc))
                {
                    reason = GlobalStrings.DateEntryErrorUnknown;
                }
                else
                {
                    reason = _improbableDesc;
                }
            }
            DateEntryErrorDialog dialog = new DateEntryErrorDialog();
            DateEntryErrorDialogViewModel dataContext = new DateEntryErrorDialogViewModel(date, text, reason, GlobalStrings.Date);
            dialog.DataContext = dataContext;
            dialog.Owner = OwnerWindow;

            // Ignore is only offered for critical errors.
            if (_parseError == null || _parseError.Severity != DateParseError.SeverityLevel.Critical)
            {
                dataContext.AllowIgnore = false;
            }


            if (dialog.ShowDialog() == true)
            {
                bool reparse = false;
                // On OK, a NoError result is cleared, a critical one is reparsed, and an
                // improbable-date warning is dropped.
                if (_parseError != null && _parseError.Severity == DateParseError.SeverityLevel.NoError)
                {
                    //Clear the improbable dates if this is manually being edited
                    SetParseError(null, true);
                }
                else if (_parseError != null && _parseError.Severity == DateParseError.SeverityLevel.Critical)
                {
                    reparse = true;
                }
                else if (_improbableDate != null)
                {
                    SetImprobableDateError(null, null, false);
                }

                // A critical error forces a reparse even if the text came back unchanged;
                // otherwise only changed text is parsed.
                if (dataContext.DateRawText != null && (reparse || dataContext.DateRawText != text))
                {
                    string str = dataContext.DateRawText;
                    TextChangedHandler(ref str, reparse);
                    text = str;
                }
            }
            else
            {
                if (dataContext.Ignore)
                {
                    // Ignore keeps the raw text as the date without parsing it through
                    // DateAuthority. The Date setter also resets the cancel baseline.
                    Date = string.IsNullOrEmpty(dataContext.DateRawText.Trim()) ? null : TaldaTor.Shared.Date.CreateInstance(dataContext.DateRawText.Trim());
                    SetParseError(null, true);
                }
                else
                {
                    //on cancel restore the original date - if any
                    if (_parseError != null && _parseError.Severity == DateParseError.SeverityLevel.Critical)
                    {
                        // With no prior date and no prior text, cancel leaves the field empty.
                        if (date == null && string.IsNullOrEmpty(_origValue))
                        {
                            _date = null;
                        }
                        // Cancel on a critical error puts back the last accepted text and date.
                        text = _origValue;
                        Date = _origDate;
                        SetParseError(null, true);
                    }
                    else if (_improbableDate != null)
                    {
                        SetImprobableDateError(null, null, false);
                    }
                }
            }
        }

        /// <summary>
        /// Generic dialog opening code
        /// </summary>
        private void OpenEditDialog(IDate date, ref string text, bool clicked)
        {
            //Our best chance to fixup date conditions, convert, erase etc..
            if (_parseError != null && _parseError.Reason != DateParseErrorType.None)
            {
                // Double-date and ambiguous-year errors have dedicated dialogs and only open on an
                // explicit click.
                if (_parseError.Reason == DateParseErrorType.DoubleDateAmbiguous)
                {
                    if (clicked)
                    {
                        OpenDoubleDateDialog(ref text);
                    }
                }
                else if (_parseError.Reason == DateParseErrorType.AmbiguousYear
                    || _parseError.Reason == DateParseErrorType.AmbiguousYearDoubleDate)
                {
                    if (clicked)
                    {
                        OpenAmbiguousYearDialog(ref text);
                    }
                }
                else if (clicked || _parseError.Severity == DateParseError.SeverityLevel.Critical)
                {
                    OpenDateEntryDialog(date, ref text);
                }
            }
            else
            {
                // With no parse error, an improbable-date warning takes priority over the plain
                // calculator.
                if (_improbableDate != null)
                {
                    OpenDateEntryDialog(date, ref text);
                }
                else
                {
                    OpenDateCalculator(date, ref text);
                }
            }
        }

        /// <summary>
        /// Main date entry handler - calls the right entry type
        /// and then fixes the results depending on setting
        /// </summary>
        private void OpenDateCalculator(IDate date, ref string dateString)
        {
            using (DateCalculatorDlg dlg = new DateCalculatorDlg())
            {
                var person = SelectIndividualViewModel.Person;
                // For a Death fact with no date yet, the calculator is seeded with the person's
                // death date, or failing that the marriage date.
                if (person != null && _date == null && _factType.ID == FactTypeID.Death)
                {
                    if (person.Death != null && person.Death.Date != null)
                    {
                        dlg.EventDate = person.Death.Date;
                    }
                    else if (person.Marriage != null && person.Marriage.Date != null)
                    {
                        dlg.EventDate = person.Marriage.Date;
                    }
                }
                else
                {
                    //If this is a birth fact - and they know the birth date gives them that...
                    //Birth dates should never be calculated this way
                    if (person != null && person.Birth != null && person.Birth.Date != null)
                    {
                        dlg.BirthDate = person.Birth.Date;
                    }

                    //if the fact is different and there's a date copy it into the default events date
                    //For example, if they press add to an existing date and its the same date - set it to that date
                    if (_factType.ID != FactTypeID.Death && date != null)
                    {
                        dlg.EventDate = date;
                    }
                }

                dlg.ShowDialog(new Win32Window(OwnerHandle));

                // Empty or unchanged calculator output leaves the caller's text untouched.
                if (!string.IsNullOrEmpty(dlg.CopiedText) && dlg.CopiedText != dateString)
                {
                    dateString = dlg.CopiedText;
                }
            }
        }
        #endregion
        #endregion

        #region Date Error correction handling
        /// <summary>
        /// Handles Double Dates - not all the props handled here in the error object
        /// are necessary, most are vestiges of earlier designs, but used on the double date dialog
        /// </summary>
        private void FixDoubleDate(DateAuthority.DoubleDate decision, ref string newDateString)
        {
            // when we created the date deep in the edtfparser we combined dates that may
            // not contain end ranges - so force encode the datapack with the new date so it really is
            // what they want - then on to the next
            Date combinedDates = TaldaTor.Shared.Date.CreateInstance(_parseError.FirstDate, _parseError.SecondDate);
            // The cast assumes CreateInstance returned an SDNDate; any other type throws here.
            _date = decision == DateAuthority.DoubleDate.Leave_DoubleDate ? ((SDNDate)combinedDates).ToDoubleDate() : ((SDNDate)combinedDates).ToSingleDate();
            // Reference comparison: any newly built date counts as a change and rewrites the text.
            if (_origDate != _date)
            {
                _origDate = _date;
                newDateString = _date != null ? _date.ToString() : "";
                _origValue = newDateString;
            }

        }
        /// <summary>
        /// Handles one and two digit ambiguous years
        /// </summary>
        private void FixAmbiguousYear(DateAuthority.Century decision, bool reparseOnDone, ref string dateText)
        {
            int nYear;

            // The fix needs both the error and the text it came from, so it stops early when
            // either is missing.
            if (_parseError == null || string.IsNullOrEmpty(_parsedText))
            {
                throw new ArgumentNullException("Either the parsed text or offending year is empty", (Exception)null);
            }



            // A value of 0 means the IsAbout clearing below never applies.
            int cutt = DateSettings.Default.DateDoubleDateYear;
            string offendingDateString = null;
            string newOffendingString = null;

            foreach (DateParseErrorInfo info in _parseError.ErrorInfo)
            {
                if (info.Reason == DateParseErrorType.AmbiguousYear
                    || info.Reason == DateParseErrorType.AmbiguousYearDoubleDate)
                {
                    // The flag on each error entry says which half of a range the offending year
                    // belongs to.
                    if (info.SecondDateError)
                    {
                        newOffendingString = info.Data;
                    }
                    else
                    {
                        offendingDateString = info.Data;
                    }
                }
            }
            // The second part stays as parsed unless its year is fixed below.
            uint? newDate = _parseError.SecondDate;
            nYear = 0;
            if (!string.IsNullOrEmpty(newOffendingString) && GetYearForAmbiguous(newOffendingString, decision, out nYear))
            {
                Date newD = TaldaTor.Shared.Date.CreateInstance(_parseError.SecondDate.Value);
                int? newMonth = newD.Month,
                    newDay = newD.Day, newYear = nYear;
                DateModifier dmod = newD.Modifier;

                // IsAbout is cleared when there is a nonzero cutoff and the year falls outside
                // 0..cutt. For example, with cutt 100, year 150 loses IsAbout but year 80 keeps
                // it.
                if ((cutt == 0 || (newYear <= cutt && newYear >= 0)) == false)
                {
                    dmod &= ~DateModifier.Uncertain;  //we're no longer certain about this date.
                }
                newDate = SDNDate.Encode(newYear, newMonth, newDay, dmod);
            }

            nYear = 0;
            bool parseNewString = !string.IsNullOrEmpty(offendingDateString) && GetYearForAmbiguous(offendingDateString, decision, out nYear);

            Date origD = TaldaTor.Shared.Date.CreateInstance(_parseError.FirstDate.Value);
            int? month = origD.Month,
                day = origD.Day;
            int? year = origD.Year;
            DateModifier origMod = origD.Modifier;

            if (parseNewString)
            {
                year = nYear;
                // The year no longer matches the EDTF text, so that flag is dropped.
                origMod &= ~DateModifier.CalendarChangeImplied;
            }
            // Same rule as for the second part. A null year compares false on both sides and keeps
            // IsAbout.
            if ((cutt == 0 || !(year > cutt || year < 0)) == false)
            {
                origMod &= ~DateModifier.Uncertain;  //we're no longer certain about this date.
            }
            // The first part is always rebuilt, even when its year could not be converted.
            this._date = TaldaTor.Shared.Date.CreateInstance(SDNDate.Encode(year, month, day, origMod), newDate);

            if (reparseOnDone)
            {
                // If the field already shows the fixed date, only the error is cleared; otherwise
                // the new text is reparsed with force.
                if (DateString == _date.ToString())
                {
                    SetParseError(null, false);
                }
                else
                {
                    string newValue = _date.ToString();
                    TextChangedHandler(ref newValue, true);
                    dateText = newValue;
                }
            }
        }
        /// <summary>
        /// Converts the offending year to a date
        /// </summary>
        /// <param name="offendingYear">Offending one digit year - should be numeric</param>
        /// <param name="decision">CE or Bc</param>
        /// <param name="nYear">The number to return</param>
        private bool GetYearForAmbiguous(string offendingYear, DateAuthority.Century decision, out int nYear)
        {
            bool result = false;
            nYear = 0;
            try
            {
                // Non-numeric or overflowing text throws and returns false. A null string converts
                // to 0 and counts as success.
                nYear = Convert.ToInt32(offendingYear);
                result = true;

                if (decision == DateAuthority.Century.ChangeToMostRecent)
                {
                    // Integer division drops the last two digits of the current year, giving its
                    // century. With a current year of 1987 the floor is 1900: "95" becomes 1995,
                    // which is past 1987, so 1895; "42" becomes 1942.
                    int floor = Convert.ToInt32(Math.Floor((double)(DateTime.Now.Year / 100))) * 100;
                    nYear = nYear + floor;

                    if (nYear > DateTime.Now.Year)
                    {
                        nYear = nYear - 100;
                    }
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }
        #endregion

        #region Handle date format parse failures, generally this means bad dates
        /// <summary>
        /// All internal date parsing is handled here
        /// </summary>
        private void ParseFailureHandler(object sender, DateParseEventArgs e)
        {
            //Special handling for this bad boy
            if (e.Error.Reason == DateParseErrorType.WrongAncientDateFormat)
            {
                // The prompt is shown once, and not at all when the ancient format is already 1.
                if (DateSettings.Default.AlreadyAskedAboutAncientFormat == false
                    && DateSettings.Default.DateAncientFormat != 1)
                {
                    System.Windows.Forms.DialogResult dr =
                        System.Windows.Forms.MessageBox.Show(FTM.Shared.GlobalStrings.DateSwitchAncientDatePrompt,
                                        FTM.Shared.GlobalStrings.DateSwitchAncientDateCaption,
                                        System.Windows.Forms.MessageBoxButtons.YesNo);
                    if (dr == System.Windows.Forms.DialogResult.Yes)
                    {
                        //we can do this preemptively since the code where BC date range found is, is only thrown when BC
                        //date code is being parsed.
                        DateFormatInfo.Default.CommonEra = true;
                        DateSettings.Default.DateAncientFormat = 1;
                        DateAuthority.AncientDateTypeWarning = false;
                    }
                    // Only an explicit Yes or No marks the question as asked.
                    if (dr == System.Windows.Forms.DialogResult.Yes || dr == System.Windows.Forms.DialogResult.No)
                    {
                        DateSettings.Default.AlreadyAskedAboutAncientFormat = true;
                    }
                }
                return;
            }
            SetParseError(e.Error, false);
        }

        public void SetImprobableDateError(ImprobableDate? error, string errorDescription, bool hideIconOnNull)
        {
            _improbableDate = error;
            _improbableDesc = errorDescription;

            // Improbable dates are dropped unless the user wants those warnings; hideIconOnNull
            // has no effect.
            if (_improbableDate != null && ShowImprobableErrors)
            {
                DateIcon = GlobalResources.EditFactErrorIcon;
            }
            else
            {
                _improbableDate = null;
                _improbableDesc = null;
                DateIcon = GlobalResources.EditFactCalculator;
            }
            SetTooltip();
        }
        /// <summary>
        /// Handles error calls for all the date parts
        /// </summary>
        private void SetParseError(DateParseError e, bool toggleIcon)
        {
            // Non-critical errors are kept only when the setting asks for them; either way any
            // improbable-date warning is cleared.
            if (e != null && (e.Severity == DateParseError.SeverityLevel.Critical || ShowNonCritcalErrors))
            {
                _improbableDate = null;
                // _statusError keeps the last shown error; clearing _parseError below does not
                // reset it.
                _parseError = _statusError = e;
                DateIcon = GlobalResources.EditFactErrorIcon;
            }
            else
            {
                _improbableDate = null;
                _parseError = null;
                DateIcon = GlobalResources.EditFactCalculator;
            }
            SetTooltip();
        }

        private void SetTooltip()
        {
            string tp = null;
            if (this._parseError != null)
            {
                // The parsed date is only added to the tooltip text when the error has NoError
                // severity.
                tp = StatusFormatter.Default.GenericDateError(_parseError, _parsedText,
                    _parseError.Severity == DateParseError.SeverityLevel.NoError ? Date : null);
            }
            else if (_improbableDate != null && string.IsNullOrEmpty(_improbableDesc) == false)
            {
                tp = _improbableDesc;
            }
            else
            {
                tp = GlobalStrings.DateCalculator;
            }

            DateTooltip = tp;
        }
        #endregion

        #endregion

        #region UI binding
        public SpouseSelectionControlViewModel SpouseData
        {
            get { return _spouseData; }
            
        }

        #endregion

        #region Cleanup Code
        public void Dispose()
        {
        }
        #endregion

        #region Dialog Window handling
        /// <summary>
        /// Parent window to display the dialog from
        /// </summary>
        public IntPtr OwnerHandle
        {
            get;set;
        }

        public IntPtr Handle
        {
            get; set;
        }

        public Window OwnerWindow
        {
            get; set;
        }


        public event EventHandler<bool?> CloseRequest;
        public event EventHandler<Action> InvokeInUIThreadRequest;

        public void OnDialogShown()
        {
        }

        public void OnDialogClosed()
        {
        }
        /// <summary>
        /// Help command handling
        /// </summary>
        public ICommand HelpCommand
        {
            get
            {
                return Get<ICommand>() ?? CreateCommand(HelpExecute);
            }
        }
        /// <summary>
        /// Display help message
        /// NOTE: there is no real logic here other than show help
        /// </summary>
        private void HelpExecute()
        {
            try
            {
                // A failure to open help is swallowed, so the dialog stays open.
                HelpUtility.ShowHelp(Utils.GetHelpFilePath(), System.Windows.Forms.HelpNavigator.Topic,
                                     "c_Plan/Inviting_people_to_view_your_tree.htm");
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Cancel command handling - close dialog
        /// </summary>
        public ICommand CancelCommand
        {
            get { return Get<ICommand>() ?? CreateCommand(CancelExecute); }
        }
        /// <summary>
        /// Cancel code - close dialog
        /// </summary>
        private void CancelExecute()
        {
            CloseRequest?.Invoke(this, false);
        }

        /// <summary>
        /// OK Handling for the dialog
        /// </summary>
        public RelayCommand OkCommand
        {
            get { return Get<RelayCommand>() ?? CreateCommand(OkExecute, OkCanExecute); }
        }
        /// <summary>
        /// Enables or disables OK Command
        /// </summary>
        private bool OkCanExecute()
        {
            
            // A union fact can't be confirmed until a spouse is chosen.
            if (IsUnionFact && SpouseData.SelectedSpouse == null)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Handle OK close from the INDialog properties.
        /// </summary>
        private void OkExecute()
        {
            CloseRequest?.Invoke(this, true);
        }

        private void _spouseData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any spouse property change re-queries OkCanExecute.
            OkCommand.RaiseCanExecuteChanged();
        }
        #endregion
    }
}
