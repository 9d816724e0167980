/*
 * Provides access to the Repository table. New rows start with an empty Name.
 */
using System.Collections.Generic;
using FTM.Data.DF.DataObjectProvider;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    internal class SQLiteRepositoryProvider : SQLiteDataObjectProvider, IRepositoryProvider
    {
        public SQLiteRepositoryProvider(ISQLiteDatabaseManager databaseManager) : base(databaseManager)
        {
        }

        public override string TableName =>  "Repository";

        protected override IDictionary<string, object> DefaultValues()
        {
            return new System.Collections.Generic.Dictionary<string, object>()
            {
                { "Name", "" }
            };
        }

        /// <summary>
        /// Returns the ID of every repository row. If the base query yields null, an empty list is
        /// returned instead.
        /// </summary>
        public IList<long> GetAllIDs()
        {
            return GetObjectIDsByQuery($"SELECT ID FROM {TableName}", System.Array.Empty<object>()) ?? new List<long>();
        }
    }
}
