using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data.DB;
using FTM.Data.NextDB;
using TaldaTor.Shared.Interfaces;

namespace FTM.Import
{
    /// <summary>
    /// Maps GEDCOM tags to the tree's fact types for people and for families, and finds or makes
    /// the custom fact types named by EVEN/FACT TYPE lines, underscore tags and the custom labels
    /// an FTM header lists (preCustomInd, preCustomMrg: tag to label).
    /// </summary>
    internal class GedcomFactTypes
    {
        public static Dictionary<string, string> preCustomInd = new Dictionary<string, string>();
        public static Dictionary<string, string> preCustomMrg = new Dictionary<string, string>();

        internal static readonly GedcomFactType[] IndTags =
        {
            new GedcomFactType(FactTypeID.Birth, "BIRT"), new GedcomFactType(FactTypeID.Christening, "CHR"),
            new GedcomFactType(FactTypeID.Death, "DEAT"), new GedcomFactType(FactTypeID.Burial, "BURI"),
            new GedcomFactType(FactTypeID.Cremation, "CREM"), new GedcomFactType(FactTypeID.Adoption, "ADOP"),
            new GedcomFactType(FactTypeID.Baptism, "BAPM"), new GedcomFactType(FactTypeID.BarMitzvah, "BARM"),
            new GedcomFactType(FactTypeID.BatMitzvah, "BASM"), new GedcomFactType(FactTypeID.Blessing, "BLES"),
            new GedcomFactType(FactTypeID.AdultChristening, "CHRA"), new GedcomFactType(FactTypeID.Confirmation, "CONF"),
            new GedcomFactType(FactTypeID.FirstCommunion, "FCOM"), new GedcomFactType(FactTypeID.Ordination, "ORDN"),
            new GedcomFactType(FactTypeID.Naturalization, "NATU"), new GedcomFactType(FactTypeID.Emigration, "EMIG"),
            new GedcomFactType(FactTypeID.Immigration, "IMMI"), new GedcomFactType(FactTypeID.Census, "CENS"),
            new GedcomFactType(FactTypeID.Probate, "PROB"), new GedcomFactType(FactTypeID.Will, "WILL"),
            new GedcomFactType(FactTypeID.Graduation, "GRAD"), new GedcomFactType(FactTypeID.Retirement, "RETI"),
            new GedcomFactType(FactTypeID.Caste, "CAST"), new GedcomFactType(FactTypeID.Description, "DSCR"),
            new GedcomFactType(FactTypeID.Education, "EDUC"), new GedcomFactType(FactTypeID.Nationality, "NATI"),
            new GedcomFactType(FactTypeID.Occupation, "OCCU"), new GedcomFactType(FactTypeID.Property, "PROP"),
            new GedcomFactType(FactTypeID.Religion, "RELI"), new GedcomFactType(FactTypeID.Residence, "RESI"),
            new GedcomFactType(FactTypeID.SSN, "SSN"), new GedcomFactType(FactTypeID.Title, "TITL"),
            new GedcomFactType(FactTypeID.BaptismLds, "BAPL"), new GedcomFactType(FactTypeID.ConfirmationLds, "CONL"),
            new GedcomFactType(FactTypeID.EndowmentLds, "ENDL"), new GedcomFactType(FactTypeID.SealToParentsLds, "SLGC"),
            new GedcomFactType(FactTypeID.AKA, "ALIA"), new GedcomFactType(FactTypeID.Arrival, "ARVL"),
            new GedcomFactType(FactTypeID.Departure, "DPRT"), new GedcomFactType(FactTypeID.Military, "_MILT"),
            new GedcomFactType(FactTypeID.MilitaryID, "_MILTID"), new GedcomFactType(FactTypeID.Medical, "_MDCL"),
            new GedcomFactType(FactTypeID.Height, "_HEIG"), new GedcomFactType(FactTypeID.Weight, "_WEIG"),
            new GedcomFactType(FactTypeID.DNA, "_DNA"), new GedcomFactType(FactTypeID.Elected, "_ELEC"),
            new GedcomFactType(FactTypeID.Employment, "_EMPLOY"), new GedcomFactType(FactTypeID.Excommunication, "_EXCM"),
            new GedcomFactType(FactTypeID.Funeral, "_FUN"), new GedcomFactType(FactTypeID.Mission, "_MISN"),
            new GedcomFactType(FactTypeID.Namesake, "_NAMS"), new GedcomFactType(FactTypeID.Degree, "_DEG"),
            new GedcomFactType(FactTypeID.Circumcision, "_CIRC"), new GedcomFactType(FactTypeID.Email, "EMAIL"),
            new GedcomFactType(FactTypeID.WebAddress, "WWW"), new GedcomFactType(FactTypeID.PhoneNumber, "PHON"),
        };

        internal static readonly GedcomFactType[] MrgTags =
        {
            new GedcomFactType(FactTypeID.Marriage, "MARR"), new GedcomFactType(FactTypeID.Annulment, "ANUL"),
            new GedcomFactType(FactTypeID.Divorce, "DIV"), new GedcomFactType(FactTypeID.DivorceFiled, "DIVF"),
            new GedcomFactType(FactTypeID.Engagement, "ENGA"), new GedcomFactType(FactTypeID.MarriageBann, "MARB"),
            new GedcomFactType(FactTypeID.MarriageContract, "MARC"), new GedcomFactType(FactTypeID.MarriageLicense, "MARL"),
            new GedcomFactType(FactTypeID.MarriageSettlement, "MARS"), new GedcomFactType(FactTypeID.SealToSpouseLds, "SLGS"),
            new GedcomFactType(FactTypeID.Separation, "_SEPR"), new GedcomFactType(FactTypeID.Residence, "RESI"),
            new GedcomFactType(FactTypeID.Census, "CENS"),
        };

        private readonly IFtmDatabaseNext _db;
        private readonly GedcomImportProvider _provider;
        private readonly Dictionary<string, ImportFactType> _custom = new Dictionary<string, ImportFactType>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, ImportFactType> _byKey = new Dictionary<string, ImportFactType>();

        public GedcomFactTypes(IFtmDatabaseNext db, GedcomImportProvider provider)
        {
            _db = db;
            _provider = provider;
        }

        public ImportFactType GetTaggedInd(string tag)
        {
            return Tagged(IndTags, tag, true);
        }

        public ImportFactType GetTaggedMrg(string tag)
        {
            return Tagged(MrgTags, tag, false);
        }

        private ImportFactType Tagged(GedcomFactType[] table, string tag, bool forInd)
        {
            var entry = table.FirstOrDefault(t => t.tag == tag);
            if (entry == null)
            {
                return null;
            }
            var dbType = _db.DbFactTypeManager.Get(entry.type);
            return dbType != null ? new ImportFactType(dbType) : new ImportFactType(entry.type, tag, forInd, !forInd);
        }

        /// <summary>
        /// A tag the header lists stands for its label; any other text is the type's name.
        /// </summary>
        public ImportFactType GetCustomInd(string tagOrName)
        {
            return Custom(preCustomInd, tagOrName, true);
        }

        public ImportFactType GetCustomMrg(string tagOrName)
        {
            return Custom(preCustomMrg, tagOrName, false);
        }

        private ImportFactType Custom(Dictionary<string, string> labels, string tagOrName, bool forInd)
        {
            if (string.IsNullOrEmpty(tagOrName))
            {
                return null;
            }
            string name;
            if (labels == null || !labels.TryGetValue(tagOrName, out name))
            {
                name = tagOrName;
            }
            string key = (forInd ? "I:" : "M:") + name;
            ImportFactType found;
            if (_custom.TryGetValue(key, out found))
            {
                return found;
            }

            var dbType = _db.DbFactTypeManager.GetAll().FirstOrDefault(t =>
                string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)
                && (((FactTypeInfo)t.FactClass & (forInd ? FactTypeInfo.Person : FactTypeInfo.Union)) != 0));
            if (dbType == null)
            {
                dbType = _provider.DbWrapper.CreateFactType(tagOrName.StartsWith("_") ? tagOrName : null, name, forInd, !forInd);
            }
            found = new ImportFactType(dbType);
            _custom[key] = found;
            return found;
        }

        /// <summary>
        /// The fact type a definition record names; one not seen before is a new custom type.
        /// </summary>
        public ImportFactType Get(string key)
        {
            ImportFactType found;
            if (!_byKey.TryGetValue(key ?? string.Empty, out found))
            {
                found = new ImportFactType(PredefinedFactType.Custom, key, true, false);
                _byKey[key ?? string.Empty] = found;
            }
            return found;
        }

        /// <summary>
        /// Stores a custom type read from a definition record, so later events of that name use it.
        /// </summary>
        public void Put(ImportFactType factType)
        {
            var dbType = _provider.DbWrapper.CreateFactType(null, factType.Name, factType.IsForInd, factType.IsForMrg);
            if (!string.IsNullOrEmpty(factType.ShortName))
            {
                dbType.ShortName = factType.ShortName;
            }
            if (!string.IsNullOrEmpty(factType._abbrev))
            {
                dbType.Abbreviation = factType._abbrev;
            }
            dbType.Save();
            factType._factTypeId = dbType.ID;
            _custom[(factType.IsForInd ? "I:" : "M:") + factType.Name] = factType;
            if (factType.IsForInd && factType.IsForMrg)
            {
                _custom["M:" + factType.Name] = factType;
            }
        }
    }
}
