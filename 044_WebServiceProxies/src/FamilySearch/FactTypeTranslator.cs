using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Translators;
using FenberaEventType = Fenbera.PersonModel.EventType;

namespace WebServiceProxies.FamilySearch
{
    /// <summary>
    /// Translates fact types in both directions between the program's own IFactType and the person
    /// model's EventType, using two hand-kept lookup tables.
    /// </summary>
    internal class FactTypeTranslator : EntityMapperTranslator<IFactType, FenberaEventType>
    {
        /// <summary>
        /// Outbound table. Each FactTypeID key may appear only once, since a duplicate throws
        /// ArgumentException during construction. FactTypeIDs that are missing here, Generic among
        /// them, are not an error; BusinessToOther sends them as EVEN.
        /// </summary>
        private Dictionary<FactTypeID, FenberaEventType> mapTo = new Dictionary<FactTypeID, FenberaEventType>()
        {
            { FactTypeID.Adoption		,     FenberaEventType.ADOP	},
            { FactTypeID.Baptism		,     FenberaEventType.BAPM	},
            { FactTypeID.BarMitzvah		,     FenberaEventType.BARM	},
            { FactTypeID.Event          ,     FenberaEventType.EVEN	},
            { FactTypeID.BatMitzvah     ,     FenberaEventType.BASM	},
            { FactTypeID.Blessing       ,     FenberaEventType.BLES	},
            { FactTypeID.BaptismLDS     ,     FenberaEventType.BAPL	},
            { FactTypeID.Burial         ,     FenberaEventType.BURI	},
            { FactTypeID.Caste          ,     FenberaEventType.CAST	},
            { FactTypeID.Cause          ,     FenberaEventType.CAUS	},
            { FactTypeID.Census         ,     FenberaEventType.CENS	},
            { FactTypeID.Birth          ,     FenberaEventType.BIRT	},
            { FactTypeID.Christening    ,     FenberaEventType.CHR	    },
            { FactTypeID.Circumcision   ,     FenberaEventType.CIRC	},
            { FactTypeID.Confirmation   ,     FenberaEventType.CONF	},
            { FactTypeID.ConfirmationLDS,     FenberaEventType.CONL	},
            { FactTypeID.Cremation      ,     FenberaEventType.CREM	},
            { FactTypeID.Degree         ,     FenberaEventType.DEGR	},
            { FactTypeID.PhysicalDescription, FenberaEventType.DSCR	},
            { FactTypeID.Divorce        ,     FenberaEventType.DIV    },
            { FactTypeID.DivorceFiled   ,     FenberaEventType.DIVF	},
            { FactTypeID.Education      ,     FenberaEventType.EDUC	},
            { FactTypeID.Death          ,     FenberaEventType.DEAT	},
            { FactTypeID.Elected        ,     FenberaEventType.ELEC	},
            { FactTypeID.DNA            ,     FenberaEventType.DNA	    },
            { FactTypeID.Arrival        ,     FenberaEventType.ARVL	},
            { FactTypeID.Departure      ,     FenberaEventType.DPRT	},
            { FactTypeID.Emigration     ,     FenberaEventType.EMIG	},
            { FactTypeID.Annulment      ,     FenberaEventType.ANUL	},
            { FactTypeID.AncestralFileNumber, FenberaEventType.AFN	    },
            { FactTypeID.Employment     ,     FenberaEventType.EMPL	},
            { FactTypeID.Endowment      ,     FenberaEventType.ENDL	},
            { FactTypeID.Proclamation,        FenberaEventType.ENGA	},
            { FactTypeID.Excommunication,     FenberaEventType.EXCM	},
            { FactTypeID.FirstCommunion ,     FenberaEventType.FCOM	},
            { FactTypeID.Funeral        ,     FenberaEventType.FUNL	},
            { FactTypeID.Graduation     ,     FenberaEventType.GRAD	},
            { FactTypeID.Illness        ,     FenberaEventType.ILLN	},
            { FactTypeID.Height         ,     FenberaEventType.HEIG	},
            { FactTypeID.Immigration    ,     FenberaEventType.IMMI	},
            { FactTypeID.MedicalCondition,    FenberaEventType.MDCL	},
            { FactTypeID.MilitaryService,     FenberaEventType.MILI	},
            { FactTypeID.Initiatory     ,     FenberaEventType.INIT	},
            { FactTypeID.Mission        ,     FenberaEventType.MISN	},
            { FactTypeID.MilitaryDraft  ,     FenberaEventType.MDRA	},
            { FactTypeID.Marriage       ,     FenberaEventType.MARR	},
            { FactTypeID.MarriageAnnouncement,FenberaEventType.MARB	},
            { FactTypeID.MarriageContract,    FenberaEventType.MARC	},
            { FactTypeID.MarriageLicense,     FenberaEventType.MARL	},
            { FactTypeID.MarriageSettlement,  FenberaEventType.MARS	},
            { FactTypeID.MilitarySerialNumber,FenberaEventType.MSER	},
            { FactTypeID.Namesake,            FenberaEventType.NAMS	},
            { FactTypeID.Nationality,         FenberaEventType.NATI	},
            { FactTypeID.Naturalization,      FenberaEventType.NATU	},
            { FactTypeID.NumberOfChildren,    FenberaEventType.NCHI	},
            { FactTypeID.NumberOfMarriages,   FenberaEventType.NMR	    },
            { FactTypeID.Occupation,          FenberaEventType.OCCU	},
            { FactTypeID.Ordinance,           FenberaEventType.ORDI	},
            { FactTypeID.Note               , FenberaEventType.NOT    },
            { FactTypeID.Ordination,          FenberaEventType.ORDN	},
            { FactTypeID.Origin,              FenberaEventType.ORIG	},
            { FactTypeID.ScholasticAchievement,FenberaEventType.SCHO   },
            { FactTypeID.Probate,             FenberaEventType.PROB	},
            { FactTypeID.Property,            FenberaEventType.PROP	},
            { FactTypeID.SealedToParents,     FenberaEventType.SLGC	},
            { FactTypeID.SealedToSpouse,      FenberaEventType.SLGS	},
            { FactTypeID.Religion,            FenberaEventType.RELI	},
            { FactTypeID.Residence,           FenberaEventType.RESI	},
            { FactTypeID.SocialSecurity,     FenberaEventType.IDNO   },
            { FactTypeID.Retirement,          FenberaEventType.RETI	},
            { FactTypeID.Separation,          FenberaEventType.SEPR	},
            { FactTypeID.Stillbirth,         FenberaEventType.STIL   },
            { FactTypeID.TitleOfNobility,    FenberaEventType.TITL	},
            { FactTypeID.Weight             ,FenberaEventType.WEIG   },
            { FactTypeID.Will               ,FenberaEventType.WILL   },
            };
        /// <summary>
        /// Inbound table. It is kept separately from mapTo and is not its inverse. Several event
        /// types (CHRA, EVEN, ADDR, EMAIL, PHON, WWW, RFN, REFN, NONE, AGE, SEX, NAME) all collapse
        /// to FactTypeID.Generic. As a result, a FactTypeID.Event fact sent out as EVEN comes back
        /// as Generic, not Event. A new mapping needs an entry here as well as in mapTo. Keys must
        /// be unique, because a duplicate key makes the collection initializer throw
        /// ArgumentException when the translator is constructed.
        /// </summary>
        private Dictionary<FenberaEventType, FactTypeID> mapFrom = new Dictionary<FenberaEventType, FactTypeID>()
        {
            {FenberaEventType.ADOP, FactTypeID.Adoption	},
            {FenberaEventType.BAPM, FactTypeID.Baptism	},
            {FenberaEventType.BARM, FactTypeID.BarMitzvah	},
            {FenberaEventType.BASM, FactTypeID.BatMitzvah	},
            {FenberaEventType.BLES, FactTypeID.Blessing	},
            {FenberaEventType.BAPL, FactTypeID.BaptismLDS	},
            {FenberaEventType.BURI, FactTypeID.Burial	},
            {FenberaEventType.CAST, FactTypeID.Caste	},
            {FenberaEventType.CAUS, FactTypeID.Cause	},
            {FenberaEventType.CENS, FactTypeID.Census	},
            {FenberaEventType.BIRT, FactTypeID.Birth	},
            {FenberaEventType.CHR , FactTypeID.Christening	},
            {FenberaEventType.CIRC, FactTypeID.Circumcision	},
            {FenberaEventType.CONF, FactTypeID.Confirmation	},
            {FenberaEventType.CONL, FactTypeID.ConfirmationLDS	},
            {FenberaEventType.CREM, FactTypeID.Cremation	},
            {FenberaEventType.DEGR, FactTypeID.Degree	},
            {FenberaEventType.DSCR, FactTypeID.PhysicalDescription	},
            {FenberaEventType.CHRA, FactTypeID.Generic	},
            {FenberaEventType.DIV , FactTypeID.Divorce	},
            {FenberaEventType.DIVF, FactTypeID.DivorceFiled	},
            {FenberaEventType.EDUC, FactTypeID.Education	},
            {FenberaEventType.EVEN, FactTypeID.Generic	},
            {FenberaEventType.DEAT, FactTypeID.Death	},
            {FenberaEventType.ELEC, FactTypeID.Elected	},
            {FenberaEventType.DNA , FactTypeID.DNA	},
            {FenberaEventType.ARVL, FactTypeID.Arrival	},
            {FenberaEventType.DPRT, FactTypeID.Departure	},
            {FenberaEventType.EMIG, FactTypeID.Emigration	},
            {FenberaEventType.ANUL, FactTypeID.Annulment	},
            {FenberaEventType.AFN , FactTypeID.AncestralFileNumber	},
            {FenberaEventType.EMPL, FactTypeID.Employment	},
            {FenberaEventType.ENDL, FactTypeID.Endowment	},
            {FenberaEventType.ENGA, FactTypeID.Proclamation	},
            {FenberaEventType.EXCM, FactTypeID.Excommunication	},
            {FenberaEventType.FCOM, FactTypeID.FirstCommunion	},
            {FenberaEventType.FUNL, FactTypeID.Funeral	},
            {FenberaEventType.GRAD, FactTypeID.Graduation	},
            {FenberaEventType.ILLN, FactTypeID.Illness	},
            {FenberaEventType.HEIG, FactTypeID.Height	},
            {FenberaEventType.IMMI, FactTypeID.Immigration	},
            {FenberaEventType.MDCL, FactTypeID.MedicalCondition	},
            {FenberaEventType.MILI, FactTypeID.MilitaryService	},
            {FenberaEventType.INIT, FactTypeID.Initiatory	},
            {FenberaEventType.MISN, FactTypeID.Mission	},
            {FenberaEventType.MDRA, FactTypeID.MilitaryDraft	},
            {FenberaEventType.MARR, FactTypeID.Marriage	},
            {FenberaEventType.MARB, FactTypeID.MarriageAnnouncement	},
            {FenberaEventType.MARC, FactTypeID.MarriageContract	},
            {FenberaEventType.MARL, FactTypeID.MarriageLicense	},
            {FenberaEventType.MARS, FactTypeID.MarriageSettlement	},
            {FenberaEventType.MSER, FactTypeID.MilitarySerialNumber	},
            {FenberaEventType.NAMS, FactTypeID.Namesake	},
            {FenberaEventType.NATI, FactTypeID.Nationality	},
            {FenberaEventType.NATU, FactTypeID.Naturalization	},
            {FenberaEventType.NCHI, FactTypeID.NumberOfChildren	},
            {FenberaEventType.NMR , FactTypeID.NumberOfMarriages	},
            {FenberaEventType.OCCU, FactTypeID.Occupation	},
            {FenberaEventType.ORDI, FactTypeID.Ordinance	},
            {FenberaEventType.NOT ,FactTypeID.Note    },
            {FenberaEventType.ORDN, FactTypeID.Ordination	},
            {FenberaEventType.ORIG, FactTypeID.Origin	},
            {FenberaEventType.SCHO, FactTypeID.ScholasticAchievement},
            {FenberaEventType.ADDR, FactTypeID.Generic	},
            {FenberaEventType.EMAIL, FactTypeID.Generic	},
            {FenberaEventType.PHON, FactTypeID.Generic	},
            {FenberaEventType.WWW , FactTypeID.Generic	},
            {FenberaEventType.PROB, FactTypeID.Probate	},
            {FenberaEventType.PROP, FactTypeID.Property	},
            {FenberaEventType.RFN , FactTypeID.Generic	},
            {FenberaEventType.REFN, FactTypeID.Generic	},
            {FenberaEventType.SLGC, FactTypeID.SealedToParents	},
            {FenberaEventType.SLGS, FactTypeID.SealedToSpouse	},
            {FenberaEventType.RELI, FactTypeID.Religion	},
            {FenberaEventType.RESI, FactTypeID.Residence	},
            {FenberaEventType.IDNO, FactTypeID.SocialSecurity },
            {FenberaEventType.RETI, FactTypeID.Retirement	},
            {FenberaEventType.SEPR, FactTypeID.Separation	},
            {FenberaEventType.STIL, FactTypeID.Stillbirth},
            {FenberaEventType.NONE, FactTypeID.Generic	},
            {FenberaEventType.AGE , FactTypeID.Generic	},
            {FenberaEventType.SEX , FactTypeID.Generic	},
            {FenberaEventType.TITL, FactTypeID.TitleOfNobility	},
            {FenberaEventType.NAME, FactTypeID.Generic	},
            {FenberaEventType.WEIG, FactTypeID.Weight	},
            { FenberaEventType.WILL ,FactTypeID.Will    },
        };


        /// <summary>
        /// Converts a fact type to its event type. The method reads value.ID directly, so value
        /// must not be null.
        /// </summary>
        protected override FenberaEventType BusinessToOther(IEntityTranslatorService service, IFactType value)
        {            
            if (!mapTo.ContainsKey(value.ID))
            {
                // Any fact type without a specific mapping is sent as the catch-all EVEN event, so
                // the outbound direction never fails on an unknown ID.
                return FenberaEventType.EVEN;
            }
            return mapTo[value.ID];            
        }

        /// <summary>
        /// Converts an incoming event type to a fact type. There are three possible results: a
        /// default fact type for a specific match, a labelled Generic fact for catch-all types, or
        /// null when there is no entry at all.
        /// </summary>
        protected override IFactType OtherToBusiness(IEntityTranslatorService service, FenberaEventType value)
        {
            if (mapFrom.ContainsKey(value))
            {
                FactTypeID id = mapFrom[value];
                // Generic is checked first because those event types need their own label. Without
                // this check they would all share the same default Generic data and could no
                // longer be told apart.
                if (id == FactTypeID.Generic)
                {
                    // Every event type that maps to Generic becomes a new Generic fact whose Label
                    // is the enum member name and whose Name is always "EVEN". For example, PHON
                    // comes back as a Generic fact labelled "PHON". The Label is the only thing
                    // that tells these incoming types apart.
                    return new TaldaTor.Shared.Data.FactType(new FactTypeData(FactTypeID.Generic) { Label = value.ToString(), Name = "EVEN"});
                }
                // Specific matches are built from the default data for the mapped ID. The incoming
                // event's name is not carried over.
                return new TaldaTor.Shared.Data.FactType(FactTypeData.GetDefault(id));
            }
            // Event types with no entry in mapFrom yield null rather than a fact. This includes
            // integer values cast to the enum that match no member. Callers must handle a null
            // result.
            return null;
        }
    }
}
