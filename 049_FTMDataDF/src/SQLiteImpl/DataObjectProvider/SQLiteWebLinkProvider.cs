namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    using System.Collections.Generic;
    using FTM.Data.DF.DataObjectProvider;

    /// <summary>
    /// Storage for the WebLink table: a title and URL linked to an object (LinkID, LinkTableID).
    /// </summary>
    internal class SQLiteWebLinkProvider : SQLiteDataObjectProvider, IWebLinkProvider
    {
        public SQLiteWebLinkProvider(ISQLiteDatabaseManager databaseManager) : base(databaseManager)
        {
        }

        public override string TableName => "WebLink";

        protected override IDictionary<string, object> DefaultValues()
        {
            return new Dictionary<string, object>()
            {
                { "LinkID", 0 },
                { "LinkTableID", 0 },
            };
        }
    }
}
