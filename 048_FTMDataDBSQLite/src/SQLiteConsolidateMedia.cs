using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;

using FTM.Data.NextDB;
using FTM.Shared;

namespace FTM.Data.DB.SQLite
{
    /// <summary>
    /// Copies every media file of a closed tree file that lies outside the tree's media folder
    /// into that folder and points its MediaFile row at the copy. MovedFileNames lists the
    /// original names of the files it moved.
    /// </summary>
    public class SQLiteConsolidateMedia : IMediaConsolidator
    {
        public List<string> MovedFileNames { get; } = new List<string>();

        public string MediaDirectory { get; private set; }

        public void ConsolidateMedia(string fileName)
        {
            MediaDirectory = StorageProvider.GetMediaDirectory(fileName);
            var sd = new SQLiteConnectionStringBuilder
            {
                DataSource = NextDbUtil.PrepareDataSourceFilePath(fileName),
                Pooling = false,
                Password = NextDbUtil.GetB(7),
                ["CollateSettings"] = Utils.GetCollateSettingsForConnectionString()
            };
            using (var conn = new SQLiteConnection(sd.ConnectionString))
            {
                conn.Open();
                var files = new List<KeyValuePair<long, string>>();
                using (var cmd = new SQLiteCommand("SELECT ID, FileName FROM MediaFile WHERE FileName IS NOT NULL", conn))
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read())
                        files.Add(new KeyValuePair<long, string>(reader.GetInt64(0), reader.GetString(1)));

                using (var tran = conn.BeginTransaction())
                using (var update = new SQLiteCommand("UPDATE MediaFile SET FileName = @name WHERE ID = @id", conn, tran))
                {
                    foreach (var file in files)
                    {
                        string source = file.Value;
                        if (!Path.IsPathRooted(source) || !File.Exists(source)
                            || string.Equals(Path.GetDirectoryName(source), MediaDirectory, StringComparison.OrdinalIgnoreCase))
                            continue;
                        Directory.CreateDirectory(MediaDirectory);
                        string target = Path.Combine(MediaDirectory, Path.GetFileName(source));
                        for (int i = 1; File.Exists(target); i++)
                            target = Path.Combine(MediaDirectory, Path.GetFileNameWithoutExtension(source) + " (" + i + ")" + Path.GetExtension(source));
                        File.Copy(source, target);
                        update.Parameters.Clear();
                        update.Parameters.AddWithValue("@name", target);
                        update.Parameters.AddWithValue("@id", file.Key);
                        update.ExecuteNonQuery();
                        MovedFileNames.Add(source);
                    }
                    tran.Commit();
                }
            }
        }
    }
}
