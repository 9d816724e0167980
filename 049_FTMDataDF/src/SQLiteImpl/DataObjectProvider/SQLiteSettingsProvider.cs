/*
 * Provides access to the Setting table. New rows get an empty Name. Custom object ID management is
 * not supported here: calling it always throws NotImplementedException.
 */
using System;
using FTM.Data.DF.DataObjectProvider;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    internal class SQLiteSettingsProvider : SQLiteDataObjectProvider, ISettingsProvider
    {
        public SQLiteSettingsProvider(ISQLiteDatabaseManager databaseManager) : base(databaseManager)
        {
        }

        public override string TableName =>  "Setting";

        protected override System.Collections.Generic.IDictionary<string, object> DefaultValues()
        {
            return new System.Collections.Generic.Dictionary<string, object>()
            {
                { "Name", "" }
            };
        }

        public override void UseCustomObjectIDManagment()
        {
            throw  new NotImplementedException(nameof(this.UseCustomObjectIDManagment));
        }
    }
}
