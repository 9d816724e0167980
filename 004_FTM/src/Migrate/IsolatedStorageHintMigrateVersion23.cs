/*
 * Copies unexpired hint entries from the isolated-storage store "HintCache_23" into two SQLite
 * hint caches, choosing the target by the first character of each key. Migrate calls CopyCache
 * once. CopyCache opens both caches and reads every item through the base class's
 * GetAllCachedItems. It drops expired items and calls ConvertKey to split each key into a kind and
 * a new key. Kind 1 values are copied unchanged, kind 2 values are unwrapped from a JSON wrapper
 * and re-serialized, and keys already in a target cache are left untouched.
 */
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Caching.Expirations;



namespace FTM.Migrate
{
    public class IsolatedStorageHintMigrateVersion23 : IsolatedStorageHintMigrateBase
    {
        public static void Migrate()
        {
            CopyCache("HintCache_23");
        }

        private static void CopyCache(string storageName)
        {
            var ancCache = new HintSqliteCache("Fenbera", isReadOnly: false);
            var famCache = new HintSqliteCache("FamilySearch", isReadOnly: false);

            foreach (var item in GetAllCachedItems(storageName))
            {
                // The remaining lifetime becomes the new entry's lifetime, so a migrated hint
                // expires when the old one would have.
                var timeSpan = GetTimeSpan(item);

                if (timeSpan.TotalMilliseconds <= 0)
                {
                    // The item has expired.
                    continue;
                }


                (var oldKind, var newKey) = ConvertKey(item.Key);

                switch (oldKind)
                {
                    case 1: // Fenbera
                        if (!ancCache.ContainsKey(newKey))
                        {
                            ancCache.AddToCache(newKey, (string)item.Value, timeSpan);
                        }
                        break;

                    case 2: // FS
                        if (!famCache.ContainsKey(newKey))
                        {
                            HintMatchesDictionary<HintPersonInfo> conv;

                            try
                            {
                                const string propertyMatchesFeed = "MatchesFeed";

                                var value = (string)item.Value;

                                // Kind 2 values are JSON objects whose "MatchesFeed" property
                                // holds another JSON document as a string, so the value is parsed
                                // twice: once to reach the property, then again as the dictionary
                                // itself.
                                var jObj = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(value);

                                var jToken = ((Newtonsoft.Json.Linq.JValue)(jObj.Property(propertyMatchesFeed).Value)).Value;

                                conv = Newtonsoft.Json.JsonConvert.DeserializeObject<HintMatchesDictionary<HintPersonInfo>>((string)jToken);
                            }
                            catch
                            {
                                // A missing property, a non-string value or malformed JSON skips
                                // only this item; the loop goes on with the next one.
                                continue;
                            }

                            string newValue = Newtonsoft.Json.JsonConvert.SerializeObject(conv);

                            famCache.AddToCache(newKey, newValue, timeSpan);
                        }
                        break;

                    default:
                        // Kind 0 covers empty keys and keys that do not start with 1 or 2; such
                        // items are not copied.
                        continue;
                }
            }
        }

        /// <summary>
        /// Splits a key into its kind and the rest of the key. For example, "1abc" gives (1,
        /// "abc"), "2xyz" gives (2, "xyz"), "7abc" and "xabc" give (0, the whole key), and null or
        /// "" gives (0, "").
        /// </summary>
        private static (int, string) ConvertKey(string oldKey)
        {
            if (string.IsNullOrEmpty(oldKey))
            {
                return (0, string.Empty);
            }

            if (!int.TryParse(oldKey.Substring(0, 1), out int oldKind))
            {
                oldKind = 0;
            }

            string newKey = oldKey.Substring(1);

            if (oldKind == 1 || oldKind == 2)
            {
                return (oldKind, newKey);
            }
            else
            {
                return (0, oldKey);
            }
        }
    }
}
