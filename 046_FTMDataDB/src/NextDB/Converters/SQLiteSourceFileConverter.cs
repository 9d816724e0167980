using System;
using System.Data.SQLite;

namespace FTM.Data.NextDB.Converters
{
    /// <summary>
    /// A converter of SQLite tree files.
    /// </summary>
    public abstract class SQLiteSourceFileConverter : FileConverter
    {
        /// <summary>
        /// The key of the tree file.
        /// </summary>
        protected static string Password7 => NextDbUtil.GetB(7);

        public override string ConverterPassword => Password7;

        /// <summary>
        /// PRAGMA integrity_check answers a single "ok" for a sound file; a file SQLite cannot
        /// read at all is not sound either.
        /// </summary>
        protected internal override bool CheckIntegrity(string filename)
        {
            try
            {
                using (var connection = new SQLiteConnection(new SQLiteConnectionStringBuilder
                {
                    DataSource = NextDbUtil.PrepareDataSourceFilePath(filename),
                    Pooling = false,
                    Password = ConverterPassword,
                }.ConnectionString))
                {
                    connection.Open();
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "PRAGMA integrity_check";
                        return string.Equals(System.Convert.ToString(cmd.ExecuteScalar()), "ok", StringComparison.OrdinalIgnoreCase);
                    }
                }
            }
            catch (SQLiteException e) when (e.ResultCode != SQLiteErrorCode.Full)
            {
                return false;
            }
        }

        protected internal override bool FixFile(string filename)
        {
            return NextDbUtil.FixFile(filename, ConverterPassword);
        }
    }
}
