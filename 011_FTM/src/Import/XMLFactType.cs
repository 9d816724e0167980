using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data.DB;
using FTM.Data.NextDB;
using TaldaTor.Shared.Interfaces;

namespace FTM.Import
{
    /// <summary>
    /// The tree's fact type for a tag of the preprocessed records: the GEDCOM tags of the built-in
    /// types first, then a type of the tree with that name, else a new custom type.
    /// </summary>
    internal class XMLFactType
    {
        private readonly IFtmDatabaseNext _db;
        private readonly Dictionary<string, FactTypeID> _custom = new Dictionary<string, FactTypeID>(StringComparer.OrdinalIgnoreCase);

        public XMLFactType(IFtmDatabaseNext db)
        {
            _db = db;
        }

        public FactTypeID Get(string tag, bool forInd)
        {
            var entry = (forInd ? GedcomFactTypes.IndTags : GedcomFactTypes.MrgTags)
                .FirstOrDefault(t => string.Equals(t.tag, tag, StringComparison.OrdinalIgnoreCase));
            if (entry != null)
            {
                return entry.type;
            }

            string key = (forInd ? "I:" : "M:") + tag;
            FactTypeID found;
            if (_custom.TryGetValue(key, out found))
            {
                return found;
            }

            var dbType = _db.DbFactTypeManager.GetAll().FirstOrDefault(t =>
                string.Equals(t.Name, tag, StringComparison.OrdinalIgnoreCase)
                && (((FactTypeInfo)t.FactClass & (forInd ? FactTypeInfo.Person : FactTypeInfo.Union)) != 0));
            if (dbType == null)
            {
                dbType = new ImportDbWrapper(_db).CreateFactType(tag.StartsWith("_") ? tag : null, tag, forInd, !forInd);
            }
            found = (FactTypeID)dbType.ID;
            _custom[key] = found;
            return found;
        }
    }
}
