/*
 * Regenerates the stored FilterSQL of each DynamicFilterItem row from its FilterJson. Every read
 * and write runs in one transaction, which is either supplied by the caller or opened here. The
 * fact-type lookup passed to the SQL generator also runs in that transaction, so it sees the
 * caller's uncommitted changes. Rows that fail to deserialize, generate or update are skipped, and
 * the rest are still processed.
 */
using TaldaTor.Shared.Interfaces;
using Newtonsoft.Json;
using System;
using System.Data.SQLite;
using System.Text;

namespace FTM.Data.DB.SQLite
{
    internal static class DynamicFilterItemSqlFixer
    {
        private const string TableName = "DynamicFilterItem";

        private static readonly string SelectFilterJsonQuery = $"SELECT ID, FilterJson FROM {TableName}";
        private static readonly string UpdateFilterSqlQuery = $"UPDATE {TableName} SET FilterSQL = ? WHERE ID = ?";
        private static readonly string SelectFactTypeClassQuery = $"SELECT FactClass FROM FactType WHERE ID = ?";

        /// <summary>
        /// Returns true only when the FactClass value of the given fact type has the
        /// TriggeredSyncFact bit set. A fact type with no matching row returns false.
        /// </summary>
        private static bool IsFactTypeShared(int factTypeId, SQLiteConnection connection, SQLiteTransaction trans)
        {
            using (var fs_command = connection.CreateCommand())
            {
                fs_command.Transaction = trans;
                fs_command.CommandText = SelectFactTypeClassQuery;
                fs_command.Parameters.Add(new SQLiteParameter
                {
                    Value = factTypeId
                });

                object result = fs_command.ExecuteScalar();
                // ExecuteScalar returns null when no row matches the ID.
                if (result == null)
                    return false;
                return (((FactTypeInfo)result) & FactTypeInfo.TriggeredSyncFact) == FactTypeInfo.TriggeredSyncFact;
            }
        }
        public static void FixDynamicFilterItems(SQLiteConnection connection, SQLiteTransaction extTrans = null)
        {
            // Whoever owns the transaction decides its fate. A caller-supplied one is never
            // committed or disposed here. One opened here is committed only after at least one
            // update, and is always disposed.
            var trans = extTrans ?? connection.BeginTransaction();

            try
            {
                // The callback closes over this connection and transaction, so every lookup the
                // generator makes joins the same transaction as the updates.
                var sqlGenerator = new FTM.Data.DB.SQLGenerator((factTypeId) => IsFactTypeShared(factTypeId, connection, trans));

                using (var fs_command = connection.CreateCommand())
                {
                    fs_command.Transaction = trans;
                    fs_command.CommandText = SelectFilterJsonQuery;

                    int updatedCount = 0;

                    // The update commands below run on the same connection while this reader is
                    // still open.
                    using (var fs_dr = fs_command.ExecuteReader())
                    {
                        while (fs_dr.Read())
                        {
                            // Column 1 is FilterJson and column 0 is ID, in the order the SELECT
                            // lists them.
                            var filterJson = fs_dr.GetString(1);
                            if (!string.IsNullOrEmpty(filterJson))
                            {
                                try
                                {
                                    // The JSON is parsed into a dynamic object, so a missing or
                                    // mistyped Type property only fails at run time and lands in
                                    // the catch below.
                                    dynamic filter = JsonConvert.DeserializeObject(filterJson);

                                    // DynamicGroup filters keep their existing FilterSQL and do
                                    // not count as updated.
                                    if (FilterType.DynamicGroup == (FilterType)filter.Type)
                                    {
                                        continue;
                                    }

                                    string updFilterSql = sqlGenerator.GenerateSQL(filter);

                                    using (var upd_command = connection.CreateCommand())
                                    {
                                        upd_command.Transaction = trans;
                                        upd_command.CommandText = UpdateFilterSqlQuery;

                                        // Parameters bind to the positional placeholders in order:
                                        // the generated SQL first, then the row's ID.
                                        upd_command.Parameters.Add(new SQLiteParameter
                                        {
                                            Value = updFilterSql
                                        });
                                        upd_command.Parameters.Add(new SQLiteParameter
                                        {
                                            Value = fs_dr.GetInt32(0)
                                        });

                                        upd_command.ExecuteNonQuery();
                                        updatedCount++;
                                    }
                                }
                                catch
                                {
                                    //Intentionally ignore possible deserialize errors
                                }
                            }
                        
                        };
                    }

                    // If nothing was updated, this method's own transaction is only disposed,
                    // which rolls it back. That loses nothing, because no row changed.
                    if (updatedCount > 0 && extTrans == null)
                    {
                        trans.Commit();
                    }
                }
            }
            finally
            {
                if (extTrans == null)
                {
                    trans.Dispose();
                }
            }
        }
    }
}
