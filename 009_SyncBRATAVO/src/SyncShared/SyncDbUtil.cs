using System.Data.SQLite;

namespace FTM.Sync.Shared
{
    /// <summary>
    /// Connection settings for the sync databases kept beside a tree (and the Starter edition's
    /// temporary database): no pooling, so a closed file is released at once.
    /// </summary>
    public static class SyncDbUtil
    {
        public static SQLiteConnectionStringBuilder CreateConnectionString(string dbFilePath, string password = null)
        {
            var builder = new SQLiteConnectionStringBuilder
            {
                DataSource = dbFilePath,
                Pooling = false,
                SyncMode = SynchronizationModes.Off
            };
            if (!string.IsNullOrEmpty(password))
            {
                builder.Password = password;
            }
            return builder;
        }
    }
}
