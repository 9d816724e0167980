/*
 * Wraps a hint text box and an icon button into a date entry field. Typed text is parsed through a
 * DateAuthority, the last accepted date and its text are kept as a baseline, and accepted changes
 * are announced through DateChanged. Parse failures come back through the ParseFailure event into
 * SetParseError, which swaps the button image, pins the icon and fills _parseError and
 * _statusError; TextChangedHandler reads that state right after ParseDate returns. Depending on
 * the error and on saved settings, ambiguous double dates and years are resolved automatically or
 * through dialogs, and Error-severity failures open an entry dialog. Showing or hiding the icon
 * narrows or widens the text box over the button's area, tracked by _wideText.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.UI.Common;

namespace FTM.Shared.Controls
{   
    [ToolboxItem(false)]
    public partial class DateWithIconControl : UserControl
    {
        /// <summary>
        /// Person whose birth, death or marriage dates seed the date calculator; it may stay null,
        /// and every use checks it first.
        /// </summary>
        private IPerson _person = null;
        /// <summary>
        /// _origDate and _origValue hold the last accepted date and its text; TextChangedHandler
        /// and textBox_Validating compare the trimmed text to _origValue to skip work, and
        /// RestoreDateValues brings both back after a cancelled error dialog.
        /// </summary>
        private IDate _origDate = null;
        /// <summary>
        /// Current parsed date, replaced by each parse and by the double-date and ambiguous-year
        /// fixes, and null when the text is blank.
        /// </summary>
        private IDate _date = null;
        /// <summary>
        /// Set by the Date and DateString setters and by DateHasChanged, not by parsing alone, so
        /// an edit still in error keeps the old baseline.
        /// </summary>
        private string _origValue = null;
        /// <summary>
        /// Parser created in the constructor; its ParseFailure event feeds ParseFailureHandler.
        /// </summary>
        private DateAuthority _auth = null;
        private bool _alwaysShowIcon = false;
        /// <summary>
        /// Trimmed text last handed to the parser, used when formatting error text for the tooltip
        /// and entry dialog, and required non-empty by FixAmbiguousYear.
        /// </summary>
        private string _parsedText = null;

        /// <summary>
        /// _parseError is the error the icon currently stands for; _statusError is a pending copy
        /// that SendStatusUpdate delivers once and then clears.
        /// </summary>
        private DateParseError _parseError = null;
        private DateParseError _statusError = null;

        /// <summary>
        /// Improbable-date warning set through SetImprobableDateError; SetParseError clears it in
        /// both branches, so it never survives a later parse.
        /// </summary>
        private DataChecker.ImprobableDate? _improbableDate = null;
        private string _improbableDesc = null; 

        /// <summary>
        /// True while DisplayIcon has narrowed the text box to make room for the button; HideIcon
        /// resets it when it widens the box again.
        /// </summary>
        private bool _wideText = false;

        private bool ShowNonCritcalErrors
        {
            get { return FTM.Shared.Settings.Default.DisplayNonCriticalWarnings; }
        }
        private bool ShowImprobableErrors
        {
            get { return FTM.Shared.Settings.Default.DisplayImprobableDataWarnings; }
        }
               
        /// <summary>
        /// Setting true pins the icon and narrows the box at once; setting false only unpins it,
        /// and the box widens on the next HideIcon.
        /// </summary>
        public bool AlwaysShowIcon
        {
            get { return _alwaysShowIcon; }
            set
            {
                _alwaysShowIcon = value;
                if (value)
                    DisplayIcon();
            }
        }
        /// <summary>
        /// Writes text and baseline without parsing, so _date keeps its previous value until the
        /// next edit is parsed.
        /// </summary>
        public string DateString
        {
            get { return textBox.Text; }
            set
            {
                textBox.Text = value;
                _origValue = value;
                if(string.IsNullOrEmpty(textBox.Text))
                    textBox.DisplayHint();
            }
        }
        /// <summary>
        /// Resets both the current and baseline date and shows its text, but does not raise
        /// DateChanged.
        /// </summary>
        public IDate Date
        {
            get { return _date; }
            set
            {
                _origDate = _date = value;
                _origValue = (value != null) ? value.ToString() : string.Empty;
                textBox.Text = _origValue;
                if (string.IsNullOrEmpty(textBox.Text))
                    textBox.DisplayHint();
            }
        }
        public DateParseError NonCriticalParseError
        {
            get { return _statusError; }
            set { _statusError = value; }
        }
        public DataChecker.ImprobableDate? ImprobableDateError
        {
            get { return _improbableDate; }
        }
        public IPerson Person
        {
            get { return _person; }
            set { _person = value; }
        }

        private FactTypeID _factTypeId = FactTypeID.Undefined;

        public FactTypeID FactTypeID
        {
            get { return _factTypeId; }
            set { _factTypeId = value; }
        }

        public DateWithIconControl()
        {
            InitializeComponent();

            textBox.HintText = GlobalStrings.Date;
            textBox.Text = GlobalStrings.Date;
                        
            btnIcon.Image = GlobalResources.EditFactCalculator;
            
            // A forced hide starts the box at full width, spanning the button's area.
            HideIcon(true);
            _auth = new DateAuthority();
            // Subscribed before any parse so failures from the first ParseDate call reach
            // SetParseError.
            _auth.ParseFailure += ParseFailureHandler;
            
        }

        /// <summary>
        /// Resets errors, date and baseline to empty; Date = null leaves empty text so the hint
        /// shows, and HideIcon(false) widens the box if it was narrowed, now that the icon is
        /// unpinned.
        /// </summary>
        public void Clear()
        {
            _parseError = _statusError = null;
            Date = null;
            btnIcon.Image = GlobalResources.EditFactCalculator;
            _alwaysShowIcon = false;
            HideIcon(false);
        }

        /// <summary>
        /// Shows the error icon only when a warning is given and DisplayImprobableDataWarnings is
        /// on; otherwise both warning fields are dropped, so with the setting off the warning is
        /// discarded rather than stored. hideIconOnNull forces the box back to full width when no
        /// warning remains.
        /// </summary>
        public void SetImprobableDateError(DataChecker.ImprobableDate? error, string errorDescription, bool hideIconOnNull)
        {
            _improbableDate = error;
            _improbableDesc = errorDescription;

            if (_improbableDate.HasValue && ShowImprobableErrors)
                btnIcon.Image = GlobalResources.EditFactErrorIcon;
            else
            {
                _improbableDate = null;
                _improbableDesc = null;
                btnIcon.Image = GlobalResources.EditFactCalculator;
            }

            // Pins the icon while a warning is kept; false only unpins it without changing the
            // width.
            AlwaysShowIcon = _improbableDate.HasValue;

            if (!_improbableDate.HasValue && hideIconOnNull)
                HideIcon(true);
        }

        /// <summary>
        /// Accepts an error only when it has Error severity or non-critical warnings are enabled; a
        /// lower-severity error with the setting off lands in the else branch, so _parseError stays
        /// null and callers treat the parse as clean. toggleIcon false keeps the current width, as
        /// during typing; true also widens the box and restores the hint on empty text.
        /// </summary>
        private void SetParseError(DateParseError e, bool toggleIcon)
        {
            if (null != e && (e.Severity == DateParseError.SeverityLevel.Error || ShowNonCritcalErrors))
            {
                _improbableDate = null;
                // Stored in both fields so the icon and a later SendStatusUpdate refer to the same
                // error.
                _parseError = _statusError = e;
                btnIcon.Image = GlobalResources.EditFactErrorIcon;
                AlwaysShowIcon = true;
            }
            else
            {
                _improbableDate = null;
                _parseError = null;
                btnIcon.Image = GlobalResources.EditFactCalculator;
                AlwaysShowIcon = false;

                if (toggleIcon)
                {
                    HideIcon(true);

                    if (string.IsNullOrEmpty(textBox.Text))
                        textBox.DisplayHint();
                }
            }
        }

        /// <summary>
        /// Builds a date from the error's two encoded halves, keeps it as a double date or
        /// collapses it to a single date per the decision, then writes it to the text and baseline
        /// through DateHasChanged, which raises DateChanged.
        /// </summary>
        private void FixDoubleDate(DateAuthority.DoubleDate decision)
        {
            //Create the double-date we know we'll need
            Date dt = TaldaTor.Shared.Date.CreateInstance(_parseError.FirstDate, _parseError.SecondDate);
            _date = (decision == DateAuthority.DoubleDate.Leave_DoubleDate) ?
                ((SDNDate)dt).ToDoubleDate() :
                ((SDNDate)dt).ToSingleDate();

            //Replicate the change
            DateHasChanged();
        }

        /// <summary>
        /// Converts the ambiguous year text to an int; with ChangeToMostRecent it moves the year
        /// into the current century and steps back a century if that lands in the future. With a
        /// current year of 2030 the century is 2000: "45" gives 2045, past 2030, so 1945, while
        /// "12" gives 2012. Any other decision keeps the literal value, so "45" stays 45. Returns
        /// false, with nYear 0, when the conversion throws.
        /// </summary>
        private bool GetYearForAmbiguous(string offendingYear, DateAuthority.Century decision, out int nYear)
        {
            bool bRet = false;
            nYear = 0;
            try
            {
                nYear = Convert.ToInt32(offendingYear);
                bRet = true; //The conversion succeeded

                if (decision == DateAuthority.Century.ChangeToMostRecent)
                {
                    int century = Convert.ToInt32(Math.Floor(DateTime.Now.Year / 100D)) * 100;
                    nYear += century;
                    if (nYear > DateTime.Now.Year)
                        nYear -= 100;
                }
            }
            catch (Exception)
            {
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// Rewrites the first and second dates with the resolved years from the error's
        /// ambiguous-year entries, keeping each date's month, day and modifier. The Uncertain
        /// modifier is dropped when the DateDoubleDateYear policy is 0 or the year lies outside 0
        /// to the policy; with a policy of 1700, a year of 1650 keeps Uncertain and 1800 loses it.
        /// With reparseOnDone the new text is written and reparsed.
        /// </summary>
        private void FixAmbiguousYear(DateAuthority.Century decision, bool reparseOnDone)
        {
            //See if we have any policies that will dictate our direction
            if (null == _parseError || string.IsNullOrEmpty(_parsedText))
                throw new ArgumentNullException("Either the parsed text or offending year is empty");

            int nPolicy = (int)FTM.UI.Common.Properties.DateSettings.Default.DateDoubleDateYear;

            //Store both the potentially-offending years
            string firstYear = null;
            string secondYear = null;
            // Scans every info entry; a later entry for the same half overwrites an earlier one,
            // and a half without an ambiguous entry stays null.
            foreach (DateParseErrorInfo pei in _parseError.ErrorInfo)
            {
                if (pei.Reason == DateParseErrorType.AmbiguousYear ||
                    pei.Reason == DateParseErrorType.AmbiguousYearDoubleDate)
                {
                    if (pei.SecondDateError)
                        secondYear = pei.Data;
                    else
                        firstYear = pei.Data;
                }
            }

            //First, handle the second date (since we'll need it)
            uint? secondDt = _parseError.SecondDate;
            int nSecondYear = 0;
            // The second date is re-encoded only when its year resolves; otherwise the error's
            // original SecondDate, possibly null, is passed through unchanged.
            if (!string.IsNullOrEmpty(secondYear) && GetYearForAmbiguous(secondYear, decision, out nSecondYear))
            {
                Date second = TaldaTor.Shared.Date.CreateInstance(_parseError.SecondDate.Value);
                int? nSMonth = second.Month;
                int? nSDay = second.Day;
                int? nSYear = nSecondYear;
                DateModifier sMod = second.Modifier;
                //Please note that nSYear is guaranteed to be non-null because if GetYearForAmbiguous
                //returns true, it had to at least be converted into an int properly

                if (nPolicy == 0 || (nSYear > nPolicy || nSYear < 0))
                    sMod &= ~DateModifier.Uncertain;
                //The formats that we'll use require the date portions to be valid; they are here
                secondDt = SDNDate.Encode(nSYear, nSMonth, nSDay, sMod);
            }

            //Now handle the first date
            int nFirstYear = 0;
            // The first date is always re-encoded, so the Uncertain policy applies even when its
            // year could not be resolved; it reads FirstDate.Value, so the error must carry a
            // first date.
            bool bResolvedFirst = !string.IsNullOrEmpty(firstYear) && GetYearForAmbiguous(firstYear, decision, out nFirstYear);
            uint? firstDt = _parseError.FirstDate;
            Date first = TaldaTor.Shared.Date.CreateInstance(firstDt.Value);
            int? nFMonth = first.Month;
            int? nFDay = first.Day;
            int? nFYear = first.Year;
            DateModifier fMod = first.Modifier;

            if (bResolvedFirst)
                nFYear = nFirstYear;

            if (nPolicy == 0 || (nFYear > nPolicy || nFYear < 0))
                fMod &= ~DateModifier.Uncertain;
            
            _date = TaldaTor.Shared.Date.CreateInstance(SDNDate.Encode(nFYear, nFMonth, nFDay, fMod), secondDt);
        
            //Replicate the change
            if(reparseOnDone)
            {
                // Equal text would only repeat the same parse, so the error is just cleared and
                // the icon released.
                if (textBox.Text == _date.ToString())
                {
                    SetParseError(null, false);
                    return;
                }
                textBox.Text = _date.ToString();
                // Forced so the rewritten text is parsed even if it equals the baseline.
                TextChangedHandler(true);
            }
        }

        /// <summary>
        /// WrongAncientDateFormat gets an optional one-time prompt and is never recorded as a parse
        /// error; every other reason goes to SetParseError without changing the icon width.
        /// </summary>
        private void ParseFailureHandler(Object sender, DateParseEventArgs e)
        {
            if (e.Error.Reason == DateParseErrorType.WrongAncientDateFormat)
            {
                //Only if huge format has not been set and user still wants to be asked
                if (!FTM.UI.Common.Properties.DateSettings.Default.AlreadyAskedAboutAncientFormat &&
                    FTM.UI.Common.Properties.DateSettings.Default.DateAncientFormat != (int)DateAncientFormat.ancientDateBCE)
                {
                    // Yes switches the format to common-era style and turns off the authority's
                    // warning; a Yes or No answer is remembered so the prompt is not shown again.
                    DialogResult res = MessageBox.Show(GlobalStrings.DateSwitchAncientDatePrompt, GlobalStrings.DateSwitchAncientDateCaption, MessageBoxButtons.YesNo);
                    //The person sure doesn't, let's fix it!
                    if (res == DialogResult.Yes)
                    {
                        TaldaTor.Shared.DateFormatInfo.Default.CommonEra = true;
                        FTM.UI.Common.Properties.DateSettings.Default.DateAncientFormat = (int)DateAncientFormat.ancientDateBCE;
                        DateAuthority.AncientDateTypeWarning = false; //This way we don't re-ask them
                    }

                    //Record the fact this question has been good and answered
                    if (res == DialogResult.Yes || res == DialogResult.No)
                        FTM.UI.Common.Properties.DateSettings.Default.AlreadyAskedAboutAncientFormat = true;
                }
            }
            else
                SetParseError(e.Error, false);   
        }

        /// <summary>
        /// Routes a click or a failed parse to a dialog: double-date and ambiguous-year errors open
        /// their dialogs only on a click, other errors open the entry dialog on a click or at Error
        /// severity, an improbable warning opens the entry dialog, and no error opens the
        /// calculator. From TextChangedHandler clicked is false, so an unresolved ambiguous year
        /// opens nothing there.
        /// </summary>
        private void OpenEditDialog(IDate date, string text, bool clicked)
        {
            if (_parseError != null && _parseError.Reason != DateParseErrorType.None)
            {
                if (_parseError.Reason == DateParseErrorType.DoubleDateAmbiguous)
                {
                    if (clicked) OpenDoubleDateDialog();
                }
                else if (_parseError.Reason == DateParseErrorType.AmbiguousYearDoubleDate ||
                    _parseError.Reason == DateParseErrorType.AmbiguousYear)
                {
                    if (clicked) OpenAmbiguousYearDialog();
                }
                else if (clicked || _parseError.Severity == DateParseError.SeverityLevel.Error)
                    OpenDateEntryDialog(date, text);
            }       
            else if (_improbableDate.HasValue)
                OpenDateEntryDialog(date, text);
            else
                OpenDateCalculator(date);            
        }

        private void OpenDateCalculator()
        {
            using (DateCalculatorDlg dlg = new DateCalculatorDlg())
            {                
                if (_person != null && _person.Birth != null && _person.Birth.Date != null)
                    dlg.BirthDate = _person.Birth.Date;
                
                dlg.ShowDialog(this);
                // Copied text is applied only when it differs from the current box text.
                if (!string.IsNullOrEmpty(dlg.CopiedText) &&
                    dlg.CopiedText != textBox.Text)
                {
                    textBox.Text = dlg.CopiedText;
                    TextChangedHandler();
                }
            }
        }

        //Early hacked workaround for death dates in the event list
        private void OpenDateCalculator(IDate date)
        {
            using (DateCalculatorDlg dlg = new DateCalculatorDlg())
            {
                // With a Death fact and no date yet, the calculator starts from the person's death
                // date, or the marriage date when there is none; otherwise it gets the birth date
                // and, for facts other than Death, the given date.
                if (_person != null && _date == null && _factTypeId == FactTypeID.Death)
                {
                    if (_person.Death != null && _person.Death.Date != null)
                        dlg.EventDate = _person.Death.Date;
                    else if (_person.Marriage != null && _person.Marriage.Date != null)
                        dlg.EventDate = _person.Marriage.Date;
                }
                else
                {
                    //Old code
                    if (_person != null && _person.Birth != null && _person.Birth.Date != null)
                        dlg.BirthDate = _person.Birth.Date;
                    if(_factTypeId != FactTypeID.Death && date != null)
                        dlg.EventDate = date;
                }

                dlg.ShowDialog(this);
                // Differing copied text is written back and parsed; the unforced parse still skips
                // it when it equals the baseline.
                if (!string.IsNullOrEmpty(dlg.CopiedText) &&
                    dlg.CopiedText != textBox.Text)
                {
                    textBox.Text = dlg.CopiedText;
                    TextChangedHandler();
                }
            }
        }

        /// <summary>
        /// Picks the message in order: the formatted parse error, then the improbable description
        /// or the unknown-error text, else the no-error text.
        /// </summary>
        private void OpenDateEntryDialog(IDate date, string text)
        {
            string err = GlobalStrings.DateEntryNoError;
            if(_parseError != null)
                err = StatusFormatter.Default.GenericDateError(_parseError, _parsedText, date);
            else if (_improbableDate.HasValue)
            {
                if (string.IsNullOrEmpty(_improbableDesc))
                    err = GlobalStrings.DateEntryErrorUnknown;
                else err = _improbableDesc;
            }

            using (DateEntryErrorDialog dlg = new DateEntryErrorDialog(date, text, err, GlobalStrings.Date))
            {
                // Ignore is disabled unless the current error has Error severity.
                if (_parseError == null || _parseError.Severity != DateParseError.SeverityLevel.Error)
                    dlg.AllowIgnore = false;

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    bool bNeedToParse = false;

                    // On OK an Information error or improbable warning counts as accepted and is
                    // cleared, while an Error forces a reparse of the dialog text even if it did
                    // not change.
                    if (_parseError != null && _parseError.Severity == DateParseError.SeverityLevel.Information)
                        SetParseError(null, true); //We just did user intervention, reset the error
                    else if (_parseError != null && _parseError.Severity == DateParseError.SeverityLevel.Error)
                        bNeedToParse = true; //The parse did not change, but the text did
                    else if (_improbableDate.HasValue)
                        SetImprobableDateError(null, null, false); //We just did user intervention, reset the error

                    // Without a forced parse, the text is written only when it differs from the
                    // box.
                    if (dlg.DateRawText != null && (bNeedToParse || dlg.DateRawText != textBox.Text))
                    {
                        textBox.Text = dlg.DateRawText;
                        TextChangedHandler(bNeedToParse);
                    }
                }
                else
                {
                    //This clears ONLY the date part of the fact, not the full fact
                    if (dlg.DialogResult == DialogResult.Ignore)
                    {
                        // Ignore creates the date straight from the raw text rather than through
                        // the authority, so no parse error is raised, then clears the icon and
                        // announces the change.
                        Date = string.IsNullOrEmpty(dlg.DateRawText.Trim()) ?
                            null : TaldaTor.Shared.Date.CreateInstance(dlg.DateRawText.Trim());
                        SetParseError(null, true);
                        OnDateChanged();
                    }
                    else if (_parseError != null && _parseError.Severity == DateParseError.SeverityLevel.Error)
                    {
                        if (date == null && string.IsNullOrEmpty(_origValue))
                            _date = null;
                        // Cancelling an Error puts back the last accepted text and date through
                        // the Date setter, then clears the error and widens the box.
                        RestoreDateValues();
                        SetParseError(null, true);
                    }
                    else if (_improbableDate.HasValue)
                        SetImprobableDateError(null, null, false);
                }
            }
        }
        /// <summary>
        /// DateChanged is raised with null event args.
        /// </summary>
        private void OnDateChanged()
        {
            if (DateChanged != null)
                DateChanged(this, null);
        }

        /// <summary>
        /// The Date setter then overwrites _date and resets _origValue from _origDate, so the box
        /// ends with the date's formatted text, or empty when _origDate is null.
        /// </summary>
        private void RestoreDateValues()
        {
            textBox.Text = _origValue;
            this.Date = _origDate;
        }
        /// <summary>
        /// OK applies the chosen double-date handling and clears the error; any other result leaves
        /// the error and icon in place.
        /// </summary>
        private void OpenDoubleDateDialog()
        {
            using (DoubleDateErrorDialog dlg = new DoubleDateErrorDialog(_parseError.FirstDate))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    FixDoubleDate(dlg.Decision);
                    SetParseError(null, true);      //Reset the error
                }
            }
        }

        /// <summary>
        /// Only OK applies the chosen century rule, followed by a reparse of the rewritten text.
        /// </summary>
        private void OpenAmbiguousYearDialog()
        {
            using (AmbiguousYearErrorDialog dlg = new AmbiguousYearErrorDialog(_parseError.Data))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    FixAmbiguousYear(dlg.Decision, true);
            }
        }

        /// <summary>
        /// The != test on IDate values compares references, so any newly parsed date counts as a
        /// change even when equal in value; afterwards _origDate equals _date, so a second call
        /// does nothing. Updating _origValue here lets the next unchanged-text check skip
        /// reparsing.
        /// </summary>
        private void DateHasChanged()
        {
            //Prevent infinite recursions
            if (_origDate != _date)
            {
                _origDate = _date;
                textBox.Text = (_date != null) ? _date.ToString() : "";
                _origValue = textBox.Text;

                OnDateChanged();
            }
        }

        public event EventHandler DateChanged;
        public event EventHandler<FTM.Shared.EventArgs<DateParseError>> ErrorStatusUpdated;
        /// <summary>
        /// Delivers the pending status once to ErrorStatusUpdated with the text box as sender, then
        /// clears it; with no listener nothing is sent and the status stays pending.
        /// </summary>
        private void SendStatusUpdate()
        {
            if (_statusError == null || ErrorStatusUpdated == null)
                return;

            ErrorStatusUpdated(textBox, new Shared.EventArgs<DateParseError>(_statusError));
            _statusError = null;
        }

        /// <summary>
        /// Hides the base Text so callers reach the inner box; the forced parse runs even when the
        /// text equals the baseline.
        /// </summary>
        public new string Text
        {
            get { return textBox.Text; }
            set
            {
                textBox.Text = value;
                TextChangedHandler(true);               
            }
        }
        private void TextChangedHandler()
        {
            TextChangedHandler(false);
        }

        /// <summary>
        /// Parses the trimmed text unless it is unchanged and not forced. Errors are cleared first;
        /// the code reads _parseError right after ParseDate, so any failure must arrive through
        /// ParseFailure during that call. An Error beeps and opens the entry dialog, and a lower
        /// severity is reported through ErrorStatusUpdated unless auto-fixed. Ambiguous double
        /// dates and years are fixed automatically when their saved setting is not PromptMe.
        /// </summary>
        private void TextChangedHandler(bool force)
        {
            string currentText = textBox.Text.Trim();
            if (!force && currentText == _origValue)
                return;

            this.SetParseError(null, false); //Clear the errors

            bool bNeedToStatus = false; //Tells if we have to tell the form about the error
            bool bHandled = false;      //Tells if we cleared the error
            _parsedText = textBox.Text.Trim();
            // Blank text is a valid empty date and raises DateChanged if a date was set before.
            if (string.IsNullOrEmpty(_parsedText))
                _date = null;
            else
            {
                _date = _auth.ParseDate(_parsedText);
                if (_parseError != null)
                {
                    if (_parseError.Severity == DateParseError.SeverityLevel.Error)
                        System.Media.SystemSounds.Beep.Play();
                    else
                        bNeedToStatus = true;

                    if (_parseError.Reason == DateParseErrorType.DoubleDateAmbiguous &&
                        Shared.Settings.Default.DateDoubleDateDecision != DateAuthority.DoubleDate.PromptMe)
                    {
                        bHandled = true;
                        FixDoubleDate(Shared.Settings.Default.DateDoubleDateDecision);
                    }
                    else if (_parseError.Reason == DateParseErrorType.AmbiguousYearDoubleDate ||
                        _parseError.Reason == DateParseErrorType.AmbiguousYear)
                    {
                        if (Shared.Settings.Default.OneTwoDigitYear != DateAuthority.Century.PromptMe)
                        {
                            bHandled = true;
                            FixAmbiguousYear(Shared.Settings.Default.OneTwoDigitYear, false);
                        }
                    }
                }
            }

            // With no kept error or an Information one the date becomes the baseline; status is
            // sent only when the error was not auto-fixed.
            if (_parseError == null || _parseError.Severity == DateParseError.SeverityLevel.Information)
            {
                DateHasChanged();
                bNeedToStatus = !bHandled;
            }
            else if (_parseError != null && _parseError.Severity == DateParseError.SeverityLevel.Error)
            {
                // On the Error path the pending status is dropped and, for reasons other than the
                // ambiguous ones, the entry dialog opens with the raw text.
                string parsed = textBox.Text;
                bNeedToStatus = false;
                _statusError = null;
                OpenEditDialog(null, parsed, false);
            }

            if (bHandled)
            {
                SetParseError(null, true);
                _statusError = null;
            }

            if (bNeedToStatus)
                SendStatusUpdate();


        }

        #region *** EVENT HANDLERS ***
        private void btnIcon_Click(object sender, EventArgs e)
        {
            OpenEditDialog(_origDate, this.DateString, true);
        }

        /// <summary>
        /// Narrows the box by the button width so the button shows beside it; a 120-pixel box with
        /// a 20-pixel button becomes 100. Does nothing in the starter edition or when already
        /// narrowed, so repeated calls never shrink it twice.
        /// </summary>
        private void DisplayIcon()
        {

            if (!InstallerLib.RegistryManager.IsStarterEdition) 
            {
                if (_wideText)
                    return;

                textBox.Size = new Size(textBox.Size.Width - btnIcon.Width, textBox.Size.Height);
                _wideText = true;
            }
        }
        /// <summary>
        /// Widens the box to end at the button's right edge, covering it: with the box at X 0 and a
        /// 20-pixel button at X 100 the width becomes 120. Unforced calls skip this while the icon
        /// is pinned or the box is already wide.
        /// </summary>
        private void HideIcon(bool force)
        {
            if ((_alwaysShowIcon || !_wideText) && !force)
                return;
            
            textBox.Size = new Size(btnIcon.Location.X + btnIcon.Width - textBox.Location.X, textBox.Size.Height);
            _wideText = false;
        }

        /// <summary>
        /// Rebuilt on each hover so the text tracks the current state: a parse error first, then an
        /// improbable warning with a description, else the calculator hint. The date reaches the
        /// formatter only for Information errors.
        /// </summary>
        private void SetTooltip()
        {
            tip.RemoveAll();
            if (_parseError != null)
            {
                string errorText = FTM.Shared.StatusFormatter.Default.GenericDateError(_parseError,
                    _parsedText, _parseError.Severity == DateParseError.SeverityLevel.Information ? _date : null);
                tip.ToolTipTitle = GlobalStrings.ErrorCaption;
                tip.SetToolTip(btnIcon, errorText);
                tip.Active = true;
            }
            else if (_improbableDate.HasValue && !string.IsNullOrEmpty(_improbableDesc))
            {
                tip.ToolTipTitle = GlobalStrings.ErrorCaption;
                tip.SetToolTip(btnIcon, _improbableDesc);
                tip.Active = true;
            }
            else
            {
                tip.ToolTipIcon = ToolTipIcon.None;
                tip.ToolTipTitle = "";
                tip.SetToolTip(btnIcon, GlobalStrings.DateCalculator);
                tip.Active = true;
            }
        }

        private void textBox_Enter(object sender, EventArgs e)
        {
            // Entering the box shows the icon; leaving the whole control hides it again unless
            // pinned.
            DisplayIcon();
        }
        private void textBox_Leave(object sender, EventArgs e)
        {
        }
        private void IconControl_Leave(object sender, EventArgs e)
        {
            HideIcon(false);
        }
        #endregion

        private void btnIcon_MouseEnter(object sender, EventArgs e)
        {
            SetTooltip();
        }

        /// <summary>
        /// Leaving with changed text parses it, and focus is kept when the text is non-blank but
        /// yields no date. Otherwise the box is normalized to the parsed date's text, or emptied
        /// when there is no date.
        /// </summary>
        private void textBox_Validating(object sender, CancelEventArgs e)
        {
            string currentText = textBox.Text.Trim();
            if(currentText == _origValue)
                return;

            if (!ValidateDate(currentText) && !string.IsNullOrWhiteSpace(currentText))
            {
                e.Cancel = true;
                return;
            }
            this.textBox.Text = (_date != null ? this._date.ToString() : string.Empty);
        }

        /// <summary>
        /// Runs the unforced parse for its effects on _date, errors and dialogs, and reports
        /// success as a non-null date.
        /// </summary>
        private bool ValidateDate(string dateText)
        {
            TextChangedHandler();
            return _date != null;
        }
       
    }
}
