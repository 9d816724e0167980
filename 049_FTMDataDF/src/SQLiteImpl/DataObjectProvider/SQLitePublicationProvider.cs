namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    using System.Collections.Generic;
    using FTM.Data.DF.DataObjectProvider;

    /// <summary>
    /// Storage for the Publication table (saved charts, reports and books).
    /// </summary>
    internal class SQLitePublicationProvider : SQLiteDataObjectProvider, IPublicationProvider
    {
        public SQLitePublicationProvider(ISQLiteDatabaseManager databaseManager) : base(databaseManager)
        {
        }

        public override string TableName => "Publication";

        protected override string UpdateDateColumnTitle => "ModifyDate";

        protected override IDictionary<string, object> DefaultValues()
        {
            return new Dictionary<string, object>()
            {
                { "Name", "" },
            };
        }

        /// <summary>
        /// The first publication with exactly this name, or null.
        /// </summary>
        public long? FindByName(string name)
        {
            Commit();
            var ids = GetObjectIDsByQuery($"SELECT ID FROM {TableName} WHERE Name = ? LIMIT 1", name);
            return ids.Count > 0 ? ids[0] : (long?)null;
        }
    }
}
