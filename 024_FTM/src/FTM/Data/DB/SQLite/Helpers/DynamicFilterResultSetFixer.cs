using System.Data.SQLite;
using FTM.Data.DF.Utils;

namespace FTM.Data.DB.SQLite.Helpers
{
    /// <summary>
    /// Makes sure a converted file has the one result-set table shared by all dynamic filters
    /// (DynamicFilterResultSet), which replaced the ResultSet_N table of each filter.
    /// </summary>
    public static class DynamicFilterResultSetFixer
    {
        /// <summary>
        /// Runs the script that creates the table when the file has none.
        /// </summary>
        public static void FixDynamicFilterResultSet(SQLiteTransaction transaction, SQLiteConnection connection, string script)
        {
            using (var cmd = connection.CreateCommand())
            {
                cmd.Transaction = transaction;
                cmd.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = 'DynamicFilterResultSet'";
                if (IntegralUnboxing.ToInt64(cmd.ExecuteScalar()) > 0)
                    return;

                cmd.CommandText = script;
                cmd.ExecuteNonQuery();
            }
        }
    }
}
