/*
 * Converts a SQLite file from version 20190522 to 20190614. It drops every table whose name
 * matches the ResultSet_ pattern and clears the ResultSetIsReady flag on all DynamicFilter rows,
 * then hands over to the base conversion. The table names are read first through a guarded query.
 * The DROP statements and the UPDATE then go to the database as one batch on the caller's
 * transaction, before the base step runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;

namespace FTM.Data.DB.SQLite
{
    /// <summary>
    /// Конвертер базы данных с 20190522 на 20190614
    /// </summary>
    public class FileConverter20190522To20190614 : SqLiteSourceFileConverterBase
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public FileConverter20190522To20190614()
        {
            OldVersion = 20190522;
            NewVersion = 20190614;
        }

        /// <summary>
        /// Количество таблиц
        /// </summary>
        protected override int CountOfSyncTables => 15;

        /// <summary>
        /// Конвертирование
        /// </summary>
        /// <param name="transaction">транзакция</param>
        /// <param name="connection">соединение</param>
        public override void ConvertInternal(SQLiteTransaction transaction, SQLiteConnection connection)
        {
            StringBuilder sb = new StringBuilder();

            foreach (var dropTableName in GetResultSetTableNames(connection))
            {
                // Doubling each inner double quote escapes the name as a quoted identifier, so a
                // table named a"b becomes DROP TABLE "a""b".
                sb.AppendLine($"DROP TABLE \"{dropTableName.Replace("\"", "\"\"")}\";");
            }
            // Marks every filter's result set as not ready, since the ResultSet_ tables are
            // dropped earlier in this same batch.
            sb.AppendLine("UPDATE DynamicFilter SET ResultSetIsReady = 0;");

            using (var cmd = connection.CreateCommand())
            {
                cmd.Transaction = transaction;
                cmd.CommandText = sb.ToString();
                cmd.ExecuteNonQuery();
            }

            base.ConvertInternal(transaction, connection);
        }

        private static IEnumerable<string> GetResultSetTableNames(SQLiteConnection connection)
        {
            try
            {
                // ToList runs the lazy query here, inside the try, so a read error is caught; on
                // any failure the list is empty and only the UPDATE is executed.
                return GetResultSetTableNamesInternal(connection).ToList();
            }
            catch { }
            return Enumerable.Empty<string>();
        }

        private static IEnumerable<string> GetResultSetTableNamesInternal(SQLiteConnection connection)
        {
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = @"SELECT name FROM sqlite_master WHERE type = 'table' and name LIKE 'ResultSet_%'";
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        yield return reader.GetString(0);
                    }
                }
            }
        }
    }
}
