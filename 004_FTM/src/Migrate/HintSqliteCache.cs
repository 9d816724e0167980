using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using FTM.Shared;

namespace FTM.Migrate
{
  /// <summary>
  /// The hint cache of one hint provider ("Fenbera", "FamilySearch", ...): a SQLite file in the
  /// user's settings folder holding text values by key, each until its expiry time (UTC ticks).
  /// </summary>
  public class HintSqliteCache
  {
    readonly string _connectionString;

    public HintSqliteCache(string providerName, bool isReadOnly)
    {
      string path = Path.Combine(Utils.GetAppUserSettingsRootPath(), "HintCache", providerName + ".db");
      Directory.CreateDirectory(Path.GetDirectoryName(path));
      var builder = new SQLiteConnectionStringBuilder { DataSource = path, Pooling = false };
      if (!isReadOnly)
      {
        using (var conn = new SQLiteConnection(builder.ToString()))
        using (var cmd = new SQLiteCommand("CREATE TABLE IF NOT EXISTS Cache ([Key] text PRIMARY KEY, [Value] text, [Expires] integer)", conn))
        {
          conn.Open();
          cmd.ExecuteNonQuery();
        }
      }
      builder.ReadOnly = isReadOnly;
      _connectionString = builder.ToString();
    }

    /// <summary>
    /// True when the key holds a value that has not expired.
    /// </summary>
    public bool ContainsKey(string key)
    {
      using (var conn = new SQLiteConnection(_connectionString))
      using (var cmd = new SQLiteCommand("SELECT COUNT(*) FROM Cache WHERE [Key] = @key AND [Expires] > @now", conn))
      {
        conn.Open();
        cmd.Parameters.AddWithValue("@key", key);
        cmd.Parameters.AddWithValue("@now", DateTime.UtcNow.Ticks);
        return Convert.ToInt64(cmd.ExecuteScalar()) > 0;
      }
    }

    /// <summary>
    /// Keeps the value under the key for the given time from now, in place of any earlier one.
    /// </summary>
    public void AddToCache(string key, string value, TimeSpan timeToLive)
    {
      using (var conn = new SQLiteConnection(_connectionString))
      using (var cmd = new SQLiteCommand("INSERT OR REPLACE INTO Cache ([Key], [Value], [Expires]) VALUES (@key, @value, @expires)", conn))
      {
        conn.Open();
        cmd.Parameters.AddWithValue("@key", key);
        cmd.Parameters.AddWithValue("@value", value);
        cmd.Parameters.AddWithValue("@expires", (DateTime.UtcNow + timeToLive).Ticks);
        cmd.ExecuteNonQuery();
      }
    }
  }

  /// <summary>
  /// The FamilySearch matches of a hint, by match id.
  /// </summary>
  public class HintMatchesDictionary<T> : Dictionary<string, T>
  {
  }

  /// <summary>
  /// One matched person as the hint service describes it; its fields are kept as they came.
  /// </summary>
  public class HintPersonInfo
  {
    [JsonExtensionData]
    public IDictionary<string, JToken> Fields { get; set; }
  }
}
