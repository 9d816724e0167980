/*
 * Provides the FactType table to the shared SQLite provider base. It supplies the table name and
 * column defaults, and keeps a low ID range free when custom ID management is switched on.
 */
namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    using FTM.Data.DF.DataObjectProvider;
    using System.Collections.Generic;
    using System.Data.SQLite;

    internal class SQLiteFactTypeProvider : SQLiteDataObjectProvider, IFactTypeProvider
    {
        private const long FirstUserFactID = 1001;

        public SQLiteFactTypeProvider(ISQLiteDatabaseManager databaseManager) : base(databaseManager)
        {
        }

        public override string TableName => "FactType";

        protected override IDictionary<string, object> DefaultValues()
        {
            return new Dictionary<string, object>
            {
                { "Name", "" },
                { "ShortName", "" },
                { "Abbreviation", "" },
                { "FactClass", 0 },
                { "Tag", "" },
                { "FactCategory", 0 }
            };
        }

        public override void UseCustomObjectIDManagment()
        {
            var maxID = this.MaxID;
            // New IDs start at 1001 or above. With MaxID 250 the next free ID becomes 1001; with
            // MaxID 1500 it becomes 1501.
            _currentFreeID = maxID < FirstUserFactID ? FirstUserFactID : (maxID + 1);
        }
    }
}
