/*
 * Reads and writes the Tag table, and finds the tags attached to one object by joining TagLink
 * rows to Tag rows.
 */
using System.Collections.Generic;
using System.Data.SQLite;

using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.DataObjects;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    internal class SQLiteCategoryProvider : SQLiteDataObjectProvider, ICategoryProvider
    {
        public SQLiteCategoryProvider(ISQLiteDatabaseManager databaseManager)
            : base(databaseManager)
        {
        }

        public override string TableName { get { return "Tag"; } }

        protected override IDictionary<string, object> DefaultValues()
        {
            return new Dictionary<string, object>()
            {
                { "Name", "" },
                { "IsSystem", 0 },
                { "Emphasize", 0 },
            };
        }

        public IList<IDataObject> GetTagsLinkedToObject(long objectID, long objectLinkTableID)
        {
            // Both providers are committed first so the query below sees changes that either one
            // has not yet written.
            Commit();
            DatabaseManager.CategoryLinkProvider.Commit();

            // Placeholders bind in order: objectID to LinkID, then objectLinkTableID to
            // LinkTableID.
            string queryStr = "SELECT t.* FROM TagLink tl JOIN Tag t ON tl.TagID = t.ID WHERE tl.LinkID = ? AND tl.LinkTableID = ?";
            return GetObjectsByQuery(queryStr, new object[] { objectID, objectLinkTableID });
        }
    }
}
