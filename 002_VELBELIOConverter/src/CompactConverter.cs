using System.Data.SQLite;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Converters;

namespace VELBELIO.Converter
{
    /// <summary>
    /// Compacts a tree file in place (SQLite VACUUM) without changing its format version.
    /// </summary>
    class CompactConverter : SQLiteSourceFileConverter
    {
        public override FileDescriptor Source => null;

        public override FileDescriptor Target => null;

        public override void Convert(string filename)
        {
            using (var connection = new SQLiteConnection(new SQLiteConnectionStringBuilder
            {
                DataSource = NextDbUtil.PrepareDataSourceFilePath(filename),
                Pooling = false,
                Password = ConverterPassword,
            }.ConnectionString))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "VACUUM";
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
