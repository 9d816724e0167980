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

        /// <summary>
        /// Puts the key on a plain sync database (the caller fetches it from the program's key helper,
        /// as RemoveSyncInfo does with NextDbUtil.GetB(7); this layer sits below that helper).
        /// With no key the file is left plain.
        /// </summary>
        public static void EncryptDatabase(string dbFilePath, string password = null)
        {
            if (string.IsNullOrEmpty(password))
                return;
            using (var conn = new SQLiteConnection(CreateConnectionString(dbFilePath).ConnectionString))
            {
                conn.Open();
                conn.ChangePassword(password);
            }
        }
    }
}
