using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace FTM.Data.DF.Utils
{
    /// <summary>
    /// A string-keyed dictionary whose values are kept out of memory, in a temporary SQLite file
    /// (deleted on Dispose). Values are stored as JSON with their types, so a value reads back as
    /// the type it was stored as.
    /// </summary>
    public class SQLiteDictionary<T> : IDictionary<string, T>, IDisposable
    {
        private static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.All
        };

        private readonly string _path;
        private readonly SQLiteConnection _connection;
        private readonly object _sync = new object();

        public SQLiteDictionary()
        {
            _path = Path.Combine(Path.GetTempPath(), "dict_" + Guid.NewGuid().ToString("N") + ".db");
            _connection = new SQLiteConnection("Data Source=" + _path);
            _connection.Open();
            Execute("CREATE TABLE Items (Key TEXT PRIMARY KEY, Value TEXT)");
        }

        private int Execute(string sql, string key = null, string value = null)
        {
            using (var command = new SQLiteCommand(sql, _connection))
            {
                command.Parameters.AddWithValue("@key", key);
                command.Parameters.AddWithValue("@value", value);
                return command.ExecuteNonQuery();
            }
        }

        private List<KeyValuePair<string, T>> ReadAll()
        {
            var result = new List<KeyValuePair<string, T>>();
            lock (_sync)
            {
                using (var command = new SQLiteCommand("SELECT Key, Value FROM Items", _connection))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        result.Add(new KeyValuePair<string, T>(reader.GetString(0), Deserialize(reader.GetString(1))));
                }
            }
            return result;
        }

        private static T Deserialize(string json) => (T)JsonConvert.DeserializeObject(json, typeof(T), s_settings);

        public bool TryGetValue(string key, out T value)
        {
            lock (_sync)
            {
                using (var command = new SQLiteCommand("SELECT Value FROM Items WHERE Key = @key", _connection))
                {
                    command.Parameters.AddWithValue("@key", key);
                    var json = command.ExecuteScalar() as string;
                    value = json == null ? default(T) : Deserialize(json);
                    return json != null;
                }
            }
        }

        public T this[string key]
        {
            get
            {
                T value;
                if (!TryGetValue(key, out value))
                    throw new KeyNotFoundException(key);
                return value;
            }
            set
            {
                lock (_sync)
                    Execute("INSERT OR REPLACE INTO Items (Key, Value) VALUES (@key, @value)", key, JsonConvert.SerializeObject(value, typeof(T), s_settings));
            }
        }

        public void Add(string key, T value)
        {
            if (ContainsKey(key))
                throw new ArgumentException("An item with the same key has already been added.");
            this[key] = value;
        }

        public void Add(KeyValuePair<string, T> item) => Add(item.Key, item.Value);

        public bool ContainsKey(string key)
        {
            T value;
            return TryGetValue(key, out value);
        }

        public bool Remove(string key)
        {
            lock (_sync)
                return Execute("DELETE FROM Items WHERE Key = @key", key) > 0;
        }

        public bool Remove(KeyValuePair<string, T> item) => Contains(item) && Remove(item.Key);

        public bool Contains(KeyValuePair<string, T> item)
        {
            T value;
            return TryGetValue(item.Key, out value) && EqualityComparer<T>.Default.Equals(value, item.Value);
        }

        public void Clear()
        {
            lock (_sync)
                Execute("DELETE FROM Items");
        }

        public int Count
        {
            get
            {
                lock (_sync)
                    using (var command = new SQLiteCommand("SELECT COUNT(*) FROM Items", _connection))
                        return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        public bool IsReadOnly => false;

        public ICollection<string> Keys => ReadAll().Select(item => item.Key).ToList();

        public ICollection<T> Values => ReadAll().Select(item => item.Value).ToList();

        public void CopyTo(KeyValuePair<string, T>[] array, int arrayIndex) => ReadAll().CopyTo(array, arrayIndex);

        public IEnumerator<KeyValuePair<string, T>> GetEnumerator() => ReadAll().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
            _connection.Dispose();
            try { File.Delete(_path); } catch (IOException) { }
        }
    }
}
