/*
 * Serves place lookups from an encrypted SQLite database, and builds that database from a packed,
 * encrypted source file. PlaceAuthorityIndex opens one connection when it is constructed and loads
 * every localized display name into memory. Each query then turns stored PlaceData blobs into
 * Place objects, which take their names for the current UI culture from that map. TryGetValue does
 * exact or trailing-wildcard name lookups, optionally limited to a parent's children and
 * grandchildren; LikeQuery does capped, time-limited prefix searches; GetPlace fetches by ID.
 * PlaceAuthorityIndexBuilder writes the Places and PlacesCultures tables and the two indexes these
 * queries read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Augmentation.Authorities.PlaceAuthority;

namespace Augmentation.Authorities.PlaceAuthority
{
    public class PlaceAuthorityIndex : IPlaceLookup, IDisposable
    {
        /// <summary>
        /// Name keys are cut to this many characters before any query, matching the nvarchar(100)
        /// NameKey column that the builder creates.
        /// </summary>
        public const int MaxLength = 100;

        /// <summary>
        /// Opened in the constructor and handed to every query through GetConnection. Dispose sets
        /// it to null, so no query may run after Dispose.
        /// </summary>
        private SQLiteConnection origConn;
        /// <summary>
        /// Maps culture LCID to a map of PlaceID to display name. The constructor fills it once,
        /// and GetPlace(byte[]) reads it on every deserialization.
        /// </summary>
        private Dictionary<int, Dictionary<int, string>> localizedNamesDictionary;

        /// <summary>
        /// Keeps the result at exactly length characters when cutting. For length 100, a
        /// 150-character text becomes its first 99 characters plus "…", while a 100-character text
        /// is returned unchanged.
        /// </summary>
        private static string Truncate(string text, int length)
        {
            return text.Length <= length ? text : text.Substring(0, length - 1) + "…";
        }

        /// <summary>
        /// Deserializes a place from its stored bytes. The culture loop walks from the current UI
        /// culture up through its parents and stops at the first culture that has localized names,
        /// or at the invariant culture, and the place and its parents take those names.
        /// </summary>
        private Place GetPlace(byte[] bytes)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes), Encoding.UTF8);
            CultureInfo ci = Thread.CurrentThread.CurrentUICulture;
            Dictionary<int, string> names = null;
            // If no culture up the chain has any names, names ends as null or as the empty map
            // from the last lookup, and that is what Place receives.
            while (ci != null && ci != CultureInfo.InvariantCulture)
            {
                if (localizedNamesDictionary.TryGetValue(ci.LCID, out names) && names.Count > 0)
                    break;
                ci = ci.Parent;
            }
            return new Place(reader, names);
        }

        private SQLiteConnection GetConnection()
        {
            return origConn;
        }

        public PlaceAuthorityIndex(string fileName, string password)
        {
            SQLiteConnectionStringBuilder b = new SQLiteConnectionStringBuilder()
            {
                DataSource = fileName,
                SyncMode = SynchronizationModes.Off,
                Pooling = false,
                JournalMode = SQLiteJournalModeEnum.Wal,
                Password = "aes128:" + password,
                DateTimeKind = DateTimeKind.Utc,
                CacheSize = 8192,
            };
            // The connection must be open before GetLocalizedNames runs. The names must be loaded
            // before any query, because GetPlace(byte[]) reads the map.
            origConn = new SQLiteConnection(b.ConnectionString);
            origConn.Open();
            localizedNamesDictionary = new Dictionary<int, Dictionary<int, string>>();
            GetLocalizedNames(localizedNamesDictionary);
        }

        public void GetLocalizedNames(Dictionary<int, Dictionary<int, string>> dictionary)
        {
            DataSet ds = new DataSet();
            SQLiteConnection conn = GetConnection();
            SQLiteDataAdapter a = new SQLiteDataAdapter("SELECT CultureID, PlaceID, DisplayName FROM PlacesCultures", conn);
            // Cleared first, so calling this again replaces the cached names instead of merging
            // them.
            dictionary.Clear();
            a.Fill(ds);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                int cultureId = (int)dr[0];
                int placeId = (int)dr[1];
                string text = (string)dr[2];
                Dictionary<int, string> row;
                if (!dictionary.TryGetValue(cultureId, out row))
                {
                    row = new Dictionary<int, string>();
                    dictionary.Add(cultureId, row);
                }
                // The PlacesCultures key includes DisplayName, so a place can have several names
                // in one culture; the indexer keeps the last row read.
                row[placeId] = text;
            }
        }

        public void Dispose()
        {
            // Closing once and nulling the field makes a second Dispose do nothing.
            if (origConn != null)
            {
                origConn.Close();
                origConn = null;
            }
        }

        public bool TryGetValue(string key, out PlaceNode value)
        {
            return TryGetValue(key, null, PlaceLevel.Dummy, out value);
        }

        public bool TryGetValue(ref string key, out PlaceNode value)
        {
            return TryGetValue(key, null, PlaceLevel.Dummy, out value);
        }

        /// <summary>
        /// Returns every place whose normalized name key matches, deduplicated by PlaceID, filtered
        /// by level and sorted. It returns false with a null value when nothing passes. A key
        /// ending in "*" becomes a LIKE prefix pattern.
        /// </summary>
        public bool TryGetValue(string key, Place parent, PlaceLevel level, out PlaceNode value)
        {
            // Checked on the raw key, before normalization can alter it.
            bool wildcard = key.EndsWith("*");
            key = Augmentation.Shared.Utility.GlobalStringComparer.Instance.Normalize(key);
            if (wildcard)
                key += '%';
            key = Truncate(key, MaxLength);
            PlaceNode node = new PlaceNode();
            int curPlaceId;
            int prevPlaceId = -1;

            StringBuilder b = new StringBuilder();
            string filter = wildcard ? "NameKey LIKE @NameKey" : "NameKey = @NameKey";
            SQLiteConnection conn = GetConnection();
            SQLiteCommand cmd = conn.CreateCommand();
            try
            {
                cmd.Parameters.Add(new SQLiteParameter("@NameKey", key));
                // Without a parent, the whole Places table is searched.
                if (parent == null)
                {
                    b.Append("SELECT PlaceID, PlaceData FROM Places WHERE ");
                    b.Append(filter);
                    b.Append(" ORDER BY PlaceID");
                } else
                {
                    b.Capacity = 164;
                    cmd.Parameters.Add(new SQLiteParameter("@ParentID", parent.PlaceId));
                    // With a parent, the UNION ALL matches direct children (ParentID equal to the
                    // parent) and also grandchildren (children of those children).
                    b.Append("SELECT PlaceID, PlaceData FROM Places WHERE ParentID = @ParentID AND ");
                    b.Append(filter);
                    b.Append(" UNION ALL SELECT p2.PlaceID, p2.PlaceData FROM Places p1, Places p2 WHERE p1.ParentID = @ParentID AND ");
                    b.Append("p1.PlaceID = p2.ParentID AND p2." );
                    b.Append(filter);
                    // Places holds one row per name key, and a LIKE pattern can match several of
                    // them for one place. Ordering by PlaceID puts those rows next to each other,
                    // so the prevPlaceId check below drops the repeats.
                    b.Append(" ORDER BY PlaceID");
                }
                cmd.CommandText = b.ToString();
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        int count = 0;
                        node.SetCapacity(64);
                        do
                        {
                            // The column is read through Convert.ToInt64 and then narrowed to int.
                            curPlaceId = (int) Convert.ToInt64(reader[0]);
                            if (curPlaceId != prevPlaceId)
                            {
                                prevPlaceId = curPlaceId;
                                Place p = GetPlace(reader[1] as byte[]);
                                if (p.IsLevel(level))
                                {
                                    node.Add(p, count++);
                                    // The buffer starts at 64 and doubles when full. With 70
                                    // matches it grows to 128 after the 64th place and is trimmed
                                    // to 70 after the loop.
                                    if (node.Places.Length == count)
                                        node.SetCapacity(node.Places.Length * 2);
                                }
                            }
                        }
                        while (reader.Read());
                        // When rows came back but none passed the level test, this trims to zero,
                        // and the check below reports false.
                        node.SetCapacity(count);
                        // Sorted by Place's own comparison, so the final order need not follow
                        // PlaceID.
                        Array.Sort(node.Places);
                    }
                }
            }
            finally
            {
                cmd.Dispose();
            }

            if (node.Places.Length == 0)
            {
                value = null;
                return false;
            }

            value = node;
            return true;
        }
        /// <summary>
        /// Prefix search by name: the pattern is the normalized wildcard plus "%". Matching places
        /// must descend from parent when one is given and must pass the level mask. The search
        /// stops after maxCount results or once timeout has elapsed.
        /// </summary>
        public List<Place> LikeQuery(string wildcard, Place parent, PlaceLevel level, int maxCount, TimeSpan timeout, bool LDSSupport)
        {
            // Without LDSSupport, the Temple flag is removed from the level mask before the level
            // test runs.
            if (!LDSSupport)
                level = level & ~PlaceLevel.Temple;
            DateTime start = DateTime.Now;
            // This query has no ORDER BY, so repeated rows for one place need not be adjacent. A
            // set of seen IDs drops them, instead of the single previous-ID check used in
            // TryGetValue.
            HashSet<int> allPlaceIds = new HashSet<int>();
            List<Place> result = new List<Place>();
            Place place;
            int curPlaceId;
            int current = 0;
            wildcard = Truncate(Augmentation.Shared.Utility.GlobalStringComparer.Instance.Normalize(wildcard) + "%", MaxLength);
            SQLiteConnection conn = GetConnection();
            using (SQLiteCommand cmd = new SQLiteCommand("SELECT PlaceID, PlaceData FROM Places WHERE NameKey LIKE @NameKey", conn))
            {
                cmd.Parameters.Add(new SQLiteParameter("@NameKey", wildcard));
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        curPlaceId = (int)reader[0];
                        if (allPlaceIds.Add(curPlaceId))
                        {
                            // ensure we process this place only once
                            place = GetPlace(reader[1] as byte[]);
                            // Unlike TryGetValue, the parent test runs in memory on each
                            // deserialized place rather than in SQL.
                            if (parent == null || place.HasParent(parent))
                            {
                                if (place.IsLevel(level))
                                {
                                    result.Add(place);
                                    // current starts at 0 and is incremented before the test. A
                                    // maxCount of 0 or less therefore never matches, and the
                                    // result is not capped.
                                    if (++current == maxCount)
                                        break;
                                }
                            }
                            // A zero or negative timeout disables the limit. The clock is checked
                            // only after a newly seen place, so a run of repeated rows is not
                            // timed out.
                            if (timeout.Ticks > 0 && DateTime.Now - start > timeout)
                                break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Fetches a place by ID. LIMIT 1 takes one of its rows, since Places holds a row per name
        /// key. Returns null when the ID is absent.
        /// </summary>
        public Place GetPlace(int placeId)
        {
            SQLiteConnection conn = GetConnection();
            using (SQLiteCommand cmd = new SQLiteCommand("SELECT PlaceData FROM Places WHERE PlaceID = @PlaceID LIMIT 1", conn))
            {
                cmd.Parameters.Add(new SQLiteParameter("@PlaceID", placeId));
                byte[] value = cmd.ExecuteScalar() as byte[];
                if (value != null)
                    return GetPlace(value);
            }
            return null;
        }

        public PlaceParser CreateParser()
        {
            return new PlaceParser(this);
        }

        public List<Place> ParseRightToLeft(string text, PlaceParser parser)
        {
            List<Place> list = new List<Place>();
            // Texts that are exactly "New York" or start with "New York," go to fixed place IDs by
            // how many leading "New York" parts they have. The match ignores case and allows an
            // optional space after each comma. "New York, New York" gives 2162, three parts give
            // 11129, and one part, as in "New York, NY", gives 35.
            if (Regex.IsMatch(text, @"^NEW YORK,|^NEW YORK$", RegexOptions.IgnoreCase))
            {
                if (Regex.IsMatch(text, @"^NEW YORK, ?NEW YORK", RegexOptions.IgnoreCase))
                {
                    if (Regex.IsMatch(text, @"^NEW YORK, ?NEW YORK, ?NEW YORK", RegexOptions.IgnoreCase))
                        list.Add(GetPlace(11129));
                    else
                        list.Add(GetPlace(2162));
                }
                else
                    list.Add(GetPlace(35));
            }
            else
            {
                // Otherwise the parser's right-to-left result is passed through AddHierarchy, and
                // the places from GetMostSpecificPlaces are returned.
                PlaceParserList results = parser.ParseRightToLeft(text);
                results.AddHierarchy();
                foreach (var r in results.GetMostSpecificPlaces())
                    list.Add(r.Place);
            }
            return list;
        }

        /// <summary>
        /// Interface form of TryGetValue that returns null instead of false.
        /// </summary>
        PlaceNode IPlaceLookup.FindPlaces(string key)
        {
            PlaceNode node;
            if (TryGetValue(key, out node))
                return node;
            return null;
        }

        /// <summary>
        /// Wraps the single place in a PlaceNode; returns null when the ID is not found.
        /// </summary>
        PlaceNode IPlaceLookup.FindPlaceByPlaceId(int placeId)
        {
            Place p = GetPlace(placeId);
            if (p == null)
                return null;
            return new PlaceNode(p);
        }

    }

    public static class PlaceAuthorityIndexBuilder
    {
        /// <summary>
        /// Reads rawFile as TripleDES-decrypted, gzip-compressed binary. It holds a 7-bit-encoded
        /// place count, then for each place a name key string, PlaceID, ParentID and
        /// length-prefixed PlaceData. Next come a localization count and, per entry, CultureID,
        /// PlaceID and DisplayName. All rows are inserted in one transaction, and the indexes are
        /// built after the bulk insert. callback gets the total, progress every 10,000 rows, final
        /// counts and each stage name.
        /// </summary>
        public static void CreateDatabase(string rawFile, string outputFile, string password, PlaceAuthorityIndexBuilderDelegate callback)
        {
            SQLiteConnection conn = new SQLiteConnection("Cache Size=8192; Page Size=2048; Journal Mode=Off; Data Source=" + outputFile + "; Password=" + password);
            conn.Open();
            SQLiteTransaction trans = conn.BeginTransaction();
            // NameKey uses NOCASE collation, so equality lookups ignore ASCII case. The primary
            // key allows one row per name key and place.
            new SQLiteCommand("CREATE TABLE Places(NameKey nvarchar(100) NOT NULL COLLATE NOCASE, PlaceID int NOT NULL, ParentID int NOT NULL, PlaceData varbinary(8192) NOT NULL, PRIMARY KEY (NameKey, PlaceID))", conn).ExecuteNonQuery();
            new SQLiteCommand("CREATE TABLE PlacesCultures(CultureID int NOT NULL, PlaceID int NOT NULL, DisplayName nvarchar(100) NOT NULL COLLATE NOCASE, PRIMARY KEY (CultureID, PlaceID, DisplayName))", conn).ExecuteNonQuery();
            SQLiteCommand cmdInsertPlaces = new SQLiteCommand("INSERT INTO Places (NameKey, PlaceID, ParentID, PlaceData) VALUES (@NameKey, @PlaceID, @ParentID, @PlaceData)", conn);
            cmdInsertPlaces.Parameters.Add(new SQLiteParameter("@NameKey"));
            cmdInsertPlaces.Parameters.Add(new SQLiteParameter("@PlaceID"));
            cmdInsertPlaces.Parameters.Add(new SQLiteParameter("@ParentID"));
            cmdInsertPlaces.Parameters.Add(new SQLiteParameter("@PlaceData"));
            SQLiteCommand cmdInsertPlacesCultures = new SQLiteCommand("INSERT INTO PlacesCultures (CultureID, PlaceID, DisplayName) VALUES (@CultureID, @PlaceID, @DisplayName)", conn);
            cmdInsertPlacesCultures.Parameters.Add(new SQLiteParameter("@CultureID"));
            cmdInsertPlacesCultures.Parameters.Add(new SQLiteParameter("@PlaceID"));
            cmdInsertPlacesCultures.Parameters.Add(new SQLiteParameter("@DisplayName"));
            System.Security.Cryptography.TripleDESCryptoServiceProvider des = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
            // The first 24 characters supply the TripleDES key and the rest supplies the 8-byte IV
            // (the TripleDES block size). The password must therefore be exactly 32 characters.
            des.Key = Encoding.ASCII.GetBytes(password.Substring(0, 24));
            des.IV = Encoding.ASCII.GetBytes(password.Substring(24));

            using (BinaryReader reader = new BinaryReader(
                new System.IO.Compression.GZipStream(new System.Security.Cryptography.CryptoStream(File.OpenRead(rawFile), des.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Read), System.IO.Compression.CompressionMode.Decompress),
                Encoding.UTF8))
            {
                int i = 0;
                int placeCount = Augmentation.Shared.Utility.Binary.Read7BitEncodedInt(reader);
                if (callback != null)
                    callback("Total", placeCount);
                // Loops until exactly placeCount records are read, so the stream must hold that
                // many.
                while (i != placeCount)
                {
                    cmdInsertPlaces.Parameters[0].Value = reader.ReadString();
                    cmdInsertPlaces.Parameters[1].Value = Augmentation.Shared.Utility.Binary.Read7BitEncodedInt(reader);
                    cmdInsertPlaces.Parameters[2].Value = Augmentation.Shared.Utility.Binary.Read7BitEncodedInt(reader);
                    cmdInsertPlaces.Parameters[3].Value = reader.ReadBytes(Augmentation.Shared.Utility.Binary.Read7BitEncodedInt(reader));
                    cmdInsertPlaces.ExecuteNonQuery();
                    i++;
                    if (callback != null && i % 10000 == 0)
                        callback("Places added", i);
                }
                if (callback != null)
                    callback("Places added", i);
                i = 0;

                int locCount = Augmentation.Shared.Utility.Binary.Read7BitEncodedInt(reader);
                while (i != locCount)
                {
                    cmdInsertPlacesCultures.Parameters[0].Value = Augmentation.Shared.Utility.Binary.Read7BitEncodedInt(reader);
                    cmdInsertPlacesCultures.Parameters[1].Value = Augmentation.Shared.Utility.Binary.Read7BitEncodedInt(reader);
                    cmdInsertPlacesCultures.Parameters[2].Value = reader.ReadString();
                    cmdInsertPlacesCultures.ExecuteNonQuery();
                    i++;
                    if (callback != null && i % 10000 == 0)
                        callback("Localizations added", i);
                }
                if (callback != null)
                    callback("Localizations added", i);
            }
            if (callback != null)
                callback("Creating index #1", 0);
            // Index #1 on (PlaceID, NameKey) fits lookups by ID such as GetPlace. Index #2 on
            // (ParentID, NameKey, PlaceID) fits the parent-restricted queries of TryGetValue.
            SQLiteCommand cmd = new SQLiteCommand("CREATE UNIQUE INDEX IndexPlacesPlaceIDNameKey ON Places (PlaceID, NameKey)", conn);
            cmd.ExecuteNonQuery();
            if (callback != null)
                callback("Creating index #2", 0);
            cmd.CommandText = "CREATE UNIQUE INDEX IndexPlacesParentIDNameKey ON Places (ParentID, NameKey, PlaceID)";
            cmd.ExecuteNonQuery();
            // The commit covers the tables, rows and indexes together; nothing is committed before
            // it.
            trans.Commit();
            trans.Dispose();
            conn.Close();
            if (callback != null)
                callback("Done", 0);
        }
    }
}
