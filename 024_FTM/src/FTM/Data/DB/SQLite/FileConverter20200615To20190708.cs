/*
 * Downgrades a SQLite file from version 20200615 to 20190708. It runs the StickyNote script and
 * then the main schema script in the caller's transaction, and finishes with the base conversion.
 */
using FTM.Data.DF;
using System.Data.SQLite;
using TaldaTor.Shared;
using FTM.Data.DB.SQLite.Properties;

namespace FTM.Data.DB.SQLite
{
    public class FileConverter20200615To20190708: SqLiteSourceFileConverterBase
    {
        protected override int CountOfSyncTables { get; } = 16;

        public FileConverter20200615To20190708()
        {
            OldVersion = 20200615;
            NewVersion = 20190708;
        }

        public override void ConvertInternal(SQLiteTransaction transaction, SQLiteConnection connection)
        {
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.Transaction = transaction;
                // The StickyNote script runs before the main downgrade script, the reverse of the
                // upgrade order.
                command.CommandText = Resources.SQL20200615To20190708_TV;
                command.ExecuteNonQuery();

            }

            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = Resources.SQL20200615To20190708;
                command.ExecuteNonQuery();

            }

            base.ConvertInternal(transaction, connection);
        }
    }
}
