/*
 * Turns data-check results and date-parse errors about people and facts into message strings taken
 * from GlobalStrings. Long forms put the person's name into the message, and short forms mostly
 * leave it out. Two pools return one stored instance per hash code: one has no locking, the other
 * is guarded by a reader/writer lock, and both stop pooling after Release. The other types hold
 * data: submitter contact details with a built full name, an XML edit-lock record that is written
 * to a string and read back from a file, and property bags for sync projects and settings. Several
 * formatter messages read static members of DataChecker, so their text depends on the values set
 * there before the call.
 */
namespace FTM.Shared {
    /// <summary>
    /// Holds no instance state. Each method picks a GlobalStrings template by enum value, then
    /// fills it with display text obtained by casting names, dates or fact types to IFormattableEx
    /// and calling ToString, so those arguments must implement that interface.
    /// </summary>
    public class StatusFormatter {
        public string PersonNameImprobableError(TaldaTor.Shared.Interfaces.IPerson person, TaldaTor.Shared.DataChecker.ImprobableName improbableType) {
            // Passes the person's own Name as the name to report. person is dereferenced here,
            // before the other overload's null checks, so it must be non-null on this path.
            return this.PersonNameImprobableError(person, person.Name, improbableType);
        }

        /// <summary>
        /// A shared instance. The class keeps no fields, so one instance can serve every caller.
        /// </summary>
        public static readonly StatusFormatter Default = new StatusFormatter();

        /// <summary>
        /// Tests the enum values one at a time and falls through to a generic message for anything
        /// not matched. Only the spouse case reads person; every other branch uses personName, so
        /// person may be null for those branches.
        /// </summary>
        public string PersonNameImprobableError(TaldaTor.Shared.Interfaces.IPerson person, TaldaTor.Shared.Interfaces.IPersonName personName, TaldaTor.Shared.DataChecker.ImprobableName improbableType) {
            string result;
            if (improbableType == TaldaTor.Shared.DataChecker.ImprobableName.NameHasNickname) {
                result = string.Format(FTM.Shared.GlobalStrings.SNameMayIncludeANickname, ((TaldaTor.Shared.Interfaces.IFormattableEx)personName).ToString());
            }
            else if (improbableType == TaldaTor.Shared.DataChecker.ImprobableName.NameHasTitle) {
                result = string.Format(FTM.Shared.GlobalStrings.SNameMayIncludeATitle, ((TaldaTor.Shared.Interfaces.IFormattableEx)personName).ToString());
            }
            else if ((object)person != null && improbableType == TaldaTor.Shared.DataChecker.ImprobableName.SpouseSurnameSameAsSpouse) {
                // Puts in both the reported name and the spouse's name, which reads
                // person.Spouse.Name. When person is null, SpouseSurnameSameAsSpouse skips this
                // branch and ends in the fallback message.
                result = string.Format(FTM.Shared.GlobalStrings.HasTheSameLastNameAsSpouse, ((TaldaTor.Shared.Interfaces.IFormattableEx)personName).ToString(), ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Spouse.Name).ToString());
            }
            else if (improbableType == TaldaTor.Shared.DataChecker.ImprobableName.NameHasMisplacedDash) {
                // The misplaced-dash case returns the short string even in this long form, with no
                // name inserted.
                result = FTM.Shared.GlobalStrings.SNameHasMisplacedDashShort;
            }
            else {
                // Any value not handled above goes here, for example
                // NameContainsIllegalCharacters, which only the shortened method handles.
                // string.Format renders the enum by its member name next to the formatted person
                // name.
                result = string.Format(FTM.Shared.GlobalStrings.HasAnUnknownImprobableName, ((TaldaTor.Shared.Interfaces.IFormattableEx)personName).ToString(), improbableType);
            }
            return result;
        }

        /// <summary>
        /// The short counterpart of the long name message. It also covers checks that are not about
        /// names, such as child order, missing dates, unknown sex and unset preferred spouse or
        /// parents. Most branches return a fixed string, and only the spouse case and the fallback
        /// insert a name.
        /// </summary>
        public string PersonNameImprobableErrorShortened(TaldaTor.Shared.Interfaces.IPerson person, TaldaTor.Shared.Interfaces.IPersonName personName, TaldaTor.Shared.DataChecker.ImprobableName improbableType) {
            string result;
            if (improbableType == TaldaTor.Shared.DataChecker.ImprobableName.NameHasNickname) {
                result = FTM.Shared.GlobalStrings.SNameMayIncludeANicknameShort;
            }
            else if (improbableType == TaldaTor.Shared.DataChecker.ImprobableName.NameHasTitle) {
                result = FTM.Shared.GlobalStrings.SNameMayIncludeATitleShort;
            }
            else if ((object)person != null && improbableType == TaldaTor.Shared.DataChecker.ImprobableName.SpouseSurnameSameAsSpouse) {
                // Only the spouse's name is inserted, because the person being reported is implied
                // by where the short text is shown. person.Spouse.Name must be reachable.
                result = string.Format(FTM.Shared.GlobalStrings.HasTheSameLastNameAsSpouseShort, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Spouse.Name).ToString());
            }
            else if (improbableType == TaldaTor.Shared.DataChecker.ImprobableName.NameContainsIllegalCharacters) {
                result = FTM.Shared.GlobalStrings.SNameContainsIllegalCharactersShort;
            }
            else if (improbableType == TaldaTor.Shared.DataChecker.ImprobableName.NameHasMisplacedDash) {
                result = FTM.Shared.GlobalStrings.SNameHasMisplacedDashShort;
            }
            else if ((object)person != null && improbableType == TaldaTor.Shared.DataChecker.ImprobableName.PersonIsUnattached) {
                result = FTM.Shared.GlobalStrings.SPersonIsUnattachedShort;
            }
            else if (improbableType == TaldaTor.Shared.DataChecker.ImprobableName.ChildrenOutOfOrder) {
                result = FTM.Shared.GlobalStrings.SChildrenOutOfOrderShort;
            }
            else if (improbableType == TaldaTor.Shared.DataChecker.ImprobableName.BirthDateMissing) {
                result = FTM.Shared.GlobalStrings.SBirthDateMissingShort;
            }
            else if (improbableType == TaldaTor.Shared.DataChecker.ImprobableName.MarriageDateMissing) {
                result = FTM.Shared.GlobalStrings.SMarriageDateMissingShort;
            }
            else if (improbableType == TaldaTor.Shared.DataChecker.ImprobableName.PersonSexIsUnknown) {
                result = FTM.Shared.GlobalStrings.PersonSexIsUnknown;
            }
            else if (improbableType == TaldaTor.Shared.DataChecker.ImprobableName.PersonPreferedSpouseNotSet) {
                result = FTM.Shared.GlobalStrings.PersonPreferedSpouseNotSet;
            }
            else if (improbableType == TaldaTor.Shared.DataChecker.ImprobableName.PersonPreferedParentsNotSet) {
                result = FTM.Shared.GlobalStrings.PersonPreferedParentsNotSet;
            }
            else {
                // The fallback still needs personName for its placeholder, even though no other
                // branch of this method uses it.
                result = string.Format(FTM.Shared.GlobalStrings.HasAnUnknownImprobableName, ((TaldaTor.Shared.Interfaces.IFormattableEx)personName).ToString(), improbableType);
            }
            return result;
        }

        /// <summary>
        /// Returns null when there is no error. Otherwise it starts from the unknown-error text and
        /// lets the switch replace it. In most cases the chosen string is returned as is. Only
        /// NotLeapYear and FutureDate go through string.Format, so only those templates get values
        /// inserted.
        /// </summary>
        public string GenericDateError(TaldaTor.Shared.DateParseError parseError, string parsedText, TaldaTor.Shared.Interfaces.IDate outputDate) {
            if ((object)parseError == null) return null;
            string format = FTM.Shared.GlobalStrings.DateEntryErrorUnknown;
            switch (parseError.Reason) {
                // DoubleYear and InvalidDoubleYear map to different messages, so a new reason must
                // be added in the right case.
                case TaldaTor.Shared.DateParseErrorType.DoubleYear:
                    format = FTM.Shared.GlobalStrings.DateEntryErrorDoubleDate;
                    break;
                case TaldaTor.Shared.DateParseErrorType.AmbiguousYear:
                // An ambiguous range is reported with the same text as an ambiguous year.
                case TaldaTor.Shared.DateParseErrorType.AmbiguousRange:
                    format = FTM.Shared.GlobalStrings.DateEntryErrorAmbiguousYear;
                    break;
                case TaldaTor.Shared.DateParseErrorType.InvalidDoubleYear:
                    format = FTM.Shared.GlobalStrings.DateEntryErrorInvalidDoubleDate;
                    break;
                case TaldaTor.Shared.DateParseErrorType.MonthOutOfRange:
                    format = FTM.Shared.GlobalStrings.DateEntryErrorMonthOutOfRange;
                    break;
                case TaldaTor.Shared.DateParseErrorType.DayOutOfRange:
                    format = FTM.Shared.GlobalStrings.DateEntryErrorDayOutOfRange;
                    break;
                case TaldaTor.Shared.DateParseErrorType.YearOutOfRange:
                    format = FTM.Shared.GlobalStrings.DateEntryErrorYearOutOfRange;
                    break;
                case TaldaTor.Shared.DateParseErrorType.NotLeapYear:
                    // Uses the year from the parsed output when it has one, and otherwise falls
                    // back to parseError.Data. For example, an outputDate whose Year holds 1900
                    // inserts "1900", while a null outputDate inserts the error's Data text.
                    format = string.Format(FTM.Shared.GlobalStrings.DateEntryErrorNotLeapYearFormat, ((object)outputDate != null && outputDate.Year.HasValue) ? outputDate.Year.ToString() : parseError.Data);
                    break;
                case TaldaTor.Shared.DateParseErrorType.FutureDate:
                    // Shows the formatted output date if one exists, or else the raw text the user
                    // typed.
                    format = string.Format(FTM.Shared.GlobalStrings.DateEntryErrorFutureDateFormat, (object)((object)outputDate != null ? ((TaldaTor.Shared.Interfaces.IFormattableEx)outputDate).ToString() : parsedText));
                    break;
                case TaldaTor.Shared.DateParseErrorType.RangeMissingToDate:
                    // RangeMissingToDate has its own message here, but the string overload of
                    // PersonFactDateError has no branch for it.
                    format = FTM.Shared.GlobalStrings.DateEntryRangeError;
                    break;
            }
            return format;
        }

        /// <summary>
        /// Converts the person's name and the fact type to display strings. It passes null for any
        /// missing piece, which makes the string overload pick the template without names.
        /// </summary>
        public string PersonFactDateError(TaldaTor.Shared.Interfaces.IPerson person, TaldaTor.Shared.Interfaces.IFactType factType, TaldaTor.Shared.DateParseError err) {
            return this.PersonFactDateError((object)person != null && (object)person.Name != null ? ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString() : null, (object)factType != null ? ((TaldaTor.Shared.Interfaces.IFormattableEx)factType).ToString() : null, err);
        }

        /// <summary>
        /// Throws ArgumentNullException when err is null. It maps the reason to a phrase, then
        /// builds the sentence. Reasons without a branch, such as RangeMissingToDate, keep
        /// HasAnUnknownError.
        /// </summary>
        public string PersonFactDateError(string personName, string factName, TaldaTor.Shared.DateParseError err) {
            string reasonError;
            if ((object)err == null) {
                throw new System.ArgumentNullException("err");
            }
            else {
                reasonError = FTM.Shared.GlobalStrings.HasAnUnknownError;
                // AmbiguousRange shares the ambiguous-year phrase, as in GenericDateError.
                if (err.Reason == TaldaTor.Shared.DateParseErrorType.AmbiguousYear || err.Reason == TaldaTor.Shared.DateParseErrorType.AmbiguousRange) {
                    reasonError = FTM.Shared.GlobalStrings.HasAnAmbiguousYear;
                }
                else if (err.Reason == TaldaTor.Shared.DateParseErrorType.DoubleYear) {
                    reasonError = FTM.Shared.GlobalStrings.FallsInADoubleDateYearRange;
                }
                else if (err.Reason == TaldaTor.Shared.DateParseErrorType.MonthOutOfRange) {
                    reasonError = FTM.Shared.GlobalStrings.HasAnInvalidMonth;
                }
                else if (err.Reason == TaldaTor.Shared.DateParseErrorType.DayOutOfRange) {
                    reasonError = FTM.Shared.GlobalStrings.HasAnInvalidDayOfTheMonth;
                }
                else if (err.Reason == TaldaTor.Shared.DateParseErrorType.YearOutOfRange) {
                    reasonError = FTM.Shared.GlobalStrings.HasAnInvalidYear;
                }
                else if (err.Reason == TaldaTor.Shared.DateParseErrorType.InvalidDoubleYear) {
                    reasonError = FTM.Shared.GlobalStrings.HasAnInvalidDoubleDate;
                }
                else if (err.Reason == TaldaTor.Shared.DateParseErrorType.NotLeapYear) {
                    reasonError = FTM.Shared.GlobalStrings.IsNotALeapYear;
                }
                else if (err.Reason == TaldaTor.Shared.DateParseErrorType.FutureDate) {
                    reasonError = FTM.Shared.GlobalStrings.IsInTheFuture;
                }
                // Both names must be non-empty to use the named template. For example, personName
                // "Ann" with an empty factName uses TheDate, which carries only the reason phrase.
                if (! string.IsNullOrEmpty(personName) && ! string.IsNullOrEmpty(factName)) {
                    return string.Format(FTM.Shared.GlobalStrings.SDate, personName, factName, reasonError);
                }
                else {
                    return string.Format(FTM.Shared.GlobalStrings.TheDate, reasonError);
                }
            }
        }

        /// <summary>
        /// Builds the long message for an improbable date. It first formats ImprobableUnknownFormat
        /// as the default and then overwrites it in the switch. person.Name is read before the
        /// switch, so person and its Name must be non-null for every enum value. EventDataMissing
        /// and PossibleDuplicateEvent have no case here and keep the default.
        /// </summary>
        public string PersonFactImprobableDateError(TaldaTor.Shared.Interfaces.IPerson person, TaldaTor.Shared.Interfaces.IFactType factType, TaldaTor.Shared.DataChecker.ImprobableDate improbableType) {
            string result = string.Format(FTM.Shared.GlobalStrings.ImprobableUnknownFormat, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString(), improbableType);
            switch (improbableType) {
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthAfterDeath:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableBirthAfterDeathFormat, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString());
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthAfterMomDied:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableBirthAfterMomDiedFormat, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString());
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthAfterDadDied:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableBirthAfterDadDiedFormat, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString());
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthBeforeDadWasOfAge:
                    // The of-age cases add an age threshold taken from DataChecker's static values
                    // at call time, so changing those values changes the message.
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableBirthBeforeDadWasOfAgeFormat, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString(), TaldaTor.Shared.DataChecker.OfAgeBeginning);
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthBeforeMomWasOfAge:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableBirthBeforeMomWasOfAgeFormat, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString(), TaldaTor.Shared.DataChecker.OfAgeBeginning);
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthAfterMomWasOfAge:
                    // The mother's upper age uses OfAgeEnding, while the father's case below uses
                    // OfAgeEndingDad, so the two limits can differ.
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableBirthAfterMomWasOfAgeFormat, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString(), TaldaTor.Shared.DataChecker.OfAgeEnding);
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthAfterDadWasOfAge:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableBirthAfterDadWasOfAgeFormat, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString(), TaldaTor.Shared.DataChecker.OfAgeEndingDad);
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.MarriageBeforeOfAge:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableMarriageBeforeOfAgeFormat, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString(), TaldaTor.Shared.DataChecker.OfAgeBeginning);
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.MarriageSpouseNotOfAge:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableMarriageSpouseNotOfAgeFormat, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString(), TaldaTor.Shared.DataChecker.OfAgeBeginning);
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.MarriageAfterDeath:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableMarriageAfterDeathFormat, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString());
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.MarriageAfterSpouseDeath:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableMarriageAfterSpouseDeathFormat, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString());
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.DivorceBeforeMarriage:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableDivorceBeforeMarriageFormat, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString());
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.DeathAgeGreaterThanExpected:
                    // Puts in the DataChecker.DeathAgeQuestionable threshold next to the name.
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableDeathAgeGreaterThanExpectedFormat, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString(), TaldaTor.Shared.DataChecker.DeathAgeQuestionable);
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.BurialBeforeDeath:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableBurialBeforeDeathFormat, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString());
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.EventOccurredBeforeBirth:
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthAfterAnyEvent:
                    // Both event-before-birth values share one template. DataChecker.FactType
                    // takes priority over the factType argument when it is set, and the argument
                    // must be non-null only when it is not set.
                    if ((object)TaldaTor.Shared.DataChecker.FactType != null) {
                        result = string.Format(FTM.Shared.GlobalStrings.ImprobableEventOccurredBeforeBirthFormat, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString(), ((TaldaTor.Shared.Interfaces.IFormattableEx)TaldaTor.Shared.DataChecker.FactType).ToString());
                    }
                    else {
                        result = string.Format(FTM.Shared.GlobalStrings.ImprobableEventOccurredBeforeBirthFormat, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString(), ((TaldaTor.Shared.Interfaces.IFormattableEx)factType).ToString());
                    }
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.EventDateIsNotValid:
                    // Uses the factType argument directly, so it must be non-null for this case.
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableEventDateIsNoValidFormat, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString(), ((TaldaTor.Shared.Interfaces.IFormattableEx)factType).ToString());
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthAfterChildWasOfAge:
                    // The child-related messages pass DataChecker.Pronum as an extra argument, so
                    // each template's placeholder count must match the arguments given here.
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableBirthAfterChildWasOfAge, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString(), TaldaTor.Shared.DataChecker.AgeOfEndParents, TaldaTor.Shared.DataChecker.Pronum);
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthBeforeChildWasOfAge:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableBirthBeforeChildWasOfAge, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString(), TaldaTor.Shared.DataChecker.Pronum);
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthYoungerThanChildWasOfAge:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableBirthYoungerThanChildWasOfAge, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString(), TaldaTor.Shared.DataChecker.OfAgeBeginning, TaldaTor.Shared.DataChecker.Pronum);
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.DeathBeforeChildBirth:
                    // Chooses by DataChecker.Gender. Male gets the father template with only the
                    // name. Any other value, including unknown, gets the mother/unknown template,
                    // which also takes Pronum.
                    if (TaldaTor.Shared.DataChecker.Gender == TaldaTor.Shared.Interfaces.Sex.Male) {
                        result = string.Format(FTM.Shared.GlobalStrings.ImprobableDadDeathBeforeChildBirth, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString());
                    }
                    else {
                        result = string.Format(FTM.Shared.GlobalStrings.ImprobableMomUnknownDeathBeforeChildBirth, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString(), TaldaTor.Shared.DataChecker.Pronum);
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// The short counterpart of the long improbable-date message. It still formats a default
        /// with person.Name before the switch, so person is required even though most short results
        /// leave the name out. Compared with the long form, it also handles EventDataMissing and
        /// PossibleDuplicateEvent.
        /// </summary>
        public string PersonFactImprobableDateErrorShortened(TaldaTor.Shared.Interfaces.IPerson person, TaldaTor.Shared.Interfaces.IFactType factType, TaldaTor.Shared.DataChecker.ImprobableDate improbableType) {
            string result = string.Format(FTM.Shared.GlobalStrings.ImprobableUnknownFormat, ((TaldaTor.Shared.Interfaces.IFormattableEx)person.Name).ToString(), improbableType);
            switch (improbableType) {
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthAfterDeath:
                    result = FTM.Shared.GlobalStrings.ImprobableBirthAfterDeathFormatShort;
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthAfterMomDied:
                    result = FTM.Shared.GlobalStrings.ImprobableBirthAfterMomDiedFormatShort;
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthAfterDadDied:
                    result = FTM.Shared.GlobalStrings.ImprobableBirthAfterDadDiedFormatShort;
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthBeforeDadWasOfAge:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableBirthBeforeDadWasOfAgeFormatShort, TaldaTor.Shared.DataChecker.OfAgeBeginning);
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthBeforeMomWasOfAge:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableBirthBeforeMomWasOfAgeFormatShort, TaldaTor.Shared.DataChecker.OfAgeBeginning);
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthAfterMomWasOfAge:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableBirthAfterMomWasOfAgeFormatShort, TaldaTor.Shared.DataChecker.OfAgeEnding);
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthAfterDadWasOfAge:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableBirthAfterDadWasOfAgeFormatShort, TaldaTor.Shared.DataChecker.OfAgeEndingDad);
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.MarriageBeforeOfAge:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableMarriageBeforeOfAgeFormatShort, TaldaTor.Shared.DataChecker.OfAgeBeginning);
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.MarriageSpouseNotOfAge:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableMarriageSpouseNotOfAgeFormatShort, TaldaTor.Shared.DataChecker.OfAgeBeginning);
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.MarriageAfterDeath:
                    result = FTM.Shared.GlobalStrings.ImprobableMarriageAfterDeathFormatShort;
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.MarriageAfterSpouseDeath:
                    result = FTM.Shared.GlobalStrings.ImprobableMarriageAfterSpouseDeathFormatShort;
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.DivorceBeforeMarriage:
                    result = FTM.Shared.GlobalStrings.ImprobableDivorceBeforeMarriageFormatShort;
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.DeathAgeGreaterThanExpected:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableDeathAgeGreaterThanExpectedFormatShort, TaldaTor.Shared.DataChecker.DeathAgeQuestionable);
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.BurialBeforeDeath:
                    result = FTM.Shared.GlobalStrings.ImprobableBurialBeforeDeathFormatShort;
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.EventOccurredBeforeBirth:
                    // Unlike the long form, this uses only the factType argument and ignores
                    // DataChecker.FactType. BirthAfterAnyEvent has no case here and keeps the
                    // default.
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableEventOccurredBeforeBirthFormatShort, ((TaldaTor.Shared.Interfaces.IFormattableEx)factType).ToString());
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.EventDateIsNotValid:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableEventDateIsNotValidFormatShort, ((TaldaTor.Shared.Interfaces.IFormattableEx)factType).ToString());
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthAfterChildWasOfAge:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableBirthAfterChildWasOfAgeShort, TaldaTor.Shared.DataChecker.AgeOfEndParents, TaldaTor.Shared.DataChecker.Pronum);
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthBeforeChildWasOfAge:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableBirthBeforeChildWasOfAgeShort, TaldaTor.Shared.DataChecker.Pronum);
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.BirthYoungerThanChildWasOfAge:
                    result = string.Format(FTM.Shared.GlobalStrings.ImprobableBirthYoungerThanChildWasOfAgeShort, TaldaTor.Shared.DataChecker.OfAgeBeginning, TaldaTor.Shared.DataChecker.Pronum);
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.DeathBeforeChildBirth:
                    if (TaldaTor.Shared.DataChecker.Gender == TaldaTor.Shared.Interfaces.Sex.Male) {
                        // Formatted with no arguments, so this template must contain no
                        // placeholders.
                        result = string.Format(FTM.Shared.GlobalStrings.ImprobableDadDeathBeforeChildBirthShort);
                    }
                    else {
                        // Non-male genders get Pronum inserted, the same split as in the long
                        // form.
                        result = string.Format(FTM.Shared.GlobalStrings.ImprobableMomUnknownDeathBeforeChildBirthShort, TaldaTor.Shared.DataChecker.Pronum);
                    }
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.EventDataMissing:
                    // The fact type's name is lowercased before it is inserted, so it can sit
                    // mid-sentence.
                    result = string.Format(FTM.Shared.GlobalStrings.EventDataIsMissingWithType, ((TaldaTor.Shared.Interfaces.IFormattableEx)factType).ToString().ToLower());
                    break;
                case TaldaTor.Shared.DataChecker.ImprobableDate.PossibleDuplicateEvent:
                    result = string.Format(FTM.Shared.GlobalStrings.PossibleDuplicateFactWithType, ((TaldaTor.Shared.Interfaces.IFormattableEx)factType).ToString());
                    break;
            }
            return result;
        }
    }

    /// <summary>
    /// Interns instances by their hash code. The first object seen for a hash becomes the stored
    /// one, and later objects that are Equal to it are swapped for it. It uses a plain Dictionary
    /// with no locking. After Release the pool stays null, and GetObject returns every input
    /// unchanged.
    /// </summary>
    public class ObjectPool<T> : IObjectPool<T>
        where T : class {
        public T GetObject(T o) {
            // Null in gives null out.
            if ((object)o == null) {
                return default(T);
            }
            else if (_pool == null) {
                // A released pool returns the caller's object and stores nothing.
                return o;
            }
            else {
                // Entries are keyed only by hash, so unequal objects that share a hash compete for
                // one slot.
                int hash = ((object)o).GetHashCode();
                T o2;
                if (_pool.TryGetValue(hash, out o2)) {
                    // For example, if A is stored under hash 42 and B also hashes to 42 but is not
                    // Equal to A, then B is returned unchanged, is not stored, and A keeps the
                    // slot.
                    if (! ((object)o2).Equals((object)o)) {
                        // We're dealing with a collision or a change in the reference object in-memory.
                        return o;
                    }
                    else {
                        return o2;
                    }
                }
                else {
                    // An unseen hash stores this object, and it becomes the instance returned for
                    // later equal objects.
                    _pool[hash] = o;
                    return o;
                }
            }
        }
        /// <summary>
        /// Empties and drops the dictionary. From then on, GetObject passes objects through without
        /// pooling.
        /// </summary>
        public void Release() {
            if (_pool != null) {
                _pool.Clear();
            }
            _pool = null;
        }

        /// <summary>
        /// Holds at most one object per hash code.
        /// </summary>
        private System.Collections.Generic.IDictionary<int, T> _pool = new System.Collections.Generic.Dictionary<int, T>();
    }

    /// <summary>
    /// Has the same contract as ObjectPool, guarded by a ReaderWriterLockSlim. Lookups share the
    /// read lock, and inserts and Release take the write lock.
    /// </summary>
    public class ConcurrentObjectPool<T> : IObjectPool<T>
        where T : class {
        public T GetObject(T o) {
            if ((object)o == null) {
                return default(T);
            }
            else {
                // The hash is computed before any lock is taken, so GetHashCode runs outside the
                // lock.
                int hash = ((object)o).GetHashCode();
                T o2;
                _lock.EnterReadLock();
                bool isInPool;
                try {
                    if (_pool == null) {
                        // Returning inside try still runs the finally block, so the read lock is
                        // released on this path too.
                        return o;
                    }
                    isInPool = _pool.TryGetValue(hash, out o2);
                }
                finally {
                    _lock.ExitReadLock();
                }
                // The Equals check runs after the read lock is released, using the o2 found under
                // the lock.
                if (isInPool) {
                    if (! ((object)o2).Equals((object)o)) {
                        // We're dealing with a collision or a change in the reference object in-memory.
                        return o;
                    }
                    else {
                        return o2;
                    }
                }
                else {
                    // The read lock and the write lock are taken separately. Another thread can
                    // store an object for the same hash in between, and the indexer then replaces
                    // it. This call still returns its own o.
                    _lock.EnterWriteLock();
                    try {
                        // Checked again under the write lock, because Release may have set _pool
                        // to null after the read lock was released.
                        if (_pool != null) {
                            _pool[hash] = o;
                        }
                    }
                    finally {
                        _lock.ExitWriteLock();
                    }
                    return o;
                }
            }
        }
        public void Release() {
            // Takes the write lock, so it waits for readers to leave and blocks new lookups while
            // it clears the pool.
            _lock.EnterWriteLock();
            try {
                if (_pool != null) {
                    _pool.Clear();
                }
                _pool = null;
            }
            finally {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Shared by GetObject and Release on the same instance.
        /// </summary>
        private System.Threading.ReaderWriterLockSlim _lock = new System.Threading.ReaderWriterLockSlim();
        private System.Collections.Generic.Dictionary<int, T> _pool = new System.Collections.Generic.Dictionary<int, T>();
    }

    /// <summary>
    /// An XML-serializable contact record. Every backing field starts as an empty string, so
    /// properties that were never set read as "" rather than null.
    /// </summary>
    [System.Xml.Serialization.XmlRoot]
    public class SubmitterInfo {
        public string FirstName { get { return _firstName; } set { _firstName = value; } }
        public string MiddleName { get { return _middleName; } set { _middleName = value; } }
        public string LastName { get { return _lastName; } set { _lastName = value; } }
        public string Address { get { return _address; } set { _address = value; } }
        public string AddressLine2 { get { return _addressLine2; } set { _addressLine2 = value; } }
        public string City { get { return _city; } set { _city = value; } }
        public string State { get { return _state; } set { _state = value; } }
        public string PostalCode { get { return _postalCode; } set { _postalCode = value; } }
        public string Country { get { return _country; } set { _country = value; } }
        public string Telephone { get { return _telephone; } set { _telephone = value; } }
        public string Email { get { return _email; } set { _email = value; } }
        /// <summary>
        /// Joins the non-empty first, middle and last names with single spaces. For example, first
        /// "Ann", middle "" and last "Lee" give "Ann Lee", and all-empty parts give "".
        /// </summary>
        public string FullName {
            get {
                System.Text.StringBuilder name = new System.Text.StringBuilder();
                if (! string.IsNullOrEmpty(_firstName)) {
                    name.AppendFormat("{0}", _firstName);
                }
                if (! string.IsNullOrEmpty(_middleName)) {
                    // A space is added only when something comes before this part, so there is no
                    // leading or doubled space.
                    if (name.Length > 0) {
                        name.Append(" ");
                    }
                    name.AppendFormat("{0}", _middleName);
                }
                if (! string.IsNullOrEmpty(_lastName)) {
                    if (name.Length > 0) {
                        name.Append(" ");
                    }
                    name.AppendFormat("{0}", _lastName);
                }
                return name.ToString();
            }
        }

        protected string _firstName = "";
        protected string _middleName = "";
        protected string _lastName = "";
        protected string _address = "";
        protected string _addressLine2 = "";
        protected string _city = "";
        protected string _state = "";
        protected string _postalCode = "";
        protected string _country = "";
        protected string _telephone = "";
        protected string _email = "";
    }

    /// <summary>
    /// Written with short element names. IsMostRecentVersion and IsSameMachine are marked
    /// XmlIgnore, so they are set at run time and never read from or written to the file.
    /// </summary>
    [System.Xml.Serialization.XmlType("editlock")]
    public class SyncEditLockState {
        public SyncEditLockState() { }
        /// <summary>
        /// Sets the version fields only. AmtTreeId and FtmProjectId keep their default values until
        /// they are assigned.
        /// </summary>
        public SyncEditLockState(bool isMostRecentVersion, System.DateTime versionTime, string versionMachine, string versionFilePath) {
            this.IsMostRecentVersion = isMostRecentVersion;
            this.MostRecenbtVersionMachine = versionMachine;
            this.MostRecentVersionDateTime = versionTime;
            this.MostRecentVersionFilePath = versionFilePath;
        }

        [System.Xml.Serialization.XmlElement("treeid")]
        public long AmtTreeId { get; set; }

        [System.Xml.Serialization.XmlElement("ftmid")]
        public System.Guid FtmProjectId { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsMostRecentVersion { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsSameMachine { get; set; }

        [System.Xml.Serialization.XmlElement("time")]
        public System.DateTime MostRecentVersionDateTime { get; set; }

        [System.Xml.Serialization.XmlElement("client")]
        public string MostRecenbtVersionMachine { get; set; }

        [System.Xml.Serialization.XmlElement("path")]
        public string MostRecentVersionFilePath { get; set; }

        /// <summary>
        /// Can only turn a true flag into false, never the reverse. The comparison runs only when
        /// the flag is true, treeId is positive and filePath is non-empty. Otherwise the current
        /// flag is returned unchanged. For example, with the flag true, treeId 5 and a stored
        /// AmtTreeId of 7, the result is false. The path comparison is ordinal and case-sensitive.
        /// </summary>
        public bool Recheck(long treeId, string filePath) {
            if (this.IsMostRecentVersion && treeId > 0 && (! string.IsNullOrEmpty(filePath))) {
                this.IsMostRecentVersion = treeId == this.AmtTreeId && filePath.Equals(this.MostRecentVersionFilePath);
            }
            return this.IsMostRecentVersion;
        }

        /// <summary>
        /// Serializes to a file and reads the text back. When outputFile is null, it uses a
        /// temporary file and deletes it afterwards. A caller-supplied file is left in place.
        /// Returns null only if no temporary file could be created.
        /// </summary>
        public string Serialize(string outputFile = null) {
            System.Xml.Serialization.XmlSerializerNamespaces namespaces = new System.Xml.Serialization.XmlSerializerNamespaces();
            // Registering an empty prefix and namespace keeps XmlSerializer from writing the
            // default xsi and xsd namespace declarations.
            namespaces.Add("", "");
            bool aTempFile = false;
            if (outputFile == null) {
                aTempFile = true;
                outputFile = FileUtils.CreateTempFile("lock", "xml", false);
            }
            if (outputFile != null) {
                // The using block disposes the writer, which flushes the XML to disk before
                // ReadAllText reads it.
                using (System.Xml.XmlWriter writer = new System.Xml.XmlTextWriter(outputFile, System.Text.Encoding.UTF8)) {
                    _serializer.Serialize(writer, this, namespaces);
                }
                string serialized = System.IO.File.ReadAllText(outputFile);
                if (aTempFile) {
                    System.IO.File.Delete(outputFile);
                }
                return serialized;
            }
            return null;
        }

        /// <summary>
        /// Returns null when the file does not exist or does not hold this type.
        /// FileShare.ReadWrite lets the file be read while another handle has it open for writing.
        /// </summary>
        public static SyncEditLockState Deserialize(string filePath) {
            SyncEditLockState state = null;
            if (System.IO.File.Exists(filePath)) {
                using (System.IO.FileStream reader = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite)) {
                    state = _serializer.Deserialize(reader) as SyncEditLockState;
                    if (state != null) {
                        // IsSameMachine is worked out here by an exact string comparison with the
                        // current machine name, because it is never stored in the XML.
                        state.IsSameMachine = state.MostRecenbtVersionMachine == MyContext.Current.MachineName;
                    }
                }
            }
            return state;
        }

        /// <summary>
        /// Built once and shared by Serialize and Deserialize.
        /// </summary>
        private static readonly System.Xml.Serialization.XmlSerializer _serializer = new System.Xml.Serialization.XmlSerializer(typeof(SyncEditLockState));
    }

    /// <summary>
    /// Pairs a sync state with its Project, with no logic of its own.
    /// </summary>
    public class FtmSyncProject {
        public FtmSyncState State { get; set; }
        public FTM.Sync.Data.Project Project { get; set; }
    }

    /// <summary>
    /// A plain settings bag with no behavior. Its string properties default to null, unlike
    /// SubmitterInfo's fields.
    /// </summary>
    public class FtmSyncSetting {
        public bool AutoUpdate { get; set; }
        public bool IncludePrivateFacts { get; set; }
        public bool IncludePrivateNotes { get; set; }
        public string CustomMachineName { get; set; }
        public bool IsRunningInPortableMode { get; set; }
        public bool WasMigratedFrom2012 { get; set; }
        public string LastFtmFilePath { get; set; }
        public string LastOpenedOnMachine { get; set; }
        public string TemporaryImageMediaID { get; set; }
        public string StartUpdateByAncServerTime { get; set; }
        public string CrashUpdateByAncServerTime { get; set; }
        public string FTMSyncID { get; set; }
        public string SyncErrorLogID { get; set; }
    }
}
