using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Reflection;

namespace FTM.Sync.Shared
{
    /// <summary>
    /// The store of online tree data kept between the steps of a sync: a database file in the temp
    /// folder whose tables hold rows of the online tree (for example "PERSON_NEED_DOWNLOAD", the
    /// persons whose full data is still to download).
    /// </summary>
    public static class HandlerAPI3Data
    {
        private static readonly string DatabaseFile = Path.Combine(Path.GetTempPath(), "API3Data.db");

        /// <summary>
        /// Reads count rows of a table from offset on, each row into a new T whose properties are
        /// named as the columns. condition is the SQL after WHERE and orderBy after ORDER BY (both
        /// may be null; rows then come in the order they were stored). A table that doesn't exist
        /// yet has no rows.
        /// </summary>
        public static List<T> GetData<T>(string table, string condition, string orderBy, int offset, int count) where T : new()
        {
            var result = new List<T>();
            if (!File.Exists(DatabaseFile))
            {
                return result;
            }

            using (var connection = new SQLiteConnection("Data Source=" + DatabaseFile + ";Read Only=True"))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = @table";
                    command.Parameters.AddWithValue("@table", table);
                    if (Convert.ToInt64(command.ExecuteScalar()) == 0)
                    {
                        return result;
                    }

                    command.Parameters.Clear();
                    command.CommandText = "SELECT * FROM [" + table + "]"
                        + (string.IsNullOrEmpty(condition) ? string.Empty : " WHERE " + condition)
                        + " ORDER BY " + (string.IsNullOrEmpty(orderBy) ? "rowid" : orderBy)
                        + " LIMIT @count OFFSET @offset";
                    command.Parameters.AddWithValue("@count", count);
                    command.Parameters.AddWithValue("@offset", offset);
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var item = new T();
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                PropertyInfo property = typeof(T).GetProperty(reader.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                                if (property != null && !reader.IsDBNull(i))
                                {
                                    property.SetValue(item, Convert.ChangeType(reader.GetValue(i), property.PropertyType));
                                }
                            }
                            result.Add(item);
                        }
                    }
                }
            }
            return result;
        }
    }

    /// <summary>
    /// A row of "PERSON_NEED_DOWNLOAD": the online id (gid value) of a person to download.
    /// </summary>
    public class PersonNeedDownloadData
    {
        public string PersonGid { get; set; }
    }
}
