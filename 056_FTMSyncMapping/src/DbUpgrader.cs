using System;

namespace FTM.Sync.Mapping
{
	internal class DbUpgrader
	{
		/// <summary>
		/// Schema version the code expects; it equals the last step constant, so UpgradeDatabase
		/// does nothing for a database already stamped 8.
		/// </summary>
		public const double DbUserVersion = 8.0;

		/// <summary>
		/// Step thresholds in ascending order: a database whose version is below a constant gets
		/// that constant's step. No constant or step uses 5.0, so a stored 5 goes straight to the
		/// step that writes 6.
		/// </summary>
		public const double SyncDbVersion2012GM = 0.0;
		public const double SyncDbVersion2012Patch1 = 1.0;
		public const double SyncDbVersion2012PreSyncV2 = 2.0;
		public const double SyncDbVersion2012SyncV2 = 3.0;
		public const double SyncDbVersion2014Alpha = 4.0;
		public const double SyncDbVersion2014Beta = 6.0;
		public const double SyncDbVersion2014RC1 = 7.0;
		public const double SyncDbVersion2014Patch3 = 8.0;

		/// <summary>
		/// A null scalar leaves the result at 0.0, and TryParse sets its out value to 0 on failure,
		/// so unparseable text also yields 0.0, which UpgradeDatabase treats as the oldest schema.
		/// </summary>
		public static double GetCurrentUserVersion(System.Data.SQLite.SQLiteConnection sqlConnection)
		{
			double existingVersion = 0.0;
			using (var command = sqlConnection.CreateCommand())
			{
				command.CommandText = "PRAGMA user_version";
				var result = command.ExecuteScalar();
				if (result != null)
				{
					double.TryParse(result.ToString(), out existingVersion);
				}
			}

			return existingVersion;
		}

		/// <summary>
		/// Each if compares the caller's curVersion, not the version the previous step wrote. A
		/// database at 3.0 therefore runs the steps to 4, 6, 7 and 8 in that order, and a
		/// curVersion above 8 fails every check so nothing runs.
		/// </summary>
		internal static void UpgradeDatabase(System.Data.SQLite.SQLiteConnection dbConnection, double curVersion)
		{
			if (curVersion == DbUserVersion)
				return;

			// One command is reused for every step; the order matters because the later steps read
			// the version stamps written by the earlier ones.
			using (var dbCommand = dbConnection.CreateCommand())
			{
				if (curVersion < SyncDbVersion2012Patch1)
					UpgradeDatabaseToVersion1(dbCommand);

				if (curVersion < SyncDbVersion2012PreSyncV2)
					UpgradeDatabaseToVersion2(dbCommand);

				if (curVersion < SyncDbVersion2012SyncV2)
					UpgradeDatabaseToVersion3(dbCommand);

				if (curVersion < SyncDbVersion2014Alpha)
					UpgradeDatabaseToVersion4(dbCommand);

				if (curVersion < SyncDbVersion2014Beta)
					UpgradeDatabaseToVersion6(dbCommand);

				if (curVersion < SyncDbVersion2014RC1)
					UpgradeDatabaseToVersion7(dbCommand);

				if (curVersion < SyncDbVersion2014Patch3)
					UpgradeDatabaseToVersion8(dbCommand);
			}
		}

		private static void UpdateDatabaseVersionNumber(System.Data.SQLite.SQLiteCommand dbCommand, double newVersion)
		{
			dbCommand.CommandText = string.Format("PRAGMA user_version={0}", newVersion);
			try
			{
				dbCommand.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// The version is stamped 1 even when the ALTER fails, for example because the column
		/// already exists.
		/// </summary>
		private static void UpgradeDatabaseToVersion1(System.Data.SQLite.SQLiteCommand dbCommand)
		{
			dbCommand.CommandText = "ALTER TABLE Media ADD COLUMN EndpointType NVARCHAR(1000)";
			try
			{
				dbCommand.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
			UpdateDatabaseVersionNumber(dbCommand, 1.0);
		}

		private static void UpgradeDatabaseToVersion2(System.Data.SQLite.SQLiteCommand dbCommand)
		{
			// Three statements in one command text create the Weblink table and its two unique
			// indexes; the version is stamped 2 whether or not they succeed.
			dbCommand.CommandText = "CREATE TABLE [Weblink] ([Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [FtmId] bigint NOT NULL UNIQUE, [AmtId] nvarchar(50) NOT NULL UNIQUE, [OwnerId] bigint NOT NULL, CONSTRAINT [FK_Weblink_Person] FOREIGN KEY ([OwnerId]) REFERENCES [Person] ([FtmId]));"
				+ "CREATE UNIQUE INDEX [IX_Weblink_FtmId] ON [Weblink] ([FtmId]); "
				+ "CREATE UNIQUE INDEX [IX_Weblink_AmtId] ON [Weblink] ([AmtId]);";

			try
			{
				dbCommand.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
			UpdateDatabaseVersionNumber(dbCommand, 2.0);
		}

		private static void UpgradeDatabaseToVersion3(System.Data.SQLite.SQLiteCommand dbCommand)
		{
			// The column is added with default 0 and then overwritten for every State row with the
			// value looked up below.
			dbCommand.CommandText = "ALTER TABLE [State] ADD COLUMN [HintsSyncState] integer NOT NULL default '0';";
			try
			{
				dbCommand.ExecuteNonQuery();

				// UPDATE [State] used to have an empty [HintsSyncState] default so we need to set this to the existing value or SYNC_NOTHING
				int hintsSyncState = 0;
				// ExecuteScalar returns the first column of the first row, so only one TreeId is
				// used. With no row, an unparseable id or no project found, every row is set to 0.
				dbCommand.CommandText = "SELECT TreeId from [State];";
				var treeId = dbCommand.ExecuteScalar();
				long treeIdAsLong;
				if (treeId != null && long.TryParse(treeId.ToString(), out treeIdAsLong))
				{
					var syncState = new Sync.Shared.SyncProjects(true, false).FindProject(treeIdAsLong);
					if (syncState != null)
					{
						hintsSyncState = (int)syncState.HintsSyncState;
					}
				}

				// The ALTER and this UPDATE share one try block, so a failed ALTER skips the
				// UPDATE, yet the version is still stamped 3 after the catch.
				dbCommand.CommandText = "UPDATE [State] set HintsSyncState = " + hintsSyncState + ";";
				dbCommand.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
			UpdateDatabaseVersionNumber(dbCommand, 3.0);
		}

		private static void UpgradeDatabaseToVersion4(System.Data.SQLite.SQLiteCommand dbCommand)
		{
			// Unlike steps 1 to 3, the version is stamped 4 only when the CREATE succeeds, so a
			// failure leaves the stored version below 4.
			dbCommand.CommandText = "CREATE TABLE [FactDelete] ([Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [FtmId] nvarchar(50) NOT NULL UNIQUE, [AmtId] nvarchar(50) NOT NULL UNIQUE, [OwnerId] bigint NOT NULL, CONSTRAINT [FK_Fact_Person] FOREIGN KEY ([OwnerId]) REFERENCES [Person] ([FtmId]))";
			try
			{
				dbCommand.ExecuteNonQuery();
				UpdateDatabaseVersionNumber(dbCommand, 4.0);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
		}

		private static void UpgradeDatabaseToVersion6(System.Data.SQLite.SQLiteCommand dbCommand)
		{
			// If the step to 4 did not record 4, this step returns without running its script, and
			// so does the step to 7 through its own check.
			if (GetCurrentUserVersion(dbCommand.Connection) < SyncDbVersion2014Alpha)
				return;
			try
			{
				dbCommand.CommandText = Mapping.Properties.Resources.AlterTables2012To2014;
				dbCommand.ExecuteNonQuery();
				UpdateDatabaseVersionNumber(dbCommand, 6.0);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
		}

		private static void UpgradeDatabaseToVersion7(System.Data.SQLite.SQLiteCommand dbCommand)
		{
			// Requires a stored version of at least 6, so this script runs only once the step to 6
			// has succeeded, now or in an earlier upgrade.
			if (GetCurrentUserVersion(dbCommand.Connection) < SyncDbVersion2014Beta)
				return;
			try
			{
				dbCommand.CommandText = Mapping.Properties.Resources.AlterTables2014RC1;
				dbCommand.ExecuteNonQuery();
				UpdateDatabaseVersionNumber(dbCommand, 7.0);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
		}

		private static void UpgradeDatabaseToVersion8(System.Data.SQLite.SQLiteCommand dbCommand)
		{
			dbCommand.CommandText = "ALTER TABLE [Person] ADD COLUMN [FamilySearchId] NVARCHAR(20);";
			try
			{
				dbCommand.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
			// The column is added whatever the stored version is, but 8 is stamped only when 7 or
			// higher is stored, so a database whose earlier step failed gets the column and keeps
			// its lower version.
			if (GetCurrentUserVersion(dbCommand.Connection) >= SyncDbVersion2014RC1)
				UpdateDatabaseVersionNumber(dbCommand, 8.0);
		}
	}
}
