/*
 * Maps the TagLink table, whose rows tie a tag (TagID) to a row identified by LinkID in a table
 * identified by LinkTableID, onto the shared SQLite provider base with zeroed defaults.
 */
using System.Collections.Generic;

using FTM.Data.DF.DataObjectProvider;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    internal class SQLiteCategoryLinkProvider : SQLiteDataObjectProvider, ICategoryLinkProvider
    {
        public SQLiteCategoryLinkProvider(ISQLiteDatabaseManager databaseManager)
            : base(databaseManager)
        {
        }

        public override string TableName { get { return "TagLink"; } }

        /// <summary>
        /// Commits the Tag provider, whose rows TagLink refers to through TagID.
        /// </summary>
        protected override void CommitConstraints()
        {
            DatabaseManager.CategoryProvider.Commit();
        }

        protected override IDictionary<string, object> DefaultValues()
        {
            return new Dictionary<string, object>()
            {
                { "TagID", 0 },
                { "LinkID", 0 },
                { "LinkTableID", 0 },
            };
        }
    }
}
