using System.Data.SQLite;

namespace FTM.Data.DF.Utils
{
    /// <summary>
    /// Defines an interface all SQLite command cache managers must implement
    /// to create their SQLite command object.
    /// </summary>
    internal interface ISQLiteCommandCache
    {
        /// <summary>
        /// Method used by provider to get SQL command for a SQL query.
        /// </summary>
        /// <param name="cmdText">Query for which command object is requested.</param>
        /// <returns>SQL command object based on the cache configuration.</returns>
        SQLiteCommand GetCommand(string cmdText);
    }
}
