/*
 * Translates genealogy fact types between the shared IFactType model and the Fenbera EventType
 * enum, in both directions, using two lookup tables kept by hand. Outbound, BusinessToOther reads
 * only the fact type's ID, looks it up in mapTo and falls back to CustomEvent when the ID is not
 * listed. Inbound, OtherToBusiness looks the event type up in mapFrom and builds a new FactType.
 * For most IDs it uses the default data for the matched ID; for event types that collapse to
 * UserDefined it uses a custom record labelled with the enum member name. Both tables are instance
 * fields filled by collection initializers when the translator is constructed and are only read
 * afterwards, so the two overrides share no changing state and need no particular call order.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Translators;
using FenberaEventType = Fenbera.PersonModel.EventType;

namespace WebServiceProxies.FamilySearch
{
    /// <summary>
    /// Neither override uses the IEntityTranslatorService argument, so each direction depends only
    /// on its own table. Because the tables are not inverses, a round trip can change the value.
    /// For example, Phone comes in as a UserDefined fact type labelled Phone. Sending that fact
    /// type back out looks up UserDefined in mapTo and yields CustomEvent, not Phone.
    /// </summary>
    internal class FactTypeTranslator : EntityMapperTranslator<IFactType, FenberaEventType>
    {
        /// <summary>
        /// Outbound table. Each FactTypeID key may appear only once, since a duplicate throws
        /// ArgumentException during construction. FactTypeIDs that are missing here are not an
        /// error; BusinessToOther sends them as EVEN.
        /// </summary>
        private Dictionary<FactTypeID, FenberaEventType> mapTo = new Dictionary<FactTypeID, FenberaEventType>()
        {
            { FactTypeID.Adoption		,     FenberaEventType.Adoption	},
            { FactTypeID.Baptism		,     FenberaEventType.Baptism	},
            { FactTypeID.BarMitzvah		,     FenberaEventType.BarMitzvah	},
            { FactTypeID.UserDefined          ,     FenberaEventType.CustomEvent	},
            { FactTypeID.BatMitzvah     ,     FenberaEventType.BatMitzvah	},
            { FactTypeID.Blessing       ,     FenberaEventType.Blessing	},
            { FactTypeID.BaptismLDS     ,     FenberaEventType.BaptismLDS	},
            { FactTypeID.Burial         ,     FenberaEventType.Burial	},
            { FactTypeID.Caste          ,     FenberaEventType.Caste	},
            { FactTypeID.CauseOfDeath          ,     FenberaEventType.CauseOfDeath	},
            { FactTypeID.Census         ,     FenberaEventType.Census	},
            { FactTypeID.Birth          ,     FenberaEventType.Birth	},
            { FactTypeID.Christening    ,     FenberaEventType.Christening	    },
            { FactTypeID.Circumcision   ,     FenberaEventType.Circumcision	},
            { FactTypeID.Confirmation   ,     FenberaEventType.Confirmation	},
            { FactTypeID.ConfirmationLDS,     FenberaEventType.ConfirmationLDS	},
            { FactTypeID.Cremation      ,     FenberaEventType.Cremation	},
            { FactTypeID.Degree         ,     FenberaEventType.Degree	},
            { FactTypeID.Description, FenberaEventType.Description	},
            { FactTypeID.Divorce        ,     FenberaEventType.Divorce    },
            { FactTypeID.DivorceFiled   ,     FenberaEventType.DivorceFiled	},
            { FactTypeID.Education      ,     FenberaEventType.Education	},
            { FactTypeID.Death          ,     FenberaEventType.Death	},
            { FactTypeID.Elected        ,     FenberaEventType.Elected	},
            { FactTypeID.DNA            ,     FenberaEventType.DNA	    },
            { FactTypeID.Arrival        ,     FenberaEventType.Arrival	},
            { FactTypeID.Departure      ,     FenberaEventType.Departure	},
            { FactTypeID.Emigration     ,     FenberaEventType.Emigration	},
            { FactTypeID.Annulment      ,     FenberaEventType.Annulment	},
            { FactTypeID.AFN, FenberaEventType.Afn	    },
            { FactTypeID.Employment     ,     FenberaEventType.Employment	},
            { FactTypeID.EndowmentLds      ,     FenberaEventType.EndowmentLDS	},
            { FactTypeID.Engagement,        FenberaEventType.Engagement	},
            { FactTypeID.Excommunication,     FenberaEventType.Excommunication	},
            { FactTypeID.FirstCommunion ,     FenberaEventType.FirstCommunion	},
            { FactTypeID.Funeral        ,     FenberaEventType.Funeral	},
            { FactTypeID.Graduation     ,     FenberaEventType.Graduation	},
            { FactTypeID.Illness        ,     FenberaEventType.Illness	},
            { FactTypeID.Height         ,     FenberaEventType.Height	},
            { FactTypeID.Immigration    ,     FenberaEventType.Immigration	},
            { FactTypeID.MedicalCondition,    FenberaEventType.Medical	},
            { FactTypeID.MilitaryService,     FenberaEventType.Military	},
            { FactTypeID.InitiatoryLds     ,     FenberaEventType.InitiatoryLDS	},
            { FactTypeID.Mission        ,     FenberaEventType.Mission	},
            { FactTypeID.MilitaryDraft  ,     FenberaEventType.MilitaryDraft	},
            { FactTypeID.Marriage       ,     FenberaEventType.Marriage	},
            { FactTypeID.MarriageBann,FenberaEventType.MarriageBann	},
            { FactTypeID.MarriageContract,    FenberaEventType.MarriageContract	},
            { FactTypeID.MarriageLicense,     FenberaEventType.MarriageLicense	},
            { FactTypeID.MarriageSettlement,  FenberaEventType.MarriageSettlement	},
            { FactTypeID.MilitarySerialNumber,FenberaEventType.MilitaryId	},
            { FactTypeID.Namesake,            FenberaEventType.Namesake	},
            { FactTypeID.Nationality,         FenberaEventType.Nationality	},
            { FactTypeID.Naturalization,      FenberaEventType.Naturalization	},
            { FactTypeID.ChildrenCountEvent,    FenberaEventType.ChildrenCount	},
            { FactTypeID.NumberOfMarriages,   FenberaEventType.MarriageCount	    },
            { FactTypeID.Occupation,          FenberaEventType.Occupation	},
            { FactTypeID.Ordinance,           FenberaEventType.Ordinance	},
            { FactTypeID.Note               , FenberaEventType.Note    },
            { FactTypeID.Ordination,          FenberaEventType.Ordination	},
            { FactTypeID.Origin,              FenberaEventType.Origin	},
            { FactTypeID.ScholasticAchievement,FenberaEventType.ScholasticAchievement   },
            { FactTypeID.Probate,             FenberaEventType.Probate	},
            { FactTypeID.Property,            FenberaEventType.Property	},
            { FactTypeID.SealToParentsLds,     FenberaEventType.SealChildLDS	},
            { FactTypeID.SealToSpouseLds,      FenberaEventType.SealSpouseLDS	},
            { FactTypeID.Religion,            FenberaEventType.Religion	},
            { FactTypeID.Residence,           FenberaEventType.Residence	},
            { FactTypeID.SSN,     FenberaEventType.SSN   },
            { FactTypeID.Retirement,          FenberaEventType.Retirement	},
            { FactTypeID.Separation,          FenberaEventType.Separation	},
            { FactTypeID.Stillbirth,         FenberaEventType.Stillbirth   },
            { FactTypeID.Title,    FenberaEventType.Title	},
            { FactTypeID.Weight             ,FenberaEventType.Weight   },
            { FactTypeID.Will               ,FenberaEventType.Will   },
            };
        /// <summary>
        /// Inbound table. It is kept separately from mapTo and is not its inverse. Several event
        /// types (CHRA, EVEN, ADDR, EMAIL, PHON, WWW, RFN, REFN, NONE, AGE, SEX, NAME) all collapse
        /// to FactTypeID.UserDefined, each labelled with its own name. A new mapping needs an entry here as well as in mapTo. Keys must
        /// be unique, because a duplicate key makes the collection initializer throw
        /// ArgumentException when the translator is constructed.
        /// </summary>
        private Dictionary<FenberaEventType, FactTypeID> mapFrom = new Dictionary<FenberaEventType, FactTypeID>()
        {
            {FenberaEventType.Adoption, FactTypeID.Adoption	},
            {FenberaEventType.Baptism, FactTypeID.Baptism	},
            {FenberaEventType.BarMitzvah, FactTypeID.BarMitzvah	},
            {FenberaEventType.BatMitzvah, FactTypeID.BatMitzvah	},
            {FenberaEventType.Blessing, FactTypeID.Blessing	},
            {FenberaEventType.BaptismLDS, FactTypeID.BaptismLDS	},
            {FenberaEventType.Burial, FactTypeID.Burial	},
            {FenberaEventType.Caste, FactTypeID.Caste	},
            {FenberaEventType.CauseOfDeath, FactTypeID.CauseOfDeath	},
            {FenberaEventType.Census, FactTypeID.Census	},
            {FenberaEventType.Birth, FactTypeID.Birth	},
            {FenberaEventType.Christening , FactTypeID.Christening	},
            {FenberaEventType.Circumcision, FactTypeID.Circumcision	},
            {FenberaEventType.Confirmation, FactTypeID.Confirmation	},
            {FenberaEventType.ConfirmationLDS, FactTypeID.ConfirmationLDS	},
            {FenberaEventType.Cremation, FactTypeID.Cremation	},
            {FenberaEventType.Degree, FactTypeID.Degree	},
            {FenberaEventType.Description, FactTypeID.Description	},
            {FenberaEventType.AdultChristening, FactTypeID.UserDefined	},
            {FenberaEventType.Divorce , FactTypeID.Divorce	},
            {FenberaEventType.DivorceFiled, FactTypeID.DivorceFiled	},
            {FenberaEventType.Education, FactTypeID.Education	},
            {FenberaEventType.CustomEvent, FactTypeID.UserDefined	},
            {FenberaEventType.Death, FactTypeID.Death	},
            {FenberaEventType.Elected, FactTypeID.Elected	},
            {FenberaEventType.DNA , FactTypeID.DNA	},
            {FenberaEventType.Arrival, FactTypeID.Arrival	},
            {FenberaEventType.Departure, FactTypeID.Departure	},
            {FenberaEventType.Emigration, FactTypeID.Emigration	},
            {FenberaEventType.Annulment, FactTypeID.Annulment	},
            {FenberaEventType.Afn , FactTypeID.AFN	},
            {FenberaEventType.Employment, FactTypeID.Employment	},
            {FenberaEventType.EndowmentLDS, FactTypeID.EndowmentLds	},
            {FenberaEventType.Engagement, FactTypeID.Engagement	},
            {FenberaEventType.Excommunication, FactTypeID.Excommunication	},
            {FenberaEventType.FirstCommunion, FactTypeID.FirstCommunion	},
            {FenberaEventType.Funeral, FactTypeID.Funeral	},
            {FenberaEventType.Graduation, FactTypeID.Graduation	},
            {FenberaEventType.Illness, FactTypeID.Illness	},
            {FenberaEventType.Height, FactTypeID.Height	},
            {FenberaEventType.Immigration, FactTypeID.Immigration	},
            {FenberaEventType.Medical, FactTypeID.MedicalCondition	},
            {FenberaEventType.Military, FactTypeID.MilitaryService	},
            {FenberaEventType.InitiatoryLDS, FactTypeID.InitiatoryLds	},
            {FenberaEventType.Mission, FactTypeID.Mission	},
            {FenberaEventType.MilitaryDraft, FactTypeID.MilitaryDraft	},
            {FenberaEventType.Marriage, FactTypeID.Marriage	},
            {FenberaEventType.MarriageBann, FactTypeID.MarriageBann	},
            {FenberaEventType.MarriageContract, FactTypeID.MarriageContract	},
            {FenberaEventType.MarriageLicense, FactTypeID.MarriageLicense	},
            {FenberaEventType.MarriageSettlement, FactTypeID.MarriageSettlement	},
            {FenberaEventType.MilitaryId, FactTypeID.MilitarySerialNumber	},
            {FenberaEventType.Namesake, FactTypeID.Namesake	},
            {FenberaEventType.Nationality, FactTypeID.Nationality	},
            {FenberaEventType.Naturalization, FactTypeID.Naturalization	},
            {FenberaEventType.ChildrenCount, FactTypeID.ChildrenCountEvent	},
            {FenberaEventType.MarriageCount , FactTypeID.NumberOfMarriages	},
            {FenberaEventType.Occupation, FactTypeID.Occupation	},
            {FenberaEventType.Ordinance, FactTypeID.Ordinance	},
            {FenberaEventType.Note ,FactTypeID.Note    },
            {FenberaEventType.Ordination, FactTypeID.Ordination	},
            {FenberaEventType.Origin, FactTypeID.Origin	},
            {FenberaEventType.ScholasticAchievement, FactTypeID.ScholasticAchievement},
            {FenberaEventType.Address, FactTypeID.UserDefined	},
            {FenberaEventType.Email, FactTypeID.UserDefined	},
            {FenberaEventType.Phone, FactTypeID.UserDefined	},
            {FenberaEventType.WebAddress , FactTypeID.UserDefined	},
            {FenberaEventType.Probate, FactTypeID.Probate	},
            {FenberaEventType.Property, FactTypeID.Property	},
            {FenberaEventType.RecordFileNumber , FactTypeID.UserDefined	},
            {FenberaEventType.ReferenceNumber, FactTypeID.UserDefined	},
            {FenberaEventType.SealChildLDS, FactTypeID.SealToParentsLds	},
            {FenberaEventType.SealSpouseLDS, FactTypeID.SealToSpouseLds	},
            {FenberaEventType.Religion, FactTypeID.Religion	},
            {FenberaEventType.Residence, FactTypeID.Residence	},
            {FenberaEventType.SSN, FactTypeID.SSN },
            {FenberaEventType.Retirement, FactTypeID.Retirement	},
            {FenberaEventType.Separation, FactTypeID.Separation	},
            {FenberaEventType.Stillbirth, FactTypeID.Stillbirth},
            {FenberaEventType.Unknown, FactTypeID.UserDefined	},
            {FenberaEventType.Age , FactTypeID.UserDefined	},
            {FenberaEventType.Sex , FactTypeID.UserDefined	},
            {FenberaEventType.Title, FactTypeID.Title	},
            {FenberaEventType.AKA, FactTypeID.UserDefined	},
            {FenberaEventType.Weight, FactTypeID.Weight	},
            { FenberaEventType.Will ,FactTypeID.Will    },
        };


        /// <summary>
        /// Maps a business fact type to its Fenbera event type by ID alone. The fact type's Label
        /// and Name are never read, so every custom fact type leaves as the same event type
        /// whatever its label. value must not be null, because its ID is read before anything else
        /// and a null value would throw NullReferenceException.
        /// </summary>
        protected override FenberaEventType BusinessToOther(IEntityTranslatorService service, IFactType value)
        {            
            // An ID with no mapTo entry is handled here instead of reaching the indexer below,
            // which would throw KeyNotFoundException for a missing key.
            if (!mapTo.ContainsKey(value.ID))
            {
                // mapTo also sends FactTypeID.UserDefined to CustomEvent. An unlisted ID and a
                // user-defined one therefore produce the same outbound value, and the Fenbera side
                // cannot tell them apart.
                return FenberaEventType.CustomEvent;
            }
            // The key was just found, so this indexer cannot throw. For some pairs the member
            // names differ between the two enums. For example, MedicalCondition returns Medical
            // and MilitarySerialNumber returns MilitaryId.
            return mapTo[value.ID];            
        }

        /// <summary>
        /// Builds a business fact type for an incoming event type. Each successful call constructs
        /// a new FactType object, so two results for the same event type are separate instances,
        /// and callers comparing them should not rely on reference equality.
        /// </summary>
        protected override IFactType OtherToBusiness(IEntityTranslatorService service, FenberaEventType value)
        {
            // An event type with no mapFrom entry is the only case that ends in null. The
            // UserDefined branch below applies only to event types that are listed as mapping to
            // it, not to every unlisted one.
            if (mapFrom.ContainsKey(value))
            {
                // Many keys share the UserDefined value, so for those keys the id alone no longer
                // tells which event type arrived. That is why value is still needed below to label
                // the result.
                FactTypeID id = mapFrom[value];
                // The custom type is checked first because those event types need their own
                // label; it has no default data, so without this check they could not be built.
                if (id == FactTypeID.UserDefined)
                {
                    // Every event type that maps to the custom type becomes a new custom fact type
                    // whose Label is the enum member name and whose Name is always "EVEN". For
                    // example, Phone comes back labelled "Phone". The Label is the only thing
                    // that tells these incoming types apart.
                    return new TaldaTor.Shared.Data.FactType(new FactTypeData { ID = FactTypeID.UserDefined, Label = value.ToString(), Name = "EVEN" });
                }
                // Every other mapped event type takes the default data for its FactTypeID, and
                // only the id is passed. For example, Medical looks up MedicalCondition and
                // returns a FactType built from GetDefault(MedicalCondition). Its name and label
                // therefore come from the business side's defaults, not from the incoming enum
                // member.
                return new TaldaTor.Shared.Data.FactType(FactTypeData.GetDefault(id));
            }
            // Null, rather than an exception, signals an event type that mapFrom does not list.
            // Each caller must check the result before reading it.
            return null;
        }
    }
}
