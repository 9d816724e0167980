using FTM.Data.DB;
using TaldaTor.Shared.Interfaces;

namespace FTM.Import
{
    /// <summary>
    /// A fact type as the import uses it: its id, names and whether people or families carry it.
    /// Ids below 1000 are the built-in types.
    /// </summary>
    public class ImportFactType
    {
        internal FactTypeID _factTypeId;
        internal string _abbrev;

        public ImportFactType(FactTypeID factTypeId, string name, bool isForInd, bool isForMrg)
        {
            _factTypeId = factTypeId;
            Name = name;
            ShortName = name;
            IsForInd = isForInd;
            IsForMrg = isForMrg;
        }

        public ImportFactType(IDbFactType dbFactType)
            : this(dbFactType.ID, dbFactType.Name,
                  ((FactTypeInfo)dbFactType.FactClass & FactTypeInfo.Person) != 0,
                  ((FactTypeInfo)dbFactType.FactClass & FactTypeInfo.Union) != 0)
        {
            ShortName = dbFactType.ShortName;
            _abbrev = dbFactType.Abbreviation;
        }

        public int FactTypeId
        {
            get { return _factTypeId; }
        }

        public string Name { get; set; }

        public string ShortName { get; set; }

        public bool IsForInd { get; set; }

        public bool IsForMrg { get; set; }
    }
}
