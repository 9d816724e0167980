/*
 * Checks genealogy data for improbable names and dates, and reports each problem as a flag value
 * from one of two enums. CheckPersonForErrors runs the name and person checks and returns
 * ImprobableName values. CheckPersonFactForErrors runs the date checks on one fact and returns
 * ImprobableDate values. Each check first tests its own bit in the errorChecks mask and returns an
 * empty sequence when the bit is clear or its data is missing. All date comparisons go through
 * GetDateDifference and small predicates that treat a null or uncalculated Age as no problem. Age
 * limits live in static fields shared by every instance, and two checks also write the static
 * FactType property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using NameParsingError = TaldaTor.Shared.NameParseErrorType;

namespace TaldaTor.Shared
{
    public partial class DataChecker
    {
        /// <summary>
        /// Bit flags for improbable dates, one bit per named check, so a caller chooses checks by
        /// OR-ing bits into errorChecks. The check methods return lists of single values rather
        /// than one combined mask. A value can appear more than once: for example, one
        /// BirthAfterAnyEvent per earlier fact, or one child flag per child.
        /// </summary>
        [Flags]
        public enum ImprobableDate
        {
            None = 0,
            BirthAfterDeath = 0x1,
            BirthBeforeMomWasOfAge = 0x2,
            BirthBeforeDadWasOfAge = 0x4,
            BirthAfterMomWasOfAge = 0x8,
            BirthAfterDadWasOfAge = 0x10,
            BirthAfterMomDied = 0x20,
            BirthAfterDadDied = 0x40,
            /// <summary>
            /// Can be raised when either the marriage or the birth is the fact being checked.
            /// </summary>
            MarriageBeforeOfAge = 0x80,
            MarriageSpouseNotOfAge = 0x100,
            /// <summary>
            /// Set by CheckFactMarriageAfterDeath when a marriage is checked and by
            /// CheckFactDeathBeforeMarriage when a death is checked, so either side of the pair
            /// gives this value.
            /// </summary>
            MarriageAfterDeath = 0x200,
            MarriageAfterSpouseDeath = 0x400,
            DeathAgeGreaterThanExpected = 0x800,
            /// <summary>
            /// Likewise set from either side: CheckFactBurialBeforeDeath for a burial fact and
            /// CheckFactDeathAfterBurial for a death fact.
            /// </summary>
            BurialBeforeDeath = 0x1000,
            EventOccurredBeforeBirth = 0x2000,
            EventDateIsNotValid = 0x4000,
            BirthAfterChildWasOfAge = 0x8000,
            BirthBeforeChildWasOfAge = 0x10000,
            BirthYoungerThanChildWasOfAge = 0x20000,
            /// <summary>
            /// For a male parent, the death may precede the child's birth by up to
            /// DeathFatherBeforeChild days before this is raised. For anyone else, any earlier
            /// death counts.
            /// </summary>
            DeathBeforeChildBirth = 0x40000,
            EventDataMissing = 0x80000,
            /// <summary>
            /// Decided by CheckFactsForPossibleDuplicates over every fact of the checked fact's
            /// owner. It is then reported only if the checked fact's type is among the returned
            /// types.
            /// </summary>
            PossibleDuplicateEvent = 0x100000,
            /// <summary>
            /// Set from both the marriage side (CheckFactMarriageAfterDivorce) and the divorce side
            /// (CheckFactDivorceBeforeMarriage), and only for facts owned by the relationship of
            /// the person and that spouse.
            /// </summary>
            DivorceBeforeMarriage = 0x200000,
            /// <summary>
            /// All below leaves this bit out, so passing All does not run
            /// CheckFactBirthAfterAnyEvent. The four-argument CheckPersonFactForErrors names it
            /// explicitly.
            /// </summary>
            BirthAfterAnyEvent = 0x800000,
            /// <summary>
            /// Gate used by CheckFactsForChildren: when none of these four bits is set, it returns
            /// at once without loading the children.
            /// </summary>
            Child = BirthBeforeChildWasOfAge | BirthYoungerThanChildWasOfAge | DeathBeforeChildBirth |
                    BirthAfterChildWasOfAge,
            All = BirthAfterDeath | BirthBeforeMomWasOfAge | BirthBeforeDadWasOfAge | BirthAfterMomWasOfAge |
                  BirthAfterDadWasOfAge | BirthAfterMomDied | BirthAfterDadDied | MarriageBeforeOfAge |
                  MarriageSpouseNotOfAge | MarriageAfterDeath | MarriageAfterSpouseDeath | DeathAgeGreaterThanExpected |
                  BurialBeforeDeath | EventOccurredBeforeBirth | EventDateIsNotValid | BirthAfterChildWasOfAge |
                  BirthBeforeChildWasOfAge | BirthYoungerThanChildWasOfAge | DeathBeforeChildBirth | EventDataMissing |
                  PossibleDuplicateEvent | DivorceBeforeMarriage
        }

        /// <summary>
        /// Bit flags for improbable names and person data, used the same way as ImprobableDate:
        /// bits select checks, and each check returns a list holding at most one value, its own.
        /// </summary>
        [Flags]
        public enum ImprobableName
        {
            None = 0x0,
            NameHasTitle = 0x1,
            NameHasNickname = 0x2,
            SpouseSurnameSameAsSpouse = 0x4,
            Available1 = 0x8,
            Available2 = 0x10,
            NameHasMisplacedDash = 0x20,
            NameContainsIllegalCharacters = 0x40,
            Available3 = 0x80,
            Available4 = 0x100,
            /// <summary>
            /// The values from here to PersonPreferedSpouseNotSet come from checks that need a
            /// person object. CheckPersonForErrors skips them when person is null, even if their
            /// bits are set.
            /// </summary>
            PersonIsUnattached = 0x200,
            ChildrenOutOfOrder = 0x400,
            BirthDateMissing = 0x800,
            MarriageDateMissing = 0x1000,
            PersonSexIsUnknown = 0x2000,
            PersonPreferedParentsNotSet = 0x4000,
            PersonPreferedSpouseNotSet = 0x8000,
            /// <summary>
            /// The checks that need only a name, its parse result, or the person's spouse's name.
            /// The three-argument CheckPersonForErrors passes this mask, so that overload never
            /// runs the person-level checks.
            /// </summary>
            FromUI = NameHasTitle | NameHasNickname | SpouseSurnameSameAsSpouse | NameHasMisplacedDash |
                     NameContainsIllegalCharacters,
            Name = FromUI,
            All = 0xfe67,
            /// <summary>
            /// The name the person name box gives a name with no improbability found.
            /// </summary>
            NameIsOTH = None,
            /// <summary>
            /// The names the data errors report gives the first three free bits (a name with two
            /// given, middle or family names); no check of this version sets them.
            /// </summary>
            TwoFirstName = Available1,
            TwoMiddleName = Available2,
            TwoLastName = Available3,
        }

        /// <summary>
        /// Per-instance date parser, used only by CheckFactDateIsNotValid to parse a text date
        /// again.
        /// </summary>
        private DateAuthority _dateAuth = new DateAuthority();

        public DataChecker() { }

        /// <summary>
        /// Shared instance. Since the limits below are static, it sees the same thresholds as every
        /// other instance, and a change through the static properties applies to it at once.
        /// </summary>
        public static readonly DataChecker Default = new DataChecker();

        /// <summary>
        /// Lower age limit in years. It is the minimum age for a parent at a child's birth and for
        /// the person or the spouse at marriage, and it is the age gap in the child checks. A
        /// parent whose Age to the child's birth reports 12 years is flagged, since 12 &lt; 13; 13
        /// years is not.
        /// </summary>
        private static int _ofAgeBeginning = 13;
        /// <summary>
        /// Upper limit in years for a mother at a child's birth. The test is strictly greater, so
        /// Years of 61 flags and 60 does not.
        /// </summary>
        private static int _ofAgeEnding = 60;
        /// <summary>
        /// Upper limit for a father, used in place of OfAgeEnding by
        /// CheckFactBirthAfterDadWasOfAge; Years of 81 flags.
        /// </summary>
        private static int _ofAgeEndingDad = 80;
        /// <summary>
        /// Largest accepted Years between birth and death: 121 raises DeathAgeGreaterThanExpected,
        /// 120 does not.
        /// </summary>
        private static int _deathAgeQuestionableQuestionable = 120;
        /// <summary>
        /// Serves two checks. CheckFactBirthAfterDadDied flags only when the father's death
        /// precedes the birth by more than this many days. CheckFactDeathBeforeChildBirth uses it
        /// as the allowance when the dying parent is male.
        /// </summary>
        private static int _deathFatherBeforeChild = 330; //days or about 9.5 months

        /// <summary>
        /// These static properties read and write the static fields directly, so a new value
        /// applies to every DataChecker from the next check on. No range check is made; for
        /// example, setting OfAgeBeginning to 0 leaves the too-young checks flagging only a
        /// negative Years.
        /// </summary>
        public static int OfAgeBeginning
        {
            get => _ofAgeBeginning;
            set => _ofAgeBeginning = value;
        }

        public static int OfAgeEnding
        {
            get => _ofAgeEnding;
            set => _ofAgeEnding = value;
        }

        public static int OfAgeEndingDad
        {
            get => _ofAgeEndingDad;
            set => _ofAgeEndingDad = value;
        }

        public static int DeathAgeQuestionable
        {
            get => _deathAgeQuestionableQuestionable;
            set => _deathAgeQuestionableQuestionable = value;
        }

        public static int DeathFatherBeforeChild
        {
            get => _deathFatherBeforeChild;
            set => _deathFatherBeforeChild = value;
        }

        public static int AgeOfEndParents { get; set; }
        /// <summary>
        /// Set as a side effect by CheckFactBirthAfterAnyEvent and CheckFactOccurredBeforeBirth to
        /// the type of the fact that caused their flag. Being static, it holds the last value
        /// written by any instance, and it is not cleared when a later check finds nothing.
        /// </summary>
        public static TaldaTor.Shared.Interfaces.IFactType FactType { get; set; }
        public static TaldaTor.Shared.Interfaces.Sex Gender { get; set; }
        public static string Pronum { get; set; }

        /// <summary>
        /// Runs only the FromUI checks, the ones a name being entered can be tested with; otherwise
        /// it behaves like the four-argument overload.
        /// </summary>
        public List<ImprobableName> CheckPersonForErrors(
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IPersonName newName,
            NameParseError parseError)
        {
            return (CheckPersonForErrors(ImprobableName.FromUI, person, newName, parseError));
        }

        /// <summary>
        /// Runs the checks whose bits are set in errorChecks, in the order of the enum. newName is
        /// the name being checked (a name typed in before it is saved); without it the person's
        /// own name is checked. Checks that need the person are skipped without one.
        /// </summary>
        public List<ImprobableName> CheckPersonForErrors(
            ImprobableName errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IPersonName newName,
            NameParseError parseError)
        {
            // newName takes priority so that a name not yet saved is checked. When person is null,
            // personName is just newName.
            TaldaTor.Shared.Interfaces.IPersonName personName = newName ?? person?.Name;
            List<ImprobableName> result = new List<ImprobableName>();
            // The name checks each handle a null name or parse error by returning nothing, so they
            // run even when person is null.
            result.AddRange(CheckPersonNameHasTitle(errorChecks, personName, parseError));
            result.AddRange(CheckPersonNameHasNickname(errorChecks, personName, parseError));
            result.AddRange(CheckPersonSurnameSameAsSpouse(errorChecks, person, personName));
            result.AddRange(CheckPersonNameHasMisplacedDash(errorChecks, personName));
            result.AddRange(CheckPersonNameContainsIllegalCharacters(errorChecks, personName));
            if (person != null)
            {
                // Lazy wrappers, so each relationship query runs at most once and only when a
                // selected check reads it. The unattached check and the two preferred-choice
                // checks share the same spouses and parents lists.
                Lazy<IList<TaldaTor.Shared.Interfaces.IRelationship>> spouses =
                    new Lazy<IList<TaldaTor.Shared.Interfaces.IRelationship>>(() => person.GetRelationships());
                Lazy<IList<TaldaTor.Shared.Interfaces.IRelationship>> parents =
                    new Lazy<IList<TaldaTor.Shared.Interfaces.IRelationship>>(() => person.GetParents());
                Lazy<IList<TaldaTor.Shared.Interfaces.IChild>> children =
                    new Lazy<IList<TaldaTor.Shared.Interfaces.IChild>>(() => person.GetChildren());
                // The order of these calls sets the order of values in the result, which follows
                // the enum bit order.
                result.AddRange(CheckPersonIsUnattached(errorChecks, person, spouses, parents, children));
                result.AddRange(CheckPersonChildrenOutOfOrder(errorChecks, person));
                result.AddRange(CheckPersonBirthDateMissing(errorChecks, person));
                result.AddRange(CheckPersonMarriageDateMissing(errorChecks, person));
                result.AddRange(CheckPersonSexIsUnknown(errorChecks, person));
                result.AddRange(CheckPersonPreferedParentsNotSet(errorChecks, person, parents));
                result.AddRange(CheckPersonPreferedSpouseNotSet(errorChecks, person, spouses));
            }
            return (result);
        }

        /// <summary>
        /// Reports NameHasNickname only from the parser's findings: the flag comes from the
        /// FoundNickname bit of nameParseError.Reason, and a null nameParseError yields nothing.
        /// The name itself is not inspected.
        /// </summary>
        public static IEnumerable<ImprobableName> CheckPersonNameHasNickname(
            ImprobableName errorChecks,
            TaldaTor.Shared.Interfaces.IPersonName personName,
            NameParseError nameParseError)
        {
            List<ImprobableName> result = new List<ImprobableName>();
            if ((errorChecks & ImprobableName.NameHasNickname) == ImprobableName.NameHasNickname)
            {
                if (nameParseError != null && (nameParseError.Reason & NameParsingError.FoundNickname) ==
                    NameParsingError.FoundNickname)
                {
                    result.Add(ImprobableName.NameHasNickname);
                }
            }
            return (result);
        }

        /// <summary>
        /// Same pattern as the nickname check, on the FoundTitle bit: only the parser's Reason
        /// decides, and a null nameParseError returns an empty list.
        /// </summary>
        public static IEnumerable<ImprobableName> CheckPersonNameHasTitle(
            ImprobableName errorChecks,
            TaldaTor.Shared.Interfaces.IPersonName personName,
            NameParseError nameParseError)
        {
            List<ImprobableName> result = new List<ImprobableName>();
            if ((errorChecks & ImprobableName.NameHasTitle) == ImprobableName.NameHasTitle)
            {
                if (nameParseError != null && (nameParseError.Reason & NameParsingError.FoundTitle) ==
                    NameParsingError.FoundTitle)
                {
                    result.Add(ImprobableName.NameHasTitle);
                }
            }
            return (result);
        }

        /// <summary>
        /// Flags a name in which any space-separated word starts or ends with a dash. For 'Ann
        /// Smith- Jones' the word 'Smith-' flags; 'Ann Smith-Jones' does not, because the dash is
        /// inside a word. At most one value is added, since the loop stops at the first hit.
        /// </summary>
        public static IEnumerable<ImprobableName> CheckPersonNameHasMisplacedDash(
            ImprobableName errorChecks,
            TaldaTor.Shared.Interfaces.IPersonName personName)
        {
            List<ImprobableName> result = new List<ImprobableName>();
            if ((errorChecks & ImprobableName.NameHasMisplacedDash) == ImprobableName.NameHasMisplacedDash)
            {
                if (personName != null)
                {
                    // The whole formatted name is split on single spaces. Runs of spaces leave
                    // empty strings, which the Length test below skips.
                    string[] splitName = personName.ToString().Trim().Split(new char[] { ' ' });
                    if (splitName.Length != 0)
                    {
                        foreach (string name in from p in splitName select p.Trim())
                        {
                            if (name.Length > 0)
                            {
                                // A lone '-' word flags too, since it is both the first and the
                                // last character.
                                if (name[0] == '-' || name[name.Length - 1] == '-')
                                {
                                    result.Add(ImprobableName.NameHasMisplacedDash);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return (result);
        }

        /// <summary>
        /// Flags a formatted name holding any one character of the regex class, for example 'Ann#'
        /// or 'J@ne'. Letters, digits, spaces, dashes, periods, commas, apostrophes and brackets
        /// are not in the class and never flag.
        /// </summary>
        public static IEnumerable<ImprobableName> CheckPersonNameContainsIllegalCharacters(
            ImprobableName errorChecks,
            TaldaTor.Shared.Interfaces.IPersonName personName)
        {
            List<ImprobableName> result = new List<ImprobableName>();
            if ((errorChecks & ImprobableName.NameContainsIllegalCharacters) == ImprobableName.NameContainsIllegalCharacters)
            {
                // Inside the character class the caret and the dollar sign are literal, since the
                // caret is not first; each listed character matches on its own.
                if (personName != null && Regex.Match(personName.ToString(), @"[!@#$%^&*+={}|;:/~]").Success)
                {
                    result.Add(ImprobableName.NameContainsIllegalCharacters);
                }
            }
            return (result);
        }

        /// <summary>
        /// Flags when the person's family name equals the spouse's, ignoring case in the invariant
        /// culture, so 'SMITH' and 'Smith' match. The spouse comes from person.Spouse, while the
        /// person's side uses personName, which may be a newly typed name.
        /// </summary>
        public static IEnumerable<ImprobableName> CheckPersonSurnameSameAsSpouse(
            ImprobableName errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IPersonName personName)
        {
            List<ImprobableName> result = new List<ImprobableName>();
            if ((errorChecks & ImprobableName.SpouseSurnameSameAsSpouse) == ImprobableName.SpouseSurnameSameAsSpouse)
            {
                if (person != null && person.Spouse != null && person.Spouse.Name != null
                    && person.Spouse.Name.FamilyName != null && personName != null
                    && personName.FamilyName != null && personName.GivenName != null)
                {
                    TaldaTor.Shared.Interfaces.IPersonName spouseName = person.Spouse.Name;
                    // A '?' as the person's family or given name, or as the spouse's given name,
                    // suppresses the flag. The '?' tests are exact, whole-string comparisons.
                    if (spouseName.FamilyName.Equals(personName.FamilyName, StringComparison.InvariantCultureIgnoreCase)
                        && !personName.FamilyName.Equals("?") && !personName.GivenName.Equals("?") &&
                        spouseName.GivenName != "?")
                    {
                        result.Add(ImprobableName.SpouseSurnameSameAsSpouse);
                    }
                }
            }
            return (result);
        }

        /// <summary>
        /// Flags a person with no Birth fact, or with a Birth that has no date. A null person
        /// yields nothing.
        /// </summary>
        public static IEnumerable<ImprobableName> CheckPersonBirthDateMissing(
            ImprobableName errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person)
        {
            List<ImprobableName> result = new List<ImprobableName>();
            if ((errorChecks & ImprobableName.BirthDateMissing) == ImprobableName.BirthDateMissing)
            {
                if (person != null)
                {
                    if (person.Birth == null || person.Birth.Date == null)
                    {
                        result.Add(ImprobableName.BirthDateMissing);
                    }
                }
            }
            return (result);
        }

        /// <summary>
        /// Reported only for a person who has a spouse and whose preferred relationship is of the
        /// Spouse nature. Other partnerships with no marriage date are not flagged.
        /// </summary>
        public static IEnumerable<ImprobableName> CheckPersonMarriageDateMissing(
            ImprobableName errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person)
        {
            List<ImprobableName> result = new List<ImprobableName>();
            if ((errorChecks & ImprobableName.MarriageDateMissing) == ImprobableName.MarriageDateMissing)
            {
                if (person != null && person.Spouse != null)
                {
                    TaldaTor.Shared.Interfaces.IRelationship relationship = person.GetPreferredRelationship();
                    if (relationship != null && relationship.Nature == TaldaTor.Shared.Interfaces.RelationshipNature.Spouse)
                    {
                        if (person.Marriage == null || person.Marriage.Date == null)
                        {
                            result.Add(ImprobableName.MarriageDateMissing);
                        }
                    }
                }
            }
            return (result);
        }

        /// <summary>
        /// Walks the children of the preferred relationship in list order and flags once if a later
        /// child's birth precedes an earlier one. Only children with an SDNDate birth take part;
        /// undated children and other date types are skipped without breaking the chain. Fewer than
        /// two children never flag.
        /// </summary>
        public static IEnumerable<ImprobableName> CheckPersonChildrenOutOfOrder(
            ImprobableName errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person)
        {
            List<ImprobableName> result = new List<ImprobableName>();
            if ((errorChecks & ImprobableName.ChildrenOutOfOrder) == ImprobableName.ChildrenOutOfOrder)
            {
                if (person != null)
                {
                    TaldaTor.Shared.Interfaces.IRelationship relationship = person.GetPreferredRelationship();
                    if (relationship != null)
                    {
                        IList<TaldaTor.Shared.Interfaces.IChild> childrenList =
                            person.GetChildren(relationship);
                        if (childrenList != null && childrenList.Count > 1)
                        {
                            bool hasError = false;
                            TaldaTor.Shared.Interfaces.IPerson previousChild = null;
                            foreach (TaldaTor.Shared.Interfaces.IChild child in childrenList)
                            {
                                TaldaTor.Shared.Interfaces.IPerson currentChild = child.Person;
                                if (currentChild != null && currentChild.Birth != null &&
                                    currentChild.Birth.Date != null && currentChild.Birth.Date is SDNDate)
                                {
                                    // The first dated child becomes the reference that later
                                    // children are compared with.
                                    if (previousChild == null)
                                    {
                                        previousChild = currentChild;
                                    }
                                    else
                                    {
                                        // The helpers in this file read a negative InDays as the
                                        // second date falling before the first, so here the
                                        // current child was born before the previous one. For
                                        // births listed 1905 then 1902, the loop breaks with the
                                        // flag set.
                                        Age duration = GetDateDifference(previousChild.Birth.Date, currentChild.Birth.Date);
                                        if (duration != null && duration.WasCalculated)
                                        {
                                            if (duration.InDays < 0)
                                            {
                                                hasError = true;
                                                break;
                                            }
                                            // Only a computed, non-negative difference moves the
                                            // reference forward.
                                            previousChild = currentChild;
                                        }
                                        else if (!previousChild.Birth.Date.Year.HasValue)
                                        {
                                            // When no difference could be made and the reference
                                            // birth has no year, the current child replaces it. If
                                            // the reference has a year, it stays and the current
                                            // child is passed over.
                                            previousChild = currentChild;
                                        }
                                    }
                                }
                            }
                            if (hasError)
                            {
                                result.Add(ImprobableName.ChildrenOutOfOrder);
                            }
                        }
                    }
                }
            }
            return (result);
        }

        /// <summary>
        /// Flags a person whose Sex is Unknown; any other value, or a null person, yields nothing.
        /// </summary>
        public static IEnumerable<ImprobableName> CheckPersonSexIsUnknown(
            ImprobableName errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person)
        {
            List<ImprobableName> result = new List<ImprobableName>();
            if ((errorChecks & ImprobableName.PersonSexIsUnknown) == ImprobableName.PersonSexIsUnknown)
            {
                if (person != null && person.Sex == TaldaTor.Shared.Interfaces.Sex.Unknown)
                {
                    result.Add(ImprobableName.PersonSexIsUnknown);
                }
            }
            return (result);
        }

        /// <summary>
        /// Flags a person with no spouses, no parents and no children, treating a null list like an
        /// empty one. Written as an iterator, so the checks run when the caller's AddRange
        /// enumerates it, not at the call.
        /// </summary>
        public static IEnumerable<ImprobableName> CheckPersonIsUnattached(
            ImprobableName errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            Lazy<IList<TaldaTor.Shared.Interfaces.IRelationship>> spouses,
            Lazy<IList<TaldaTor.Shared.Interfaces.IRelationship>> parents,
            Lazy<IList<TaldaTor.Shared.Interfaces.IChild>> children)
        {
            if ((errorChecks & ImprobableName.PersonIsUnattached) == ImprobableName.PersonIsUnattached)
            {
                // The nested tests stop at the first non-empty list. With the Lazy wrappers, the
                // parents query runs only if there are no spouses, and the children query only if
                // there are no parents either.
                if (spouses.Value == null || spouses.Value.Count == 0)
                {
                    if (parents.Value == null || parents.Value.Count == 0)
                    {
                        if (children.Value == null || children.Value.Count == 0)
                        {
                            yield return (ImprobableName.PersonIsUnattached);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flags a person who has at least one relationship from GetRelationships but no preferred
        /// one. person is dereferenced without a null test; CheckPersonForErrors calls this only
        /// inside its person != null block.
        /// </summary>
        public static IEnumerable<ImprobableName> CheckPersonPreferedSpouseNotSet(
            ImprobableName errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            Lazy<IList<TaldaTor.Shared.Interfaces.IRelationship>> spouses)
        {
            if ((errorChecks & ImprobableName.PersonPreferedSpouseNotSet) == ImprobableName.PersonPreferedSpouseNotSet)
            {
                if (spouses.Value != null && spouses.Value.Count > 0 && person.GetPreferredRelationship() == null)
                {
                    yield return (ImprobableName.PersonPreferedSpouseNotSet);
                }
            }
        }

        /// <summary>
        /// Same pattern for parents: some parent relationships exist, but GetPreferredParents
        /// returns null.
        /// </summary>
        public static IEnumerable<ImprobableName> CheckPersonPreferedParentsNotSet(
            ImprobableName errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            Lazy<IList<TaldaTor.Shared.Interfaces.IRelationship>> parents)
        {
            if ((errorChecks & ImprobableName.PersonPreferedParentsNotSet) == ImprobableName.PersonPreferedParentsNotSet)
            {
                if (parents.Value != null && parents.Value.Count > 0 && person.GetPreferredParents() == null)
                {
                    yield return (ImprobableName.PersonPreferedParentsNotSet);
                }
            }
        }

        /// <summary>
        /// Passes every named check bit, BirthAfterAnyEvent included, to the five-argument
        /// overload.
        /// </summary>
        public List<ImprobableDate> CheckPersonFactForErrors(
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IOwned owner,
            TaldaTor.Shared.Interfaces.IFact fact,
            TaldaTor.Shared.Interfaces.IDate factDate)
        {
            return (CheckPersonFactForErrors(ImprobableDate.BirthAfterDeath | ImprobableDate.BirthBeforeMomWasOfAge |
                                            ImprobableDate.BirthBeforeDadWasOfAge | ImprobableDate.BirthAfterMomWasOfAge |
                                            ImprobableDate.BirthAfterDadWasOfAge | ImprobableDate.BirthAfterMomDied |
                                            ImprobableDate.BirthAfterDadDied | ImprobableDate.MarriageBeforeOfAge |
                                            ImprobableDate.MarriageSpouseNotOfAge | ImprobableDate.MarriageAfterDeath |
                                            ImprobableDate.MarriageAfterSpouseDeath |
                                            ImprobableDate.DeathAgeGreaterThanExpected | ImprobableDate.BurialBeforeDeath |
                                            ImprobableDate.EventOccurredBeforeBirth | ImprobableDate.EventDateIsNotValid |
                                            ImprobableDate.BirthAfterChildWasOfAge | ImprobableDate.BirthBeforeChildWasOfAge |
                                            ImprobableDate.BirthYoungerThanChildWasOfAge |
                                            ImprobableDate.DeathBeforeChildBirth | ImprobableDate.EventDataMissing |
                                            ImprobableDate.PossibleDuplicateEvent | ImprobableDate.DivorceBeforeMarriage |
                                            ImprobableDate.BirthAfterAnyEvent,
                                            person, owner, fact, factDate));
        }

        /// <summary>
        /// Runs the checks whose bits are set in errorChecks on one fact of the person, dated
        /// factDate (the date being entered, which may differ from fact.Date). owner is the fact as
        /// owned: when its owner is a relationship, the other party of it is the spouse checked.
        /// </summary>
        public List<ImprobableDate> CheckPersonFactForErrors(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IOwned owner,
            TaldaTor.Shared.Interfaces.IFact fact,
            TaldaTor.Shared.Interfaces.IDate factDate)
        {
            // A null fact gives an empty list before any fact.Type access below.
            List<ImprobableDate> result = new List<ImprobableDate>();
            if (fact == null)
            {
                return (result);
            }
            // These three flags decide how the birth/marriage and birth/death pairs are built
            // further down.
            bool isBirth = (int)fact.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.BIRT;
            bool isDeath = (int)fact.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.DEAT;
            bool isMarriage = (int)fact.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.MARR;
            // The spouse lookup runs only when a marriage or divorce check reads the value. With a
            // null person it yields null, and the spouse checks then add nothing.
            Lazy<TaldaTor.Shared.Interfaces.IPerson> spouse =
                new Lazy<TaldaTor.Shared.Interfaces.IPerson>(() => person == null ? null : GetPersonSpouse(person, owner));
            // With a null person this falls back to an empty array, so the child checks loop zero
            // times and never dereference the null person.
            Lazy<IEnumerable<TaldaTor.Shared.Interfaces.IChild>> children =
                new Lazy<IEnumerable<TaldaTor.Shared.Interfaces.IChild>>(() =>
                    (IEnumerable<TaldaTor.Shared.Interfaces.IChild>)person?.GetChildren() ?? new TaldaTor.Shared.Interfaces.IChild[0]);

            // Each check below tests its own bit and the fact type, so for any fact only the
            // checks matching its type can add a value.
            result.AddRange(CheckFactBirthAfterDeath(errorChecks, person, fact, factDate));
            result.AddRange(CheckFactBirthBeforeMomWasOfAge(errorChecks, person, fact, factDate));
            result.AddRange(CheckFactBirthBeforeDadWasOfAge(errorChecks, person, fact, factDate));
            result.AddRange(CheckFactBirthAfterMomWasOfAge(errorChecks, person, fact, factDate));
            result.AddRange(CheckFactBirthAfterDadWasOfAge(errorChecks, person, fact, factDate));
            result.AddRange(CheckFactBirthAfterMomDied(errorChecks, person, fact, factDate));
            result.AddRange(CheckFactBirthAfterDadDied(errorChecks, person, fact, factDate));
            result.AddRange(CheckFactBirthAfterAnyEvent(errorChecks, person, fact, factDate));
            // The fact is the birth or the marriage of the pair; the other one is the person's.
            result.AddRange(CheckFactMarriageBeforeOfAge(errorChecks, person,
                new Lazy<TaldaTor.Shared.Interfaces.IFact>(() => isMarriage ? person?.Birth : fact),
                new Lazy<TaldaTor.Shared.Interfaces.IFact>(() => isMarriage ? fact : person?.Marriage),
                isMarriage ? null : factDate, isMarriage ? factDate : null));
            result.AddRange(CheckFactMarriageSpouseNotOfAge(errorChecks, person, spouse, fact, factDate));
            // MarriageAfterDeath is tested from both sides: this call when the fact is the
            // marriage, the next one when it is the death.
            result.AddRange(CheckFactMarriageAfterDeath(errorChecks, person, fact, factDate));
            result.AddRange(CheckFactDeathBeforeMarriage(errorChecks, person, fact, factDate));
            result.AddRange(CheckFactMarriageAfterSpouseDeath(errorChecks, person, spouse, fact, factDate));
            // The marriage-side and divorce-side checks both report DivorceBeforeMarriage.
            result.AddRange(CheckFactMarriageAfterDivorce(errorChecks, person, spouse, fact, factDate));
            result.AddRange(CheckFactDivorceBeforeMarriage(errorChecks, person, spouse, fact, factDate));
            // The fact is the birth or the death of the pair; the other one is the person's.
            result.AddRange(CheckFactDeathAgeGreaterThanExpected(errorChecks, person,
                new Lazy<TaldaTor.Shared.Interfaces.IFact>(() => isDeath ? person?.Birth : fact),
                new Lazy<TaldaTor.Shared.Interfaces.IFact>(() => isDeath ? fact : person?.Death),
                isDeath ? null : factDate, isDeath ? factDate : null));
            result.AddRange(CheckFactBurialBeforeDeath(errorChecks, person, fact, factDate));
            result.AddRange(CheckFactDeathAfterBurial(errorChecks, person, fact, factDate));
            // A birth is not tested here, since the fact would be compared with the stored birth
            // date of the same event.
            if (!isBirth)
            {
                result.AddRange(CheckFactOccurredBeforeBirth(errorChecks, person, fact, factDate));
            }
            // Runs for any fact type; only text dates can be flagged.
            result.AddRange(CheckFactDateIsNotValid(errorChecks, person, fact, factDate));
            result.AddRange(CheckFactsForChildren(errorChecks, children, person, fact, factDate));
            result.AddRange(CheckFactIsMissingData(errorChecks, person, fact));
            if (person != null)
            {
                // The fact is checked against the other facts of its own owner.
                TaldaTor.Shared.Interfaces.IFactContainer container =
                    (owner?.Owner as TaldaTor.Shared.Interfaces.IFactContainer) ?? person;
                // Duplicates are counted among all facts of the owning container: the owner of the
                // fact when that owner holds facts, and the person otherwise. The flag is raised
                // only if the checked fact's own type is among the duplicated types.
                if (CheckFactsForPossibleDuplicates(errorChecks, person, container.Facts.GetAll()).Contains(fact.Type.ID))
                {
                    result.Add(ImprobableDate.PossibleDuplicateEvent);
                }
            }
            return (result);
        }

        /// <summary>
        /// Flags a birth fact whose date, the one being entered, is after the person's stored death
        /// date. With no death fact, or a date that cannot be compared, nothing is added.
        /// </summary>
        public List<ImprobableDate> CheckFactBirthAfterDeath(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IFact factBirth,
            TaldaTor.Shared.Interfaces.IDate factBirthDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.BirthAfterDeath) == ImprobableDate.BirthAfterDeath)
            {
                if (person != null && person.Death != null && factBirth != null &&
                    (int)factBirth.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.BIRT &&
                    IsFact1AfterFact2(factBirthDate, person.Death.Date))
                {
                    result.Add(ImprobableDate.BirthAfterDeath);
                }
            }
            return (result);
        }

        /// <summary>
        /// Flags a birth fact when the mother's Age from her birth to this birth is under
        /// OfAgeBeginning years, for example 11 years with the default 13.
        /// </summary>
        public List<ImprobableDate> CheckFactBirthBeforeMomWasOfAge(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IFact factBirth,
            TaldaTor.Shared.Interfaces.IDate factBirthDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.BirthBeforeMomWasOfAge) == ImprobableDate.BirthBeforeMomWasOfAge)
            {
                if (person != null && person.Mother != null && person.Mother.Birth != null && factBirth != null &&
                    (int)factBirth.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.BIRT &&
                    IsAgeDiffToYoung(person.Mother.Birth.Date, factBirthDate, _ofAgeBeginning))
                {
                    result.Add(ImprobableDate.BirthBeforeMomWasOfAge);
                }
            }
            return (result);
        }

        /// <summary>
        /// Flags a birth when the mother's Age from her birth to it exceeds OfAgeEnding years; 61
        /// flags with the default 60. If the mother's birth exists but its date cannot be compared,
        /// nothing is added.
        /// </summary>
        public List<ImprobableDate> CheckFactBirthAfterMomWasOfAge(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IFact factBirth,
            TaldaTor.Shared.Interfaces.IDate factBirthDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.BirthAfterMomWasOfAge) == ImprobableDate.BirthAfterMomWasOfAge)
            {
                if (person != null && person.Mother != null && person.Mother.Birth != null && factBirth != null &&
                    (int)factBirth.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.BIRT &&
                    IsAgeDiffToOld(person.Mother.Birth.Date, factBirthDate, _ofAgeEnding))
                {
                    result.Add(ImprobableDate.BirthAfterMomWasOfAge);
                }
            }
            return (result);
        }

        /// <summary>
        /// Flags a birth dated after the mother's death. Unlike the father check, there is no
        /// allowance in days.
        /// </summary>
        public List<ImprobableDate> CheckFactBirthAfterMomDied(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IFact factBirth,
            TaldaTor.Shared.Interfaces.IDate factBirthDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.BirthAfterMomDied) == ImprobableDate.BirthAfterMomDied)
            {
                if (person != null && person.Mother != null && person.Mother.Death != null && factBirth != null &&
                    (int)factBirth.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.BIRT &&
                    IsFact1AfterFact2(factBirthDate, person.Mother.Death.Date))
                {
                    result.Add(ImprobableDate.BirthAfterMomDied);
                }
            }
            return (result);
        }

        /// <summary>
        /// The father's counterpart of the too-young mother check, using the same OfAgeBeginning
        /// limit.
        /// </summary>
        public List<ImprobableDate> CheckFactBirthBeforeDadWasOfAge(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IFact factBirth,
            TaldaTor.Shared.Interfaces.IDate factBirthDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.BirthBeforeDadWasOfAge) == ImprobableDate.BirthBeforeDadWasOfAge)
            {
                if (person != null && person.Father != null && person.Father.Birth != null && factBirth != null &&
                    (int)factBirth.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.BIRT &&
                    IsAgeDiffToYoung(person.Father.Birth.Date, factBirthDate, _ofAgeBeginning))
                {
                    result.Add(ImprobableDate.BirthBeforeDadWasOfAge);
                }
            }
            return (result);
        }

        /// <summary>
        /// Uses OfAgeEndingDad rather than OfAgeEnding, so the default accepts a father of up to 80
        /// years at the birth.
        /// </summary>
        public List<ImprobableDate> CheckFactBirthAfterDadWasOfAge(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IFact factBirth,
            TaldaTor.Shared.Interfaces.IDate factBirthDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.BirthAfterDadWasOfAge) == ImprobableDate.BirthAfterDadWasOfAge)
            {
                if (person != null && person.Father != null && person.Father.Birth != null && factBirth != null &&
                    (int)factBirth.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.BIRT &&
                    IsAgeDiffToOld(person.Father.Birth.Date, factBirthDate, _ofAgeEndingDad))
                {
                    result.Add(ImprobableDate.BirthAfterDadWasOfAge);
                }
            }
            return (result);
        }

        /// <summary>
        /// Flags only when the father's death precedes the birth by more than
        /// DeathFatherBeforeChild days. With the default 330, a death 300 days before the birth
        /// passes, while 400 days flags.
        /// </summary>
        public List<ImprobableDate> CheckFactBirthAfterDadDied(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IFact factBirth,
            TaldaTor.Shared.Interfaces.IDate factBirthDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.BirthAfterDadDied) == ImprobableDate.BirthAfterDadDied)
            {
                if (person != null && person.Father != null && person.Father.Death != null && factBirth != null &&
                    (int)factBirth.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.BIRT &&
                    IsFact1BeforeFact2(person.Father.Death.Date, factBirthDate, _deathFatherBeforeChild))
                {
                    result.Add(ImprobableDate.BirthAfterDadDied);
                }
            }
            return (result);
        }

        /// <summary>
        /// Flags a birth dated after any other preferred fact of the person or of the person's
        /// relationships. One value is added per such fact, so a result can hold several of these,
        /// and FactType is left at the type of the last one found.
        /// </summary>
        public List<ImprobableDate> CheckFactBirthAfterAnyEvent(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IFact factBirth,
            TaldaTor.Shared.Interfaces.IDate factBirthDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.BirthAfterAnyEvent) == ImprobableDate.BirthAfterAnyEvent)
            {
                if (person != null && factBirth != null && (int)factBirth.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.BIRT)
                {
                    // A copy is made so relationship facts can be appended without changing the
                    // person's own list.
                    List<TaldaTor.Shared.Interfaces.IFact> allFacts = new List<TaldaTor.Shared.Interfaces.IFact>(person.Facts.GetPreferred());
                    foreach (TaldaTor.Shared.Interfaces.IRelationship relationship in person.GetRelationships(false))
                    {
                        allFacts.AddRange(relationship.Facts.GetPreferred());
                    }
                    foreach (TaldaTor.Shared.Interfaces.IFact fact in allFacts)
                    {
                        // The birth itself is skipped by ID, so its stored date is not compared
                        // with the new one.
                        if (fact != null && fact.ID != factBirth.ID && IsFact1AfterFact2(factBirthDate, fact.Date))
                        {
                            FactType = fact.Type;
                            result.Add(ImprobableDate.BirthAfterAnyEvent);
                        }
                    }
                }
            }

            return (result);
        }

        /// <summary>
        /// Flags an age at death above DeathAgeQuestionable years. Either side may be the fact
        /// being entered: an explicit date overrides the matching fact's stored date, and a null
        /// date means the stored date is used. Both lazy facts must be of the expected types, so a
        /// call for any other fact type yields nothing.
        /// </summary>
        public IEnumerable<ImprobableDate> CheckFactDeathAgeGreaterThanExpected(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            Lazy<TaldaTor.Shared.Interfaces.IFact> factBirth,
            Lazy<TaldaTor.Shared.Interfaces.IFact> factDeath,
            TaldaTor.Shared.Interfaces.IDate factBirthDate,
            TaldaTor.Shared.Interfaces.IDate factDeathDate)
        {
            if ((errorChecks & ImprobableDate.DeathAgeGreaterThanExpected) == ImprobableDate.DeathAgeGreaterThanExpected)
            {
                // A missing birth or death, or a fact of another type, makes these comparisons
                // false, and the && chain then stops before the remaining lazy value is read.
                if ((int?)factBirth?.Value?.Type?.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.BIRT &&
                    (int?)factDeath?.Value?.Type?.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.DEAT &&
                    IsAgeDiffToOld(factBirthDate ?? factBirth.Value.Date, factDeathDate ?? factDeath.Value.Date,
                                   _deathAgeQuestionableQuestionable))
                {
                    yield return (ImprobableDate.DeathAgeGreaterThanExpected);
                }
            }
        }

        /// <summary>
        /// The death-side mirror of CheckFactMarriageAfterDeath: a death being entered is compared
        /// with the person's stored marriage, and the MarriageAfterDeath value is reported.
        /// </summary>
        public List<ImprobableDate> CheckFactDeathBeforeMarriage(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IFact factDeath,
            TaldaTor.Shared.Interfaces.IDate factDeathDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.MarriageAfterDeath) == ImprobableDate.MarriageAfterDeath)
            {
                if (person != null && person.Marriage != null && factDeath != null &&
                    (int)factDeath.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.DEAT &&
                    IsFact1BeforeFact2(factDeathDate, person.Marriage.Date))
                {
                    result.Add(ImprobableDate.MarriageAfterDeath);
                }
            }
            return (result);
        }

        /// <summary>
        /// The death-side mirror of CheckFactBurialBeforeDeath: the entered death date is compared
        /// with the person's preferred burial fact, and BurialBeforeDeath is reported if the death
        /// falls after it.
        /// </summary>
        public List<ImprobableDate> CheckFactDeathAfterBurial(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IFact factDeath,
            TaldaTor.Shared.Interfaces.IDate factDeathDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.BurialBeforeDeath) == ImprobableDate.BurialBeforeDeath)
            {
                if (person is not null && factDeath is not null && (int)factDeath.Type.ID is (int)TaldaTor.Shared.Interfaces.FactTypeID.DEAT)
                {
                    var factBurial = person.Facts.GetPreferred(TaldaTor.Shared.Interfaces.FactTypeID.BURI);
                    if (factBurial is not null && IsFact1AfterFact2(factDeathDate, factBurial.Date))
                    {
                        result.Add(ImprobableDate.BurialBeforeDeath);
                    }
                }
            }
            return (result);
        }

        /// <summary>
        /// Flags a burial fact dated before the person's stored death.
        /// </summary>
        public List<ImprobableDate> CheckFactBurialBeforeDeath(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IFact factBurial,
            TaldaTor.Shared.Interfaces.IDate factBurialDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.BurialBeforeDeath) == ImprobableDate.BurialBeforeDeath)
            {
                if (person is not null && person.Death is not null && factBurial is not null && (int)(factBurial.Type.ID) is (int)TaldaTor.Shared.Interfaces.FactTypeID.BURI &&
                    IsFact1BeforeFact2(factBurialDate, person.Death.Date))
                {
                    result.Add(ImprobableDate.BurialBeforeDeath);
                }
            }
            return (result);
        }

        /// <summary>
        /// Flags a person married at under OfAgeBeginning years, measured from birth to marriage.
        /// It needs person.Spouse to be set, and, as in the death-age check, an explicit date
        /// replaces the stored one of its side. For a birth in 1900 and a marriage in 1911, an Age
        /// of 11 years flags with the default 13.
        /// </summary>
        public IEnumerable<ImprobableDate> CheckFactMarriageBeforeOfAge(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            Lazy<TaldaTor.Shared.Interfaces.IFact> factBirth,
            Lazy<TaldaTor.Shared.Interfaces.IFact> factMarriage,
            TaldaTor.Shared.Interfaces.IDate factBirthDate,
            TaldaTor.Shared.Interfaces.IDate factMarriageDate)
        {
            if ((errorChecks & ImprobableDate.MarriageBeforeOfAge) == ImprobableDate.MarriageBeforeOfAge)
            {
                if (person?.Spouse != null &&
                    (int?)factBirth?.Value?.Type?.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.BIRT &&
                    (int?)factMarriage?.Value?.Type?.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.MARR &&
                    IsAgeDiffToYoung(factBirthDate ?? factBirth.Value.Date, factMarriageDate ?? factMarriage.Value.Date, _ofAgeBeginning))
                {
                    yield return (ImprobableDate.MarriageBeforeOfAge);
                }
            }
        }

        /// <summary>
        /// Flags a marriage fact dated after the person's stored death.
        /// </summary>
        public List<ImprobableDate> CheckFactMarriageAfterDeath(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IFact factMarriage,
            TaldaTor.Shared.Interfaces.IDate factMarriageDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.MarriageAfterDeath) == ImprobableDate.MarriageAfterDeath)
            {
                if (person != null && person.Death != null && factMarriage != null &&
                    (int)factMarriage.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.MARR &&
                    IsFact1AfterFact2(factMarriageDate, person.Death.Date))
                {
                    result.Add(ImprobableDate.MarriageAfterDeath);
                }
            }
            return (result);
        }

        /// <summary>
        /// Flags a marriage at which the spouse was under OfAgeBeginning years old. Reading
        /// spouse.Value triggers the spouse lookup, and the null-conditional chain also covers a
        /// spouse with no birth fact.
        /// </summary>
        public List<ImprobableDate> CheckFactMarriageSpouseNotOfAge(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            Lazy<TaldaTor.Shared.Interfaces.IPerson> spouse,
            TaldaTor.Shared.Interfaces.IFact factMarriage,
            TaldaTor.Shared.Interfaces.IDate factMarriageDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.MarriageSpouseNotOfAge) == ImprobableDate.MarriageSpouseNotOfAge)
            {
                if (spouse?.Value?.Birth != null && factMarriage != null &&
                    (int)factMarriage.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.MARR &&
                    IsAgeDiffToYoung(spouse.Value.Birth.Date, factMarriageDate, _ofAgeBeginning))
                {
                    result.Add(ImprobableDate.MarriageSpouseNotOfAge);
                }
            }
            return (result);
        }

        /// <summary>
        /// Flags a marriage dated after the spouse's stored death.
        /// </summary>
        public List<ImprobableDate> CheckFactMarriageAfterSpouseDeath(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            Lazy<TaldaTor.Shared.Interfaces.IPerson> spouse,
            TaldaTor.Shared.Interfaces.IFact factMarriage,
            TaldaTor.Shared.Interfaces.IDate factMarriageDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.MarriageAfterSpouseDeath) == ImprobableDate.MarriageAfterSpouseDeath)
            {
                if (spouse?.Value?.Death != null && factMarriage != null &&
                    (int)factMarriage.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.MARR &&
                    IsFact1AfterFact2(factMarriageDate, spouse.Value.Death.Date))
                {
                    result.Add(ImprobableDate.MarriageAfterSpouseDeath);
                }
            }
            return (result);
        }

        /// <summary>
        /// Flags a marriage dated after the divorce of the same couple. The marriage fact must be
        /// owned by a relationship whose two parties are the person and the spouse, in either
        /// order. That relationship's preferred divorce fact supplies the other date, and the same
        /// DivorceBeforeMarriage value as the divorce-side check is reported.
        /// </summary>
        public List<ImprobableDate> CheckFactMarriageAfterDivorce(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            Lazy<TaldaTor.Shared.Interfaces.IPerson> spouse,
            TaldaTor.Shared.Interfaces.IFact factMarriage,
            TaldaTor.Shared.Interfaces.IDate factMarriageDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.DivorceBeforeMarriage) == ImprobableDate.DivorceBeforeMarriage)
            {
                if (person != null)
                {
                    if (spouse?.Value != null && factMarriage != null && (int?)factMarriage.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.MARR)
                    {
                        if (factMarriage is TaldaTor.Shared.Interfaces.IOwned childInterface)
                        {
                            if (childInterface.Owner is TaldaTor.Shared.Interfaces.IRelationship marriageRelationship)
                            {
                                // Either order is accepted because the person may be the
                                // relationship's Primary or its Secondary.
                                if (((marriageRelationship.Primary.ID == person.ID &&
                                      marriageRelationship.Secondary.ID == spouse.Value.ID) ||
                                     (marriageRelationship.Primary.ID == spouse.Value.ID &&
                                      marriageRelationship.Secondary.ID == person.ID)) &&
                                    marriageRelationship.Facts.GetPreferred(TaldaTor.Shared.Interfaces.FactTypeID.DIVO) is TaldaTor.Shared.Interfaces.IFact divorceFact &&
                                    IsFact1AfterFact2(factMarriageDate, divorceFact.Date))
                                {
                                    result.Add(ImprobableDate.DivorceBeforeMarriage);
                                }
                            }
                        }
                    }
                }
            }
            return (result);
        }

        /// <summary>
        /// The divorce-side mirror: a divorce fact owned by the couple's relationship is compared
        /// with that relationship's preferred marriage and is flagged when the divorce comes first.
        /// </summary>
        public List<ImprobableDate> CheckFactDivorceBeforeMarriage(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            Lazy<TaldaTor.Shared.Interfaces.IPerson> spouse,
            TaldaTor.Shared.Interfaces.IFact factDivorce,
            TaldaTor.Shared.Interfaces.IDate factDivorceDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.DivorceBeforeMarriage) == ImprobableDate.DivorceBeforeMarriage)
            {
                if (person != null)
                {
                    if (spouse?.Value != null && factDivorce != null &&
                        (int?)factDivorce.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.DIVO)
                    {
                        if (factDivorce is TaldaTor.Shared.Interfaces.IOwned childInterface)
                        {
                            if (childInterface.Owner is TaldaTor.Shared.Interfaces.IRelationship divorceRelationship)
                            {
                                if (((divorceRelationship.Primary.ID == person.ID &&
                                      divorceRelationship.Secondary.ID == spouse.Value.ID) ||
                                     (divorceRelationship.Primary.ID == spouse.Value.ID &&
                                      divorceRelationship.Secondary.ID == person.ID)) &&
                                    divorceRelationship.Facts.GetPreferred(TaldaTor.Shared.Interfaces.FactTypeID.MARR) is TaldaTor.Shared.Interfaces.IFact marriageFact &&
                                    IsFact1BeforeFact2(factDivorceDate, marriageFact.Date))
                                {
                                    result.Add(ImprobableDate.DivorceBeforeMarriage);
                                }
                            }
                        }
                    }
                }
            }
            return (result);
        }

        /// <summary>
        /// Runs the child checks on a birth or death of the person, once per child. Other fact
        /// types add nothing, and the children are loaded only when a birth or death reaches a
        /// loop. fact is non-null here because CheckPersonFactForErrors has already returned for a
        /// null fact.
        /// </summary>
        private IEnumerable<ImprobableDate> CheckFactsForChildren(
            ImprobableDate check,
            Lazy<IEnumerable<TaldaTor.Shared.Interfaces.IChild>> childrenList,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IFact fact,
            TaldaTor.Shared.Interfaces.IDate factDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((check & ImprobableDate.Child) == 0)
            {
                return (result);
            }

            // A birth is checked against every child with the three age-gap checks; a death is
            // checked against every child for a birth after the death.
            switch (fact.Type.ID)
            {
                case TaldaTor.Shared.Interfaces.FactTypeID.BIRT:  // mom/dad not of age at birth
                    foreach (TaldaTor.Shared.Interfaces.IChild childRelationship in childrenList.Value)
                    {
                        result.AddRange(CheckFactBirthBeforeChildWasOfAge(check, person, childRelationship, fact, factDate));
                        result.AddRange(CheckFactBirthYoungerThanChildWasOfAge(check, person, childRelationship, fact, factDate));
                        result.AddRange(CheckFactBirthAfterChildWasOfAge(check, person, childRelationship, fact, factDate));
                    }
                    break;
                case TaldaTor.Shared.Interfaces.FactTypeID.DEAT:
                    foreach (TaldaTor.Shared.Interfaces.IChild child in childrenList.Value)
                    {
                        result.AddRange(CheckFactDeathBeforeChildBirth(check, person, child, fact, factDate));
                    }
                    break;
            }

            return (result);
        }

        /// <summary>
        /// With ofAgeYears 0, IsAgeDiffToYoungChild flags when Years, measured from the child's
        /// birth to this person's birth, is positive. By the sign reading used in this file, that
        /// means the person was born after the child.
        /// </summary>
        public List<ImprobableDate> CheckFactBirthBeforeChildWasOfAge(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IChild child,
            TaldaTor.Shared.Interfaces.IFact factBirth,
            TaldaTor.Shared.Interfaces.IDate factBirthDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.BirthBeforeChildWasOfAge) == ImprobableDate.BirthBeforeChildWasOfAge)
            {
                if (child != null && child.Person != null && child.Person.Birth != null && factBirth != null &&
                    (int)factBirth.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.BIRT &&
                    IsAgeDiffToYoungChild(child.Person.Birth.Date, factBirthDate, 0))
                {
                    result.Add(ImprobableDate.BirthBeforeChildWasOfAge);
                }
            }
            return (result);
        }

        /// <summary>
        /// Same measurement with OfAgeBeginning: -Years &lt; 13 holds for any Years above -13. So
        /// Years of -10 flags and -20 does not, and a positive Years satisfies both this check and
        /// the one above.
        /// </summary>
        public List<ImprobableDate> CheckFactBirthYoungerThanChildWasOfAge(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IChild child,
            TaldaTor.Shared.Interfaces.IFact factBirth,
            TaldaTor.Shared.Interfaces.IDate factBirthDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.BirthYoungerThanChildWasOfAge) == ImprobableDate.BirthYoungerThanChildWasOfAge)
            {
                if (child != null && child.Person != null && child.Person.Birth != null && factBirth != null &&
                    (int)factBirth.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.BIRT &&
                    IsAgeDiffToYoungChild(child.Person.Birth.Date, factBirthDate, _ofAgeBeginning))
                {
                    result.Add(ImprobableDate.BirthYoungerThanChildWasOfAge);
                }
            }
            return (result);
        }

        /// <summary>
        /// Measured the other way round, from this person's birth to the child's, and flags when
        /// -Years exceeds OfAgeBeginning. Years of -14 flags; -13 does not.
        /// </summary>
        public List<ImprobableDate> CheckFactBirthAfterChildWasOfAge(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IChild child,
            TaldaTor.Shared.Interfaces.IFact factBirth,
            TaldaTor.Shared.Interfaces.IDate factBirthDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.BirthAfterChildWasOfAge) == ImprobableDate.BirthAfterChildWasOfAge)
            {
                if (child != null && child.Person != null && child.Person.Birth != null && factBirth != null &&
                    (int)factBirth.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.BIRT &&
                    IsAgeDiffToOldChild(factBirthDate, child.Person.Birth.Date, _ofAgeBeginning))
                {
                    result.Add(ImprobableDate.BirthAfterChildWasOfAge);
                }
            }
            return (result);
        }

        /// <summary>
        /// Flags a person whose death precedes a child's birth, allowing DeathFatherBeforeChild
        /// days when the person is male. person.Sex is read without a null test; the empty child
        /// list for a null person keeps this method from running in that case.
        /// </summary>
        public List<ImprobableDate> CheckFactDeathBeforeChildBirth(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IChild child,
            TaldaTor.Shared.Interfaces.IFact factDeath,
            TaldaTor.Shared.Interfaces.IDate factDeathDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.DeathBeforeChildBirth) == ImprobableDate.DeathBeforeChildBirth)
            {
                if (child != null && child.Person != null && child.Person.Birth != null && factDeath != null &&
                    (int)factDeath.Type.ID == (int)TaldaTor.Shared.Interfaces.FactTypeID.DEAT)
                {
                    // A mother dying even one day before the birth flags; a father dying 200 days
                    // before does not, since 200 is not above 330.
                    int daysToCheck = ((person.Sex == TaldaTor.Shared.Interfaces.Sex.Male) ? _deathFatherBeforeChild : 0);
                    if (IsFact1BeforeFact2(factDeathDate, child.Person.Birth.Date, daysToCheck))
                    {
                        result.Add(ImprobableDate.DeathBeforeChildBirth);
                    }
                }
            }
            return (result);
        }

        /// <summary>
        /// Flags any fact dated before the person's birth and records its type in the static
        /// FactType. CheckPersonFactForErrors skips this check for birth facts.
        /// </summary>
        public List<ImprobableDate> CheckFactOccurredBeforeBirth(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IFact fact,
            TaldaTor.Shared.Interfaces.IDate factDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.EventOccurredBeforeBirth) == ImprobableDate.EventOccurredBeforeBirth)
            {
                if (person != null && person.Birth != null && fact != null && IsFact1BeforeFact2(factDate, person.Birth.Date))
                {
                    FactType = fact.Type;
                    result.Add(ImprobableDate.EventOccurredBeforeBirth);
                }
            }
            return (result);
        }

        /// <summary>
        /// Only a TextDate can be flagged: its Text is parsed again with the instance's
        /// DateAuthority. The date counts as invalid if the parse throws, returns null, or again
        /// returns a TextDate. Any other date type, or a null date, passes.
        /// </summary>
        public List<ImprobableDate> CheckFactDateIsNotValid(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IFact fact,
            TaldaTor.Shared.Interfaces.IDate factDate)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.EventDateIsNotValid) == ImprobableDate.EventDateIsNotValid)
            {
                if (factDate is TaldaTor.Shared.TextDate)
                {
                    TaldaTor.Shared.Interfaces.IDate parsedDate = null;
                    try
                    {
                        parsedDate = _dateAuth.ParseDate(((TaldaTor.Shared.TextDate)factDate).Text);
                    }
                    catch { }
                    if (parsedDate == null || parsedDate is TaldaTor.Shared.TextDate)
                    {
                        result.Add(ImprobableDate.EventDateIsNotValid);
                    }
                }
            }
            return (result);
        }

        /// <summary>
        /// Flags a fact with no date, no place and no text; any one of the three is enough to pass.
        /// Unlike the other checks, it reads the fact's stored Date, not the date being entered.
        /// </summary>
        public List<ImprobableDate> CheckFactIsMissingData(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IFact fact)
        {
            List<ImprobableDate> result = new List<ImprobableDate>();
            if ((errorChecks & ImprobableDate.EventDataMissing) == ImprobableDate.EventDataMissing)
            {
                if (fact != null && fact.Date == null && fact.Place == null && string.IsNullOrEmpty(fact.Text))
                {
                    result.Add(ImprobableDate.EventDataMissing);
                }
            }
            return (result);
        }

        /// <summary>
        /// Returns the fact types that look duplicated within facts; types counted once are never
        /// returned. For a type counted twice or more, the listed types are returned outright. Any
        /// other type is returned only if some pair of its facts agrees on every field both have
        /// among date, place and text. A null list, or a clear PossibleDuplicateEvent bit, gives an
        /// empty list.
        /// </summary>
        public List<TaldaTor.Shared.Interfaces.FactTypeID> CheckFactsForPossibleDuplicates(
            ImprobableDate errorChecks,
            TaldaTor.Shared.Interfaces.IPerson person,
            IList<TaldaTor.Shared.Interfaces.IFact> facts)
        {
            List<TaldaTor.Shared.Interfaces.FactTypeID> result = new List<TaldaTor.Shared.Interfaces.FactTypeID>();
            if ((errorChecks & ImprobableDate.PossibleDuplicateEvent) == ImprobableDate.PossibleDuplicateEvent)
            {
                if (facts != null)
                {
                    // Counts facts per type ID; only types with a count above one go on to the
                    // second pass.
                    Dictionary<TaldaTor.Shared.Interfaces.FactTypeID, int> factTypeCounts =
                        new Dictionary<TaldaTor.Shared.Interfaces.FactTypeID, int>();
                    foreach (TaldaTor.Shared.Interfaces.FactTypeID factTypeID in
                        from fact in facts select fact.Type.ID)
                    {
                        if (factTypeCounts.ContainsKey(factTypeID))
                        {
                            factTypeCounts[factTypeID]++;
                        }
                        else
                        {
                            factTypeCounts.Add(factTypeID, 1);
                        }
                    }

                    foreach (TaldaTor.Shared.Interfaces.FactTypeID factTypeID in
                        from factTypeID in factTypeCounts.Keys
                        where factTypeCounts[factTypeID] > 1
                        select factTypeID)
                    {
                        // The types listed together are taken as duplicated on count alone,
                        // whatever their dates, places or text.
                        switch (factTypeID)
                        {
                            case TaldaTor.Shared.Interfaces.FactTypeID.BIRT:
                            case TaldaTor.Shared.Interfaces.FactTypeID.CHR:
                            case TaldaTor.Shared.Interfaces.FactTypeID.DEAT:
                            case TaldaTor.Shared.Interfaces.FactTypeID._2DY:
                            case TaldaTor.Shared.Interfaces.FactTypeID.BAPM:
                            case TaldaTor.Shared.Interfaces.FactTypeID.BURI:
                            case TaldaTor.Shared.Interfaces.FactTypeID.CENS:
                            case TaldaTor.Shared.Interfaces.FactTypeID.CONF:
                            case TaldaTor.Shared.Interfaces.FactTypeID.CREM:
                            case TaldaTor.Shared.Interfaces.FactTypeID.EMIG:
                            case TaldaTor.Shared.Interfaces.FactTypeID.GRAD:
                            case TaldaTor.Shared.Interfaces.FactTypeID.IMMI:
                            case TaldaTor.Shared.Interfaces.FactTypeID.NATU:
                            case TaldaTor.Shared.Interfaces.FactTypeID.PROB:
                            case TaldaTor.Shared.Interfaces.FactTypeID.WILL:
                                result.Add(factTypeID);
                                break;
                            default:
                                // For every other type, each fact of that type is paired with
                                // every other fact of the same type until one pair matches.
                                foreach (TaldaTor.Shared.Interfaces.IFact fact1 in facts)
                                {
                                    if ((int)fact1.Type.ID == (int)factTypeID)
                                    {
                                        // Once the type is in the result, its remaining facts are
                                        // skipped.
                                        if (result.Contains(factTypeID))
                                        {
                                            continue;
                                        }
                                        foreach (TaldaTor.Shared.Interfaces.IFact fact2 in facts)
                                        {
                                            if (fact1.ID != fact2.ID 
                                                && fact1.Type.ID == fact2.Type.ID)
                                            {
                                                // For a type whose facts are created owned, two
                                                // facts with different owners are not compared. The
                                                // break ends the inner loop, so fact1's remaining
                                                // partners are skipped as well, and the next fact1
                                                // is tried.
                                                if ((fact1.Type.Info 
                                                    & TaldaTor.Shared.Interfaces.FactTypeInfo.CreateOwned) ==
                                                    TaldaTor.Shared.Interfaces.FactTypeInfo.CreateOwned)
                                                {
                                                    TaldaTor.Shared.Interfaces.IOwned fact1Owner =
                                                        fact1 as TaldaTor.Shared.Interfaces.IOwned;
                                                    TaldaTor.Shared.Interfaces.IOwned fact2Owner =
                                                        fact2 as TaldaTor.Shared.Interfaces.IOwned;
                                                    if (fact1Owner != null && fact2Owner != null &&
                                                        fact1Owner.Owner != fact2Owner.Owner)
                                                    {
                                                        break;
                                                    }
                                                }

                                                // compareCount counts the fields both facts have and
                                                // matchCount the ones that agree. A pair is a
                                                // duplicate only if every compared field agrees and
                                                // at least one field was compared.
                                                int compareCount = 0;
                                                int matchCount = 0;

                                                if (fact1.Date != null && fact1.Date is SDNDate
                                                    && fact2.Date != null && fact2.Date is SDNDate)
                                                {
                                                    compareCount++;
                                                    // Dates agree when both are SDNDate and lie less
                                                    // than 60 days apart, in either direction.
                                                    if (Math.Abs(GetDateDifference(fact1.Date, fact2.Date).InDays) < 60)
                                                    {
                                                        matchCount++;
                                                    } // allow a two month difference
                                                }

                                                if (fact1.Place != null && fact2.Place != null)
                                                {
                                                    compareCount++;
                                                    string place1 = fact1.Place.ToString();
                                                    string place2 = fact2.Place.ToString();
                                                    if (!string.IsNullOrEmpty(place1) && !string.IsNullOrEmpty(place2))
                                                    {
                                                        int distance = DataChecker.ComputeLevenshteinDistance(place1, place2);
                                                        // Places agree when one contains the other or their
                                                        // Levenshtein distance is below half the longer
                                                        // length, capped at 20. For 'Oakdale' and 'Oakdael',
                                                        // distance 2 is below 7/2 = 3, so they agree. Two
                                                        // one-letter places get a limit of 0 and agree only
                                                        // by containment. Two places that format to empty
                                                        // strings count as compared but never agree.
                                                        int maxDifferenceLength = Math.Max(place1.Length, place2.Length) / 2;
                                                        maxDifferenceLength = Math.Min(maxDifferenceLength, 20); // Limit any misspelling difference to 20 chars
                                                        if (distance < maxDifferenceLength || place1.Contains(place2) ||
                                                            place2.Contains(place1))
                                                        {
                                                            matchCount++;
                                                        }
                                                    }
                                                }

                                                // Text is compared the same way after lower-casing
                                                // both strings in the invariant culture, so 'Farmer'
                                                // and 'farmer' have distance 0.
                                                if (!string.IsNullOrEmpty(fact1.Text) && !string.IsNullOrEmpty(fact2.Text))
                                                {
                                                    compareCount++;
                                                    string text1 = fact1.Text.ToLowerInvariant();
                                                    string text2 = fact2.Text.ToLowerInvariant();
                                                    int distance = DataChecker.ComputeLevenshteinDistance(text1, text2);
                                                    int maxDifferenceLength = Math.Max(text1.Length, text2.Length) / 2;
                                                    maxDifferenceLength = Math.Min(maxDifferenceLength, 20); // Limit any misspelling difference to 20 chars
                                                    if (distance < maxDifferenceLength || text1.Contains(text2) ||
                                                        text2.Contains(text1))
                                                    {
                                                        matchCount++;
                                                    }
                                                }

                                                // A pair with no date, place or text in common gives
                                                // compareCount 0 and is not a duplicate.
                                                if (compareCount != 0 && compareCount == matchCount)
                                                {
                                                    result.Add(factTypeID);
                                                    break;
                                                }
                                            } // else, same fact
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            return (result);
        }

        /// <summary>
        /// Builds an Age between two dates, returning null when either is not an SDNDate or when
        /// building it throws. When neither is a DateRange and both have years, parts not known on
        /// both sides are dropped: a month is kept only if both dates have one, and a day only if
        /// both have days. For 5 March 1900 and a bare 1910, both become plain years, each keeping
        /// its own modifier.
        /// </summary>
        private static Age GetDateDifference(TaldaTor.Shared.Interfaces.IDate begin, TaldaTor.Shared.Interfaces.IDate end)
        {
            // Non-SDN dates such as text dates cannot be measured; every caller in this file
            // treats the null as no problem found.
            if (!(begin is SDNDate) || !(end is SDNDate))
            {
                return (null);
            }
            Age age;
            try
            {
                if (begin is not DateRange && end is not DateRange &&
                    begin.Year.HasValue && end.Year.HasValue)
                {  // other wise, end/begin's day is undetermined, so set them to the first day of the month
                    int? bd = null;
                    int? bm = null;
                    int? ed = null;
                    int? em = null;
                    
                    if (end.Month.HasValue && begin.Month.HasValue)
                    {
                        bm = begin.Month.Value;
                        em = end.Month.Value;
                    }
                    if (begin.Day.HasValue && end.Day.HasValue)
                    {
                        bd = begin.Day.Value;
                        ed = end.Day.Value;
                    }

                    // Re-encoding happens unless both day and month survived; two fully known
                    // dates go to Age unchanged.
                    if (!bd.HasValue || !bm.HasValue)
                    {  // month and day only both should be missing
                        begin = Date.CreateInstance(SDNDate.Encode(begin.Year, bm, bd, begin.Modifier));
                        end = Date.CreateInstance(SDNDate.Encode(end.Year, em, ed, end.Modifier));
                    }
                }

                // A failed encode or Age construction lands in the catch and yields null rather
                // than an exception.
                age = new Age((SDNDate)begin, (SDNDate)end, false);
            }
            catch (Exception)
            {
                age = null;
            }
            return (age);
        }

        /// <summary>
        /// Returns the Levenshtein edit distance: the least number of single-character inserts,
        /// deletes and substitutions that turn s into t; 'kitten' to 'sitting' gives 3. It compares
        /// characters exactly, so case matters. It uses a full (n+1) by (m+1) table, so memory
        /// grows with the product of the two lengths.
        /// </summary>
        public static int ComputeLevenshteinDistance(string s, string t)
        {
            // From Wikipedia article at http://en.wikipedia.org/wiki/Levenshtein_distance
            int n = s.Length;
            int m = t.Length;
            // d[i, j] holds the distance between the first i characters of s and the first j
            // characters of t.
            int[,] d = new int[n + 1, m + 1];

            // Step 1
            if (n == 0)
            {
                // An empty string is the other string's length away; these returns come after the
                // table is allocated.
                return (m);
            }
            if (m == 0)
            {
                return (n);
            }

            // Step 2
            for (int i = 0; i <= n; d[i, 0] = i++)
            {
                // The loop bodies are empty; the increment clauses fill the first column and the
                // first row with 0, 1, 2 and so on.
                ;
            }
            for (int j = 0; j <= m; d[0, j] = j++)
            {
                ;
            }

            // Step 3
            for (int i = 1; i <= n; i++)
            {
                //Step 4
                for (int j = 1; j <= m; j++)
                {
                    // Step 5
                    int cost = (t[j - 1] == s[i - 1]) ? 0 : 1;

                    // Step 6
                    d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + cost);

                }
            }

            // Step 7
            return (d[n, m]);
        }

        /// <summary>
        /// Returns the other party of the relationship that owns the fact when the person is its
        /// Primary or Secondary. With no owner, an owner that is not a relationship, or a person on
        /// neither side, it returns person.Spouse.
        /// </summary>
        private static TaldaTor.Shared.Interfaces.IPerson GetPersonSpouse(
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IOwned owner)
        {
            TaldaTor.Shared.Interfaces.IPerson spouse = person.Spouse;
            if (owner != null)
            {
                TaldaTor.Shared.Interfaces.IRelationship ownerRelation = owner.Owner as TaldaTor.Shared.Interfaces.IRelationship;
                if (ownerRelation != null)
                {
                    if (ownerRelation.Primary != null && person.ID == ownerRelation.Primary.ID)
                    {
                        spouse = ownerRelation.Secondary;
                    }
                    else if (ownerRelation.Secondary != null && person.ID == ownerRelation.Secondary.ID)
                    {
                        spouse = ownerRelation.Primary;
                    }
                }
            }
            return (spouse);
        }

        /// <summary>
        /// True when the difference from factDate1 to factDate2 could be measured and InDays
        /// exceeds daysToCompare. The checks read a positive InDays as factDate2 falling later, so
        /// with the default 0 this asks whether date 1 comes strictly before date 2; a larger value
        /// demands a gap of more than that many days.
        /// </summary>
        private static bool IsFact1BeforeFact2(
            TaldaTor.Shared.Interfaces.IDate factDate1,
            TaldaTor.Shared.Interfaces.IDate factDate2,
            int daysToCompare = 0)
        {
            Age age = GetDateDifference(factDate1, factDate2);
            return (age != null && age.WasCalculated && age.InDays > daysToCompare);
        }

        /// <summary>
        /// True when the measured InDays is below daysToCompare, which with the default 0 means
        /// factDate1 falls after factDate2. Equal dates give 0 and flag in neither direction.
        /// </summary>
        private static bool IsFact1AfterFact2(
            TaldaTor.Shared.Interfaces.IDate factDate1,
            TaldaTor.Shared.Interfaces.IDate factDate2,
            int daysToCompare = 0)
        {
            Age age = GetDateDifference(factDate1, factDate2);
            return (age != null && age.WasCalculated && age.InDays < daysToCompare);
        }

        /// <summary>
        /// True when Years from factDate1 to factDate2 is below ofAgeYears. Callers pass the
        /// earlier birth as factDate1, so 12 years against a limit of 13 flags.
        /// </summary>
        private static bool IsAgeDiffToYoung(
            TaldaTor.Shared.Interfaces.IDate factDate1,
            TaldaTor.Shared.Interfaces.IDate factDate2,
            int ofAgeYears)
        {
            Age age = GetDateDifference(factDate1, factDate2);
            return (age != null && age.WasCalculated && age.Years < ofAgeYears);
        }

        /// <summary>
        /// True when the measured Years exceeds ofAgeYears; a Years value equal to the limit
        /// passes.
        /// </summary>
        private static bool IsAgeDiffToOld(
            TaldaTor.Shared.Interfaces.IDate factDate1,
            TaldaTor.Shared.Interfaces.IDate factDate2,
            int ofAgeYears)
        {
            Age age = GetDateDifference(factDate1, factDate2);
            return (age != null && age.WasCalculated && age.Years > ofAgeYears);
        }

        /// <summary>
        /// Negates Years before comparing, so it is true when Years is above -ofAgeYears. With
        /// ofAgeYears 13, Years -10 gives 10 &lt; 13 and flags; Years -20 gives 20 and does not.
        /// </summary>
        private static bool IsAgeDiffToYoungChild(
            TaldaTor.Shared.Interfaces.IDate factDate1,
            TaldaTor.Shared.Interfaces.IDate factDate2,
            int ofAgeYears)
        {
            Age age = GetDateDifference(factDate1, factDate2);
            return (age != null && age.WasCalculated && -age.Years < ofAgeYears);
        }

        /// <summary>
        /// Also negates Years, and is true when Years is below -ofAgeYears. With 13, Years -14
        /// gives 14 &gt; 13 and flags.
        /// </summary>
        private static bool IsAgeDiffToOldChild(
            TaldaTor.Shared.Interfaces.IDate factDate1,
            TaldaTor.Shared.Interfaces.IDate factDate2,
            int ofAgeYears)
        {
            Age age = GetDateDifference(factDate1, factDate2);
            return (age != null && age.WasCalculated && -age.Years > ofAgeYears);
        }
    }
}
