/*
 * Converts a SQLite file from version 20190614 down to 20190522 by splitting the shared
 * DynamicFilterResultSet table into one ResultSet_{ID} table per DynamicFilter row. It first
 * checks whether the shared table exists, then reads the filter IDs. It builds one SQL batch of
 * CREATE TABLE statements, optional INSERT ... SELECT copies and a final DROP. That batch runs on
 * the caller's transaction, and the base conversion follows. Both lookups swallow errors, so a
 * missing table leads to fewer statements rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using FTM.Data.DF.Utils;

namespace FTM.Data.DB.SQLite
{
    /// <summary>
    /// Конвертер базы данных с 20190614 на 20190522
    /// </summary>
    public class FileConverter20190614To20190522 : SqLiteSourceFileConverterBase
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public FileConverter20190614To20190522()
        {
            OldVersion = 20190614;
            NewVersion = 20190522;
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
            // Checked before any SQL is built, so the copy statements and the DROP are emitted
            // only when there is a source table to read from.
            bool dynamicFilterResultSetExists = IsDynamicFilterResultSetExists(connection);

            StringBuilder sb = new StringBuilder();

            foreach (var id in GetResultSetTableIds(connection))
            {
                // Creates one table per filter ID; for IDs 3 and 7 this gives ResultSet_3 and
                // ResultSet_7. The ID is a 64-bit integer, so the formatted name holds only digits
                // and perhaps a minus sign.
                sb.AppendFormat(
                    "CREATE TABLE ResultSet_{0} (\r\n" +
                    "                ID INTEGER PRIMARY KEY,\r\n" +
                    "                PersonID INTEGER,\r\n" +
                    "                ColorIndex INTEGER NOT NULL DEFAULT 0,\r\n" +
                    "                UID TEXT,\r\n" +
                    "                CONSTRAINT CT_ResultSet UNIQUE(PersonID ASC, ColorIndex ASC)\r\n" +
                    "                ); " + Environment.NewLine,
                    id);
                if (dynamicFilterResultSetExists)
                {
                    // Both {0} take the same ID, so rows with DynamicFilterID 7 go to ResultSet_7.
                    // Two source rows with the same PersonID and ColorIndex for one filter would
                    // break the UNIQUE constraint and fail the whole batch.
                    sb.AppendFormat(
                        "INSERT INTO ResultSet_{0} (PersonID, ColorIndex, UID) SELECT PersonID, ColorIndex, UID FROM DynamicFilterResultSet WHERE DynamicFilterID = {0};\r\n",
                        id);
                }
            }

            if (dynamicFilterResultSetExists)
            {
                // Comes after every copy in the same batch, so the source table is still present
                // while each INSERT runs.
                sb.AppendLine("DROP TABLE DynamicFilterResultSet;");
            }

            using (var cmd = connection.CreateCommand())
            {
                cmd.Transaction = transaction;
                cmd.CommandText = sb.ToString();
                cmd.ExecuteNonQuery();
            }

            base.ConvertInternal(transaction, connection);
        }

        private static IEnumerable<long> GetResultSetTableIds(SQLiteConnection connection)
        {
            try
            {
                // ToList forces the lazy read inside the try; on any error the list is empty and
                // no ResultSet_ tables are created.
                return GetResultSetTableIdInternal(connection).ToList();
            }
            catch { }
            return Enumerable.Empty<long>();
        }

        private static IEnumerable<long> GetResultSetTableIdInternal(SQLiteConnection connection)
        {
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = @"SELECT ID FROM DynamicFilter";
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        yield return reader.GetInt64(0);
                    }
                }
            }
        }

        private static bool IsDynamicFilterResultSetExists(SQLiteConnection connection)
        {
            try
            {
                using (var cmd = connection.CreateCommand())
                {
                    cmd.CommandText =
                        @"SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' and name = 'DynamicFilterResultSet'";
                    return IntegralUnboxing.ToInt64(cmd.ExecuteScalar()) > 0;
                }
            }
            catch
            {
                // Any error during the lookup is treated as the table being absent.
                return false;
            }
        }
    }
}
