using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;

using FTM.Data.DB;
using FTM.Shared;

namespace FTM.Data.NextDB
{
    /// <summary>
    /// Table prototypes and encoding helpers for the tree file. The tables, their order and the
    /// date encoding are those of DbUtil, so both name a table by the same id.
    /// </summary>
    public static class NextDbUtil
    {
        /// <summary>
        /// Prototypes with no database, used to name a table (e.g. as the prototype of a tag).
        /// </summary>
        public static readonly IDbDataObject Fact = DbUtil.Fact;
        public static readonly IDbPerson Person = DbUtil.Person;
        public static readonly IDbDataObject Relationship = DbUtil.Relationship;
        public static readonly IDbDataObject Task = DbUtil.Task;
        public static readonly IDbDataObject MasterSource = DbUtil.MasterSource;
        public static readonly IDbDataObject MediaFile = DbUtil.MediaFile;
        public static readonly IDbDataObject Source = DbUtil.Source;

        /// <summary>
        /// Indexed by LinkTableID; reserved slots are null.
        /// </summary>
        public static IDbDataObject[] DataObjects
        {
            get { return DbUtil.DataObjects; }
        }

        public static string GetTableName(int id)
        {
            return DbUtil.GetTableName(id);
        }

        public static DateTime DecodeDateTime(int encodedDateTime)
        {
            return DbUtil.DecodeDateTime(encodedDateTime);
        }

        /// <summary>
        /// A UNC path gets the extra leading backslash the SQLite data source needs.
        /// </summary>
        public static string PrepareDataSourceFilePath(string filePath)
        {
            return FileUtils.PrepareDataSourceFilePath(filePath);
        }

        /// <summary>
        /// The key with this index, fetched through DbUtil.GetF and cached; as in DbUtil.GetB an
        /// empty result is fetched again on the next call.
        /// </summary>
        public static string GetB(int nkey)
        {
            if (string.IsNullOrEmpty(sKey[nkey]))
                sKey[nkey] = DbUtil.GetF(nkey);
            return sKey[nkey];
        }

        private static string[] sKey = new string[8];

        /// <summary>
        /// Rebuilds a damaged tree file: its schema goes into a new file with the format's page
        /// reserve, every table's readable rows are copied over, then indexes and triggers are
        /// made and the new file replaces the old one (kept beside it as .bak). Returns false when
        /// the file cannot be read at all.
        /// </summary>
        public static bool FixFile(string fileName, string password)
        {
            string fixedName = fileName + ".fix";
            if (File.Exists(fixedName))
                File.Delete(fixedName);

            var schema = new List<KeyValuePair<string, string>>();
            int userVersion;
            try
            {
                using (var source = OpenFile(fileName, password))
                {
                    using (var cmd = source.CreateCommand())
                    {
                        cmd.CommandText = "SELECT type, name, sql FROM sqlite_master WHERE sql IS NOT NULL AND name NOT LIKE 'sqlite_%'";
                        using (var reader = cmd.ExecuteReader())
                            while (reader.Read())
                                schema.Add(new KeyValuePair<string, string>(reader.GetString(0) + ":" + reader.GetString(1), reader.GetString(2)));
                        cmd.CommandText = "PRAGMA user_version";
                        userVersion = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                }
            }
            catch (SQLiteException)
            {
                return false;
            }

            using (var target = OpenFile(fixedName, password))
            {
                FTM.Data.DF.SQLiteImpl.SQLiteDatabaseManager.InitPageReserve(target);
                using (var cmd = target.CreateCommand())
                {
                    foreach (var item in schema)
                        if (item.Key.StartsWith("table:"))
                        {
                            cmd.CommandText = item.Value;
                            cmd.ExecuteNonQuery();
                        }

                    cmd.CommandText = "ATTACH DATABASE @file AS damaged KEY @key";
                    cmd.Parameters.AddWithValue("@file", fileName);
                    cmd.Parameters.AddWithValue("@key", password ?? string.Empty);
                    cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear();
                    foreach (var item in schema)
                        if (item.Key.StartsWith("table:"))
                        {
                            string table = item.Key.Substring("table:".Length).Replace("]", "]]");
                            cmd.CommandText = string.Format("INSERT OR IGNORE INTO main.[{0}] SELECT * FROM damaged.[{0}]", table);
                            try { cmd.ExecuteNonQuery(); }
                            catch (SQLiteException) { }
                        }
                    cmd.CommandText = "DETACH DATABASE damaged";
                    cmd.ExecuteNonQuery();

                    foreach (var item in schema)
                        if (!item.Key.StartsWith("table:"))
                        {
                            cmd.CommandText = item.Value;
                            cmd.ExecuteNonQuery();
                        }
                    cmd.CommandText = "PRAGMA user_version = " + userVersion;
                    cmd.ExecuteNonQuery();
                }
            }

            string backup = fileName + ".bak";
            if (File.Exists(backup))
                File.Delete(backup);
            File.Move(fileName, backup);
            File.Move(fixedName, fileName);
            return true;
        }

        private static SQLiteConnection OpenFile(string fileName, string password)
        {
            var sd = new SQLiteConnectionStringBuilder
            {
                DataSource = PrepareDataSourceFilePath(fileName),
                Pooling = false,
                Password = password
            };
            var connection = new SQLiteConnection(sd.ConnectionString);
            connection.Open();
            return connection;
        }
    }
}
