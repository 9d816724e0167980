/*
 * Builds a person's biography as one string: the name, then a birth sentence, then one sentence
 * per remaining fact joined by '. '. Facts are gathered from the person and from each of the
 * person's relationships, topped up with the preferred birth and death, and sorted by date with
 * the birth moved to the front. They are then filtered down to preferred name, birth and death
 * facts, with sealing and private facts dropped. Templates come from BioSentenceLookupTable by sex
 * and fact type, and marriages are built from the owning relationship. Facts without a template
 * get a generic pattern, and the static helpers give fixed sentences for facts whose date is a
 * supported keyword enumeration.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using FTM.Shared;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared {
    /// <summary>
    /// Formats the bio for a person.
    /// </summary>
    public class PersonBioFormatInfo : FormatInfo {

        /// <summary>
        /// Compared against the fact type ID cast to int; only these types get special handling
        /// below.
        /// </summary>
        private const int STANDARD_FACT_TYPE_BIRTH = 2;
        private const int STANDARD_FACT_TYPE_DEATH = 3;
        private const int STANDARD_FACT_TYPE_MARRIAGE = 4;
        private const int STANDARD_FACT_TYPE_BAPTISM = 7;
        private const int STANDARD_FACT_TYPE_LDS_BAPTISM = 8;
        private const int STANDARD_FACT_TYPE_ENDOWMENT = 27;
        private const int STANDARD_FACT_TYPE_LDS_SEALING_TO_PARENTS = 43;
        private const int STANDARD_FACT_TYPE_SEALING = 48;

        /// <summary>
        /// Formats a fact with an enumerated date.
        /// </summary>
        /// <param name="sex">Sex of person.</param>
        /// <param name="fact">Fact to format.</param>
        /// <param name="placeFormat">Format to use on the fact's place.</param>
        /// <returns>Factually formatted string for certain facts.</returns>
        /// <remarks>The facts refer to deaths, baptisms, and sealings.</remarks>
        public static string FormatFactWithEnumeratedDate(Sex sex, IFact fact, string placeFormat) {
            // Discards the template and formatter that the other overload reports.
            string bioSentence = string.Empty;
            FormatInfo formatterInfo = null;
            return FormatFactWithEnumeratedDate(sex, fact, placeFormat, out bioSentence, out formatterInfo);
        }

        /// <summary>
        /// Formats a fact with an enumerated date.
        /// </summary>
        /// <param name="sex">Sex of person.</param>
        /// <param name="fact">Fact to format.</param>
        /// <param name="placeFormat">Place format for the fact.</param>
        /// <param name="bioSentence">The bio sentence.</param>
        /// <param name="formatInfo">Out parameter index to the factformatter object used to format the sentence.</param>
        /// <returns>Factually format string.</returns>
				/// <remarks>This method formats facts that refer to a deaths, baptisms, and sealings.</remarks>
        public static string FormatFactWithEnumeratedDate(Sex sex, IFact fact, string placeFormat, out string bioSentence, out FormatInfo formatInfo) {
            // Returns the empty string, with an empty bioSentence and a null formatInfo, for a
            // null fact or type, for fact types not listed below, and for any sex other than Male,
            // Unknown or Female. Only a death with a place sets formatInfo. Every other case
            // returns its template unformatted, so factString equals bioSentence.
            bioSentence = string.Empty;
            formatInfo = null;
            string factString = string.Empty;
            if (fact != null && fact.Type != null) {
                switch ((int) fact.Type.ID) {
                    case STANDARD_FACT_TYPE_DEATH:
                        switch (sex) {
                            case Sex.Male:
                            case Sex.Unknown:
                                if (fact.Place != null) {
                                    // PlaceFormat is set on the object Clone returns, and that
                                    // object is also handed back through formatInfo.
                                    FactFormatInfo factFormatter = (FactFormatInfo) fact.Formatter.Clone();
                                    factFormatter.PlaceFormat = placeFormat;
                                    formatInfo = factFormatter;
                                    bioSentence = PersonFormatUtilities.BioSentences.Bio_Death_Male_In_Place;
                                    factString = fact.ToString(bioSentence, factFormatter);
                                } else {
                                    factString = bioSentence = PersonFormatUtilities.BioSentences.Bio_He_Died;
                                }
                                break;
                            case Sex.Female:
                                if (fact.Place != null) {
                                    FactFormatInfo factFormatter = (FactFormatInfo) fact.Formatter.Clone();
                                    factFormatter.PlaceFormat = placeFormat;
                                    formatInfo = factFormatter;
                                    bioSentence = PersonFormatUtilities.BioSentences.Bio_Death_Female_In_Place;
                                    factString = fact.ToString(bioSentence, factFormatter);
                                } else {
                                    factString = bioSentence = PersonFormatUtilities.BioSentences.Bio_She_Died;
                                }
                                break;
                        }
                        break;
                    case STANDARD_FACT_TYPE_BIRTH:
                        // Any birth reaching this method yields the stillborn sentence, whatever
                        // the sex or place.
                        factString = bioSentence = PersonFormatUtilities.BioSentences.Bio_Person_Was_Stillborn;
                        break;
                    case STANDARD_FACT_TYPE_BAPTISM:
                    case STANDARD_FACT_TYPE_LDS_BAPTISM:
                        switch (sex) {
                            case Sex.Male:
                            case Sex.Unknown:
                                factString = bioSentence = PersonFormatUtilities.BioSentences.Bio_Baptism_Not_Necessary_Male;
                                break;
                            case Sex.Female:
                                factString = bioSentence = PersonFormatUtilities.BioSentences.Bio_Baptism_Not_Necessary_Female;
                                break;
                        }
                        break;
                    case STANDARD_FACT_TYPE_ENDOWMENT:
                        switch (sex) {
                            case Sex.Male:
                            case Sex.Unknown:
                                factString = bioSentence = PersonFormatUtilities.BioSentences.Bio_Endowment_Not_Necessary_Male;
                                break;
                            case Sex.Female:
                                factString = bioSentence = PersonFormatUtilities.BioSentences.Bio_Endowment_Not_Necessary_Female;
                                break;
                        }
                        break;
                    case STANDARD_FACT_TYPE_LDS_SEALING_TO_PARENTS:
                        switch (sex) {
                            case Sex.Male:
                            case Sex.Unknown:
                                factString = bioSentence = PersonFormatUtilities.BioSentences.Bio_Sealing_To_Parent_Male;
                                break;
                            case Sex.Female:
                                factString = bioSentence = PersonFormatUtilities.BioSentences.Bio_Sealing_To_Parent_Female;
                                break;
                        }
                        break;
                }
            }

            return factString;
        }

        /// <summary>
        /// Returns the couple sentence when both partners are set, and the single-person sentence
        /// when either is missing. A null relationship gives the empty string. The result is the
        /// resource sentence itself, not a formatted one.
        /// </summary>
        public static string FormatRelationshipWithEnumeratedDate(IRelationship relationship) {
            string RelationshipKey = String.Empty;
            if (relationship != null) {
                if (relationship.Primary != null &&
                   relationship.Secondary != null) {
                    RelationshipKey = PersonFormatUtilities.BioSentences.Bio_Couple_NeverMarried;
                } else {
                    RelationshipKey = PersonFormatUtilities.BioSentences.Bio_Person_NeverMarried;
                }
            }

            return RelationshipKey;
        }

        #region Format Override
        /// <summary>
        /// The format string and provider are ignored, and arg is cast to IPerson, so any other
        /// type throws InvalidCastException.
        /// </summary>
        protected override string InnerFormat(string format, object arg, IFormatProvider formatProvider) {
            return GetPersonBio((IPerson) arg);
        }
        #endregion Format Override

        private string GetPersonBio(IPerson person) {
            List<IFact> factList = new List<IFact>(GetFactBioList(person));
            factList = FilterList(person, factList);
            // One sentence formatter, with its place format set here, is shared by every fact of
            // this biography.
            BioSentenceFormatInfo formatInfo = new BioSentenceFormatInfo();
            formatInfo.PlaceFormat = "DN";

            // Adds the birth sentence after a space and every other fact after '. ', with no
            // closing period: name N, birth B and facts X, Y give 'N B. X. Y'. A birth entry is
            // rendered from person.Birth rather than from the list item.
            string result = person.Name.ToString();
            foreach (IFact fact in factList) {
                if ((int) fact.Type.ID == STANDARD_FACT_TYPE_BIRTH) {
                    result += " " + HandleBioBirthFact(person, person.Birth, formatInfo);
                } else {
                    result += ". " + FormatFact(formatInfo, fact, person);
                }
            }

            return result;
        }

        /// <summary>
        /// Retrieves the list of filtered facts. Filtered facts remove duplicate nonpreferred facts types,
        /// such as names, births, and deaths. 
        /// </summary>
        /// <param name="person">Person to retrieve filtered facts.</param>
        /// <returns>List of filtered facts.</returns>
        public IList<IFact> GetFilteredFactBioList(IPerson person) {
            // Gives callers the same list, in the same order, that GetPersonBio turns into
            // sentences.
            List<IFact> factList = new List<IFact>(GetFactBioList(person));
            factList = FilterList(person, factList);
           return factList;
        }

        /// <summary>
        /// A Name, Birth or Death fact survives only if Utils.FactIsPreferred accepts it, so
        /// duplicates of those types drop out; facts of other types pass this test. Sealing facts
        /// and private facts are then removed whatever their type, so private facts never reach the
        /// sentence formatter here.
        /// </summary>
        private List<IFact> FilterList (IFactContainer container, List<IFact> factList) {
            List<FactTypeID> dupeList = new List<FactTypeID>();
            dupeList.Add(FactTypeID.Name);
            dupeList.Add(FactTypeID.Birth);
            dupeList.Add(FactTypeID.Death);
            List<IFact> resultList = new List<IFact>();

            foreach (IFact fact in factList) {
                if ( !dupeList.Contains(fact.Type.ID) || Utils.FactIsPreferred(container, fact) ) {
                    if ((int) fact.Type.ID != STANDARD_FACT_TYPE_SEALING && !fact.IsPrivate) {
                        resultList.Add(fact);
                    }
                }
            }

            return resultList;
        }

        public string FormatFact(BioSentenceFormatInfo ffi, IFact fact, IPerson person) {
            FormatInfo fi = null;
            return FormatFact(ffi, fact, person, true, out fi);
        }

        /// <summary>
        /// Shared facts go through HandleSharedFact; the rest look up a template by sex and type.
        /// With no template, a generic pattern is built and a clone of the fact's own formatter is
        /// used and reported through formatInfo. Otherwise formatInfo stays the passed-in ffi. With
        /// formatResult false, the unfilled pattern is returned instead of the formatted text.
        /// </summary>
        public string FormatFact(BioSentenceFormatInfo ffi, IFact fact, IPerson person, bool formatResult, out FormatInfo formatInfo) {
            string resultPattern = "";

            formatInfo = ffi;
            if ((fact.Type.Info & FactTypeFlags.SharedFact) > 0) {
                resultPattern = HandleSharedFact(person, fact);
            } else {
                resultPattern = BioSentenceLookupTable.LookupSentence(person.Sex, fact.Type.ID);
            }

            string result = "";
            if (String.IsNullOrEmpty(resultPattern)) {
                resultPattern = GenerateFactStringForNonSentenceFact(fact);
                FactFormatInfo nffi = (FactFormatInfo) fact.Formatter.Clone();
                formatInfo = nffi;
                result = fact.ToString(resultPattern, formatInfo);

            } else {
                result = fact.ToString(resultPattern, formatInfo);
            }

            if (formatResult) {
                return result;
            } else {
                return resultPattern;
            }
        }

        /// <summary>
        /// Only marriage facts get a relationship-specific sentence; other shared facts use the
        /// ordinary lookup.
        /// </summary>
        private string HandleSharedFact(IPerson person, IFact fact) {
            string result = String.Empty;
            if((int) fact.Type.ID == STANDARD_FACT_TYPE_MARRIAGE) {
                result = FormatMarriageFact(person, fact);
            } else {
                result = BioSentenceLookupTable.LookupSentence(person.Sex, fact.Type.ID);
            }
            return result;
        }

        protected string FormatMarriageFact(IPerson person, IFact marriageFact) {

            // The relationship is the owner of the marriage fact. The spouse is whichever partner
            // is not this person, and may be null.
            IRelationship rel = (marriageFact as IOwned).Owner as IRelationship;

            RelationshipNature nature = rel.Nature;
            IPerson spouse = (rel.Primary == person) ? rel.Secondary : rel.Primary;

            string resultSentence = String.Empty;
            Sex sex = person.Sex;

            // A supported keyword enumeration on the date produces a never-married sentence,
            // naming the spouse when there is one. For sexes other than Male, Unknown or Female
            // this branch leaves the result empty, while the branch below treats every sex except
            // Male and Unknown as female.
            if (Utils.FactHasSupportedDateTypeEnumeration(marriageFact)) {
                if (spouse != null) {
                    switch (sex) {
                        case Sex.Male:
                        case Sex.Unknown:
                            resultSentence = String.Format(PersonFormatUtilities.BioSentences.Bio_Male_Never_Married_Spouse, spouse.Name);
                            break;
                        case Sex.Female:
                            resultSentence = String.Format(PersonFormatUtilities.BioSentences.Bio_Female_Never_Married_Spouse, spouse.Name);
                            break;
                    }
                } else {
                    switch (sex) {
                        case Sex.Male:
                        case Sex.Unknown:
                            resultSentence = PersonFormatUtilities.BioSentences.Bio_Male_Never_Married;
                            break;
                        case Sex.Female:
                            resultSentence = PersonFormatUtilities.BioSentences.Bio_Female_Never_Married;
                            break;
                    }
                }
            } else {
                if (marriageFact != null) {
                    // A missing spouse leaves an empty name in the formatted sentence. Spouse
                    // nature uses the marriage templates; any other nature uses the
                    // nonmarriage-relationship templates.
                    string spouseName = spouse == null ? "" : spouse.Name.ToString();

                    if (nature.Equals(RelationshipNature.Spouse)) {
                        if (sex == Sex.Male || sex == Sex.Unknown) {
                            resultSentence = String.Format(PersonFormatUtilities.BioSentences.Bio_Marriage_Male_Legacy_D, spouseName);
                        } else {
                            resultSentence = String.Format(PersonFormatUtilities.BioSentences.Bio_Marriage_Female_Legacy_D, spouseName);
                        }
                    } else {
                        if (sex == Sex.Male || sex == Sex.Unknown) {
                            resultSentence = String.Format(PersonFormatUtilities.BioSentences.Bio_NonmarriageRelationship_Male_D, spouseName);
                        } else {
                            resultSentence = String.Format(PersonFormatUtilities.BioSentences.Bio_NonmarriageRelationship_Female_D, spouseName);
                        }
                    }
                } else if (spouse != null) {
                    if (nature == RelationshipNature.Spouse) {
                        if (sex == Sex.Male || sex == Sex.Unknown) {
                            resultSentence = String.Format(PersonFormatUtilities.BioSentences.Bio_MarriageMale, spouse.Name);
                        } else {
                            resultSentence = String.Format(PersonFormatUtilities.BioSentences.Bio_MarriageFemale, spouse.Name);
                        }
                    } else {
                        if (sex == Sex.Male || sex == Sex.Unknown) {
                            resultSentence = String.Format(PersonFormatUtilities.BioSentences.Bio_NonmarriageRelationship_Male, spouse.Name);
                        } else {
                            resultSentence = String.Format(PersonFormatUtilities.BioSentences.Bio_NonmarriageRelationship_Female, spouse.Name);
                        }
                    }
                }
            }

            return resultSentence;
        }

        /// <summary>
        /// Builds a pattern from the d, p and t tokens, each present only when the fact has a date,
        /// place or text. Date, place and text give 'Lf: d ', the localized In word, then ' p; t'.
        /// Date only gives 'Lf: d ', text only gives 'Lf:  t', and none gives just 'Lf: '.
        /// </summary>
        private string GenerateFactStringForNonSentenceFact(IFact fact) {
            string result = "Lf: ";

            string dString = (fact.Date != null) ? "d " : String.Empty;
            string inString = (fact.Place != null && fact.Date != null) ? GlobalStrings.In + " " : String.Empty;
            string pString = (fact.Place != null) ? "p" : String.Empty;

            string tString = String.Empty;
            if (fact.Text != null) {
                if (!String.IsNullOrEmpty(dString) || !String.IsNullOrEmpty(pString)) {
                    tString = "; t";
                }
                else {
                    tString = " t";
                }
            }

            result += dString + inString + pString + tString;

            return result;
        }

        private List<IFact> GetFactBioList(IPerson person) {

            // Remove the name fact and add preferred facts

            List<IFact> factList = new List<IFact>(person.Facts.GetAll());
            factList.Remove(person.Name as IFact);

            // Facts of every relationship that GetRelationships(false) returns are added, so the
            // list can hold facts the person does not own, such as marriages.
            foreach (IRelationship relationship in person.GetRelationships(false)) {
                factList.AddRange(relationship.Facts.GetAll());
            }

            // The preferred birth and death are appended only when no fact of that type with the
            // preferred fact's ID is already present, so they are not added twice.
            if (!ContainsPreferredFactOfType(factList, FactTypeID.Birth, person)) {
                IFact fact = person.Facts.GetPreferred(FactTypeID.Birth);
                if (fact != null) {
                    factList.Add(fact);
                }
            }

            if (!ContainsPreferredFactOfType(factList, FactTypeID.Death, person)) {
                IFact fact = person.Facts.GetPreferred(FactTypeID.Death);
                if (fact != null) {
                    factList.Add(fact);
                }
            }

            // Sorts by FactDateComparer and breaks ties with ChronologicalFactComparer. List.Sort
            // is not stable, so facts that both comparers rank equal may come out in any order.
            factList.Sort(delegate(IFact x, IFact y) {
                FactDateComparer dateComparer = new FactDateComparer();
                IComparer<IFact> chronComparer = new ChronologicalFactComparer();
                int result = dateComparer.Compare(x, y);
                if (result == 0) {
                    result = chronComparer.Compare(x, y);
                }

                return result;
            });

            // The loop keeps overwriting birthFact, so the last birth in sorted order is the one
            // moved to the front; any other births stay where they sorted.
            IFact birthFact = null;
            foreach (IFact fact in factList) {
                if ((int) fact.Type.ID == STANDARD_FACT_TYPE_BIRTH) {
                    birthFact = fact;
                }
            }

            if (birthFact != null) {
                factList.Remove(birthFact);
                factList.Insert(0, birthFact);
            }

            return factList;
        }

        /// <summary>
        /// Returns a new list without the facts that Utils.IsSharedFact reports as shared; the
        /// input list is not changed.
        /// </summary>
        private static List<IFact> FilterSharedFacts(List<IFact> facts) {
            List<IFact> result = new List<IFact>();

            foreach (IFact fact in facts) {
                if (!Utils.IsSharedFact(fact)) {
                    result.Add(fact);
                }
            }

            return result;

        }

        public string HandleBioBirthFact(IPerson person, IFact birthFact, BioSentenceFormatInfo formatter) {
            FormatInfo formatInfo = null;
            return HandleBioBirthFact(person, birthFact, formatter, true, out formatInfo);
        }

        /// <summary>
        /// A KeywordDate birth with a supported enumeration goes to FormatFactWithEnumeratedDate,
        /// which yields the stillborn sentence and resets formatInfo to null. Any other birth uses
        /// the looked-up birth template filled by the given formatter. A null person or birth fact
        /// yields the empty string either way.
        /// </summary>
        public string HandleBioBirthFact(IPerson person, IFact birthFact, BioSentenceFormatInfo formatter, bool formatResult, out FormatInfo formatInfo) {

            formatInfo = formatter;

            string bioSentence = string.Empty;
            string birthFactString = string.Empty;
            if (person != null &&
                    birthFact != null) {
                if (birthFact.Date != null && (birthFact.Date is KeywordDate) && Utils.FactHasSupportedDateTypeEnumeration(birthFact)) {
                    birthFactString = FormatFactWithEnumeratedDate(person.Sex, birthFact, formatter.PlaceFormat, out bioSentence, out formatInfo);
                } else {
                    bioSentence = BioSentenceLookupTable.LookupSentence(person.Sex, FactTypeID.Birth);
                    birthFactString = birthFact.ToString(bioSentence, formatter);
                }
            }

            if (formatResult) {
                return birthFactString;
            } else {
                return bioSentence;
            }
        }

        /// <summary>
        /// True when some fact of the given type in the list has the same ID as the container's
        /// preferred fact of that type. Null entries are skipped, and an empty list or a missing
        /// preferred fact gives false.
        /// </summary>
        private static bool ContainsPreferredFactOfType(IList<IFact> facts, FactTypeID factTypeId, IFactContainer container) {
            bool retVal = false;

            foreach (IFact iterFact in facts) {
                if (iterFact != null &&
                        iterFact.Type.ID == factTypeId) {
                    IFact preferredFact = container.Facts.GetPreferred(factTypeId);
                    if (preferredFact != null &&
                            preferredFact.ID == iterFact.ID) {
                        retVal = true;
                        break;
                    }
                }
            }

            return retVal;
        }
    }
}
