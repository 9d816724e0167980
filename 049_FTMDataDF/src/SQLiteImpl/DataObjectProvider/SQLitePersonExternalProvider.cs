/*
 * Provides data access for the PersonExternal table on top of the shared SQLite data object
 * provider. Committing its constraints commits the person provider. New rows default to PersonID
 * 0, ProviderID 0 and an empty ExternalID.
 */
namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
	using System.Collections.Generic;
	using FTM.Data.DF.DataObjectProvider;


	internal class SQLitePersonExternalProvider : SQLiteDataObjectProvider, IPersonExternalProvider, IDataObjectProvider
	{
		public SQLitePersonExternalProvider(ISQLiteDatabaseManager databaseManager)
			: base(databaseManager)
		{
		}

		public override string TableName => "PersonExternal";


		protected override void CommitConstraints()
		{
			this.DatabaseManager.PersonProvider.Commit();
		}

		protected override IDictionary<string, object> DefaultValues()
		{
			var defaultvalues = new Dictionary<string, object>
				{
					{"PersonID", 0},
					{"ProviderID", 0},
					{"ExternalID", ""},
				};
			return defaultvalues;
		}
	}
}
