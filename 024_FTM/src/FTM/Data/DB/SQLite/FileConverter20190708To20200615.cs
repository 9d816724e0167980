/*
 * Upgrades a SQLite file from version 20190708 to 20200615 by running embedded SQL scripts in a
 * fixed order inside the caller's transaction. Cloud_Media triggers, if that table exists, are
 * dropped first and recreated in the finally block, even when a step fails. The main script runs
 * first, then the sync script when the sync tables are valid, then the StickyNote rebuild. Inside
 * a TriggersJournalContext come the zero-ID fact fix, the update scripts, the DynamicFilterItem
 * SQL repair and finally the base conversion. The sync-table check is made once and reused for
 * both sync steps.
 */
using System;
using TaldaTor.Shared;
using FTM.Data.DF;
using System.Data.SQLite;
using FTM.Data.DB.Sync;
using FTM.Data.DB.SQLite.Journaling;
using FTM.Data.DB.SQLite.Properties;
using FTM.Data.DF.Utils;

namespace FTM.Data.DB.SQLite
{
    public class FileConverter20190708To20200615:SqLiteSourceFileConverterBase
    {       
        protected override bool IsFinalConverter => true;
        /// <summary>
        /// The base class reads this count; the reverse converter uses the same value of 16.
        /// </summary>
        protected override int CountOfSyncTables { get; } = 16;

        public FileConverter20190708To20200615()
        {
            OldVersion = 20190708;
            NewVersion = 20200615;
        }

        public override void ConvertInternal(SQLiteTransaction transaction, SQLiteConnection connection)
        {
            // Checked once before any script runs, so the finally block recreates triggers only
            // for a table that existed at the start.
            bool cloudMediaTableExists = SQLiteConnectionExtensions.IsTableExist(connection, "Cloud_Media", false);

            try
            {
                if (cloudMediaTableExists)
                {
                    using (SQLiteCommand cloudMediaTriggersCommand = connection.CreateCommand())
                    {
                        cloudMediaTriggersCommand.Transaction = transaction;
                        cloudMediaTriggersCommand.CommandText = FTM.Data.DF.Properties.Resources.Cloud_Media_DropTriggers;
                        cloudMediaTriggersCommand.ExecuteNonQuery();
                    }
                }

                // The schema scripts run before the update scripts inside the journal context, so
                // the updates work on the converted tables.
                Convert(transaction, connection);

                // This result also gates Update_Sync below, so both sync steps run or neither
                // does.
                bool isSyncTableExists = DoSyncTablesExistAndValid(connection);
                if (isSyncTableExists)
                {
                    ConvertSync(transaction, connection);
                }

                // Runs whatever the sync check found; the method itself returns early when there
                // is no StickyNote table.
                ConvertTVSync(transaction, connection);

                // The fact fix, the updates, the filter repair and the base conversion all run
                // before this context is disposed.
                using (new TriggersJournalContext(transaction, connection))
                {
                    using (SQLiteCommand factZeroIdFixerCommand = connection.CreateCommand())
                    {
                        factZeroIdFixerCommand.Transaction = transaction;
                        factZeroIdFixerCommand.CommandText = Resources.FixFactZeroID;
                        factZeroIdFixerCommand.ExecuteNonQuery();
                    }

                    Update(transaction, connection);
                    if (isSyncTableExists)
                    {
                        Update_Sync(transaction, connection);
                    }

                    //.Fix shared filter item broken SQL
                    DynamicFilterItemSqlFixer
                        .FixDynamicFilterItems(connection, transaction);

                    // The base conversion runs last, after every script for this version has been
                    // applied.
                    base.ConvertInternal(transaction, connection);
                }
            }
            finally
            {
                // Errors from recreating the triggers are swallowed, so they cannot replace an
                // exception already thrown by the conversion.
                try
                {
                    if (cloudMediaTableExists)
                    {
                        using (SQLiteCommand cloudMediaTriggersCommand = connection.CreateCommand())
                        {
                            cloudMediaTriggersCommand.Transaction = transaction;
                            cloudMediaTriggersCommand.CommandText = FTM.Data.DF.Properties.Resources.Cloud_Media_CreateTriggers;
                            cloudMediaTriggersCommand.ExecuteNonQuery();
                        }
                    }
                }
                catch { }
            }
        }

        private void ConvertSync(SQLiteTransaction transaction, SQLiteConnection connection)
        {
            using (SQLiteCommand syncCommand = connection.CreateCommand())
            {
                syncCommand.Transaction = transaction;
                syncCommand.CommandText = Resources.SQL20190708To20200615_Sync;
                syncCommand.ExecuteNonQuery();
            }
        }

        private void Convert(SQLiteTransaction transaction, SQLiteConnection connection)
        {
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = Resources.SQL20190708To20200615;
                command.ExecuteNonQuery();
            }
        }

        private void Update(SQLiteTransaction transaction, SQLiteConnection connection)
        {
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = Resources.SQL20190708To20200615_update;
                command.ExecuteNonQuery();
            }
        }

        private void Update_Sync(SQLiteTransaction transaction, SQLiteConnection connection)
        {
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = Resources.SQL20190708To20200615_Sync_update;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Fills the {0} slot of the StickyNote script with either the existing column name or NULL
        /// for each of AuthorID and AuthorPersonID, each followed by ", ". Example: a table whose
        /// CREATE statement mentions only AuthorID gives "AuthorID, NULL, ".
        /// </summary>
        private void ConvertTVSync(SQLiteTransaction transaction, SQLiteConnection connection)
        {
            if (SQLiteHelpers.IsTableExist(connection, "StickyNote", false))
            {
                var stickyNoteCreateStatement = SQLiteHelpers.GetCreationStatement(connection, "StickyNote");

                string columnsToAdd = "";
                // This is a case-insensitive substring search over the whole CREATE statement, not
                // a parse of the column list.
                if (stickyNoteCreateStatement.IndexOf("AuthorID", StringComparison.OrdinalIgnoreCase) != -1)
                {
                    columnsToAdd += "AuthorID, ";
                }
                else
                {
                    columnsToAdd += "NULL, ";
                }
                if (stickyNoteCreateStatement.IndexOf("AuthorPersonID", StringComparison.OrdinalIgnoreCase) != -1)
                {
                    columnsToAdd += "AuthorPersonID, ";
                }
                else
                {
                    columnsToAdd += "NULL, ";
                }

                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.Transaction = transaction;
                    command.CommandText = string.Format(Resources.SQL20190708To20200615_TV, columnsToAdd);
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
