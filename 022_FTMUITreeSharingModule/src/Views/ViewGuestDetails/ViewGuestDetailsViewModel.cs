/*
 * Backs a guest-details view for one guest drawn from an IGuestGroupListItem, exposing that
 * guest's name, photo, birth date and age, relation to the tree, contacts, phones, sticky-note
 * counts, invitation status and commands. Edits to the name, birth date, photo, selected contact,
 * notes or phones reach IGuestFunctions through RaiseGuestInfoChanged, which sends a snapshot of
 * all six values, unless _suppressChangingEvent is set, as it is while RefreshGuestInfo loads a
 * guest. Typed birth-date text goes from DateString through ValidateDate and TextChangedHandler
 * into DateAuthority.ParseDate. Its ParseFailure event fills _parseError, and double dates and
 * two-digit years can be fixed automatically, depending on user settings, before the date is
 * committed to NewBirthDate. Most commands only check IsOwner, login and invitation state, then
 * hand GuestInfo to an IGuestFunctions method.
 */
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Shared.TreeVault;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Media;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using PM = FTM.Shared.Settings;

namespace FTM.UI.TreeSharingModule.Views.ViewGuestDetails
{
    public class ViewGuestDetailsViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Supplies every tree-side lookup and action: relations, phones, note counts, login state,
        /// navigation and change reporting. Most uses go through the null-conditional operator, so
        /// a null instance mostly yields defaults rather than failing.
        /// </summary>
        private readonly IGuestFunctions _guestFunctions;
        /// <summary>
        /// The group entry this view was built from. Its Contacts list is the source for the
        /// contact collection, the selected contact and the duplicate-email check.
        /// </summary>
        private readonly IGuestGroupListItem _groupListItem;
        private readonly NameAuthority _nameAuthority;

        private const Boolean UseEmptyEmails = false;
        /// <summary>
        /// Set while a guest is loaded, so that the property setters run by that load do not report
        /// edits through RaiseGuestInfoChanged.
        /// </summary>
        private Boolean _suppressChangingEvent;

        /// <summary>
        /// Tree person matched to the guest. It is read again from GuestInfo by RefreshGuestInfo
        /// and UpdatePersonId, and a null value makes IsMatched false.
        /// </summary>
        private PersonID? _personID;

        /// <summary>
        /// Trimmed text of the last date parse. FixAmbiguousYear requires it to be non-empty.
        /// </summary>
        private String _parsedText;
        /// <summary>
        /// Error reported by _dAuth during the current parse, or null. SetParseError keeps it only
        /// for Warning severity or when non-critical warnings are shown.
        /// </summary>
        private DateParseError _parseError;
        private DateParseError _statusError;
        private DataChecker.ImprobableDate? _improbableDate;

        /// <summary>
        /// Last date produced by FixDoubleDate. It is compared by reference, so an equal date held
        /// in a new instance still counts as a change.
        /// </summary>
        private IDate _origDate;
        private IDate _date;
        /// <summary>
        /// Last birth-date text that was accepted or fixed. TextChangedHandler skips parsing when
        /// the trimmed input equals this value, unless it is forced.
        /// </summary>
        private String _origValue;
        private DateAuthority _dAuth;
        #endregion Fields

        #region Properties

        /// <summary>
        /// Pins the date picker's language to en-US, whatever the current UI culture is.
        /// </summary>
        public XmlLanguage LanguageDatePicker => XmlLanguage.GetLanguage("en-US");

        public BitmapSource Photo
        {
            get => Get<BitmapSource>();
            set
            {
                if (Set(value))
                {
                    // The name is passed in its "R" string form, or as the unknown-name text,
                    // together with the current values of the other five fields.
                    RaiseGuestInfoChanged(PersonNameText, NewBirthDate, value, SelectedContact, Notes, PhoneText);
                }
            }
        }

        public BitmapSource DefaultPhoto
        {
            // A thumbnail on the guest's tree person takes priority. Without one, the placeholder
            // image is chosen by Gender, with a neutral silhouette for any value other than Male
            // or Female.
            get
            {
                if (GuestInfo?.Person?.Photo?.Thumbnail != null)
                {
                    return GuestInfo.Person.Photo.Thumbnail.ToBitmapSource();
                }

                switch (Gender)
                {
                    case Sex.Male:
                        return GlobalResources.male_blue.ToBitmapSource();
                    case Sex.Female:
                        return GlobalResources.female_pink.ToBitmapSource();
                    default:
                        return GlobalResources.silhouette_unknown_connectWS.ToBitmapSource();
                }
            }
        }

        public String NameText
        {
            get => Get<String>();
            set
            {
                // A blank name is rejected by throwing, with the last-name hint as the message, so
                // the binding can show it as a validation error and the stored name stays
                // unchanged.
                if (String.IsNullOrWhiteSpace(value))
                    throw new ArgumentException(GlobalStrings.LastNameHint);

                // PersonName is reparsed before the equality check, so it is refreshed even when
                // the text itself did not change.
                PersonName = _nameAuthority.ParseName(value);
                if (Set(value) && !String.IsNullOrWhiteSpace(value) && PersonName != null)
                    RaiseGuestInfoChanged(PersonName.ToString("R"), NewBirthDate, Photo, SelectedContact, Notes, PhoneText);
            }
        }

        public String PersonNameText => PersonName?.ToString("R") ?? GlobalStrings.PersonNameUnknown;

        public IPersonName PersonName
        {
            get => Get<IPersonName>();
            set => Set(value);
        }

        public DateTime? BirthDate
        {
            get
            {
                // Without a stored value, the getter falls back to the tree person's birth date
                // and fills a missing month or day with 1. For example, a year of 1900 alone gives
                // 1 January 1900. A component that DateTime rejects throws, the catch swallows it,
                // and the stored null is returned.
                DateTime? theDate = Get<DateTime?>();
                if (!theDate.HasValue)
                {
                    try
                    {
                        var bdate = GuestInfo?.Person?.Birth?.Date;
                        if (bdate != null)
                        {
                            if (bdate.Year.HasValue)
                            {
                                return new DateTime(bdate.Year.Value, bdate.Month ?? 1, bdate.Day ?? 1);
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                return theDate;
            }
            set
            {
                // A null value is ignored, so this property cannot clear the birth date. A
                // non-null value is encoded as an SDN date and pushed through NewBirthDate, which
                // also updates the age and reports the edit.
                if (value != null)
                {
                    NewBirthDate = TaldaTor.Shared.Date.CreateInstance(TaldaTor.Shared.SDNDate.Encode((DateTime)value));
                    Set(value);
                }
            }
        }

        public Sex Gender
        {
            get
            {
                // The tree person's sex wins. If there is none, the guest's own PersonSex is used,
                // and Unknown when GuestInfo is null.
                var result = GuestInfo?.Person?.Sex;
                if (result == null)
                {
                    result = GuestInfo?.PersonSex ?? Sex.Unknown;
                }

                return (Sex)result;
            }
        }

        public String RelationText
        {
            // Reading this property also sets RelationTextTooltip and ShowRelationToolTip, so the
            // tooltip only matches the text after RelationText has been evaluated, which is why
            // UpdateRelation and RefreshGuestInfo raise RelationText first.
            get
            {
                var relation = GlobalStrings.UndefinedRelation;

                ShowRelationToolTip = false;

                if (IsOwner)
                {
                    relation = GlobalStrings.ConnectTreeOwner;
                    RelationTextTooltip = GlobalStrings.GuestDetailsOwnerRelationTextTooltip;
                }
                else if (IsPersonInTree)
                {
                    // When a "yourself" person is named, the tree's computed relation is shown,
                    // and the undefined text stays if that relation is empty. Otherwise a
                    // question-marked related-to-owner text is shown together with its tooltip.
                    if (_guestFunctions.GetYourSelfName() != String.Empty)
                    {
                        var name = _guestFunctions?.GetPersonRelation(_personID.Value);
                        if (!String.IsNullOrEmpty(name))
                        {
                            relation = name;
                        }
                    }
                    else
                    {
                        relation = GlobalStrings.GuestDetails_RelatedToTreeOwner_WithQuestionMark;
                        ShowRelationToolTip = true;
                    }

                    RelationTextTooltip = relation;
                }
                else
                {
                    relation = GlobalStrings.UndefinedRelation;
                    RelationTextTooltip = relation;
                }

                return relation;
            }
        }

        public String RelationTextTooltip
        {
            get => Get<String>();
            private set => Set(value);
        }

        public Boolean ShowRelationToolTip
        {
            get => Get<Boolean>();
            set => Set(value);
        }

        public String AgeText
        {
            get
            {
                // The getter recomputes the age from NewBirthDate every time and never returns
                // what the setter stores. Assignments therefore only hand the setter a value and
                // do not change what is displayed.
                var ci = NewBirthDate as SDNDate;

                if (ci == null)
                {
                    if (NewBirthDate == null)
                    {
                        return String.Empty;
                    }

                    // Dates other than SDNDate are re-encoded from their year, month, day and
                    // modifier, so that Age can measure them.
                    ci = new SDNDate(TaldaTor.Shared.SDNDate.Encode(NewBirthDate.Year,
                        NewBirthDate.Month, NewBirthDate.Day, NewBirthDate.Modifier), NewBirthDate.Modifier);
                }

                var age = new Age(ci);
                // An age is shown only for a date in the past (a positive day count) and only up
                // to DataChecker.DeathAgeQuestionable years. A future date or an implausibly old
                // one gives an empty string.
                if (age.InDays > 0 && age.Years <= DataChecker.DeathAgeQuestionable)
                {
                    return age.Years.ToString();
                }

                return String.Empty;
            }
            private set => Set(value);
        }

        private String FormattedBirthdate
        {
            get
            {
                // GuestInfo is dereferenced without a null check, so BirthText needs a loaded
                // guest. The guest's own preformatted birth date wins over formatting NewBirthDate
                // with the default date format.
                if (!String.IsNullOrEmpty(GuestInfo.FormattedBirthdate))
                {
                    return GuestInfo.FormattedBirthdate;
                }

                return NewBirthDate?.ToString(DateFormatInfo.Default) ?? String.Empty;
            }
        }

        public String BirthText => AsEmptyIfEmpty(FormattedBirthdate);

        /// <returns>
        /// <see langword="true"/> when showing errors such as unable to parse date, 
        /// <see langword="false"/> if no errors or if non-critical error warnings are turned off </returns>
        private Boolean ShowNonCritcalErrors => PM.Default.DisplayNonCriticalWarnings;

        public IDate NewBirthDate
        {
            get
            {
                // Without a stored value, the tree person's birth date is returned as is, but only
                // when it has a year. Exceptions during that lookup are swallowed and the stored
                // null is returned.
                IDate theDate = Get<IDate>();
                if (theDate == null)
                {
                    try
                    {
                        var bdate = GuestInfo?.Person?.Birth?.Date;
                        if (bdate != null)
                        {
                            if (bdate.Year.HasValue)
                            {
                                return bdate;
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                return theDate;
            }
            set
            {
                if (Set(value))
                {
                    // When a non-null date was just stored, DateString's getter already returns
                    // the same text, so this assignment stops at that setter's first check and
                    // does not reparse.
                    DateString = value?.ToString() ?? String.Empty;
                    if (value != null)
                    {
                        var ci = value as SDNDate;

                        if (ci == null)
                        {
                            ci = new SDNDate(TaldaTor.Shared.SDNDate.Encode(value.Year,
                                value.Month, value.Day, value.Modifier), value.Modifier);
                        }

                        // The age is worked out in the same way as in the AgeText getter, with the
                        // same positive-day and DeathAgeQuestionable limits.
                        var age = new Age(ci);
                        if (age.InDays > 0 && age.Years <= DataChecker.DeathAgeQuestionable)
                        {
                            AgeText = age.Years.ToString();
                        }
                        else
                        {
                            AgeText = String.Empty;
                        }
                    }
                    else
                    {
                        AgeText = String.Empty;
                    }

                    // Notifies the view of BirthDateText by its literal name, and then reports the
                    // full snapshot with the new date.
                    RaisePropertyChanged("BirthDateText");
                    RaiseGuestInfoChanged(PersonNameText, value, Photo, SelectedContact, Notes, PhoneText);
                }
            }
        }

        public String DateString
        {
            get => NewBirthDate?.ToString() ?? String.Empty;
            set
            {
                // Both empty, with null and "" counted as equal, or identical text means there is
                // nothing to parse.
                if (String.IsNullOrEmpty(DateString) && String.IsNullOrEmpty(value) || !String.IsNullOrEmpty(DateString) && DateString == value)
                {
                    return;
                }

                Boolean setBirthDate = false;
                if (_origValue != value)
                {
                    // ValidateDate may rewrite value through ref when a double date or a two-digit
                    // year is fixed automatically, so _origValue stores the fixed text and not the
                    // typed text.
                    setBirthDate = ValidateDate(ref value);
                }

                if (setBirthDate)
                {
                    _origValue = value;
                    RaisePropertyChanged("BirthDate");
                }
            }
        }

        /// <summary>
        /// Returns false when non-empty text produced no date. Otherwise it returns true only if no
        /// parse error survived TextChangedHandler, which is the case after an automatic fix or
        /// when SetParseError dropped a non-Warning error.
        /// </summary>
        private Boolean ValidateDate(ref String value)
        {
            TextChangedHandler(ref value);
            if (_date == null && !String.IsNullOrEmpty(value))
            {
                return false;
            }

            return _parseError == null;
        }

        private void TextChangedHandler(ref String value)
        {
            TextChangedHandler(ref value, false);
        }

        private void TextChangedHandler(ref String newvalue, Boolean force)
        {
            // Trimmed text equal to the last accepted value is skipped unless force is set, so a
            // value echoed back by the binding is not parsed again.
            if (!force && newvalue.Trim() == _origValue)
            {
                return;
            }

            // Clears the previous error first, so that after ParseDate, _parseError holds only
            // what ParseFailureHandler recorded for this text.
            SetParseError(null, false);
            Boolean needsChanging = false;

            _parsedText = newvalue.Trim();

            // If the newvalue is empty, probably the user has cleared out the guest's birthdate and we should not try to parse the empty string
            if (string.IsNullOrEmpty(_parsedText))
            {
                _date = null;
            }
            else
            {
                _date = _dAuth.ParseDate(_parsedText);

                if (_parseError != null)
                {
                    // Handle this here because Date.toString() will
                    // overwrite the displayed date.

                    if (_parseError.Severity == DateParseError.SeverityLevel.Warning)
                    {
                        SystemSounds.Beep.Play();
                    }

                    // A double date is fixed without asking only when the saved double-date
                    // decision is something other than PromptMe. The new text is written back
                    // through newvalue.
                    if (_parseError.Reason == DateParseErrorType.DoubleDateAmbiguous &&
                        PM.Default.DateDoubleDateDecision != DateAuthority.DoubleDate.PromptMe)
                    {
                        needsChanging = true;
                        FixDoubleDate(PM.Default.DateDoubleDateDecision, ref newvalue);
                    }
                    else if (_parseError.Reason == DateParseErrorType.DayOutOfRange || _parseError.Reason == DateParseErrorType.TwoDigitYear)
                    {
                        // An out-of-range day or a two-digit year is resolved with the saved
                        // century rule unless that rule is PromptMe. The false argument stops
                        // FixAmbiguousYear from reparsing.
                        if (PM.Default.OneTwoDigitYear != DateAuthority.Century.PromptMe)
                        {
                            needsChanging = true;
                            FixAmbiguousYear(PM.Default.OneTwoDigitYear, false, ref newvalue);
                        }
                    }
                }
            }

            // This is where we decide whether the date is good to save and which version of the fixed date to commit to the database
            if (needsChanging || _parseError == null ||
                _parseError.Severity == DateParseError.SeverityLevel.NoError)
            {
                // Only a clean parse, a dropped error, a NoError severity or an automatic fix
                // commits _date. A Warning that is not fixed leaves the birth date as it was, and
                // any other kept severity changes nothing.
                NewBirthDate = _date;
            }
            else if (_parseError != null && _parseError.Severity == DateParseError.SeverityLevel.Warning)
            {
                _statusError = null;
            }

            if (needsChanging)
            {
                // FixDoubleDate creates its own parse error, often incorrectly. Parse the text to get the real values.
                SetParseError(null, true);
                _statusError = null;
            }
        }

        /// <summary>
        /// Turns the two candidate dates of an ambiguous double date into either a double date or a
        /// single date, according to the saved decision, and writes that text back so that
        /// DateString and _origValue agree with it.
        /// </summary>
        private void FixDoubleDate(DateAuthority.DoubleDate decision, ref String newDateString)
        {
            var tempdate = TaldaTor.Shared.Date.CreateInstance(_parseError.FirstDate, _parseError.SecondDate);

            _date = decision == DateAuthority.DoubleDate.Leave_DoubleDate
                ? (tempdate as TaldaTor.Shared.SDNDate).ToDoubleDate()
                : (tempdate as TaldaTor.Shared.SDNDate).ToSingleDate();

            if (_origDate != _date)
            {
                _origDate = _date;
                newDateString = _date != null ? _date.ToString() : "";
                _origValue = newDateString;
            }
        }

        /// <summary>
        /// party to have a valid date and month 
        /// </summary>
        /// <param name="decision">century hint, default is this decade or project back to 99 years</param>
        /// <param name="reparseOnDone">flag to reparse after making the adjustment, recursive work</param>
        /// <param name="dateText">return the updated date value if successful, default is an empty string</param>
        private void FixAmbiguousYear(DateAuthority.Century decision, Boolean reparseOnDone, ref String dateText)
        {
            // Both the error and the parsed text are required here. When either is missing, this
            // throws instead of returning.
            if (_parseError == null || String.IsNullOrEmpty(_parsedText))
            {
                throw new ArgumentNullException("Either the parsed text or offending year is empty", (Exception)null);
            }

            // What we do here is take this:  1/2/3
            // and determine if any of the components have a 2 digit year, and if so, what century
            // that two digit year would be.

            // if for instance, the first date value has a 2 digit year, we want to change it
            // so the date passed in looks like: 1/2/1903

            // if the date passed in was intended to be: 1/2/13 for example, then we would give it
            // 1/2/2013, obviously

            var dialogYear = FTM.UI.Common.Properties.DateSettings.Default.DateDoubleDateYear;

            String firstYr = null;
            String secondYr = null;
            // First, we are collecting year values based on the location of the error in the
            // passed in date.  We will figure out which ones actually reference a 2 digit year
            // later.
            foreach (DateParseErrorInfo pe in _parseError.ErrorInfo)
            {
                // Only DayOutOfRange and TwoDigitYear entries count. When several match, later
                // entries overwrite earlier ones for the same side of a double date.
                if (pe.Reason == DateParseErrorType.DayOutOfRange || pe.Reason == DateParseErrorType.TwoDigitYear)
                {
                    if (pe.SecondDateError)
                    {
                        secondYr = pe.Data;
                    }
                    else
                    {
                        firstYr = pe.Data;
                    }
                }
            }
            // We are just assuming this value is coming back with valid data or a null value
            // If it comes back with valid data then we are going to attempt to parse it,
            // otherwise we won't do anything with it.
            uint? dtres = _parseError.SecondDate;

            Int32 calendarchosenyear = 0;
            if (!String.IsNullOrEmpty(secondYr) &&
                 GetYearForAmbiguous(secondYr, decision, out calendarchosenyear))
            {
                // Only the year is replaced. Month, day and modifier come from the parser's second
                // date, and the Uncertain flag is then kept or dropped according to
                // DateDoubleDateYear.
                TaldaTor.Shared.Date ndt = TaldaTor.Shared.Date.CreateInstance(_parseError.SecondDate.Value);
                int? calmonth = ndt.Month;
                int? calday = ndt.Day;

                int? nyear = calendarchosenyear;
                var nmod = ndt.Modifier;

                // The Uncertain (century guessed) flag survives only when DateDoubleDateYear is nonzero and 0
                // <= year <= DateDoubleDateYear. For example, with a setting of 1950, a resolved
                // 1913 keeps the flag and 2013 loses it.
                if (dialogYear == 0 || nyear > dialogYear || nyear < 0)
                {
                    // if the default century value does not match the user's year choice
                    // then remove the modified (AC) tag
                    nmod &= ~DateModifier.Uncertain;
                }

                // update our date with the new second year
                dtres = TaldaTor.Shared.SDNDate.Encode(nyear, calmonth, calday, nmod);
            }

            int ihold = 0;
            Boolean gotfirstyear = !String.IsNullOrEmpty(firstYr) &&
                                   GetYearForAmbiguous(firstYr, decision, out ihold);

            // Fixed so the second date doesn't get blanked out
            TaldaTor.Shared.Date fd = TaldaTor.Shared.Date.CreateInstance(_parseError.FirstDate.Value);
            int? firstmonth = fd.Month;
            int? firstday = fd.Day;
            int? firstyear = fd.Year;
            var firstmod = fd.Modifier;

            if (gotfirstyear)
            {
                firstyear = ihold;
                // if you enter 4 digit year, and a value in a later field appears to be a 2 digit
                // year, and the first ambiguous number is fixed...we shouldn't blank out the calendar
                // since the year was ambiguous
                firstmod &= ~DateModifier.CalendarChangeImplied;
            }

            // The same Uncertain rule is applied to the first date. Because comparisons with a
            // null year are false, a date without a year keeps the flag whenever
            // DateDoubleDateYear is nonzero.
            if (dialogYear == 0 || firstyear > dialogYear || firstyear < 0)
            {
                // if the default century value does not match the user's year choice
                // then remove the modified (AC) tag
                firstmod &= ~DateModifier.Uncertain;
            }

            _date = TaldaTor.Shared.Date.CreateInstance(
                TaldaTor.Shared.SDNDate.Encode(firstyear, firstmonth, firstday, firstmod),
                dtres);

            // We don't need to reparse the date after fixing a year or it becomes an infinite loop,
            // because each re-parse replaces the parse error with one that still has not been fixed.
            if (reparseOnDone)
            {
                if (DateString == _date.ToString())
                {
                    // The date is now OK...
                    SetParseError(null, false);
                    return;
                }

                String newDate = _date.ToString();
                TextChangedHandler(ref newDate, true);
                dateText = newDate;
            }
        }

        /// <summary>
        /// attempts to create a Int32 year from the offending year
        /// based on the decision of Century (last 99 years or this decade)
        /// </summary>
        /// <param name="offendingYear">2 digit year from date parsing error</param>
        /// <param name="decision">instructions to use this decade or last 99 years for 2 digit year</param>
        /// <param name="nYear">if successful the Int32 representation of the input string with the century applied</param>
        /// <returns><see langword="true"/> if successful, <see langword="false"/> otherwise </returns>
        private Boolean GetYearForAmbiguous(String offendingYear, DateAuthority.Century decision, out Int32 nYear)
        {
            Boolean success = false;
            nYear = 0;
            try
            {
                // Conversion failures, such as non-numeric or overflowing text, are caught and
                // reported as false with nYear left at 0. With a century rule other than
                // ChangeToMostRecent, the typed number is returned unchanged, so "13" stays 13.
                nYear = Convert.ToInt32(offendingYear);
                success = true;

                if (decision == DateAuthority.Century.ChangeToMostRecent)
                {
                    //The DateTime.Now property returns a DateTime value containing the computer's current local date and time
                    Int32 nTmp = Convert.ToInt32(Math.Floor(DateTime.Now.Year / 100.0)) * 100;

                    // append the last 2 digits to the year
                    nYear = nYear + nTmp;

                    // Compare the new year to our current date, its gotta be in the past
                    if (nYear > DateTime.Now.Year)
                    {
                        nYear = nYear - 100; // move it back to the past 
                    }
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        private void SetParseError(DateParseError e, Boolean toggleIcon)
        {
            if (e != null)
            {
                // A Warning is always kept. Other severities are kept only when non-critical
                // warnings are enabled, and when they are not, they fall through and clear
                // _parseError, as a null error does.
                if (e.Severity == DateParseError.SeverityLevel.Warning || ShowNonCritcalErrors)
                {
                    _improbableDate = null;
                    // Both fields receive the same error, but _statusError is cleared separately
                    // by TextChangedHandler and is not cleared by the null path below.
                    _parseError = _statusError = e;
                    return;
                }
            }

            _improbableDate = null;
            _parseError = null;
        }

        private void ParseFailureHandler(Object sender, DateParseEventArgs e)
        {
            // Hooked to _dAuth.ParseFailure in the constructor, so any parse error _dAuth reports
            // is passed through SetParseError.
            SetParseError(e.Error, false);
        }
        #endregion Properties

        #region Birth and Emails

        /// <summary>
        /// Formats the BirthDate fallback with DateTime's own ToString. BirthText, by contrast,
        /// uses the date-format settings.
        /// </summary>
        public String BirthDateText => BirthDate?.ToString();

        public ObservableCollection<ContactItem> Contacts
        {
            get => Get<ObservableCollection<ContactItem>>();
            private set
            {
                // The EmailsText list is built from Contacts, so it is notified whenever a
                // different collection is assigned.
                if (Set(value))
                    RaisePropertyChanged(nameof(EmailsText));
            }
        }

        public ContactItem SelectedContact
        {
            get => Get<ContactItem>();
            set
            {
                // Null is ignored, so the view cannot clear the selection, and a selection that
                // does not change is not reported again.
                if (value == null) return;

                if (Set(value))
                    RaiseGuestInfoChanged(PersonNameText, NewBirthDate, Photo, value, Notes, PhoneText);
            }
        }

        /// <summary>
        /// After the invitation is accepted, the selected contact's address is shown instead of the
        /// editable email text.
        /// </summary>
        public String EmailTextAccepted => InvitationAccepted ? SelectedContact?.InvitationSource : EmailText;

        public String EmailsContactsText
        {
            get
            {
                const String separator = ", ";

                // Joins every non-empty invitation address of the group with ", ". Contacts with
                // empty addresses are skipped, and no address gives an empty string.
                var sd = _groupListItem?.Contacts?.Where(x => !string.IsNullOrEmpty(x.InvitationSource))
                                                  .Select(x => x.InvitationSource);

                return string.Join(separator, sd);
            }
        }

        public String EmailText
        {
            get => Get<String>();
            set
            {
                // A blank entry falls back to the current text, so the field cannot be emptied.
                // With no current text, IsEmailValid throws the required-field error.
                if (String.IsNullOrWhiteSpace(value))
                    value = EmailText;

                var checkValue = value?.Trim();

                // The trimmed text is stored before it is validated, so an invalid address that
                // throws still remains in EmailText.
                if (!Set(checkValue)) return;

                IsEmailValid(checkValue);

                // Is the email already included in guest's contact items by email?
                var contactByEmail = _groupListItem.Contacts
                    .FirstOrDefault(x => (x.InvitationSource?.Equals(checkValue, StringComparison.OrdinalIgnoreCase) ?? false));

                if (contactByEmail != null)
                {
                    SelectedContact = contactByEmail;
                    return;
                }

                // Is the email already used for another guest  that belongs to this tree?
                if (_guestFunctions?.ContainsGuest(checkValue) ?? false)
                    throw new ArgumentException(GlobalStrings.EmailIsAlreadyPresentError);
                // Create a new contact by a new email
                var c = new ContactItem {Id = -1, InvitationSource = checkValue};
                RaiseGuestInfoChanged(PersonNameText, NewBirthDate, Photo, c, Notes, PhoneText);
            }
        }

        public String Notes
        {
            get => Get<String>();
            set
            {
                // Null and the empty string are treated as the same value, so switching between
                // them does not report an edit.
                if (String.IsNullOrEmpty(Notes) && String.IsNullOrEmpty(value)
                                                || (Notes?.Equals(value) ?? false)) return;

                if (Set(value))
                    RaiseGuestInfoChanged(PersonNameText, NewBirthDate, Photo, SelectedContact, value, PhoneText);
            }
        }

        public String PhoneText
        {
            get => Get<String>();
            set
            {
                if (Set(value))
                {
                    RaiseGuestInfoChanged(PersonNameText, NewBirthDate, Photo, SelectedContact, Notes, value);
                }
            }
        }

        public String PhoneTextLines
        {
            get => Get<String>();
            private set => Set(value);
        }

        /// <summary>
        /// Orders the addresses so that the guest's preferred-email contact comes first, or,
        /// without one, the non-editable contacts come first, then puts each address on its own
        /// line. OrderByDescending on a bool puts true first, and ties keep their list order.
        /// </summary>
        public String EmailsText => String.Join(Environment.NewLine, Contacts?.OrderByDescending(a => GuestInfo?.PrefferedEmailContact != null ? a.Id == GuestInfo.PrefferedEmailContact : !a.IsEditable).Select(a => a.InvitationSource) ?? Array.Empty<String>());
        #endregion Birth and Emails

        public Boolean IsPersonInTree
        {
            get
            {
                return _guestFunctions?.IsPersonInTree(_personID) ?? false;
            }
        }

        public Boolean InvitationSent => GuestInfo?.InvitationSent ?? false;

        /// <summary>
        /// Joined and InvitationAccepted both count as accepted, which hides the send command and
        /// changes the button text.
        /// </summary>
        public Boolean InvitationAccepted => GuestInfo?.Status == ViewerDocument.StatusEnum.Joined
                                             || GuestInfo?.Status == ViewerDocument.StatusEnum.InvitationAccepted;

        /// <summary>
        /// Deleted notes are included, so HaveSN can be true while GoToStickyNotesCommand is
        /// disabled because no available notes remain.
        /// </summary>
        public Boolean HaveSN => TotalNotesCount > 0;

        public String MergeText
        {
            get => IsPersonInTree ? GlobalStrings.MatchedInTree : GlobalStrings.NotMatchedWithTheTree;
        }

        public ViewerDocument.StatusEnum? Status => GuestInfo?.Status;

        public String StatusMessage => Status?.GetStatusMessage(GuestInfo?.InvitationSent == true);

        public Int32 AvailableNotesCount => _guestFunctions?.GetGuestNotesCount(GuestInfo) ?? 0;

        public Int32 DeletedNotesCount => _guestFunctions?.GetDeletedGuestNotesCount(GuestInfo) ?? 0;

        public Int32 TotalNotesCount => AvailableNotesCount + DeletedNotesCount;

        /// <summary>
        /// Exactly one note uses the singular text, and every other count, including zero, goes
        /// through the count format.
        /// </summary>
        public String TotalNotesCountFormatted => TotalNotesCount == 1
            ? GlobalStrings.GuestDetails_OneStickyNote
            : string.Format(GlobalStrings.GuestDetails_StickyNoteCount, TotalNotesCount);

        public Boolean IsMatched => _personID.HasValue;

        public Boolean IsOwner => GuestInfo?.IsOwner ?? false;

        /// <summary>
        /// Computed each time it is read. UpdateNotesCount raises it so that the view reads it
        /// again.
        /// </summary>
        public String LastActivityText => UpdateLastActivityText();

        /// <summary>
        /// Requires the database to be writable, and the tree owner's own entry is never editable.
        /// </summary>
        public Boolean IsEditable => IsDatabaseWritable && !IsOwner;

        public Boolean IsDatabaseWritable => _guestFunctions?.IsDatabaseWritable() ?? false;

        public PersonViewModel GuestInfo
        {
            get => Get<PersonViewModel>();
            set
            {
                // Only a different guest triggers a reload, so assigning the same PersonViewModel
                // again does nothing. Refresh covers that case.
                if (Set(value))
                {
                    RefreshGuestInfo(value);
                }
            }
        }
        #region Member Functions
        public void RefreshGuestInfo(PersonViewModel guestInfo)
        {
            // A null guest leaves every current value in place. While loading,
            // _suppressChangingEvent stops the setters below from reporting the loaded values as
            // user edits.
            if (guestInfo == null) return;

            _suppressChangingEvent = true;
            _personID = guestInfo?.Person?.ID;

            var gPhoto = guestInfo?.PersonPicture;
            Photo = gPhoto;
            Photo = gPhoto;

            var name = AsEmptyIfEmpty(guestInfo?.PersonName);
            if (String.IsNullOrEmpty(name))
            {
                // An empty name loads the unknown-name text. Otherwise the name is converted to
                // the FL form before NameText parses it into PersonName.
                NameText = GlobalStrings.PersonNameUnknown;
            }
            else
            {
                NameText = GuestNameFormConverter.Instance.Convert(name, typeof(String),
                    GuestNameFormConverter.FL, CultureInfo.InvariantCulture)?.ToString();
            }

            var birthDate = guestInfo?.PersonBirthdate;
            if (birthDate != null)
            {
                // BirthDate is set only when the guest's date has a year, and its setter ignores
                // null. NewBirthDate then stores the original IDate, keeping the modifiers and
                // partial components that DateTime cannot hold.
                BirthDate = birthDate.Year == null ? (DateTime?)null : new DateTime(birthDate.Year.Value, birthDate.Month ?? 1, birthDate.Day ?? 1);
                NewBirthDate = birthDate;
            }

            // This assignment runs after NewBirthDate, but the AgeText getter still recomputes the
            // age from NewBirthDate.
            AgeText = AsEmptyIfEmpty(guestInfo?.PersonAgeString);
            Notes = guestInfo?.Notes;
            // The same phone list is joined twice: with ", " for the one-line field and with
            // newlines for the multi-line field.
            PhoneText = AsEmptyIfEmpty(_guestFunctions != null ? String.Join(", ", _guestFunctions.GetPhonesByGuestId(guestInfo?.GuestId)) : String.Empty);
            PhoneTextLines = AsEmptyIfEmpty(_guestFunctions != null ? String.Join(Environment.NewLine, _guestFunctions.GetPhonesByGuestId(guestInfo?.GuestId)) : String.Empty);
            ShowRelationToolTip = false;
            UpdateRelation();
            UpdateSelectedContactAndEmail(_groupListItem);
            UpdateNotesCount();

            // Values computed from GuestInfo or from the tree have no stored value to change, so
            // each one is raised here to make the view read it again.
            RaisePropertyChanged(nameof(EmailText));
            RaisePropertyChanged(nameof(SelectedContact));
            RaisePropertyChanged(nameof(IsMatched));
            RaisePropertyChanged(nameof(IsOwner));
            RaisePropertyChanged(nameof(IsEditable));
            RaisePropertyChanged(nameof(DefaultPhoto));
            RaisePropertyChanged(nameof(Gender));
            RaisePropertyChanged(nameof(AgeText));
            RaisePropertyChanged(nameof(BirthText));
            RaisePropertyChanged(nameof(InvitationSent));
            RaisePropertyChanged(nameof(InvitationAccepted));
            RaisePropertyChanged(nameof(IsPersonInTree));
            RaisePropertyChanged(nameof(MergeText));
            RaisePropertyChanged(nameof(RelationText));
            RaisePropertyChanged(nameof(RelationTextTooltip));
            _suppressChangingEvent = false;
        }

        public RelayCommand GotoPersonCommand =>
            Get<RelayCommand>() ?? CreateCommand(GotoPersonExecute, GotoPersonCanExecute);

        public RelayCommand GoToStickyNotesCommand =>
            Get<RelayCommand>() ?? CreateCommand(GoToStickyNotesExecute, GoToStickyNotesCanExecute);

        public RelayCommand MatchPersonCommand =>
            Get<RelayCommand>() ?? CreateCommand(MatchPersonExecute, MatchPersonCanExecute);
        #endregion

        #region Constructor
        /// <summary>
        /// The initial load runs with change reporting suppressed, and the NameAuthority parse
        /// failures are handled by an empty handler.
        /// </summary>
        public ViewGuestDetailsViewModel(IGuestGroupListItem groupListItem, IGuestFunctions guestFunctions)
        {
            _suppressChangingEvent = true;
            _nameAuthority = new NameAuthority();
            _nameAuthority.ParseFailure += (sender, e) => { return; };

            _groupListItem = groupListItem;
            _guestFunctions = guestFunctions;

            // Only contacts with a non-empty invitation address are listed.
            // UpdateSelectedContactAndEmail rebuilds the same filtered list on each refresh.
            Contacts = new ObservableCollection<ContactItem>(groupListItem.Contacts.Where(x => !string.IsNullOrEmpty(x.InvitationSource)));
            // Assigning GuestInfo runs RefreshGuestInfo now. _dAuth is created only afterwards, so
            // that load must not reach TextChangedHandler. Its NewBirthDate assignment stops at
            // the DateString equality check, so it does not.
            GuestInfo = groupListItem.FirstPersonViewModel;
            _suppressChangingEvent = false;

            _dAuth = new DateAuthority();
            _dAuth.ParseFailure += ParseFailureHandler;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sends all six current values together, so the handler receives a full snapshot even when
        /// only one field changed.
        /// </summary>
        private void RaiseGuestInfoChanged(String newName, IDate newBirthDate, BitmapSource newPhoto, ContactItem newEmail, String newNotes, String newPhones)
        {
            if (!_suppressChangingEvent)
            {
                _guestFunctions?.GuestInfoChanged(this, new GuestInfoChangedEventArgs(newName, newBirthDate, newPhoto, newEmail, newNotes, newPhones));
            }
        }

        private void IsEmailValid(String email)
        {
            // Used by the EmailText setter. Throwing ArgumentException with a user-facing message
            // lets the binding show it, and UpdateSelectedContactAndEmail catches that exception
            // type.
            if (String.IsNullOrEmpty(email))
            {
                throw new ArgumentException(GlobalStrings.InvitationEmailRequiredFieldsError);
            }

            if (!Utils.IsValidMail(email))
            {
                throw new ArgumentException(GlobalStrings.IncorrectEmailMessage);
            }
        }

        /// <summary>
        /// Gets undefined relation to yourself.
        /// </summary>
        private String GetUndefinedRelationToYourself(IGuestFunctions guestFunctions)
        {
            // Falls back to the plain undefined text when there is no IGuestFunctions or no
            // "yourself" name, and otherwise appends the name to the undefined-relation-to text.
            if (guestFunctions == null)
            {
                return GlobalStrings.UndefinedRelation;
            }

            var name = guestFunctions.GetYourSelfName();
            if (string.IsNullOrEmpty(name))
            {
                return GlobalStrings.UndefinedRelation;
            }

            return GlobalStrings.UndefinedRelationTo + " " + name;
        }

        private void UpdateSelectedContactAndEmail(IGuestGroupListItem groupListItem)
        {
            Contacts = new ObservableCollection<ContactItem>(groupListItem.Contacts.Where(x => !string.IsNullOrEmpty(x.InvitationSource)));
            // The preferred-email contact is chosen by Id when the guest has one, otherwise the
            // first non-editable contact. If neither exists, the group's first contact is used,
            // even one with no address.
            var contactItem = GuestInfo?.PrefferedEmailContact != null ?
                groupListItem.Contacts.FirstOrDefault(x => x.Id == GuestInfo.PrefferedEmailContact) :
                groupListItem.Contacts.FirstOrDefault(a => !a.IsEditable);
            SelectedContact = contactItem ?? groupListItem?.Contacts.FirstOrDefault();

            // Only an editable contact with an address is copied into EmailText. That setter may
            // throw for a duplicate or invalid address, and the catch keeps the refresh going.
            if (SelectedContact?.IsEditable != true)
            {
                return;
            }

            var email = SelectedContact.InvitationSource;
            if (string.IsNullOrEmpty(email))
            {
                return;
            }

            try
            {
                EmailText = email;
            }
            catch (ArgumentException)
            {
            }
        }

        private void UpdatePhones()
        {
            var phoneText = AsEmptyIfEmpty(_guestFunctions != null ? String.Join(", ", _guestFunctions.GetPhonesByGuestId(GuestInfo?.GuestId)) : String.Empty);
            var phoneTextLines = AsEmptyIfEmpty(_guestFunctions != null ? String.Join(Environment.NewLine, _guestFunctions.GetPhonesByGuestId(GuestInfo?.GuestId)) : String.Empty);
            // Setting the stored values by name, instead of through the PhoneText setter,
            // refreshes the display without reporting a phone edit.
            Set(phoneText, nameof(PhoneText));
            Set(phoneTextLines, nameof(PhoneTextLines));
        }

        /// <summary>
        /// Processes login state changed event.
        /// </summary>
        internal void CloudSyncServ_LoginStateChanged()
        {
            // Both commands check IsLoggedIn in their can-execute test, so they are re-evaluated
            // whenever the login state changes.
            ProcessSendInvitation.RaiseCanExecuteChanged();
            StopAccessCommand.RaiseCanExecuteChanged();
        }

        public void RefreshName()
        {
            RaisePropertyChanged(nameof(NameText));
            RaisePropertyChanged(nameof(PersonName));
            RaisePropertyChanged(nameof(AgeText));
            RaisePropertyChanged(nameof(BirthDate));
            RaisePropertyChanged(nameof(NewBirthDate));
            RaisePropertyChanged(nameof(DateString));
            RaisePropertyChanged(nameof(DefaultPhoto));
        }

        /// <summary>
        /// Refreshes properties.
        /// </summary>
        public void Refresh()
        {
            // The person id is read again first, so that the relation and IsMatched notifications
            // that follow use the current match.
            UpdatePersonId();
            RefreshName();
            UpdateRelation();
            UpdateSelectedContactAndEmail(_groupListItem);
            UpdatePhones();
            ProcessSendInvitation.RaiseCanExecuteChanged();
            StopAccessCommand.RaiseCanExecuteChanged();
            UpdateNotesCount();
            UpdateGuestInvitationStatus();
        }

        /// <summary>
        /// Updates guest invitation status changed info.
        /// </summary>
        private void UpdateGuestInvitationStatus()
        {
            RaisePropertyChanged(nameof(Status));
            RaisePropertyChanged(nameof(StatusMessage));
            RaisePropertyChanged(nameof(InvitationAccepted));
        }

        /// <summary>
        /// Updates person identifier
        /// </summary>
        private void UpdatePersonId()
        {
            _personID = GuestInfo?.Person?.ID;
            // Refresh properties
            RaisePropertyChanged(nameof(IsMatched));
        }

        private void UpdateRelation()
        {
            RaisePropertyChanged(nameof(RelationText));
        }

        /// <summary>
        /// Updates last activity property.
        /// </summary>
        private String UpdateLastActivityText()
        {
            // Sources are checked in order: last sticky-note creation date, then the date the tree
            // was viewed, then the accepted-modify date. The first one present decides the text,
            // and without any of them the no-activity text is returned.
            var tmp = GlobalStrings.GuestDetaile_NoActivityYet;

            var lastSNDate = _guestFunctions?.GetLastSNCreateDate(GuestInfo);
            if (lastSNDate != null)
            {
                var date = TaldaTor.Shared.Date.CreateInstance(TaldaTor.Shared.SDNDate.Encode((DateTime)lastSNDate));
                tmp = date != null ? GlobalStrings.SNAddedOn + " " + date.ToString(DateFormatInfo.Default) : GlobalStrings.GuestDetaile_NoActivityYet;
                return tmp;
            }

            if (GuestInfo?.DocViewedDate != null)
            {
                var date = TaldaTor.Shared.Date.CreateInstance(TaldaTor.Shared.SDNDate.Encode((DateTime)GuestInfo.DocViewedDate));
                tmp = date != null ? GlobalStrings.TreeViewedOn + " " + date.ToString(DateFormatInfo.Default) : GlobalStrings.GuestDetaile_NoActivityYet;
                return tmp;
            }
            if (GuestInfo?.AcceptedModifyDate != null)
            {
                var date = TaldaTor.Shared.Date.CreateInstance(TaldaTor.Shared.SDNDate.Encode((DateTime)GuestInfo.AcceptedModifyDate));
                tmp = date != null ? GlobalStrings.AcceptedOn + " " + date.ToString(DateFormatInfo.Default) : GlobalStrings.GuestDetaile_NoActivityYet;
            }

            return tmp;
        }

        /// <summary>
        /// Updates notes count.
        /// </summary>
        public void UpdateNotesCount()
        {
            RaisePropertyChanged(nameof(HaveSN));
            RaisePropertyChanged(nameof(LastActivityText));
            RaisePropertyChanged(nameof(AvailableNotesCount));
            RaisePropertyChanged(nameof(DeletedNotesCount));
            RaisePropertyChanged(nameof(TotalNotesCount));
            RaisePropertyChanged(nameof(TotalNotesCountFormatted));
        }

        private static String AsEmptyIfEmpty(String str)
        {
            return str ?? String.Empty;
        }

        /// <summary>
        /// Determines whether go to person can be executed.
        /// </summary>
        private Boolean GotoPersonCanExecute()
        {
            return IsPersonInTree;
        }

        /// <summary>
        /// Processes go to person command.
        /// </summary>
        private void GotoPersonExecute()
        {
            try
            {
                // Navigates only when the matched id's integer value is above zero. A missing id
                // becomes 0 and does nothing, and any exception from the navigation is swallowed.
                var id = (int?)_personID ?? 0;
                if (id > 0)
                {
                    _guestFunctions?.GoToPerson(_personID ?? default);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Determines whether match person can be executed.
        /// </summary>
        private Boolean MatchPersonCanExecute()
        {
            return true;
        }

        /// <summary>
        /// Processes match person command.
        /// </summary>
        private void MatchPersonExecute()
        {
            try
            {
                if (GuestInfo != null)
                {
                    _guestFunctions?.MatchPerson(GuestInfo);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Determines whether go to stikcy notes can be executed.
        /// </summary>
        private Boolean GoToStickyNotesCanExecute()
        {
            // Counts only available notes, so a guest whose notes were all deleted has nothing to
            // open.
            return AvailableNotesCount > 0;
        }

        /// <summary>
        /// Processes go to sticky notes command.
        /// </summary>
        private void GoToStickyNotesExecute()
        {
            try
            {
                if (GuestInfo != null)
                {
                    _guestFunctions?.ShowStickyNotes(GuestInfo);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Processes reseng invitation event.
        /// </summary>
        private void ResendInvitationExecute()
        {
            try
            {
                _guestFunctions.ProceedToCompose(GuestInfo);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Processes send invitation event.
        /// </summary>
        private void SendInvitationExecute()
        {
            try
            {
                _guestFunctions.ProceedToCompose(GuestInfo);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Delete Command
        public RelayCommand DeleteCommand
        {
            get => Get<RelayCommand>() ?? CreateCommand(DeleteExecute, DeleteCanExecute);
        }

        private void DeleteExecute()
        {
            _guestFunctions?.RemoveGuestWithStopSharing(GuestInfo);
        }

        private Boolean DeleteCanExecute()
        {
            // The tree owner cannot be removed. Any other guest is passed to
            // RemoveGuestWithStopSharing.
            return !IsOwner;
        }
        #endregion

        #region Stop Access Command

        public RelayCommand StopAccessCommand
        {
            get => Get<RelayCommand>() ?? CreateCommand(StopAccessExecute, StopAccessCanExecute);
        }

        private Boolean StopAccessCanExecute()
        {
            // Stopping access needs an online session, an invitation already sent, and a guest
            // other than the owner.
            return (_guestFunctions?.IsLoggedIn() ?? false) && InvitationSent && !IsOwner;
        }

        private void StopAccessExecute()
        {
            _guestFunctions?.StopShareByEmail(GuestInfo, NameText);
        }
        #endregion

        #region Edit command
        public RelayCommand EditCommand
        {
            get => Get<RelayCommand>() ?? CreateCommand(EditExecute, EditCanExecute);
        }

        private void EditExecute()
        {
            _guestFunctions.EditPerson(GuestInfo, InvitationSent);
        }

        private Boolean EditCanExecute()
        {
            return !IsOwner;
        }
        #endregion

        #region Update command
        public RelayCommand UpdateCommand
        {
            get => Get<RelayCommand>() ?? CreateCommand(UpdateExecute, UpdateCanExecute);
        }

        private Boolean UpdateCanExecute()
        {
            // Updating from the tree needs a person matched in the tree and is not offered for the
            // owner.
            return IsPersonInTree && !IsOwner;
        }

        private void UpdateExecute()
        {
            _guestFunctions.UpdatePersonFromTree(GuestInfo);
        }
        #endregion

        #region Edit Email Command

        public RelayCommand EditEmailCommad
        {
            // Passes its name to both Get and CreateCommand, while the other commands rely on the
            // default parameter.
            get => Get<RelayCommand>("EditEmailCommad") ?? CreateCommand(EditEmailExecute, EditEmailCanExecute, "EditEmailCommad");
        }

        private Boolean EditEmailCanExecute()
        {
            return !InvitationSent && !IsOwner;
        }

        private void EditEmailExecute()
        {
        }
        #endregion

        #region Send Invitation Command

        public String SendEmailButtonText
        {
            // Offers "resend" only while an invitation is out but not yet accepted. Before any
            // invitation, and after acceptance, the plain send text is used.
            get => InvitationSent && !InvitationAccepted
                ? GlobalStrings.TreeSharing_ResendInvitation
                : GlobalStrings.SendInvitation;
        }

        public String SendEmailButtonTextMenuItem =>
            String.Format(GlobalStrings.MenuDialogNextTemplate, SendEmailButtonText);

        public RelayCommand ProcessSendInvitation
        {
            get => Get<RelayCommand>() ?? CreateCommand(ProcessSendInvitationExecute, ProcessSendInvitationCanExecute);
        }

        private Boolean ProcessSendInvitationCanExecute()
        {
            // Sending needs a login, a selected contact with a non-blank address, an invitation
            // not yet accepted, and a guest other than the owner.
            return (_guestFunctions?.IsLoggedIn() ?? false) &&
                   !string.IsNullOrWhiteSpace(SelectedContact?.InvitationSource) &&
                   !InvitationAccepted &&
                   !IsOwner;
        }

        private void ProcessSendInvitationExecute()
        {
            // Whether it is a first send or a resend, the call ends in ProceedToCompose with the
            // current GuestInfo, and exceptions are swallowed in both paths.
            if (InvitationSent)
            {
                ResendInvitationExecute();
                return;
            }

            if (!InvitationSent)
            {
                SendInvitationExecute();
            }
        }

        #endregion

        #region SelectTreeOwner Command

        public RelayCommand SelectTreeOwner
        {
            // Created without a can-execute test, so the view never disables it on its own.
            get => Get<RelayCommand>() ?? CreateCommand(SelectTreeOwnerExecute);
        }

        private void SelectTreeOwnerExecute()
        {
            _guestFunctions.SelectTreeOwner();
        }
        #endregion
    }
}
