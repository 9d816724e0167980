/*
 * Converts genealogy data between GEDCOM X / FamilySearch objects and the local database model, in
 * both directions. Incoming facts go through GetFactDataFromFSFact, which resolves the fact type
 * through the lookup tables, parses dates and places, and drops empty Death facts. Outgoing facts
 * are built by CreateFamilySearchFact, which turns local fact types back into type strings through
 * the reverse tables or a "data:," URI for custom types. All members are static and share three
 * parsing authorities, the lazily built dictionaries, and one counter that hands out IDs for
 * custom fact types. Name parts, gender and relationship natures have their own small mapping
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using TaldaTor.Shared;


using Gedcomx.Model;
using Gedcomx.Model.Util;
using Gx.Types;
using TaldaTor.Shared.Interfaces;
using FTM.Data.DB;
using TaldaTor.Shared.Data;
using System.IO;

using GedcomxConclusion = Gx.Conclusion;
using FactType = Gx.Types.FactType;


namespace WebServiceProxies.FamilySearch.Helpers
{
    /// <summary>
    /// Stateless apart from the shared static fields, so every caller in the process sees the same
    /// authorities, lookup tables and custom-ID counter.
    /// </summary>
    public static class FamilySearchHelper
    {

        /// <summary>
        /// Authorities are created once and reused by every parse call below; names go through
        /// _nameAuth, fact dates through s_dauth, and place text that has no code through _pauth.
        /// </summary>
        private static NameAuthority _nameAuth = new NameAuthority();
        private static DateAuthority s_dauth = new DateAuthority();
        private static PlaceAuthority _pauth = new PlaceAuthority();

        #region - Constructors -

        /// <summary>
        /// Attaches a handler with an empty body to ParseFailure, so name parse failures raised
        /// through that event lead to no action here.
        /// </summary>
        static FamilySearchHelper()
        {
        
            _nameAuth.ParseFailure += (sender, args) =>
                {
                };
        }

        #endregion

        /// <summary>
        /// Hands the whole string to the shared name authority; what happens on empty or
        /// unparseable input is up to NameAuthority.
        /// </summary>
        public static IPersonName ParsePersonName(string name)
        {
            return _nameAuth.ParseName(name);
        }

        #region - GX Fact Methods -

        /// <summary>
        /// fsFact must not be null, because its KnownType and Type are read at once when the type
        /// is resolved. Returns null only for a Death fact that has neither a date nor a place;
        /// every other fact yields a FactData, even one with no text, date or place.
        /// </summary>
        public static FactData GetFactDataFromFSFact(GedcomxConclusion.Fact fsFact)
        {
            FactData fData = new FactData();

            // The type is resolved before anything else because the Death check at the end reads
            // fData.Type.ID.
            fData.Type = new FactTypeData(GetFactTypeFromFSFactType(fsFact));

            // An empty or null value leaves Text unset rather than storing an empty Text.
            if (!String.IsNullOrEmpty(fsFact.Value))
            {
                fData.Text = new Text(fsFact.Value);
            }

            IDate date = null;
            if (fsFact.Date != null)
            {
                // A normalized form is preferred over the original text, and only the first
                // normalized entry is used. If it fails to parse, the exception is swallowed and
                // the date stays null; the original text is not tried in that case.
                if (fsFact.Date.NormalizedExtensions != null && fsFact.Date.NormalizedExtensions.Count() > 0)
                {
                    try
                    {
                        date = s_dauth.ParseDate(fsFact.Date.NormalizedExtensions.FirstOrDefault().Value);
                    }
                    catch
                    {
                    }
                }
                else if (fsFact.Date.Original != null)
                {
                    // The original text is parsed first. If that throws, Date.CreateInstance keeps
                    // the raw string instead of losing it, so an unparseable original still
                    // produces a date.
                    try 
                    { 
                    date = s_dauth.ParseDate(fsFact.Date.Original);
                    }
                    catch 
                    {
                        date = Date.CreateInstance(fsFact.Date.Original );
                    }
                }
                // Assigned inside the outer if, so a DateInfo with neither normalized nor original
                // text sets Date to null explicitly. When fsFact.Date is null, Date is never
                // assigned.
                fData.Date = date;
            }

            IPlace place = null;
            // Only the original place text is used. A PlaceReference without Original leaves the
            // place null, which counts as "no place" in the Death check below.
            if (fsFact.Place != null && fsFact.Place.Original != null)
            {
                place = GetPlaceFromFSPlace(fsFact.Place.Original);
            }

            fData.Place = place;

            // if "Death" fact with no date and place return null
            if (fData.Type.ID == FactTypeID.Death && fData.Date == null && fData.Place == null)
                return null;

            return fData;
        }


        /// <summary>
        /// Known types that appear in FactTypeMap map straight to the default definition for the
        /// matching FactTypeID. Any other type becomes a new custom FactTypeData with a label taken
        /// from the type string, flags describing its scope and content, a fresh ID from _nextId
        /// and the name "EVEN".
        /// </summary>
        private static IFactType GetFactTypeFromFSFactType(GedcomxConclusion.Fact fsFact)
        {
            FactType knownType = fsFact.KnownType;
            string factTypeTemp = fsFact.Type;

            FactTypeData ftData = new FactTypeData();


            // OTHER is treated like an unmapped type, so the raw Type string decides the label
            // rather than the enum.
            if ((knownType == FactType.OTHER ) || !FactTypeMap.ContainsKey(knownType) )
            {             
                // find fact type
                // if fact type not found create eventtype from label in extended type
                FactTypeInfo info = FactTypeInfo.Custom;

                // check to see if custom fact find label from extended type
                if (string.IsNullOrWhiteSpace(factTypeTemp))
                {
                    // A missing type still yields a custom fact labelled OTHER. This branch adds
                    // no Person or Union flag, so info keeps only Custom plus the Date and Place
                    // flags set below.
                    ftData.Label = "OTHER";
                }
                else if (factTypeTemp.StartsWith("data:"))
                {
                    // For a data URI the label is everything after the first comma, URL-decoded;
                    // for example "data:,Land+Grant" gives "Land Grant". Without a comma the label
                    // is empty, which is not replaced with OTHER here, unlike in
                    // GetFactTypeLabelFromCustomEventType.
                    string labelTemp = "";
                    int i = factTypeTemp.IndexOf(",");
                    if (i != -1)
                    {
                        labelTemp = factTypeTemp.Substring(i + 1);                        
                    }

                    ftData.Label = System.Web.HttpUtility.UrlDecode( labelTemp);
                    info |= FactTypeInfo.Person | FactTypeInfo.Custom;
                }
                else
                {

                    ftData.Label = Path.GetFileName(System.Web.HttpUtility.UrlDecode(factTypeTemp ));

                    if (FactTypeNameMap.ContainsKey(ftData.Label))
                    {
                        ftData.Label = FactTypeNameMap[ftData.Label];
                    }
                    

                    // The membership test uses the raw, undecoded type string and needs an exact
                    // match with a full URI in the list. A shared (couple) type gets Union, and
                    // everything else gets Person.
                    if (SharedCustomFSFactTypeList.Contains(factTypeTemp))
                    {
                        info |= FactTypeInfo.Union | FactTypeInfo.Custom;
                    }
                    else
                    {
                        info |= FactTypeInfo.Person | FactTypeInfo.Custom;
                    }
                }

                // The Date and Place flags reflect whether this particular fact carried a date or
                // place object, not the type in general.
                if (fsFact.Date != null)
                {
                    info |= FactTypeInfo.Date;
                }

                if (fsFact.Place != null)
                {
                    info |= FactTypeInfo.Place;
                }

                ftData.Info = info;
            }
            else
            {
                // A mapped known type returns early, so it never takes an ID from _nextId and
                // never gets the "EVEN" name.
                return new TaldaTor.Shared.Data.FactType(FactTypeData.GetDefault((FactTypeID)FactTypeMap[knownType]));
            }

            // Every custom type built here takes the next value of the shared counter, which
            // starts at 1001. Two facts with the same label therefore get different IDs, and the
            // values stay above the < 1000 built-in range checked in GetFsFactTypeFromDbFactType.
            ftData.ID = (FactTypeID)_nextId++;          
            ftData.Name = "EVEN";

            return new  TaldaTor.Shared.Data.FactType(ftData);


        }

        /// <summary>
        /// The place string is decoded first. When the decoded name has no Code, its text is run
        /// through the place authority, and a successful parse replaces the decoded name with the
        /// authority's name. When parsing fails, the decoded name is kept as is.
        /// </summary>
        private static IPlace GetPlaceFromFSPlace(string placeRef)
        {
            PlaceName placeNameTemp = placeRef.DecodePlaceName();
            IPlace parsedPlace;
            if (!placeNameTemp.Code.HasValue && _pauth.TryParsePlace(placeNameTemp.ToString(), out parsedPlace))
                placeNameTemp = parsedPlace.Name as PlaceName;

            return new TaldaTor.Shared.Place { Name = placeNameTemp, };
        }



        public static FactTypeID GetFactTypeIDFromFSFactTypeID(string fsFactType)
        {

            // converts fsFact type into ftmFactType



            FactType ft = Gedcomx.Model.Util.XmlQNameEnumUtil.GetEnumValue<FactType>(fsFactType);
            // Default for unmapped types; the two else-if branches below only run after the
            // FactTypeMap lookup fails.
            FactTypeID retVal = FactTypeID.UserDefined;
            if (ft != FactType.OTHER && FactTypeMap.ContainsKey(ft))
            {
                retVal = (FactTypeID)FactTypeMap[ft];
            }

            else if (String.Compare(fsFactType, "http://gedcomx.org/Gender", true) == 0)
            {
                // special case
                // same as sex
                retVal = FactTypeID.Sex;
            }
            else if (String.Compare(fsFactType, "http://gedcomx.org/Name", true) == 0)
            {
                // special case
                retVal = FactTypeID.Name;
            }

            return retVal;
        }

        /// <summary>
        /// True only for a "data:" type whose first comma is also its last character, that is, a
        /// custom type with an empty label. For example "data:," is true, "data:,Burial+Plot" is
        /// false, and any type that is not a data URI is false.
        /// </summary>
        public static bool IsNonameFSFactType(GedcomxConclusion.Fact fsFact)
        {
            bool retVal = false;

            string fsFactTypeTemp = fsFact.Type;
            if (fsFactTypeTemp.StartsWith("data:"))
            {
                int i = fsFactTypeTemp.IndexOf(",");
                if (i != -1 && i + 1 == fsFactTypeTemp.Length)
                {
                    retVal = true;
                }
            }

            return retVal;

        }

        #endregion

        #region - GX Person Methods -

        /// <summary>
        /// Returns the name form's full text as is, or null when the form is null or has no full
        /// text. Individual name parts are not used.
        /// </summary>
        public static string GetPersonAKAFromFSPersonNameForm(GedcomxConclusion.NameForm fsNameForm)
        {
            string retVal = null;

            if (fsNameForm != null)
            {
                retVal = fsNameForm.FullText;
            }

            if(retVal == null)
            {
                return null;
            }

            return retVal;
        }

        /// <summary>
        /// Returns null for a null form. Otherwise it builds a name from the Given, Surname and
        /// Suffix parts; if a type appears more than once, the last one wins. A part of any other
        /// type fills the surname only while no surname has been set. For example, parts [Given
        /// "Ann", Prefix "Dr"] give surname "Dr", but a later Surname part would still overwrite
        /// it.
        /// </summary>
        public static PersonName GetPersonNameFromFSPersonNameForm(GedcomxConclusion.NameForm fsNameForm)
        {
            // build bubble personname from FS name form
            PersonName retVal = null;


            if (fsNameForm != null)
            {
                string givenName = null;
                string surname = null;
                string suffix = null;

                foreach (GedcomxConclusion.NamePart npType in fsNameForm.Parts)
                {
                    if (npType.Type == "http://gedcomx.org/Given")
                    {
                        givenName = npType.Value;
                    }
                    else if (npType.Type == "http://gedcomx.org/Surname")
                    {
                        surname = npType.Value;
                    }
                    else if (npType.Type == "http://gedcomx.org/Suffix")
                    {
                        suffix = npType.Value;
                    }
                    else if (surname == null)
                    {
                        surname = npType.Value;
                    }
                }

                retVal = new PersonName(givenName, surname, suffix);

            }

            return retVal;
        }

        // Get FF facttype from DB factType
        // if you find custom fact type  but need to use "data:url" format "data:,customevent"
        public static string GetFsFactTypeFromDbFactType(IDbFactType dbFactType)
        {
            // A null fact type gives a null string, which CreateFamilySearchFact then passes on to
            // SetType unchanged.
            if (dbFactType == null)
            {
                return null;
            }

            string retVal;

            // IDs below 1000 are treated as built-in FactTypeIDs and go through the built-in
            // tables. A built-in ID with no table entry falls back to a data URI built from its
            // name, so the result is never null for a non-null dbFactType.
            if(dbFactType.ID < 1000)
            {
                retVal = GetFsFactTypeFromFTMFactType((FactTypeID) dbFactType.ID);
               if (retVal == null)
               {
                   retVal = GetCustomFsFactTypeFromCustomFTMFactTypeName(dbFactType.Name);
               }
            }
            else
            {
                // IDs of 1000 and above are custom types. They are looked up by name in
                // FsCustomFactTypeMap before falling back to a data URI.
                retVal = GetFsFactTypeFromCustomFTMFactTypeName(dbFactType.Name);
            }
    
            return retVal;

        }

        // maps ftm fact type to fs fact type
        public static string GetFsFactTypeFromFTMFactType(FactTypeID ftmFactTypeID)
        {

            // The name map is checked before the fact map, so Name and AKA become name types
            // rather than fact types. Returns null when neither table has the ID, and callers rely
            // on that null to switch to the custom form.
            NameType nameFactType;

            if (FsNameFactTypeMap.TryGetValue(ftmFactTypeID, out nameFactType))
            {
                return nameFactType.GetNameValue();
            }

            FactType factType;
            if (FsFactTypeMap.TryGetValue(ftmFactTypeID, out factType))
            {
                return factType.GetNameValue();
            }

            return null;

        }

        public static string GetFsFactTypeFromCustomFTMFactTypeName(string customFactTypeName)
        {

            FactType factType;

            // The lookup is by exact, case-sensitive name. "Race" maps to Ethnicity, which
            // FactTypeNameMap turns back into the label "Race" on the way in.
            if (FsCustomFactTypeMap.TryGetValue(customFactTypeName, out factType))
            {
                return factType.GetNameValue();
            }

            return GetCustomFsFactTypeFromCustomFTMFactTypeName(customFactTypeName);

        }

        public static string GetCustomFsFactTypeFromCustomFTMFactTypeName(string customFactTypeName)
        {

            // HttpUtility.UrlEncode turns spaces into '+' and escapes other reserved characters,
            // so "Land Grant" becomes "data:,Land+Grant". The UrlDecode calls in this class turn
            // it back into the same label.
            return "data:," + System.Web.HttpUtility.UrlEncode(customFactTypeName);           

        }

        // Gets gender type from FTM sex
        public static string GetFsGenderTypeFromFTMSex(string ftmSexValue)
        {

            // The free-text sex value is normalized by TranslateSex first, and only the resulting
            // enum is mapped.
            Sex sex = FTM.Shared.Utils.TranslateSex(ftmSexValue);
            GenderType genType;

            switch (sex)
            {
                case Sex.Male:
                    genType = GenderType.Male;
                    break;
                case Sex.Female:
                    genType = GenderType.Female;
                    break;
                case Sex.Unknown:
                    genType = GenderType.Unknown;
                    break;
                // Any Sex value other than Male, Female and Unknown is sent as Intersex.
                default:
                    genType = GenderType.Intersex;
                    break;
            }

            return genType.GetNameValue();
        }

        /// <summary>
        /// Male and Female map across, and every other gender, including Intersex, comes back as
        /// Unknown. An Intersex value sent by GetFsGenderTypeFromFTMSex therefore returns as
        /// Unknown, not as its original value.
        /// </summary>
        public static Sex GetFTMSexFromFsGenderType(GenderType genderType)
        {
            Sex retVal = Sex.Unknown;

            switch (genderType)
            {
                case GenderType.Male:
                    retVal = Sex.Male;
                    break;
                case GenderType.Female:
                    retVal = Sex.Female;
                    break;
                case GenderType.OTHER:
                case GenderType.Intersex:
                default:
                    retVal = Sex.Unknown;
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Follows the same label rules as GetFactTypeFromFSFactType but returns only the label.
        /// One difference: a data URI with an empty label gives "OTHER" here instead of an empty
        /// string.
        /// </summary>
        public static string GetFactTypeLabelFromCustomEventType(string eventType)
        {
            string labelTemp;
            if (string.IsNullOrWhiteSpace(eventType))
            {
                labelTemp = "OTHER";
            }
            else if (eventType.StartsWith("data:"))
            {
                string labelEventTemp = "";
                int i = eventType.IndexOf(",");
                if (i != -1)
                {
                    // Only the first comma splits the URI, so commas inside the label survive; for
                    // example "data:,A,B" gives "A,B".
                    labelEventTemp = eventType.Substring(i + 1);
                }

                labelTemp = System.Web.HttpUtility.UrlDecode(labelEventTemp);
                if (string.IsNullOrWhiteSpace(labelTemp))
                {
                    labelTemp = "OTHER";
                }
            }
            else
            {
                //  Convert to unescaped string at the most base level of a URL
                labelTemp = Path.GetFileName(System.Web.HttpUtility.UrlDecode(eventType));
                if (FactTypeNameMap.ContainsKey(labelTemp))
                {
                    labelTemp = FactTypeNameMap[labelTemp];
                }
            }

            return labelTemp;
        }
        #endregion

        #region - GX Build Methods -

        /// <summary>
        /// The type is always set, even when it is null or blank. Date, place, value and comments
        /// are added only when they are not blank, so blank arguments leave those parts of the fact
        /// unset rather than empty.
        /// </summary>
        public static GedcomxConclusion.Fact CreateFamilySearchFact(string fsFactType, string factDate = null, string factPlace = null, string factValue = null, string factComments = null)
        {
            GedcomxConclusion.Fact retVal = new GedcomxConclusion.Fact();

            retVal.SetType(fsFactType);

            if (!String.IsNullOrWhiteSpace(factDate))
            {
                retVal.SetDate(new GedcomxConclusion.DateInfo() { Original = factDate });
            }

            if (!String.IsNullOrWhiteSpace(factPlace))
            {
                retVal.SetPlace(new GedcomxConclusion.PlaceReference() { Original = factPlace });

            }

            if (!String.IsNullOrWhiteSpace(factValue))
            {
                retVal.SetValue(factValue);

            }

            if (!String.IsNullOrWhiteSpace(factComments))
            {
                ((GedcomxConclusion.Conclusion)retVal).Attribution = new Gx.Common.Attribution() { ChangeMessage = factComments };
            }


            return retVal;
        }

        /// <summary>
        /// Returns null for a null fact. Otherwise the database fact type is converted through
        /// GetFsFactTypeFromDbFactType, so custom types are sent as data URIs or mapped custom
        /// types. The place is sent as its display name.
        /// </summary>
        public static GedcomxConclusion.Fact CreateFamilySearchFact(IDbFact dbFact, string comments = null)
        {
            if (dbFact == null)
            {
                return null;
            }


            return CreateFamilySearchFact(FamilySearchHelper.GetFsFactTypeFromDbFactType(dbFact.FactType), dbFact.Date, dbFact.Place.DisplayName, dbFact.Text, comments);
        }

        /// <summary>
        /// Returns the value of the last Prefix part in the form, or null when the form is null or
        /// has no prefix.
        /// </summary>
        public static string TitleTextFromFSPersonNameForm(GedcomxConclusion.NameForm fsNameForm)
        {
            string retVal = null;
            if (fsNameForm == null)
            {
                return retVal;
            }

            foreach (GedcomxConclusion.NamePart namePartTemp in fsNameForm.Parts)
            {
                if (namePartTemp.Type == "http://gedcomx.org/Prefix")
                {
                    retVal = namePartTemp.Value;
                }

            }

            return retVal;
        }

        #endregion

        #region - Dictionaries -

        /// <summary>
        /// Maps name types to FactTypeID values stored as ints. Most name types collapse to
        /// FactTypeID.Name, so this table cannot be inverted; FsNameFactTypeMap holds the outgoing
        /// direction. Like the other tables here, it is built on first access and then reused.
        /// </summary>
        public static Dictionary<NameType, int> NameTypeMap
        {
            get
            {
                if (_factNameTypeMap == null)
                {
                    _factNameTypeMap = new Dictionary<NameType, int>()
                    {
                        {NameType.BirthName, (int)(FactTypeID.Name)},
                        {NameType.AlsoKnownAs, (int)(FactTypeID.AKA)},
                        {NameType.Nickname, (int)(FactTypeID.Nickname)},
                        {NameType.DeathName, (int)(FactTypeID.Name)},
                        {NameType.MarriedName, (int)(FactTypeID.Name)},
                        {NameType.ReligiousName, (int)(FactTypeID.Name)},
                        {NameType.FormalName, (int)(FactTypeID.Name)},
                        {NameType.AdoptiveName, (int)(FactTypeID.Name)},
                    };
                }

                return _factNameTypeMap;
            }
        }

        private static Dictionary<NameType, int> _factNameTypeMap;

        /// <summary>
        /// Outgoing direction for names: only Name and AKA have entries, and
        /// GetFsFactTypeFromFTMFactType checks this table before FsFactTypeMap.
        /// </summary>
        public static Dictionary<FactTypeID, NameType> FsNameFactTypeMap
        {
            get
            {
                if (_fsNameFactTypeMap == null)
                {

                    _fsNameFactTypeMap = new Dictionary<FactTypeID, NameType>();
                    _fsNameFactTypeMap.Add(FactTypeID.Name, NameType.BirthName);
                    _fsNameFactTypeMap.Add(FactTypeID.AKA, NameType.AlsoKnownAs);
                    // FactTypeID.Nickname is the same id as AKA here, so it goes out as AlsoKnownAs.

                }

                return _fsNameFactTypeMap;
            }
        }

        private static Dictionary<FactTypeID, NameType> _fsNameFactTypeMap;

        /// <summary>
        /// Outgoing map from local fact IDs to GEDCOM X fact types. It holds the same pairs as
        /// FactTypeMap in the reverse direction, so a pair added to one table needs its mirror in
        /// the other for the type to survive a round trip.
        /// </summary>
        public static Dictionary<FactTypeID, FactType> FsFactTypeMap
        {
            get
            {
                if (_fsFactTypeMap == null)
                {
                    _fsFactTypeMap = new Dictionary<FactTypeID, FactType>();
                    _fsFactTypeMap.Add(FactTypeID.Adoption, FactType.Adoption);
                    _fsFactTypeMap.Add(FactTypeID.Baptism, FactType.Baptism);
                    _fsFactTypeMap.Add(FactTypeID.BarMitzvah, FactType.BarMitzvah);
                    _fsFactTypeMap.Add(FactTypeID.BatMitzvah, FactType.BatMitzvah);
                    _fsFactTypeMap.Add(FactTypeID.Birth, FactType.Birth);
                    _fsFactTypeMap.Add(FactTypeID.Blessing, FactType.Blessing);
                    _fsFactTypeMap.Add(FactTypeID.Burial, FactType.Burial);
                    _fsFactTypeMap.Add(FactTypeID.Caste, FactType.Caste);
                    _fsFactTypeMap.Add(FactTypeID.Census, FactType.Census);
                    _fsFactTypeMap.Add(FactTypeID.Christening, FactType.Christening);
                    _fsFactTypeMap.Add(FactTypeID.AdultChristening, FactType.AdultChristening);
                    _fsFactTypeMap.Add(FactTypeID.Circumcision, FactType.Circumcision);
                    _fsFactTypeMap.Add(FactTypeID.Confirmation, FactType.Confirmation);
                    _fsFactTypeMap.Add(FactTypeID.Cremation, FactType.Cremation);
                    _fsFactTypeMap.Add(FactTypeID.Death, FactType.Death);
                    _fsFactTypeMap.Add(FactTypeID.Departure, FactType.MoveFrom);
                    _fsFactTypeMap.Add(FactTypeID.Destination, FactType.MoveTo);
                    _fsFactTypeMap.Add(FactTypeID.Divorce, FactType.Divorce);
                    _fsFactTypeMap.Add(FactTypeID.DivorceFiled, FactType.DivorceFiling);
                    _fsFactTypeMap.Add(FactTypeID.Education, FactType.Education);
                    _fsFactTypeMap.Add(FactTypeID.Emigration, FactType.Emigration);
                    _fsFactTypeMap.Add(FactTypeID.Engagement, FactType.Engagement);
                    _fsFactTypeMap.Add(FactTypeID.Excommunication, FactType.Excommunication);
                    _fsFactTypeMap.Add(FactTypeID.FirstCommunion, FactType.FirstCommunion);
                    _fsFactTypeMap.Add(FactTypeID.Funeral, FactType.Funeral);
                    _fsFactTypeMap.Add(FactTypeID.Immigration, FactType.Immigration);
                    _fsFactTypeMap.Add(FactTypeID.Marriage, FactType.Marriage);
                    _fsFactTypeMap.Add(FactTypeID.MarriageBann, FactType.MarriageBanns);
                    _fsFactTypeMap.Add(FactTypeID.MarriageContract, FactType.MarriageContract);
                    _fsFactTypeMap.Add(FactTypeID.MarriageLicense, FactType.MarriageLicense);
                    _fsFactTypeMap.Add(FactTypeID.MarriageSettlement, FactType.MarriageNotice);
                    _fsFactTypeMap.Add(FactTypeID.MedicalCondition, FactType.Medical);
                    _fsFactTypeMap.Add(FactTypeID.Military, FactType.MilitaryService);
                    _fsFactTypeMap.Add(FactTypeID.Mission, FactType.Mission);
                    _fsFactTypeMap.Add(FactTypeID.Nationality, FactType.Nationality);
                    _fsFactTypeMap.Add(FactTypeID.Naturalization, FactType.Naturalization);
                    _fsFactTypeMap.Add(FactTypeID.Occupation, FactType.Occupation);
                    _fsFactTypeMap.Add(FactTypeID.Ordination, FactType.Ordination);
                    _fsFactTypeMap.Add(FactTypeID.Probate, FactType.Probate);
                    _fsFactTypeMap.Add(FactTypeID.Property, FactType.Property);
                    _fsFactTypeMap.Add(FactTypeID.Religion, FactType.Religion);
                    _fsFactTypeMap.Add(FactTypeID.Residence, FactType.Residence);
                    _fsFactTypeMap.Add(FactTypeID.Retirement, FactType.Retirement);
                    _fsFactTypeMap.Add(FactTypeID.Separation, FactType.Separation);
                    _fsFactTypeMap.Add(FactTypeID.Will, FactType.Will);
                    _fsFactTypeMap.Add(FactTypeID.Annulment, FactType.Annulment);
                    _fsFactTypeMap.Add(FactTypeID.Description, FactType.PhysicalDescription);
                }
                return _fsFactTypeMap;

            }
        }

        private static Dictionary<FactTypeID, FactType> _fsFactTypeMap;

        /// <summary>
        /// Maps custom local fact type names to standard GEDCOM X types. It is used only for custom
        /// IDs of 1000 and above, before the data URI fallback.
        /// </summary>
        public static Dictionary<string, FactType> FsCustomFactTypeMap
        {
            get
            {
                if (_fsCustomFactTypeMap == null)
                {
                    _fsCustomFactTypeMap = new Dictionary<string, FactType>();
                    // race
                    _fsCustomFactTypeMap.Add("Race", FactType.Ethnicity);
                }

                return _fsCustomFactTypeMap;
            }
        }

        private static Dictionary<string, FactType> _fsCustomFactTypeMap;



        /// <summary>
        /// Incoming map from GEDCOM X fact types to local FactTypeID ints. A type missing here is
        /// treated as custom by GetFactTypeFromFSFactType and as UserDefined by
        /// GetFactTypeIDFromFSFactTypeID.
        /// </summary>
        public static Dictionary<FactType, int> FactTypeMap
        {
            get
            {

                // no fact types for name


                if (_factTypeMap == null)
                {
                    _factTypeMap = new Dictionary<FactType, int>();
                    _factTypeMap.Add(FactType.Adoption, (int)FactTypeID.Adoption);
                    _factTypeMap.Add(FactType.Baptism, (int)FactTypeID.Baptism);
                    _factTypeMap.Add(FactType.BarMitzvah, (int)FactTypeID.BarMitzvah);
                    _factTypeMap.Add(FactType.BatMitzvah, (int)FactTypeID.BatMitzvah);
                    _factTypeMap.Add(FactType.Birth, (int)FactTypeID.Birth);
                    _factTypeMap.Add(FactType.Blessing, (int)FactTypeID.Blessing);
                    _factTypeMap.Add(FactType.Burial, (int)FactTypeID.Burial);
                    _factTypeMap.Add(FactType.Caste, (int)FactTypeID.Caste);
                    _factTypeMap.Add(FactType.Census, (int)FactTypeID.Census);
                    _factTypeMap.Add(FactType.Christening, (int)FactTypeID.Christening);
                    _factTypeMap.Add(FactType.AdultChristening, (int)FactTypeID.AdultChristening);
                    _factTypeMap.Add(FactType.Circumcision, (int)FactTypeID.Circumcision);
                    _factTypeMap.Add(FactType.Confirmation, (int)FactTypeID.Confirmation);
                    _factTypeMap.Add(FactType.Cremation, (int)FactTypeID.Cremation);
                    _factTypeMap.Add(FactType.Death, (int)FactTypeID.Death);
                    _factTypeMap.Add(FactType.MoveFrom, (int)FactTypeID.Departure);
                    _factTypeMap.Add(FactType.MoveTo, (int)FactTypeID.Destination);
                    _factTypeMap.Add(FactType.Divorce, (int)FactTypeID.Divorce);
                    _factTypeMap.Add(FactType.DivorceFiling, (int)FactTypeID.DivorceFiled);
                    _factTypeMap.Add(FactType.Education, (int)FactTypeID.Education);
                    _factTypeMap.Add(FactType.Emigration, (int)FactTypeID.Emigration);
                    _factTypeMap.Add(FactType.Engagement, (int)FactTypeID.Engagement);
                    _factTypeMap.Add(FactType.Excommunication, (int)FactTypeID.Excommunication);
                    _factTypeMap.Add(FactType.FirstCommunion, (int)FactTypeID.FirstCommunion);
                    _factTypeMap.Add(FactType.Funeral, (int)FactTypeID.Funeral);
                    _factTypeMap.Add(FactType.Immigration, (int)FactTypeID.Immigration);
                    _factTypeMap.Add(FactType.Marriage, (int)FactTypeID.Marriage);
                    _factTypeMap.Add(FactType.MarriageBanns, (int)FactTypeID.MarriageBann);
                    _factTypeMap.Add(FactType.MarriageContract, (int)FactTypeID.MarriageContract);
                    _factTypeMap.Add(FactType.MarriageLicense, (int)FactTypeID.MarriageLicense);
                    _factTypeMap.Add(FactType.MarriageNotice, (int)FactTypeID.MarriageSettlement);
                    _factTypeMap.Add(FactType.Medical, (int)FactTypeID.MedicalCondition);
                    _factTypeMap.Add(FactType.MilitaryService, (int)FactTypeID.Military);
                    _factTypeMap.Add(FactType.Mission, (int)FactTypeID.Mission);
                    _factTypeMap.Add(FactType.Nationality, (int)FactTypeID.Nationality);
                    _factTypeMap.Add(FactType.Naturalization, (int)FactTypeID.Naturalization);
                    _factTypeMap.Add(FactType.Occupation, (int)FactTypeID.Occupation);
                    _factTypeMap.Add(FactType.Ordination, (int)FactTypeID.Ordination);
                    _factTypeMap.Add(FactType.Probate, (int)FactTypeID.Probate);
                    _factTypeMap.Add(FactType.Property, (int)FactTypeID.Property);
                    _factTypeMap.Add(FactType.Religion, (int)FactTypeID.Religion);
                    _factTypeMap.Add(FactType.Residence, (int)FactTypeID.Residence);
                    _factTypeMap.Add(FactType.Retirement, (int)FactTypeID.Retirement);
                    _factTypeMap.Add(FactType.Separation, (int)FactTypeID.Separation);
                    _factTypeMap.Add(FactType.Will, (int)FactTypeID.Will);
                    _factTypeMap.Add(FactType.Annulment, (int)FactTypeID.Annulment);
                    _factTypeMap.Add(FactType.PhysicalDescription, (int)FactTypeID.Description);
                }

                return _factTypeMap;
            }
        }

        private static Dictionary<FactType, int> _factTypeMap;



        /// <summary>
        /// Full type URIs whose custom facts are flagged as Union rather than Person. Entries must
        /// match the incoming type string exactly, because it is compared before any decoding.
        /// </summary>
        private static List<string> SharedCustomFSFactTypeList
        {
            get
            {
                if (_sharedCustomFSFactTypeList == null)
                {
                    _sharedCustomFSFactTypeList = new List<string>(new string[]
                    {
                        "http://gedcomx.org/CivilUnion",
                        "http://gedcomx.org/CommonLawMarriage",
                         "http://gedcomx.org/DomesticPartnership",
                         "http://gedcomx.org/NumberOfChildren",
                         "http://familysearch.org/v1/CoupleNeverHadChildren",
                         "http://familysearch.org/v1/LivedTogether"

                     });
                }

                return _sharedCustomFSFactTypeList;
            }
        }
        private static List<string> _sharedCustomFSFactTypeList;



        /// <summary>
        /// Shared counter for custom fact type IDs. It only ever grows, starting at 1001, and is
        /// advanced once per custom type built in GetFactTypeFromFSFactType.
        /// </summary>
        private static int _nextId = 1001;


        /// <summary>
        /// Maps the last segment of a type URI to the display label used for custom facts. Keys are
        /// case-sensitive, and a segment that is missing here is shown unchanged.
        /// </summary>
        public static Dictionary<string, string> FactTypeNameMap
        {
            get
            {
                if (_factTypeNameMap == null)
                {
                    _factTypeNameMap = new Dictionary<string, string>();

                    _factTypeNameMap.Add("CivilUnion", "Civil Union");
                    _factTypeNameMap.Add("DomesticPartnership", "Domestic Partnership");
                    _factTypeNameMap.Add("GenderChange", "Gender Change");
                    _factTypeNameMap.Add("LandTransaction", "Land Transaction");
                    _factTypeNameMap.Add("MaritalStatus", "Marital Status");
                    _factTypeNameMap.Add("MilitaryAward", "Military Award");
                    _factTypeNameMap.Add("MilitaryDischarge", "Military Discharge");
                    _factTypeNameMap.Add("MilitaryDraftRegistration", "Military Draft Registration");
                    _factTypeNameMap.Add("MilitaryInduction", "Military Induction");
                    _factTypeNameMap.Add("MultipleBirth", "Multiple Birth");
                    _factTypeNameMap.Add("NumberOfChildren", "Number Of Children");
                    _factTypeNameMap.Add("NumberOfMarriages", "Number Of Marriages");
                    _factTypeNameMap.Add("AdoptiveParent", "Adoptive Parent");
                    _factTypeNameMap.Add("BiologicalParent", "Biological Parent");
                    _factTypeNameMap.Add("FosterParent", "Foster Parent");
                    _factTypeNameMap.Add("GuardianParent", "Guardian Parent");
                    _factTypeNameMap.Add("StepParent", "Step Parent");              
                    _factTypeNameMap.Add("SociologicalParent", "Sociological Parent");
                    _factTypeNameMap.Add("SurrogateParent", "Surrogate Parent");
                    _factTypeNameMap.Add("DiedBeforeEight", "Died Before Eight");
                    _factTypeNameMap.Add("TitleOfNobility", "Title of Nobility");
                    _factTypeNameMap.Add("TribeName", "Tribe Name");
                    _factTypeNameMap.Add("Stillbirth", "Stillborn");
                    _factTypeNameMap.Add("Clan", "Clan Name");
                    _factTypeNameMap.Add("NationalId", "National Identification");
                    _factTypeNameMap.Add("Ethnicity", "Race");
                    _factTypeNameMap.Add("PhysicalDescription", "Physical Description");
                    _factTypeNameMap.Add("CommonLawMarriage", "Common Law Marriage");
                    _factTypeNameMap.Add("LivedTogether", "Lived Together");
                    _factTypeNameMap.Add("CoupleNeverHadChildren", "Couple Never Had Children");
                    
                    


                }

                return _factTypeNameMap;
            }
        }

        private static Dictionary<string, string> _factTypeNameMap;

        #endregion



        #region relationship methods

        /// <summary>
        /// Maps parent-relationship fact types to the local relationship nature. SociologicalParent
        /// is stored as Other, and types not listed here resolve to Unknown through GetNature.
        /// </summary>
        private static readonly Dictionary<FactType, RelationshipNature> relationFactTockenDict = new Dictionary<FactType, RelationshipNature>()
        {
            { FactType.AdoptiveParent, RelationshipNature.Adopted },
            { FactType.BiologicalParent, RelationshipNature.Natural },
            { FactType.FosterParent, RelationshipNature.Foster },
            { FactType.GuardianParent, RelationshipNature.Guardian },
            { FactType.SociologicalParent, RelationshipNature.Other },
            { FactType.StepParent, RelationshipNature.Step }
        };

        /// <summary>
        /// Only the OTHER relationship type is treated as Unknown; every other relationship type is
        /// reported as Natural, whatever its kind.
        /// </summary>
        public static RelationshipNature GetFTMRelationshipNature(RelationshipType relType)
        {
            if (relType == RelationshipType.OTHER)
            {
                return RelationshipNature.Unknown;
            }

            return RelationshipNature.Natural;
        }

        /// <summary>
        /// Looks the known type up in the parent-fact table and returns Unknown for any type that
        /// has no entry.
        /// </summary>
        public static RelationshipNature GetNature(FactType knownType)
        {
            if (relationFactTockenDict.ContainsKey(knownType))
            {
                return relationFactTockenDict[knownType];
            }

            return RelationshipNature.Unknown;
        }
        #endregion

    }
}
