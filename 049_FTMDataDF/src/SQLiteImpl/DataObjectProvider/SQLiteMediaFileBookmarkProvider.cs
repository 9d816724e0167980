/*
 * Provides the MediaFileBookmark table to the shared SQLite provider base. New rows default
 * MediaFileID to zero, and all other behavior comes from the base.
 */
namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    using System.Collections.Generic;
    using FTM.Data.DF.DataObjectProvider;

    internal class SQLiteMediaFileBookmarkProvider : SQLiteDataObjectProvider, IMediaFileBookmarkProvider
    {
        public SQLiteMediaFileBookmarkProvider(ISQLiteDatabaseManager databaseManager) : base(databaseManager)
        {
        }

        public override string TableName => "MediaFileBookmark";

        protected override IDictionary<string, object> DefaultValues()
        {
            return new Dictionary<string, object>()
            {
                { "MediaFileID", 0 },
            };
        }
    }
}
