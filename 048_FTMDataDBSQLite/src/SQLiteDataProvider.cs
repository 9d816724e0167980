/*
 * Reads and writes a record database on SQLite: people, relationships, facts, notes, sources,
 * master sources, repositories, media files, tags and settings, all through the single connection
 * held by _storage. Rows become data objects through LoadObject and LoadData, which reuse
 * instances already in the cache, so one row maps to one in-memory object. Writes share one event
 * order: OnSaving, the SQL statement, then PerformTriggers (skipped while CommandManager.Executing
 * or Importing is set), OnSaved and OnPostSaved. Remove first cascades through each object's Link
 * definitions and only then deletes the row. The filter methods build person and relationship ID
 * sets and keep them until the parameters change; PersonFilterMatch then checks single people
 * against those sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Transactions;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.Shared.Commands;

namespace FTM.Data.DB.SQLite
{
    #region SQLiteDataProvider

    public class SQLiteDataProvider : FtmDatabaseManagerBase, IFtmDatabase, IFtmDatabaseCore, IFtmDatabase2
    {
        #region Fields

        /// <summary>
        /// Storage wrapper whose Connection every command in this class is created on. Some methods
        /// test IsOpen or IsReadOnly before querying or writing, and others use the connection
        /// without checking.
        /// </summary>
        private SQLiteStorageProvider _storage;
        /// <summary>
        /// Result of the most recent filter run, keyed by person ID. PersonFilterMatch only tests
        /// whether a key is present, so a value may be null, an empty list, or a list of the values
        /// that matched.
        /// </summary>
        private Dictionary<int, List<object>> _lastFilterFactPerson;
        /// <summary>
        /// Relationship-keyed counterpart of _lastFilterFactPerson. Only RunFactFilter fills it.
        /// PersonFilterMatch sets it to null before any other filter runs, and a null value makes
        /// the relationship check there be skipped.
        /// </summary>
        private Dictionary<int, List<object>> _lastFilterFactRelationship;
        /// <summary>
        /// Copy of the parameters behind the cached filter result. PersonFilterMatch reruns the
        /// filter only when the incoming parameters are not Equal to this copy.
        /// </summary>
        private PersonFilterParameters _lastFilterParameters;
        /// <summary>
        /// Relationship IDs gathered by the note, media and source filters.
        /// AddPeopleFromFilteredRelationships later turns each one into both partners. A duplicate
        /// entry is harmless because the target dictionary is written by key.
        /// </summary>
        private List<int> _filteredRelationship;
        /// <summary>
        /// Fact IDs gathered by the note, media and source filters. AddPeopleFromFilteredFacts
        /// resolves each one to its owning person or relationship.
        /// </summary>
        private List<int> _filteredFact;
        /// <summary>
        /// Fact type IDs that HasDeathRelatedFact treats as a match. They are joined with commas
        /// straight into an SQL IN list.
        /// </summary>
        private static readonly int[] _deathRelatedFactTypes =new int[] { 20,13,31};
        #endregion

        #region IFtmDatabase2

        /// <summary>
        /// Streams every Person ID to the callback without building data objects or touching the
        /// cache. There is no ORDER BY, so the order is whatever SQLite returns.
        /// </summary>
        void IFtmDatabase2.IteratePerson(Action<PersonID> callback) {
            using (var cmd = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                cmd.CommandText = "SELECT ID FROM Person";
                using (var reader = cmd.ExecuteReader()) {
                    while (reader.Read()) {
                        long id = reader.GetInt64(0);
                        // The ID is read as a 64-bit integer and narrowed to int before it becomes
                        // a PersonID.
                        callback((PersonID)(int)id);
                    }
                }
            }
        }
        /// <summary>
        /// Reports each relationship with its two partner IDs. The callback runs once per row while
        /// the reader is still open.
        /// </summary>
        void IFtmDatabase2.IterateRelationship(Action<RelationshipID, PersonID, PersonID> callback) {
            using (var cmd = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                cmd.CommandText = "SELECT ID, Person1ID, Person2ID FROM Relationship";
                using (var reader = cmd.ExecuteReader()) {
                    while (reader.Read()) {
                        long id = reader.GetInt64(0);
                        // A NULL partner column is passed on as 0, so a callback sees PersonID 0
                        // when a relationship has only one partner.
                        long person1Id = 0;
                        if (!reader.IsDBNull(1)) {
                            person1Id = reader.GetInt64(1);
                        }
                        long person2Id = 0;
                        if (!reader.IsDBNull(2)) {
                            person2Id = reader.GetInt64(2);
                        }
                        callback((RelationshipID)(int)id, (PersonID)(int)person1Id, (PersonID)(int)person2Id);
                    }
                }

            }
        }
        /// <summary>
        /// The argument order reverses the column order: the relationship ID comes first, then the
        /// person. Neither column is checked for NULL before GetInt64.
        /// </summary>
        void IFtmDatabase2.IterateChildRelationship(Action<RelationshipID, PersonID> callback) {
            using (var cmd = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                cmd.CommandText = "SELECT PersonID, RelationshipID FROM ChildRelationship";
                using (var reader = cmd.ExecuteReader()) {
                    while (reader.Read()) {
                        long personId = reader.GetInt64(0);
                        long relationshipId = reader.GetInt64(1);
                        callback((RelationshipID)(int)relationshipId, (PersonID)(int)personId);
                    }
                }

            }
        }
        /// <summary>
        /// Writes 1-based Sequence numbers in the order the enumerable yields people, all inside
        /// one transaction. AllPeople later reads IDs ORDER BY Sequence, so this call fixes that
        /// ordering.
        /// </summary>
        void IFtmDatabase2.SaveSortedPeople(IEnumerable<PersonID> people, ProgressChangedEventHandler callback, object userState) {
            using (var transaction = _storage.Connection.BeginTransaction()) {
                using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                    // The enumerable is walked twice, once by Count and once by the foreach, so it
                    // must yield the same people both times. num is the denominator for progress:
                    // with 250 people, reports go out at 100 (40) and 200 (80), followed by a
                    // final 100.
                    var num = people.Count();
                    command.CommandText = "UPDATE Person SET Sequence = @sequence WHERE ID = @id";
                    command.Parameters.Add("@sequence", DbType.Int32);
                    // The parameters are declared once and reused. Each row only changes their
                    // values before ExecuteNonQuery.
                    command.Parameters.Add("@id", DbType.UInt64);
                    int i = 0;
                    foreach (PersonID id in people) {
                        // Pre-increment gives the first person Sequence 1. It also makes i the
                        // count processed so far for the every-100 check.
                        command.Parameters["@sequence"].Value = ++i;
                        command.Parameters["@id"].Value = (int)id;
                        command.ExecuteNonQuery();
                        if (i % 100 == 0 && callback != null) {
                            callback(this, new ProgressChangedEventArgs((int)(((float)i / (float)num) * 100), userState));
                        }
                    }
                    if (callback != null) {
                        callback(this, new ProgressChangedEventArgs(100, userState));
                    }
                }
                // The commit happens only after every UPDATE succeeds. An exception before this
                // point leaves the transaction uncommitted when the using block disposes it.
                transaction.Commit();
            }
        }

        /// <summary>
        /// When true, Save, Insert and Remove skip PerformTriggers. Their Saving and Saved events
        /// still fire.
        /// </summary>
        bool IFtmDatabase2.Importing { get; set; }

        /// <summary>
        /// Counts how many Fact rows carry each distinct non-null Text, optionally excluding some
        /// fact types. The result comes back sorted by ordinal string order.
        /// </summary>
        IDictionary<string, int> IFtmDatabase2.GetFactDescriptions(int[] excludeFactTypes) {
            IDictionary<string, int> dict = new Dictionary<string, int>(StringComparer.Ordinal);
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                string exclude = string.Empty;
                if (excludeFactTypes != null && excludeFactTypes.Length > 0) {
                    // The IDs are spliced into the SQL as text, so {2,7} gives "AND FactTypeID NOT
                    // IN (2,7)". A null or empty array adds no condition.
                    exclude = string.Format("AND FactTypeID NOT IN ({0})", string.Join(",", excludeFactTypes));
                }
                command.CommandText = string.Format("SELECT Text, Count(*) FROM Fact WHERE Text IS NOT NULL {0} GROUP BY Text", exclude);
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        string comment = reader.GetString(0);
                        int count = reader.GetInt32(1);
                        // GROUP BY already yields one row per Text. This merge only adds up counts
                        // if the same key string arrives twice.
                        if (!dict.ContainsKey(comment)) {
                            dict.Add(comment, count);
                        } else {
                            dict[comment] += count;
                        }
                    }
                }
            }
            // The ordinal comparer sorts by UTF-16 code unit, so upper-case keys come first:
            // "Zeta" sorts before "alpha".
            return new SortedDictionary<string, int>(dict, StringComparer.Ordinal);
        }

        /// <summary>
        /// Counts how many people share each family name. Every non-null Name is decoded and only
        /// FamilyName is used; a person whose decoded FamilyName is null is not counted.
        /// </summary>
        IDictionary<string, int> IFtmDatabase2.GetSurnames() {
            Dictionary<string, int> dict = new Dictionary<string, int>(StringComparer.Ordinal);
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT Name FROM Person WHERE Name IS NOT NULL";
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        PersonName name = PersonName.Decode(reader.GetString(0));
                        if (name.FamilyName != null) {
                            if (!dict.ContainsKey(name.FamilyName)) {
                                dict.Add(name.FamilyName, 1);
                            } else {
                                dict[name.FamilyName]++;
                            }
                        }
                    }
                }
            }
            return new SortedDictionary<string, int>(dict, StringComparer.Ordinal);
        }

        /// <summary>
        /// True when any fact of the person, or of any relationship in person.Relationships, has a
        /// PlaceID. The person's own facts are checked first, and a hit returns without the second
        /// query.
        /// </summary>
        public bool HasPlaces(IDbPerson person) {
            // Check the facts of the person
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT PlaceID FROM Fact WHERE LinkID = @linkid AND LinkTableID = @linktableid AND PlaceID IS NOT NULL LIMIT 1";
                // LIMIT 1 combined with a single Read is an existence test; the PlaceID value
                // itself is never read.
                command.Parameters.Add("@linkid", DbType.Int64).Value = person.ID;
                command.Parameters.Add("@linktableid", DbType.Int32).Value = DbPerson.Table.LinkTableID;
                using (var reader = command.ExecuteReader()) {
                    if (reader.Read()) {
                        return true;
                    }
                }
            }
            // Check the facts of the people in the relationships with the person
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                var ids = person.Relationships.Select(r => r.ID);
                // The relationship IDs are joined into the IN list, so relationships 4 and 9 give
                // "LinkID IN (4,9)". LinkTableID then restricts the match to relationship facts.
                command.CommandText = string.Format("SELECT PlaceID FROM Fact WHERE LinkID IN ({0}) AND LinkTableID = @linktableid AND PlaceID IS NOT NULL LIMIT 1", string.Join(",", ids));
                command.Parameters.Add("@linktableid", DbType.Int32).Value = DbRelationship.Table.LinkTableID;
                using (var reader = command.ExecuteReader()) {
                    if (reader.Read()) {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        #region IFtmDatabase

        /// <summary>
        /// Returns every ID of the prototype's table in ascending order. The table name is
        /// formatted straight into the SQL.
        /// </summary>
        protected override IList<int> AllRecords<T>(T prototype) {
            List<int> list = new List<int>();
            using (var cmd = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                cmd.CommandText = string.Format("SELECT ID FROM {0} ORDER BY ID", prototype.Table.TableName);
                using (var reader = cmd.ExecuteReader()) {
                    while (reader.Read()) {
                        long id = reader.GetInt64(0);
                        list.Add((int)id);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Copies records of one type from another database by reading all its objects and creating
        /// each one here from its Data array. The column values, including whatever the array holds
        /// in the ID slot, come from the source object.
        /// </summary>
        protected override void CopyObject<T>(T dataObject, IFtmDatabase database) {
            foreach (T obj in database.GetAll<T>(dataObject)) {
                ((IFtmDatabase)this).CreateDataObject<T>(dataObject, obj.Data);
            }
        }

        /// <summary>
        /// System.Data.SQLite returns COUNT(*) as a boxed Int64, so it is unboxed to long before
        /// being narrowed to int.
        /// </summary>
        protected override int CountItems(DbTable table) {
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = string.Format("SELECT COUNT(*) FROM {0}", table.TableName);
                return (int)(long)command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Each pair is a column index and a value; GetAll ANDs them into equality tests. Indexes
        /// 1, 2 and 3 are the same Fact columns that RunFactFilter reads as the owner ID, the link
        /// table and the fact type.
        /// </summary>
        protected override IList<IDbFact> GetFacts(int linkID, int linkTableID, int factTypeID) {
            KeyValuePair<int, int>[] columnValues = new KeyValuePair<int, int>[3];
            columnValues[0] = new KeyValuePair<int, int>(1, linkID);
            columnValues[1] = new KeyValuePair<int, int>(2, linkTableID);
            columnValues[2] = new KeyValuePair<int, int>(3, factTypeID);
            return GetAll<IDbFact>(DbUtil.Fact, columnValues);
        }

        /// <summary>
        /// Returns the IDs of all facts owned by dataObject. When objects is supplied, the query
        /// selects every column and also loads each fact into that list; with only ID selected,
        /// LoadObject could not build an object, hence the two forms of the SELECT.
        /// </summary>
        protected override IList<int> GetFacts(IDbDataObject dataObject, IList<IDbFact> objects) {
            List<int> ids = new List<int>();
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = string.Format("SELECT {0} FROM Fact WHERE LinkId = @linkid AND LinkTableId = @linktableid", (objects == null) ? "ID" : "*");
                command.Parameters.Add("@linkid", DbType.Int32).Value = dataObject.ID;
                command.Parameters.Add("@linktableid", DbType.Int32).Value = dataObject.Table.LinkTableID;
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        // Column 0 is ID in both forms of the query.
                        long id = reader.GetInt64(0);
                        ids.Add((int)id);
                        if (objects != null) {
                            var obj = LoadObject<DbFact>(DbUtil.Fact, reader);
                            objects.Add(obj);
                        }
                    }
                }
            }
            return ids;
        }

        /// <summary>
        /// Counts relationships that have both partners set. A NULL partner fails the "&gt; 0"
        /// comparison in SQL, so one-partner relationships are excluded.
        /// </summary>
        protected override int GetMarriageCount() {
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT COUNT(*) FROM Relationship WHERE Person1ID > 0 AND Person2ID > 0";
                return (int)(long)command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Returns the highest ID in a table. The four named tables always give 0 without a query,
        /// and an empty table also gives 0.
        /// </summary>
        protected override int GetMaxId(DbTable dbTable) {
            string tableName = dbTable.TableName;
            // There is problem in Assertion table with the Counter column
            switch (tableName) {
                case "Assertion":
                case "History":
                case "Cache":
                    return 0;
                case "Deleted":
                    return 0;
            }
            long max = 0L;
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = string.Format("SELECT MAX(ID) FROM {0}", dbTable.TableName);
                object val = command.ExecuteScalar();
                // MAX over an empty table yields NULL, which ExecuteScalar returns as
                // DBNull.Value, so max stays 0.
                if (val != DBNull.Value) {
                    max = (long)val;
                }
            }
            return (int)max;
        }

        /// <summary>
        /// Selects notes by owner: column 1 equals objId and column 2 equals linkTableId, through
        /// GetAll.
        /// </summary>
        protected override IList<IDbNote> GetNotes(int objId, int linkTableId) {
            KeyValuePair<int, int>[] columnValues = new KeyValuePair<int, int>[2];
            columnValues[0] = new KeyValuePair<int, int>(1, objId);
            columnValues[1] = new KeyValuePair<int, int>(2, linkTableId);
            return GetAll<IDbNote>(DbUtil.Note, columnValues);
        }

        /// <summary>
        /// Same two-mode pattern as GetFacts: it always returns the IDs of the source links, and
        /// also fills objects with loaded links when a list is passed.
        /// </summary>
        protected override IList<int> GetSourceLinks(int objId, int linkTableId, IList<IDbSourceLink> objects) {
            List<int> ids = new List<int>();
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = string.Format("SELECT {0} FROM SourceLink WHERE LinkId = @linkid AND LinkTableId = @linktableid", (objects == null) ? "ID" : "*");
                command.Parameters.Add("@linkid", DbType.Int32).Value = objId;
                command.Parameters.Add("@linktableid", DbType.Int32).Value = linkTableId;
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        long id = reader.GetInt64(0);
                        ids.Add((int)id);
                        if (objects != null) {
                            var obj = LoadObject<DbSourceLink>(DbUtil.SourceLink, reader);
                            objects.Add(obj);
                        }
                    }
                }
            }
            return ids;
        }

        /// <summary>
        /// Tasks are selected by owner ID and link table in Task columns 1 and 2.
        /// </summary>
        protected override IList<IDbTask> GetTasks(int objId, int linkTableId) {
            KeyValuePair<int, int>[] columnValues = new KeyValuePair<int, int>[2];
            columnValues[0] = new KeyValuePair<int, int>(1, objId);
            columnValues[1] = new KeyValuePair<int, int>(2, linkTableId);
            return GetAll<IDbTask>(DbUtil.Task, columnValues);
        }

        /// <summary>
        /// Web links are selected by owner ID and link table in WebLink columns 1 and 2.
        /// </summary>
        protected override IList<IDbWebLink> GetWebLinks(int objId, int linkTableId) {
            KeyValuePair<int, int>[] columnValues = new KeyValuePair<int, int>[2];
            columnValues[0] = new KeyValuePair<int, int>(1, objId);
            columnValues[1] = new KeyValuePair<int, int>(2, linkTableId);
            return GetAll<IDbWebLink>(DbUtil.WebLink, columnValues);
        }

        /// <summary>
        /// Loads the data object from the database.
        /// </summary>
        /// <param name="prototype">The prototype.</param>
        /// <param name="reader">The reader.</param>
        private T LoadObject<T>(T prototype, SQLiteDataReader reader) where T : class, IDbDataObject {
            // Column 0 must be the ID. On a cache hit the cached instance is returned and the rest
            // of the row is ignored, so pending in-memory edits on that object are not overwritten
            // by the database values.
            int id = reader.GetInteger(0);
            T val = GetCachedItem<T>(prototype, id);
            if (val == null) {
                var table = prototype.Table;
                // On a miss a new instance is built from the row and passed through GetCachedItem,
                // whose return value is what callers receive.
                object[] data = LoadData(table, reader);
                val = GetCachedItem<T>((T)prototype.NewInstance(this, data));
            }
            return val;
        }

        /// <summary>
        /// Returns the orginal data that was loaded from the database.
        /// </summary>
        /// <param name="table"></param>
        /// <param name="reader"></param>
        /// <returns></returns>
        private object[] LoadData(DbTable table, SQLiteDataReader reader) {
            // One slot per table column. Reader column i is read into slot i, so the reader must
            // come from a SELECT * whose column order matches Table.Columns.
            object[] data = new object[table.Columns.Length];
            for (int i = 0; i < table.Columns.Length; i++) {
                // A column marked DelayLoad stays null when AllowDelayLoad is true. For example, a
                // DelayLoad bitmap column is left unread until it is fetched separately; with
                // AllowDelayLoad false every column is read.
                if (!AllowDelayLoad || !table.Columns[i].DelayLoad) {
                    data[i] = reader.GetObject(table.Columns[i].Type, i);
                }
            }
            return data;
        }

        /// <summary>
        /// Builds an UPDATE that sets only the columns whose delta slot is not DBNull.Value. Each
        /// parameter is named after its column, so the SET clause and the parameters line up by
        /// name.
        /// </summary>
        private void UpdateObject(IDbDataObject obj, object[] data) {
            // Enlist the current transaction
            if (Transaction.Current != null) {
                // Joins the ambient System.Transactions transaction, if one exists, so this UPDATE
                // commits or rolls back with it.
                _storage.Connection.EnlistTransaction(Transaction.Current);
            }
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                // @ID is bound before the loop because the WHERE clause always needs it, whatever
                // columns change.
                command.Parameters.Add("@ID", DbType.UInt32).Value = obj.ID;
                StringBuilder columns = new StringBuilder();
                for (int i = 0; i < data.Length; i++) {
                    string column = obj.Table.ColumnName(i);
                    // DBNull.Value in a slot means the column is left out of the SET clause. A
                    // plain null passes this test and is bound as the parameter value.
                    if (!DBNull.Value.Equals(data[i])) {
                        switch (obj.Table.Columns[i].Type) {
                            case ColumnType.Number:
                                command.Parameters.Add("@" + column, DbType.Int32).Value = data[i];
                                break;
                            case ColumnType.Boolean:
                                command.Parameters.Add("@" + column, DbType.Boolean).Value = data[i];
                                break;
                            case ColumnType.Text: // Use type String.
                                command.Parameters.Add("@" + column, DbType.String).Value = ((string)data[i] == null ? null : (string)data[i]);
                                break;
                            case ColumnType.String:
                                // Fixed-size string columns bind with the column's declared Size.
                                // Text columns above bind without a size.
                                command.Parameters.Add("@" + column, DbType.String, obj.Table.Columns[i].Size).Value = (string)data[i];
                                break;
                            case ColumnType.DateTime:
                                command.Parameters.Add("@" + column, DbType.DateTime).Value = (DateTime)data[i];
                                break;
                            case ColumnType.Guid:
                                command.Parameters.Add("@" + column, DbType.Guid).Value = data[i];
                                break;
                            case ColumnType.Bitmap:
                                // The Bitmap is written as the bytes ImageUtils.SaveThumbnail
                                // returns, not as the original image.
                                command.Parameters.Add("@" + column, DbType.Binary).Value = ImageUtils.SaveThumbnail((Bitmap)data[i]);
                                break;
                            default:
                                throw new InvalidDataException("Unknown data type");
                        }
                        // Builds the SET list. With changed columns Name and Sex it reads "Name =
                        // @Name, Sex = @Sex".
                        string comma = (columns.Length > 0) ? ", " : string.Empty;
                        columns.AppendFormat("{0}{1} = @{1}", comma, column);
                    }
                }
                // For example, the statement becomes "UPDATE Person SET Name = @Name WHERE ID =
                // @ID" when only Name changed.
                command.CommandText = string.Format("UPDATE {0} SET {1} WHERE ID = @ID", obj.Table.TableName, columns);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts a Setting row with the given name, an empty value and two current timestamps,
        /// then stores it in the base Settings cache. This lets GetSetting return it later without
        /// a query.
        /// </summary>
        private IDbSetting CreateSetting(string name) {
            var setting = CreateAndInsertDataObject<IDbSetting>(DbUtil.Setting, 0, name, string.Empty, DateTime.Now, DateTime.Now);
            base.Settings[name] = setting;
            return setting;
        }

        /// <summary>
        /// Compaction is delegated to the storage and runs only when the connection exists and is
        /// open; otherwise the method reports false.
        /// </summary>
        protected override bool CompactAndRepairDatabase() {
            bool success = false;
            if (_storage != null && _storage.Connection != null && _storage.IsOpen) {
                success = _storage.CompactDatabase();
            }
            return success;
        }

        /// <summary>
        /// Inserts a MediaFile row, from mediaData or with null column data, and, when dataObject
        /// is given, a MediaLink to it. It then updates the linked media counters, and returns the
        /// new file.
        /// </summary>
        protected override IDbMediaFile CreateMediaFile(IDbDataObject dataObject, MediaData mediaData, int order) {
            IDbMediaFile mediaFile = null;
            if (mediaData != null) {
                string filename = mediaData.Filename;
                // Files under MediaDirectory are stored relative with a "~\" prefix: with
                // MediaDirectory "C:\M", "C:\M\a\b.jpg" becomes "~\a\b.jpg". The prefix test is
                // case-sensitive, so "c:\m\a.jpg" stays absolute.
                if (filename.IndexOf(MediaDirectory + "\\") == 0) {
                    filename = @"~\" + filename.Substring(MediaDirectory.Length + 1);
                }
                // An empty caption falls back to the file name without extension ("b" for
                // "C:\M\a\b.jpg"). A null description or date becomes an empty string, and the PID
                // is stored only when it is valid.
                mediaFile = CreateAndInsertDataObject<IDbMediaFile>(DbUtil.MediaFile, 0, filename, string.IsNullOrEmpty(mediaData.Caption) ? Path.GetFileNameWithoutExtension(mediaData.Filename) : mediaData.Caption, mediaData.Description ?? string.Empty, mediaData.Date ?? string.Empty, mediaData.Thumbnail, DateTime.Now, Guid.NewGuid(), mediaData.PID.IsValid ? mediaData.PID.ToString() : string.Empty, DateTime.Now, DateTime.Now, false);
            } else {
                mediaFile = CreateAndInsertDataObject<IDbMediaFile>(DbUtil.MediaFile, null);
            }
            if (dataObject != null) {
                // An order of -1 is stored as 0; any other order is stored as given.
                CreateAndInsertDataObject<IDbMediaLink>(DbUtil.MediaLink, 0, dataObject.ID, dataObject.Table.LinkTableID, mediaFile.ID, false, (order == -1) ? 0 : order, DateTime.Now, DateTime.Now);
                // A new IDbMediaCounter object gets inserted in the code below only when the 
                // dataObject is of the type IDbMediaCounter. But in case of a IDbRelationship object, 
                // the code below has to update the media counts in the Relationship itself (rels may not have facts or notes!). 
                // Since ITriggerable cannot be used to do this
                // (because it also has to update the person objects, see MediaLinkTriggerable),
                // the rels are updated with the method dbRel.UpdateMediaCounts(1)
                // (and the person objects also, see below).
                if (dataObject is IDbMediaCounter) {
                    ((IDbMediaCounter)dataObject).MediaDirectlyLinkedCount++;
                    // The incremented direct count is saved before AdjustLinkedMediaCounters
                    // spreads the +1 to linked objects.
                    dataObject.Save();
                    AdjustLinkedMediaCounters((IDbMediaCounter)dataObject, 1);
                }
                if (dataObject is IDbRelationship) {
                    ((DbRelationship)dataObject).UpdateMediaCounts(1);
                }
            }
            return mediaFile;
        }

        /// <summary>
        /// Returns the person with the lowest ID that is not in ignore, or null when none remains.
        /// </summary>
        protected override IDbPerson GetFirstPerson(params int[] ignore) {
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                if (ignore != null && ignore.Length > 0) {
                    // add ignored
                    string itemsToExclude = string.Join(",", ignore.Select(i => i.ToString()));
                    command.CommandText = string.Format("SELECT * FROM Person WHERE ID NOT IN ({0}) ORDER BY ID LIMIT 1", itemsToExclude);
                } else {
                    command.CommandText = "SELECT * FROM Person ORDER BY ID LIMIT 1";
                }
                using (var reader = command.ExecuteReader()) {
                    if (reader.Read()) {
                        return LoadObject<DbPerson>(DbUtil.Person, reader);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True when at least one MediaLink joins this media file to the object's ID and link
        /// table.
        /// </summary>
        protected override bool ObjectLinkedToMediaFile(IDbDataObject obj, IDbMediaFile mediaFile) {
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT COUNT(*) FROM MediaLink WHERE MediaFileID = @mid AND LinkID = @linkid AND LinkTableID = @linktableid";
                command.Parameters.Add("@mid", DbType.Int32).Value = mediaFile.ID;
                command.Parameters.Add("@linkid", DbType.Int32).Value = obj.ID;
                command.Parameters.Add("@linktableid", DbType.UInt32).Value = obj.Table.LinkTableID;
                return ((long)command.ExecuteScalar() > 0);
            }
        }

        /// <summary>
        /// True when at least one SourceLink joins this source to the object's ID and link table.
        /// </summary>
        protected override bool ObjectLinkedToSource(IDbDataObject obj, IDbSource source) {
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT COUNT(*) FROM SourceLink WHERE SourceID = @sid AND LinkID = @linkid AND LinkTableID = @linktableid";
                command.Parameters.Add("@sid", DbType.Int32).Value = source.ID;
                command.Parameters.Add("@linkid", DbType.Int32).Value = obj.ID;
                command.Parameters.Add("@linktableid", DbType.UInt32).Value = obj.Table.LinkTableID;
                return ((long)command.ExecuteScalar() > 0);
            }
        }

        /// <summary>
        /// Deletes a record and what depends on it. Order: the read-only check, counter
        /// adjustments, a reload of the stored row, the cascade through Link, OnSaving, DELETE,
        /// cache removal, triggers, OnSaved and OnPostSaved, then invalidation and Dispose.
        /// </summary>
        protected override bool Remove(IDbDataObject dataObject) {
            if (_storage.IsReadOnly) {
                return false;
            }

            if (dataObject is IDbMediaCounter) {
                // Both the direct and indirect counts are withdrawn from linked counters. With 2
                // direct and 3 indirect media links, remove is -5.
                int remove = -(((IDbMediaCounter)dataObject).MediaDirectlyLinkedCount + ((IDbMediaCounter)dataObject).MediaIndirectlyLinkedCount);
                AdjustLinkedMediaCounters((IDbMediaCounter)dataObject, remove);
            }
            if (dataObject is IDbMediaFile) {
                // A removed media file passes -1 to AdjustMediaCounts for the objects that count
                // it.
                AdjustMediaCounts((IDbMediaFile)dataObject, -1);
            }
            if (dataObject is IDbFact) {
                // The fact is cast to IDbSourceCounter, and its SourceCount is subtracted from
                // every non-null up-linked counter. A fact with 3 sources lowers each counter by
                // 3.
                foreach (IDbSourceCounter counter in ((IDbSourceCounter)dataObject).UpLinkedSourceCounterObjects) {
                    if (counter != null) {
                        counter.SourceCount -= ((IDbSourceCounter)dataObject).SourceCount;
                    }
                }
            }
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = string.Format("SELECT * FROM {0} WHERE ID = @id", dataObject.Table.TableName);
                command.Parameters.Add("@id", DbType.Int32).Value = dataObject.ID;
                using (var reader = command.ExecuteReader()) {
                    if (reader.Read()) {
                        // Perform the link remove (available in DbLink).
                        object[] data = LoadData(dataObject.Table, reader);
                        // Each non-null Link entry names a dependent table (link.DataObject) and
                        // the column in it that refers to this object.
                        for (int i = 0; i < dataObject.Link.Length; i++) {
                            var link = dataObject.Link[i];
                            if (link != null) {
                                IList<IDbDataObject> linkObjects = null;
                                // Example: a dependent whose LinkID sits at index 1 is filtered on
                                // column 1 equal to this ID and column 2 equal to this table's
                                // LinkTableID.
                                if (link.DataObject.Table.Columns[link.ColumnIndex].Name.Equals("LinkID")) {
                                    // In case the LinkTableID is stored in the column just after the ID column, add this column also.
                                    linkObjects = ((IFtmDatabase)this).GetAll<IDbDataObject>((IDbDataObject)link.DataObject, new KeyValuePair<int, int>[] { new KeyValuePair<int, int>(link.ColumnIndex, dataObject.ID), new KeyValuePair<int, int>(link.ColumnIndex + 1, dataObject.Table.LinkTableID) });
                                } else {
                                    linkObjects = ((IFtmDatabase)this).GetAll<IDbDataObject>((IDbDataObject)link.DataObject, new KeyValuePair<int, int>[] { new KeyValuePair<int, int>(link.ColumnIndex, dataObject.ID) });
                                }
                                foreach (IDbDataObject obj in linkObjects) {
                                    // LinkRemove.Delete removes each dependent through Remove,
                                    // which cascades further. Any other setting sets the
                                    // referencing column to null and saves the dependent.
                                    if (link.LinkRemove == LinkRemove.Delete) {
                                        ((IFtmDatabase)this).Remove(obj);
                                    } else {
                                        // The changed array is assigned back through Data before
                                        // Save, so Save compares it against the stored row.
                                        object[] newData = obj.Data;
                                        newData[link.ColumnIndex] = null;
                                        obj.Data = newData;
                                        obj.Save();
                                    }
                                }
                            }
                        }
                        // Old data with null new data marks a delete, matching Insert (null, new)
                        // and Save (old, new).
                        OnSaving(dataObject, data, null);
                        using (var command2 = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                            command2.CommandText = string.Format("DELETE FROM {0} WHERE ID = @id", dataObject.Table.TableName);
                            command2.Parameters.Add("@id", DbType.Int32).Value = dataObject.ID;
                            command2.ExecuteNonQuery();
                        }
                        // Removing the object from the cache after the DELETE makes later lookups
                        // of this ID miss the cache and query the database.
                        RemoveCachedItem(dataObject);
                        if (!CommandManager.Executing && !((IFtmDatabase2)this).Importing) {
                            dataObject.PerformTriggers(data, null);
                        }
                        OnSaved(dataObject, data, null);
                        OnPostSaved(dataObject, data, null);
                        // Need to invalidate because the record can be referenced by SourceLinks etc.
                        ((dataObject as DbRecord).IsValid) = false;
                        if (dataObject is IDisposable) {
                            ((IDisposable)dataObject).Dispose();
                        }
                        // Only the branch that found the row returns true. A missing row, or a
                        // read-only store, gives false.
                        return true;
                    }
                }
            }
            return false;
        }

        IDbPerson IFtmDatabase.FindDuplicatePerson(IDbPerson person) {
            // Both lookups throw NotSupportedException instead of searching.
            throw new NotSupportedException("Mustn't be called by old implementation");
        }
        int IFtmDatabase.FindPerson(string name) {
            throw new NotSupportedException("Mustn't be called by old implementation");
        }

        /// <summary>
        /// True when the person has any fact whose type is in _deathRelatedFactTypes. Only facts
        /// owned directly by the person are checked, not relationship facts.
        /// </summary>
        bool IFtmDatabase.HasDeathRelatedFact(IDbPerson person) {
            // Check the facts of the person
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = string.Format("SELECT ID From Fact WHERE LinkID = @linkid AND LinkTableID = @linktableid AND FactTypeID IN ({0}) LIMIT 1", string.Join(",", _deathRelatedFactTypes));
                command.Parameters.Add("@linkid", DbType.Int32).Value = person.ID;
                command.Parameters.Add("@linktableid", DbType.Int32).Value = DbPerson.Table.LinkTableID;
                using (var reader = command.ExecuteReader()) {
                    if (reader.Read()) {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Creates a relationship and inserts it in the database.
        /// </summary>
        IDbRelationship IFtmDatabase.CreateRelationship(int id, IDbPerson person1, IDbPerson person2) {
            // Values in Relationship column order. A missing partner becomes an empty int?, which
            // boxes to null, so the column is stored as NULL. The new relationship has zero
            // counts, false in the boolean column, and now as both timestamps.
            object[] data = new object[] { 
                id, 
                (person1 == null) ? new int?() : person1.ID, 
                (person2 == null) ? new int?() : person2.ID, 
                0,
                0,
                0,
                0, // MediaDirectlyLinkedCount
                0, // MediaIndirectlyLinkedCount
                false,
                DateTime.Now,
                DateTime.Now
            };
            return CreateAndInsertDataObject<IDbRelationship>(DbUtil.Relationship, data);
        }
        IList<IDbRelationship> IFtmDatabase.GetRelationships(IDbPerson person) {
            // A null person yields an empty list without a query.
            List<IDbRelationship> list = new List<IDbRelationship>();
            if (person != null) {
                using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                    // The same @personId value is compared against both partner columns, so the
                    // person may be in either slot.
                    command.CommandText = "SELECT * FROM Relationship WHERE Person1ID = @personId OR Person2ID = @personId";
                    command.Parameters.Add("@personId", DbType.Int32).Value = person.ID;
                    using (var reader = command.ExecuteReader()) {
                        while (reader.Read()) {
                            var dataObject = LoadObject<DbRelationship>(DbUtil.Relationship, reader);
                            list.Add(dataObject);
                        }
                    }
                }
            }
            return list;
        }

        IList<IDbRelationship> IFtmDatabase.GetAllRelationships() {
            List<IDbRelationship> list = new List<IDbRelationship>();
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT * FROM Relationship";
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        var dataObject = LoadObject<DbRelationship>(DbUtil.Relationship, reader);
                        list.Add(dataObject);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Finds the facts cited by a source, resolves each fact's owner, and collects people: an
        /// owning person directly, or both partners of an owning relationship. Results are keyed by
        /// person ID, so each person appears once.
        /// </summary>
        IList<IDbPerson> IFtmDatabase.GetAssociatedPeople(IDbSource source) {
            Dictionary<int, IDbPerson> list = new Dictionary<int, IDbPerson>();
            if (_storage.IsOpen && source != null) {
                using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                    // The join condition on LinkTableID keeps only source links that point at Fact
                    // rows; links to people or other records are ignored.
                    command.CommandText = "SELECT f.* FROM SourceLink sl JOIN Fact f ON sl.LinkID = f.ID AND sl.LinkTableID = @factTableId WHERE sl.SourceID = @sourceid";
                    command.Parameters.Add("@factTableId", DbType.Int32).Value = DbFact.Table.LinkTableID;
                    command.Parameters.Add("@sourceid", DbType.Int32).Value = source.ID;
                    using (var reader = command.ExecuteReader()) {
                        while (reader.Read()) {
                            var fact = LoadObject<DbFact>(DbUtil.Fact, reader);
                            // Get person from the fact link
                            var obj = (this as IFtmDatabase).GetAssociatedObject(fact);
                            if (obj is IDbPerson && obj.ID > 0) {
                                if (!list.ContainsKey(obj.ID)) {
                                    list.Add(obj.ID, (IDbPerson)obj);
                                }
                            } else if (obj is IDbRelationship && obj.ID > 0) {
                                var rel = ((IDbRelationship)obj);
                                // Get people in the relationship
                                if (rel.Person1ID > 0) {
                                    var person = (this as IFtmDatabase).GetPerson(rel.Person1ID);
                                    if (!list.ContainsKey(person.ID)) {
                                        list.Add(person.ID, person);
                                    }
                                }
                                if (rel.Person2ID > 0) {
                                    var person = (this as IFtmDatabase).GetPerson(rel.Person2ID);
                                    if (!list.ContainsKey(person.ID)) {
                                        list.Add(person.ID, person);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return list.Values.ToList<IDbPerson>();
        }

        /// <summary>
        /// Returns the links of one source that cite any fact owned by the person or by the
        /// person's relationships. Fact IDs are collected first; then every link of the source is
        /// scanned against them.
        /// </summary>
        IList<IDbSourceLink> IFtmDatabase.GetSourceLinksToSourceID(IDbPerson person, int sourceID) {
            List<IDbSourceLink> list = new List<IDbSourceLink>();
            Dictionary<int, int> factIds = new Dictionary<int, int>();

            // Prepare command
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                // Add facts linked to person
                command.CommandText = "SELECT ID FROM Fact WHERE LinkID = @linkid AND LinkTableID = @linktableid";
                command.Parameters.Add("@linkid", DbType.Int32).Value = person.ID;
                command.Parameters.Add("@linktableid", DbType.Int32).Value = DbPerson.Table.LinkTableID;
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        var id = (int)reader.GetInt64(0);
                        // The dictionary is used as an ID set for constant-time lookup in the scan
                        // below. Add throws if the same fact ID is collected twice.
                        factIds.Add(id, id);
                    }
                }
                // Add facts linked to relationships
                var rels = person.Relationships;
                // Parameters are addressed by the order they were added: [0] is @linkid, [1] is
                // @linktableid. The table is switched to relationships once, and then the loop
                // changes only the owner ID.
                command.Parameters[1].Value = DbRelationship.Table.LinkTableID;
                foreach (var rel in rels) {
                    command.Parameters[0].Value = rel.ID;
                    using (var reader = command.ExecuteReader()) {
                        while (reader.Read()) {
                            var id = (int)reader.GetInt64(0);
                            factIds.Add(id, id);
                        }
                    }
                }
                // Lookup sourcelinks that are facts
                command.CommandText = "SELECT * FROM SourceLink WHERE SourceID = @sid";
                // The old parameters are cleared because the new text uses only @sid.
                command.Parameters.Clear();
                command.Parameters.Add("@sid", DbType.Int32).Value = sourceID;
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        // Column 1 is the link ID and column 2 the link table, the same layout
                        // AddPeopleFromFilteredSources reads from SourceLink.
                        var id = (int)reader.GetInt64(1);
                        // Both LinkID and LinkTableID are compared, so only links to the
                        // collected facts are returned.
                        if (factIds.ContainsKey(id) && reader.GetInt32(2) == DbFact.Table.LinkTableID) {
                            var obj = LoadObject<DbSourceLink>(DbUtil.SourceLink, reader);
                            list.Add(obj);
                        }
                    }
                }

            }
            return list;
        }

        /// <summary>
        /// Returns one entry per link from this source to a fact. A fact cited twice by the same
        /// source appears twice, as the same cached instance.
        /// </summary>
        IList<IDbFact> IFtmDatabase.GetAssociatedFacts(IDbSource source) {
            List<IDbFact> list = new List<IDbFact>();
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT f.* FROM SourceLink sl JOIN Fact f ON sl.LinkID = f.ID AND sl.LinkTableID = @factTableId WHERE sl.SourceID = @sourceid";
                command.Parameters.Add("@factTableId", DbType.Int32).Value = DbFact.Table.LinkTableID;
                command.Parameters.Add("@sourceid", DbType.Int32).Value = source.ID;
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        var obj = LoadObject<DbFact>(DbUtil.Fact, reader);
                        list.Add(obj);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Loads the rows of the prototype's table that are linked to the media file through
        /// MediaLink. The table name is formatted into the SQL and the link table is matched by
        /// parameter.
        /// </summary>
        private IList<T> GetAssociatedObjects<T>(T prototype, IDbMediaFile mediaFile) where T : class, IDbDataObject { 
            List<T> list = new List<T>();
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = string.Format("SELECT o.* FROM MediaLink ml JOIN {0} o ON ml.LinkID = o.ID AND ml.LinkTableID = @linktableid WHERE ml.MediaFileID = @mid", prototype.Table.TableName);
                command.Parameters.Add("@linktableid", DbType.Int32).Value = prototype.Table.LinkTableID;
                command.Parameters.Add("@mid", DbType.Int32).Value = mediaFile.ID;
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        var obj = LoadObject<T>(prototype, reader);
                        list.Add(obj);
                    }
                }
            }
            return list;
        }

        IList<IDbFact> IFtmDatabase.GetAssociatedFacts(IDbMediaFile mediaFile) {
            return GetAssociatedObjects<IDbFact>(DbUtil.Fact, mediaFile);
        }

        IList<IDbPerson> IFtmDatabase.GetAssociatedPeople(IDbMediaFile mediaFile) {
            return GetAssociatedObjects<IDbPerson>(DbUtil.Person, mediaFile);
        }

        /// <summary>
        /// Gathers everyone connected to a media file: people linked directly, people of linked
        /// facts and of those facts' relationships, people of linked sources, and partners of
        /// linked relationships. Nothing is deduplicated, so one person can appear several times.
        /// </summary>
        IList<IDbPerson> IFtmDatabase.GetAllAssociatedPeople(IDbMediaFile mediaFile) {
            List<IDbPerson> list = new List<IDbPerson>();
            if (_storage.IsOpen) {
                list.AddRange(((IFtmDatabase)this).GetAssociatedPeople(mediaFile));
                // Locking on the DbMediaLink.Table object serializes this gathering with any other
                // code that locks the same object.
                lock (DbMediaLink.Table) {
                    foreach (IDbFact fact in GetAssociatedObjects<IDbFact>(DbUtil.Fact, mediaFile)) {
                        list.AddRange(fact.AssociatedPeople);
                        foreach (IDbRelationship rel in fact.AssociatedRelationships) {
                            if (rel.Person1ID > 0) {
                                list.Add(((IFtmDatabase)this).GetPerson(rel.Person1ID));
                            }
                            if (rel.Person2ID > 0) {
                                list.Add(((IFtmDatabase)this).GetPerson(rel.Person2ID));
                            }
                        }
                    }
                    foreach (IDbSource source in GetAssociatedObjects<IDbSource>(DbUtil.Source, mediaFile)) {
                        list.AddRange(source.AssociatedPeople);
                    }
                    foreach (IDbRelationship rel in GetAssociatedObjects<IDbRelationship>(DbUtil.Relationship, mediaFile)) {
                        if (rel.Person1ID > 0) {
                            list.Add(((IFtmDatabase)this).GetPerson(rel.Person1ID));
                        }
                        if (rel.Person2ID > 0) {
                            list.Add(((IFtmDatabase)this).GetPerson(rel.Person2ID));
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// IDs ordered by Sequence, the order written by SaveSortedPeople.
        /// </summary>
        IList<int> IFtmDatabase.AllPeople {
            get {
                List<int> list = new List<int>();
                using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                    command.CommandText = "SELECT ID FROM Person ORDER BY Sequence";
                    using (var reader = command.ExecuteReader()) {
                        while (reader.Read()) {
                            long id = reader.GetInt64(0);
                            list.Add((int)id);
                        }
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// People whose MediaLinkedCounts column is non-zero. This relies on the stored counters,
        /// not on MediaLink rows, and gives an empty list when storage is closed.
        /// </summary>
        IList<IDbPerson> IFtmDatabase.AllPeopleWithMedia {
            get {
                List<IDbPerson> list = new List<IDbPerson>();
                if (_storage.IsOpen) {
                    using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                        command.CommandText = "SELECT * FROM Person WHERE MediaLinkedCounts <> 0";
                        using (var reader = command.ExecuteReader()) {
                            while (reader.Read()) {
                                var obj = LoadObject<DbPerson>(DbUtil.Person, reader);
                                list.Add(obj);
                            }
                        }
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// People whose LinkedCounts column is non-zero. Unlike the media variants, this does not
        /// check IsOpen first.
        /// </summary>
        IList<IDbPerson> IFtmDatabase.AllPeopleWithSources {
            get {
                List<IDbPerson> list = new List<IDbPerson>();
                using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                    command.CommandText = "SELECT * FROM Person WHERE LinkedCounts <> 0";
                    using (var reader = command.ExecuteReader()) {
                        while (reader.Read()) {
                            var obj = LoadObject<DbPerson>(DbUtil.Person, reader);
                            list.Add(obj);
                        }
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Complement of AllPeopleWithMedia by the same stored counter: MediaLinkedCounts equal to
        /// 0.
        /// </summary>
        IList<IDbPerson> IFtmDatabase.AllPeopleWithoutMedia {
            get {
                List<IDbPerson> list = new List<IDbPerson>();
                if (_storage.IsOpen) {
                    using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                        command.CommandText = "SELECT * FROM Person WHERE MediaLinkedCounts = 0";
                        using (var reader = command.ExecuteReader()) {
                            while (reader.Read()) {
                                var obj = LoadObject<DbPerson>(DbUtil.Person, reader);
                                list.Add(obj);
                            }
                        }
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Complement of AllPeopleWithSources: LinkedCounts equal to 0.
        /// </summary>
        IList<IDbPerson> IFtmDatabase.AllPeopleWithoutSources {
            get {
                List<IDbPerson> list = new List<IDbPerson>();
                using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                    command.CommandText = "SELECT * FROM Person WHERE LinkedCounts = 0";
                    using (var reader = command.ExecuteReader()) {
                        while (reader.Read()) {
                            var obj = LoadObject<DbPerson>(DbUtil.Person, reader);
                            list.Add(obj);
                        }
                    }
                }
                return list;
            }
        }

        IList<IDbPlace> IFtmDatabase.GetAssociatedPlaces(IDbMediaFile mediaFile) {
            return GetAssociatedObjects<IDbPlace>(DbUtil.Place, mediaFile);
        }

        IList<IDbSource> IFtmDatabase.GetAssociatedSources(IDbMediaFile mediaFile) {
            return GetAssociatedObjects<IDbSource>(DbUtil.Source, mediaFile);
        }

        IList<IDbSource> IFtmDatabase.GetAssociatedSources(IDbMasterSource masterSource) {
            // Sources whose MasterSourceID equals the master source's ID, in table order.
            List<IDbSource> list = new List<IDbSource>();
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT * FROM Source WHERE MasterSourceID = @msid";
                command.Parameters.Add("@msid", DbType.Int32).Value = masterSource.ID;
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        var obj = LoadObject<DbSource>(DbUtil.Source, reader);
                        list.Add(obj);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Function returns all the sourcelinks from the database.
        /// This function will fail for database larger than 5,000 objects. 
        /// The database throws an OutOfMemoryException.
        /// Use this function only for smaller database.
        /// </summary>
        /// <returns>Dictionary of lists of source links using the source.Id as key.</returns>
        Dictionary<int, IList<IDbSourceLink>> IFtmDatabase.GetAllSourceLinksBySourceID() {
            // Groups every source link by SourceID, creating a list the first time each source ID
            // appears. The 5000 is only an initial capacity.
            Dictionary<int, IList<IDbSourceLink>> dict = new Dictionary<int, IList<IDbSourceLink>>(5000);
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT * FROM SourceLink";
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        var obj = LoadObject<DbSourceLink>(DbUtil.SourceLink, reader);
                        if (!dict.ContainsKey(obj.SourceID)) {
                            dict[obj.SourceID] = new List<IDbSourceLink>();
                        }
                        dict[obj.SourceID].Add(obj);
                    }
                }
            }
            return dict;
        }

        /// <summary>
        /// Existence test: true as soon as one master source references the repository.
        /// </summary>
        bool IFtmDatabase.HasAssociatedMasterSources(IDbRepository repository) {
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT ID FROM MasterSource WHERE RepositoryID = @rid LIMIT 1";
                command.Parameters.Add("@rid", DbType.Int32).Value = repository.ID;
                using (var reader = command.ExecuteReader()) {
                    if (reader.Read()) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Counts master sources that reference the repository, read as Int64 and narrowed to int.
        /// </summary>
        int IFtmDatabase.AssociatedMasterSourceCount(IDbRepository repository) {
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT Count(*) FROM MasterSource WHERE RepositoryID = @rid";
                command.Parameters.Add("@rid", DbType.Int32).Value = repository.ID;
                return (int)(long)command.ExecuteScalar();
            }
        }

        IList<IDbMasterSource> IFtmDatabase.AssociatedMasterSources(IDbRepository repository) {
            List<IDbMasterSource> list = new List<IDbMasterSource>();
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT * FROM MasterSource WHERE RepositoryID = @rid";
                command.Parameters.Add("@rid", DbType.Int32).Value = repository.ID;
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        var obj = LoadObject<DbMasterSource>(DbUtil.MasterSource, reader);
                        list.Add(obj);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// DISTINCT collapses several links from the same object to the same file into one row.
        /// </summary>
        IList<IDbMediaFile> IFtmDatabase.GetMediaFiles(IDbDataObject dataObject) {
            List<IDbMediaFile> list = new List<IDbMediaFile>();
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT DISTINCT m.* FROM MediaLink ml JOIN MediaFile m ON ml.MediaFileId = m.ID WHERE ml.LinkId = @linkid AND ml.LinkTableId = @linktableid";
                command.Parameters.Add("@linkid", DbType.Int32).Value = dataObject.ID;
                command.Parameters.Add("@linktableid", DbType.Int32).Value = dataObject.Table.LinkTableID;
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        var obj = LoadObject<DbMediaFile>(DbUtil.MediaFile, reader);
                        list.Add(obj);
                    }
                }
            }
            return list;
        }

        IDbMediaLink IFtmDatabase.GetMediaLink(int mediaId, IDbDataObject dataObject) {
            // Columns 3, 1 and 2 of MediaLink are matched against the media ID, owner ID and link
            // table. Any matching link is returned, or null.
            KeyValuePair<int, int>[] columnValues = new KeyValuePair<int, int>[3];
            columnValues[0] = new KeyValuePair<int, int>(3, mediaId);
            columnValues[1] = new KeyValuePair<int, int>(1, dataObject.ID);
            columnValues[2] = new KeyValuePair<int, int>(2, dataObject.Table.LinkTableID);
            return GetAll<IDbMediaLink>(DbUtil.MediaLink, columnValues).FirstOrDefault();
        }

        /// <summary>
        /// Media file IDs linked to any master source or source. DISTINCT already removes repeats,
        /// and the Contains check is a linear scan kept on top of it.
        /// </summary>
        private List<long> GetMediaIDSLinkedtoAnySource() {
            List<long> list = new List<long>();
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = string.Format("SELECT DISTINCT MediaFileID FROM MediaLink WHERE LinkTableID IN ({0})", string.Join(",", new int[] { DbMasterSource.Table.LinkTableID, DbSource.Table.LinkTableID }));
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        long id = reader.GetInt64(0);
                        if (!list.Contains(id)) {
                            list.Add(id);
                        }
                    }
                }
            }
            return list;
        }

        IList<IDbMediaFile> IFtmDatabase.MediaNotLinkedToAnySource {
            get {
                List<IDbMediaFile> list = new List<IDbMediaFile>();
                using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                    // The collected IDs are spliced into a NOT IN list. MediaLinkedToAnySource
                    // uses the same list with IN.
                    command.CommandText = string.Format("SELECT * FROM MediaFile WHERE ID NOT IN ({0})", string.Join(",", GetMediaIDSLinkedtoAnySource()));
                    using (var reader = command.ExecuteReader()) {
                        while (reader.Read()) {
                            var obj = LoadObject<IDbMediaFile>(DbUtil.MediaFile, reader);
                            list.Add(obj);
                        }
                    }
                }
                return list;
            }
        }

        IList<IDbMediaFile> IFtmDatabase.MediaLinkedToAnySource {
            get {
                List<IDbMediaFile> list = new List<IDbMediaFile>();
                using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                    command.CommandText = string.Format("SELECT * FROM MediaFile WHERE ID IN ({0})", string.Join(",", GetMediaIDSLinkedtoAnySource()));
                    using (var reader = command.ExecuteReader()) {
                        while (reader.Read()) {
                            var obj = LoadObject<IDbMediaFile>(DbUtil.MediaFile, reader);
                            list.Add(obj);
                        }
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Scans all media files and keeps those whose ID is not in the person-related set from
        /// MediaIDsLinkedToAnyPerson.
        /// </summary>
        IList<IDbMediaFile> IFtmDatabase.MediaNotLinkedToAnyPerson {
            get {
                List<IDbMediaFile> list = new List<IDbMediaFile>();
                var dict = MediaIDsLinkedToAnyPerson;
                using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                    command.CommandText = "SELECT * FROM MediaFile";
                    using (var reader = command.ExecuteReader()) {
                        while (reader.Read()) {
                            // The ID is read first, so rows that fail the test are never turned
                            // into objects.
                            int mid = reader.GetInt32(0);
                            if (!dict.ContainsKey(mid)) {
                                var obj = LoadObject<IDbMediaFile>(DbUtil.MediaFile, reader);
                                list.Add(obj);
                            }
                        }
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Same scan as MediaNotLinkedToAnyPerson, keeping only the IDs that are in the set.
        /// </summary>
        IList<IDbMediaFile> IFtmDatabase.MediaLinkedToAnyPerson {
            get {
                List<IDbMediaFile> list = new List<IDbMediaFile>();
                var dict = MediaIDsLinkedToAnyPerson;
                using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                    command.CommandText = "SELECT * FROM MediaFile";
                    using (var reader = command.ExecuteReader()) {
                        while (reader.Read()) {
                            int mid = reader.GetInt32(0);
                            if (dict.ContainsKey(mid)) {
                                var obj = LoadObject<IDbMediaFile>(DbUtil.MediaFile, reader);
                                list.Add(obj);
                            }
                        }
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Builds the set of media IDs linked to a person, a relationship or a fact directly, or
        /// linked to a source that cites at least one fact. It takes two passes over one reused
        /// command.
        /// </summary>
        private Dictionary<int, int> MediaIDsLinkedToAnyPerson {
            get {
                Dictionary<int, int> list = new Dictionary<int, int>();
                using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                    command.CommandText = string.Format("SELECT ml.MediaFileID, ml.LinkID, ml.LinkTableID FROM MediaLink ml WHERE LinkTableID IN ({0})", string.Join(",", new int[] { DbSource.Table.LinkTableID, DbFact.Table.LinkTableID, DbPerson.Table.LinkTableID, DbRelationship.Table.LinkTableID }));
                    Dictionary<int, List<int>> sources = new Dictionary<int, List<int>>();
                    using (var reader = command.ExecuteReader()) {
                        while (reader.Read()) {
                            int mid = reader.GetInt32(0);
                            // Links to sources are held back in a source-to-media map. They count
                            // only if the second pass finds that the source cites a fact.
                            if (reader.GetInt32(2) == DbSource.Table.LinkTableID) {
                                int sid = reader.GetInt32(1);
                                if (!sources.ContainsKey(sid)) {
                                    sources.Add(sid, new List<int>());
                                }
                                sources[sid].Add(mid);
                            } else {
                                // Direct links to people, relationships and facts count
                                // immediately. Each media ID is stored as its own key and value.
                                if (!list.ContainsKey(mid)) {
                                    list.Add(mid, mid);
                                }
                            }
                        }
                    }
                    // Check the media linked to the person sources
                    command.CommandText = "SELECT DISTINCT SourceID FROM SourceLink WHERE LinkTableID = @linktableid";
                    // This parameter is new, because the first query had none. Example: media 7
                    // linked to source 3 is added only if some SourceLink of source 3 has the fact
                    // link table.
                    command.Parameters.Add("@linktableid", DbType.Int32).Value = DbFact.Table.LinkTableID;
                    using (var reader = command.ExecuteReader()) {
                        while (reader.Read()) {
                            int sid = reader.GetInt32(0);
                            if (sources.ContainsKey(sid)) {
                                foreach (int mid in sources[sid]) {
                                    if (!list.ContainsKey(mid)) {
                                        list.Add(mid, mid);
                                    }
                                }
                            }
                        }
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Finds the TagLink joining the tag to the object, builds a fresh instance from the raw
        /// row without the cache, and passes it to Remove, so cascade, events and triggers run.
        /// Only the first matching row is removed.
        /// </summary>
        void IFtmDatabase.DetachTag(IDbDataObject dbObj, IDbTag tag) {
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT * FROM TagLink WHERE TagID = @tagid AND LinkID = @linkid AND LinkTableID = @linktableid";
                command.Parameters.Add("@tagid", DbType.Int32).Value = tag.ID;
                command.Parameters.Add("@linkid", DbType.Int32).Value = dbObj.ID;
                command.Parameters.Add("@linktableid", DbType.Int32).Value = dbObj.Table.LinkTableID;
                using (var reader = command.ExecuteReader()) {
                    if (reader.Read()) {
                        object[] data = LoadData(DbTagLink.Table, reader);
                        if (data != null) {
                            var obj = DbUtil.TagLink.NewInstance(this, data);
                            Remove(obj);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tags attached to the object, found by joining TagLink to Tag on the object's ID and link
        /// table.
        /// </summary>
        IList<IDbTag> IFtmDatabase.GetTags(IDbDataObject dbObj) {
            List<IDbTag> list = new List<IDbTag>();
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT t.* FROM TagLink tl JOIN Tag t ON tl.TagID = t.ID WHERE tl.LinkID = @linkid AND tl.LinkTableID = @linktableid";
                command.Parameters.Add("@linkid", DbType.Int32).Value = dbObj.ID;
                command.Parameters.Add("@linktableid", DbType.Int32).Value = dbObj.Table.LinkTableID;
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        var obj = LoadObject<DbTag>(DbUtil.Tag, reader);
                        list.Add(obj);
                    }
                }
            }
            return list;
        }

        IDbTag IFtmDatabase.GetTag(string name, IDbDataObject prototype) {
            // Tags are looked up per table: the same name can exist once for people and once for,
            // say, facts, and only the prototype's table is searched.
            int tableid = prototype.Table.LinkTableID;
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT * FROM Tag WHERE Name = @name AND TableID = @tableid LIMIT 1";
                command.Parameters.Add("@name", DbType.String).Value = name;
                command.Parameters.Add("@tableid", DbType.Int32).Value = tableid;
                using (var reader = command.ExecuteReader()) {
                    if (reader.Read()) {
                        return LoadObject<DbTag>(DbUtil.Tag, reader);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Existence test: true when any TagLink uses the tag, whatever object it points at.
        /// </summary>
        bool IFtmDatabase.HasAssociatedObject(IDbTag tag) {
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT ID FROM TagLink WHERE TagID = @tagid LIMIT 1";
                command.Parameters.Add("@tagid", DbType.Int32).Value = tag.ID;
                using (var reader = command.ExecuteReader()) {
                    if (reader.Read()) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Loads the objects of the prototype's table tagged with this tag, by joining TagLink to
        /// that table on ID and link table.
        /// </summary>
        IList<T> IFtmDatabase.GetAssociatedObjects<T>(IDbTag tag, T prototype) {
            List<T> list = new List<T>();
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = string.Format("SELECT o.* FROM TagLink tl JOIN {0} o ON tl.LinkID = o.ID AND tl.LinkTableID = @linktableid WHERE tl.TagID = @tagid", prototype.Table.TableName);
                command.Parameters.Add("@tagid", DbType.Int32).Value = tag.ID;
                command.Parameters.Add("@linktableid", DbType.Int32).Value = prototype.Table.LinkTableID;
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        var obj = LoadObject<T>(prototype, reader);
                        list.Add(obj);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Facts of the object whose Preferred column is 1, in table order.
        /// </summary>
        IList<IDbFact> IFtmDatabase.GetPreferredFacts(IDbDataObject dataObject) {
            List<IDbFact> list = new List<IDbFact>();
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT * FROM Fact WHERE LinkId = @linkid AND LinkTableId = @linktableid AND Preferred = 1";
                command.Parameters.Add("@linkid", DbType.Int32).Value = dataObject.ID;
                command.Parameters.Add("@linktableid", DbType.Int32).Value = dataObject.Table.LinkTableID;
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        var obj = LoadObject<IDbFact>(DbUtil.Fact, reader);
                        list.Add(obj);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Resolves a fact to the row that owns it, through the table named by fact.TableId and the
        /// prototype DbUtil.DataObjects holds for that ID. It returns null for a null fact, a
        /// LinkId of 0 or less, or a missing row.
        /// </summary>
        IDbDataObject IFtmDatabase.GetAssociatedObject(IDbFact fact) {
            if (fact != null && fact.LinkId > 0) {
                using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                    command.CommandText = string.Format("SELECT * FROM {0} WHERE ID = @id", DbUtil.GetTableName(fact.TableId));
                    command.Parameters.Add("@id", DbType.Int32).Value = fact.LinkId;
                    using (var reader = command.ExecuteReader()) {
                        if (reader.Read()) {
                            return LoadObject<IDbDataObject>(DbUtil.DataObjects[fact.TableId], reader);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the preferred fact of a type for an object. For a person it first tries the fact
        /// ID stored on the person for name, sex, birth, marriage or death. Otherwise, or when that
        /// lookup gives null, it queries for a preferred fact of that type, and null means none was
        /// found.
        /// </summary>
        IDbFact IFtmDatabase.GetFactPreferred(IDbDataObject dataObject, int factTypeId) {
            IDbFact fact = null;
            if (_storage.IsOpen) {
                // If the fact is in the person/relationship table, return it. Precision is important for birth and death 
                // facts for spouse detection for instance. Queries are resource intensive so efficiency is important
                if (dataObject is IDbPerson) {
                    var person = (IDbPerson)dataObject;
                    switch ((FactTypeID)factTypeId) {
                        case FactTypeID.Name:
                            fact = (this as IFtmDatabase).GetFact(person.NameFactId);
                            break;
                        case FactTypeID.Sex:
                            fact = (this as IFtmDatabase).GetFact(person.SexFactId);
                            break;
                        case FactTypeID.Born:
                            fact = (this as IFtmDatabase).GetFact(person.BirthFactId);
                            break;
                        case FactTypeID.Married:
                            fact = (this as IFtmDatabase).GetFact(person.MarriageFactId);
                            break;
                        case FactTypeID.Died:
                            fact = (this as IFtmDatabase).GetFact(person.DeathFactId);
                            break;
                    }
                }
                // Perform the query
                if (fact == null) {
                    using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                        command.CommandText = "SELECT * FROM Fact WHERE LinkId = @linkid AND LinkTableId = @linktableid AND Preferred = 1 AND FactTypeId = @facttypeid";
                        command.Parameters.Add("@linkid", DbType.Int32).Value = dataObject.ID;
                        command.Parameters.Add("@linktableid", DbType.Int32).Value = dataObject.Table.LinkTableID;
                        command.Parameters.Add("@facttypeid", DbType.Int32).Value = factTypeId;
                        using (var reader = command.ExecuteReader()) {
                            if (reader.Read()) {
                                // Only the first row is read, and there is no ORDER BY, so if
                                // several preferred facts of a type exist, SQLite's row order
                                // decides which one is returned.
                                fact = LoadObject<IDbFact>(DbUtil.Fact, reader);
                            }
                        }
                    }
                }
            }
            return fact;
        }

        IDbPlace IFtmDatabase.GetPlace(string name) {
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT * FROM Place WHERE Name = @name LIMIT 1";
                // Exact match on the name, bound with the declared size of Place column 1. The
                // first matching place is returned, or null.
                command.Parameters.Add("@name", DbType.String, DbPlace.Table.Columns[1].Size).Value = name;
                using (var reader = command.ExecuteReader()) {
                    if (reader.Read()) {
                        return LoadObject<IDbPlace>(DbUtil.Place, reader);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Counts facts that reference the place through PlaceID.
        /// </summary>
        int IFtmDatabase.PlaceReferenceCount(IDbPlace place) {
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT Count(*) FROM Fact WHERE PlaceID = @placeid";
                command.Parameters.Add("@placeid", DbType.Int32).Value = place.ID;
                return (int)(long)command.ExecuteScalar();
            }
        }

        IList<IDbFact> IFtmDatabase.GetAssociatedFacts(IDbPlace place) {
            KeyValuePair<int, int>[] columnValues = new KeyValuePair<int, int>[1];
            // Column 7 of Fact is the one RunFactFilter reads as the place ID.
            columnValues[0] = new KeyValuePair<int, int>(7, place.ID);
            return GetAll<IDbFact>(DbUtil.Fact, columnValues);
        }

        IList<IDbChildRelationship> IFtmDatabase.GetChildRelationships(IDbRelationship relationship) {
            List<IDbChildRelationship> list = new List<IDbChildRelationship>();
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                // Ordered by ChildOrder, then by ID. After ClearChildSortOrder sets every order to
                // 0, the ID alone decides the order.
                command.CommandText = "SELECT * FROM ChildRelationship WHERE RelationshipID = @rid ORDER BY ChildOrder, ID";
                command.Parameters.Add("@rid", DbType.Int32).Value = relationship.ID;
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        var obj = LoadObject<IDbChildRelationship>(DbUtil.ChildRelationship, reader);
                        list.Add(obj);
                    }
                }
            }
            return list;
        }

        void IFtmDatabase.ClearChildSortOrder() {
            // Set all the orders to 0
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "UPDATE ChildRelationship SET ChildOrder = 0";
                command.ExecuteNonQuery();
            }
            // Cached ChildRelationship objects still hold the old ChildOrder, so that cache is
            // cleared to make later reads load the zeros.
            ClearCache(DbUtil.ChildRelationship);
        }

        /// <summary>
        /// Setting lookup in three steps: the Settings cache, then the Setting table, and otherwise
        /// a newly inserted setting. A name never seen before therefore gets an empty-valued
        /// setting instead of null.
        /// </summary>
        IDbSetting IFtmDatabase.GetSetting(string name) {
            if (Settings.ContainsKey(name)) {
                return Settings[name];
            }
            IDbSetting setting = null;
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT * FROM Setting WHERE Name = @name LIMIT 1";
                // Bound as AnsiString with the declared size of Setting column 1.
                command.Parameters.Add("@name", DbType.AnsiString, DbSetting.Table.Columns[1].Size).Value = name;
                using (var reader = command.ExecuteReader()) {
                    if (reader.Read()) {
                        setting = LoadObject<DbSetting>(DbUtil.Setting, reader);
                    } else {
                        setting = CreateSetting(name);
                    }
                }
                // The result goes into the cache whichever way it was found; CreateSetting has
                // already stored the same entry.
                Settings[name] = setting;
            }
            return setting;
        }

        bool IFtmDatabase.BeginTransaction() {
            return false;
        }

        bool IFtmDatabase.IsTransaction {
            get { return false; }
        }

        bool IFtmDatabase.Commit() {
            return false;
        }

        void IFtmDatabase.Rollback() {
        }

        /// <summary>
        /// Save the changes to the database and run the triggers.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        bool IFtmDatabase.Save(IDbDataObject obj) {
            // Saves only what changed. It rereads the stored row, computes the delta against the
            // object's in-memory Data, writes only the changed columns, then raises events and
            // triggers. It returns false when the store is read-only or nothing changed.
            if (!_storage.IsReadOnly) {
                object[] memData = null;
                object[] oldData = null;
                using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                    command.CommandText = string.Format("SELECT * FROM {0} WHERE ID = @id", obj.Table.TableName);
                    command.Parameters.Add("@id", DbType.Int64).Value = obj.ID;
                    using (var reader = command.ExecuteReader()) {
                        if (reader.Read()) {
                            // memData is what the object holds now. oldData is what the database
                            // holds, read with the same LoadData rules, including delay-loaded
                            // columns left null.
                            memData = obj.Data;
                            oldData = LoadData(obj.Table, reader);
                        } else {
                            // should not happen, but...
                            throw new FtmDbException("Save called, but the record was not found in the database");
                        }
                    }
                }
                object[] newData;
                object[] delta;
                // Only delta is passed to UpdateObject, which writes just the slots that are not
                // DBNull.Value; newData is computed but not used here. When GetDelta returns
                // false, no event fires and nothing is written.
                if (!((DbRecord)obj).GetDelta(oldData, memData, out newData, out delta)) {
                    return false;
                }

                // Events see the stored values as old and the in-memory values as new. Triggers
                // are skipped during command execution or import.
                OnSaving(obj, oldData, memData);
                UpdateObject(obj, delta);
                OnSaved(obj, oldData, memData);
                if (!CommandManager.Executing && !((IFtmDatabase2)this).Importing) {
                    obj.PerformTriggers(oldData, memData);
                }
                OnPostSaved(obj, oldData, memData);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Inserts every column of the object, in table column order, then fires triggers and
        /// events. It also raises the recorded maximum ID for the table when needed, and returns
        /// false on a read-only store.
        /// </summary>
        bool IFtmDatabase.Insert(IDbDataObject obj) {
            if (!Storage.IsReadOnly) {
                // The object is replaced by what GetCachedItem returns, so the cached instance is
                // the one written and reported.
                obj = GetCachedItem<IDbDataObject>(obj);
                object[] data = obj.Data;
                OnSaving(obj, null, data);
                // Enlistment happens after OnSaving, so an ambient transaction covers the INSERT
                // but not the work done in that handler.
                if (System.Transactions.Transaction.Current != null) {
                    _storage.Connection.EnlistTransaction(System.Transactions.Transaction.Current);
                }
                using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                    StringBuilder values = new StringBuilder();
                    for (int i = 0; i < data.Length; i++) {
                        string comma = (values.Length > 0) ? "," : string.Empty;
                        string column = obj.Table.ColumnName(i);
                        switch (obj.Table.Columns[i].Type) {
                            case ColumnType.Number:
                                command.Parameters.Add("@" + column, DbType.Int32).Value = data[i];
                                break;
                            case ColumnType.Boolean:
                                command.Parameters.Add("@" + column, DbType.Boolean).Value = data[i];
                                break;
                            case ColumnType.Text: // Use DbType.String which is of variable length.
                                command.Parameters.Add("@" + column, DbType.String).Value = (data[i] == null ? null : (string)data[i]);
                                break;
                            case ColumnType.String:
                                command.Parameters.Add("@" + column, DbType.String, obj.Table.Columns[i].Size).Value = (string)data[i];
                                break;
                            case ColumnType.DateTime:
                                command.Parameters.Add("@" + column, DbType.DateTime).Value = (DateTime)data[i];
                                break;
                            case ColumnType.Guid:
                                command.Parameters.Add("@" + column, DbType.Guid).Value = data[i];
                                break;
                            case ColumnType.Bitmap:
                                command.Parameters.Add("@" + column, DbType.Binary).Value = ImageUtils.SaveThumbnail((Bitmap)data[i]);
                                break;
                            default:
                                throw new InvalidDataException("Unknown data type");
                        }
                        // VALUES lists every column without naming them. For columns ID, Name and
                        // Sex this gives "INSERT INTO T VALUES (@ID,@Name,@Sex)", so Table.Columns
                        // must match the physical column order.
                        values.AppendFormat("{0}@{1}", comma, column);
                    }
                    command.CommandText = string.Format("INSERT INTO {0} VALUES ({1})", obj.Table.TableName, values);
                    command.ExecuteNonQuery();
                }
                if (!CommandManager.Executing && !((IFtmDatabase2)this).Importing) {
                    obj.PerformTriggers(null, data);
                }
                OnSaved(obj, null, data);
                OnPostSaved(obj, null, data);
                // For example, with a recorded maximum of 40, inserting ID 42 raises it to 42,
                // while inserting ID 10 leaves it at 40.
                if (obj.ID > MaxIds[obj.Table.TableName]) {
                    MaxIds[obj.Table.TableName] = obj.ID;
                }
                return true;
            }
            return false;
        }

        #region SourceLink

        /// <summary>
        /// Returns the link between a source and an object, or null when there is none or storage
        /// is closed.
        /// </summary>
        IDbSourceLink IFtmDatabase.GetSourceLink(IDbSource source, IDbDataObject dataObject) {
            if (_storage.IsOpen) {
                using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                    command.CommandText = "SELECT * FROM SourceLink WHERE SourceID = @sourceid AND LinkID = @linkid AND LinkTableID = @linktableid LIMIT 1";
                    command.Parameters.Add("@sourceid", DbType.Int32).Value = source.ID;
                    command.Parameters.Add("@linkid", DbType.Int32).Value = dataObject.ID;
                    command.Parameters.Add("@linktableid", DbType.UInt32).Value = dataObject.Table.LinkTableID;
                    using (var reader = command.ExecuteReader()) {
                        if (reader.Read()) {
                            return LoadObject<IDbSourceLink>(DbUtil.SourceLink, reader);
                        }
                    }
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Generic select on the prototype's table. Each (column index, value) pair becomes an
        /// ANDed equality bound as Int32, and null or empty pairs select the whole table.
        /// </summary>
        protected override IList<T> GetAll<T>(T prototype, KeyValuePair<int, int>[] columnValues) {
            IList<T> list = new List<T>();
            if (Storage.IsOpen) {
                string tableName = prototype.Table.TableName;
                using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                    StringBuilder where = new StringBuilder();
                    if (columnValues != null && columnValues.Length > 0) {
                        foreach (KeyValuePair<int, int> item in columnValues) {
                            if (where.Length == 0) {
                                where.Append(" WHERE ");
                            } else {
                                where.Append(" AND ");
                            }
                            // Parameters are named after their column. If columns 1 and 2 are A
                            // and B, the pairs (1,12) and (2,5) give " WHERE A = @A AND B = @B"
                            // with 12 and 5 bound.
                            string column = prototype.Table.Columns[item.Key].Name;
                            where.AppendFormat("{0} = @{0}", column);
                            command.Parameters.Add("@" + column, DbType.Int32).Value = item.Value;
                        }
                    }
                    command.CommandText = string.Format("SELECT * FROM {0}{1}", tableName, where);
                    using (var reader = command.ExecuteReader()) {
                        while (reader.Read()) {
                            var obj = LoadObject<T>(prototype, reader);
                            // Rows with ID 0 or less are dropped, such as the media file with ID 0
                            // that RunMediaFilter also skips.
                            if (obj != null && obj.ID > 0) {
                                list.Add(obj);
                            }
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Deletes every row of HistoryList. No cache is cleared here.
        /// </summary>
        void IFtmDatabase.ClearHistory() {
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "DELETE FROM HistoryList";
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the object for an ID, from the cache or else from the database; null means not
        /// found. Other tables query the single row, while Person loads every person row into the
        /// cache and then looks the ID up there.
        /// </summary>
        protected override T GetDataObject<T>(T prototype, int id) {
            T dataObject = GetCachedItem<T>(prototype, id);
            if (dataObject == null) {
                string tableName = prototype.Table.TableName;
                if (!tableName.Equals("Person")) {
                    using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                        command.CommandText = string.Format("SELECT * FROM {0} WHERE ID = @id LIMIT 1", tableName);
                        command.Parameters.Add("@id", DbType.Int32).Value = id;
                        using (var reader = command.ExecuteReader()) {
                            if (reader.Read()) {
                                dataObject = LoadObject<T>(prototype, reader);
                            }
                        }
                    }
                } else {
                    if (id > 0) {
                        using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                            command.CommandText = string.Format("SELECT * FROM {0} ", tableName);
                            using (var reader = command.ExecuteReader()) {
                                while (reader.Read()) {
                                    // Each row passes through LoadObject, which fills the cache.
                                    // The value left in dataObject is discarded, because the cache
                                    // lookup below decides the result.
                                    dataObject = LoadObject<T>(prototype, reader);
                                }
                            }
                        }
                    }
                    // For a person ID of 0 or less nothing is loaded, so only an entry already in
                    // the cache can be returned.
                    dataObject = GetCachedItem<T>(prototype, id);
                }
            }
            return dataObject;
        }
        /// <summary>
        /// Reports whether a person passes the filter. The filter runs only when parameters differ
        /// from the cached copy; FilterPart chooses which routine builds the ID sets. The person
        /// then matches by own ID or by any of their relationships, and NoText, or HasValue on
        /// non-union parts, inverts the answer.
        /// </summary>
        bool IFtmDatabase.PersonFilterMatch(IDbPerson person, PersonFilterParameters parameters) {
            bool listContainsPerson = false;
            if (_lastFilterParameters == null || !parameters.Equals(_lastFilterParameters)) {
                _lastFilterParameters = new PersonFilterParameters(parameters);
                // Only RunFactFilter refills the relationship set, so clearing it here keeps
                // another filter from reading a stale set.
                _lastFilterFactRelationship = null;
                switch (parameters.FilterPart) {
                    case FilterPart.Notes:
                    case FilterPart.MediaFiles:
                    case FilterPart.Sources:
                        RunNoteFilter(parameters);
                        break;
                    case FilterPart.MarriageFacts:
                    case FilterPart.DivorceFacts:
                    case FilterPart.UnionFacts:
                        RunUnionRelationshipFilter(parameters);
                        break;
                    case FilterPart.ChildFacts:
                        RunChildRelationshipFilter(parameters);
                        break;
                    case FilterPart.SourceTexts:
                        RunSourceFilter(parameters);
                        break;
                    case FilterPart.HasMedia:
                    case FilterPart.MediaCaptions:
                        RunMediaFilter(parameters);
                        break;
                    default:
                        RunFactFilter(parameters);
                        break;
                }
            }
            // Example: the filter built person keys {3, 8}, so person 8 matches and person 5 does
            // not unless a relationship of theirs is in the relationship set.
            listContainsPerson = _lastFilterFactPerson.ContainsKey(person.ID);
            if (!listContainsPerson && _lastFilterFactRelationship != null) {
                foreach (var rel in person.Relationships) {
                    listContainsPerson = _lastFilterFactRelationship.ContainsKey(rel.ID);
                    if (listContainsPerson) {
                        break;
                    }
                }
            }

            // The inversion turns "has a note, fact or value of this kind" sets into their
            // complement. With the set {3, 8} and NoText, person 5 gives true and person 8 gives
            // false. Union and child parts are excluded because their routines settle HasValue
            // themselves.
            if ((parameters.FilterExpression == FilterCriteria.NoText)
                  || ((parameters.FilterExpression == FilterCriteria.HasValue)
                      && (parameters.FilterPart != FilterPart.ChildFacts)
                      && (parameters.FilterPart != FilterPart.DivorceFacts)
                      && (parameters.FilterPart != FilterPart.UnionFacts)
                      && (parameters.FilterPart != FilterPart.MarriageFacts))) {
                listContainsPerson = !listContainsPerson;
            }
            return listContainsPerson;

        }

        /// <summary>
        /// Selects fact rows narrowed by link table, fact type and optionally column 5 = 1. For
        /// each row it computes matchValue according to FilterPart, then files the owner ID under
        /// the person set or the relationship set.
        /// </summary>
        private void RunFactFilter(PersonFilterParameters parameters) {
            // The dictionaries are pre-sized to half the person and relationship counts plus one;
            // this affects only memory, not results.
            _lastFilterFactPerson = new Dictionary<int, List<object>>(((IFtmDatabase)this).PersonCount / 2 + 1);
            _lastFilterFactRelationship = new Dictionary<int, List<object>>(((IFtmDatabase)this).RelationshipCount / 2 + 1);
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                StringBuilder wherePart = new StringBuilder();
                if (parameters.FactType > -1) {
                    // Columns 2 and 3 are the link table and fact type; IsUnionFact picks the
                    // relationship table instead of the person table. With FactType 4 and
                    // FirstOnly the clause is " WHERE <col2> = <person table> AND <col3> = 4 AND
                    // <col5> = 1".
                    wherePart.AppendFormat(" WHERE {0} = {1}", DbFact.Table.ColumnName(2), (parameters.IsUnionFact ? DbRelationship.Table.LinkTableID : DbPerson.Table.LinkTableID));
                    wherePart.AppendFormat(" AND {0} = {1}", DbFact.Table.ColumnName(3), parameters.FactType);
                    if (parameters.FilterDepth == FilterDepth.FirstOnly) {
                        wherePart.AppendFormat(" AND {0} = 1", DbFact.Table.ColumnName(5));
                    }
                } else if (parameters.FilterDepth == FilterDepth.FirstOnly) {
                    wherePart.AppendFormat(" WHERE {0} = 1", DbFact.Table.ColumnName(5));
                }
                command.CommandText = string.Format("SELECT * FROM Fact{0}", wherePart);
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        object matchValue = null;
                        // Column 2 decides which set the row's owner ID (column 1) goes into.
                        bool person = reader.GetInt32(2) == DbPerson.Table.LinkTableID;
                        FactTypeID factTypeID = (FactTypeID)reader.GetInt32(3);
                        if (parameters.FilterPart == FilterPart.DateFacts) {
                            // Because && binds tighter than ||, the test reads (not Name and not
                            // Sex) or FactType >= 0: Name and Sex facts are skipped only when no
                            // specific type was requested.
                            if (factTypeID != FactTypeID.Name && factTypeID != FactTypeID.Sex || parameters.FactType >= 0) {
                                int dateFilterVal = 0;
                                Date factDate = null;

                                if (!reader.IsDBNull(6)) {
                                    // Column 6 gives both an integer date value and a decoded
                                    // Date. A NULL date leaves the value 0 and the date string
                                    // empty.
                                    dateFilterVal = reader.GetString(6).GetDate1();
                                    factDate = reader.GetString(6).DecodeDate();
                                }
                                string dateStr = string.Empty;
                                if (factDate != null) {
                                    dateStr = factDate.ToString();
                                }
                                if ((parameters.FilterExpression == FilterCriteria.HasValue) || (parameters.FilterExpression == FilterCriteria.NoValue)) {
                                    // HasValue and NoValue both collect facts whose date value
                                    // equals MatchDateOrValue; PersonFilterMatch inverts the
                                    // HasValue case.
                                    if (parameters.MatchDateOrValue == dateFilterVal) {
                                        matchValue = dateFilterVal;
                                    }
                                } else if (parameters.FilterExpression == FilterCriteria.After) {
                                    // After matches when the fact's value is non-zero and below
                                    // MatchDateOrValue: with 500 requested, 300 matches, while 0
                                    // and 600 do not.
                                    if (parameters.MatchDateOrValue > dateFilterVal && dateFilterVal != 0) {
                                        matchValue = dateFilterVal;
                                    }
                                } else if (parameters.FilterExpression == FilterCriteria.Before) {
                                    // Before matches when the fact's value is above
                                    // MatchDateOrValue: with 500 requested, 600 matches and 300
                                    // does not.
                                    if (parameters.MatchDateOrValue < dateFilterVal) {
                                        matchValue = dateFilterVal;
                                    }
                                } else if (parameters.FilterExpression == FilterCriteria.HasNoText) {
                                    if (dateStr.Length == 0) {
                                        matchValue = dateFilterVal;
                                    }
                                } else if (parameters.FilterExpression == FilterCriteria.HasText) {
                                    if (dateStr.Length > 0) {
                                        matchValue = dateFilterVal;
                                    }
                                } else if (parameters.FilterExpression == FilterCriteria.Matches) {
                                    // Matches and DoesNotMatch need a non-empty date string, so
                                    // facts without a date count for neither.
                                    if (dateStr.Length > 0 && CompareText(parameters, dateStr)) {
                                        matchValue = dateFilterVal;
                                    }
                                } else if (parameters.FilterExpression == FilterCriteria.DoesNotMatch) {
                                    if (dateStr.Length > 0 && !CompareText(parameters, dateStr)) {
                                        matchValue = dateFilterVal;
                                    }
                                }
                            }
                        } else if (parameters.FilterPart == FilterPart.NameFacts) {
                            // if let through spouse fact still it cant be a name or sex
                            if (factTypeID != FactTypeID.Name && factTypeID != FactTypeID.Sex || parameters.FactType >= 0) {
                                bool compareText = false;  // if compareText is true, content contains the text
                                // Column 8 is the fact's text. HasText and HasNoText check its
                                // presence, and the other expressions go through CompareText.
                                string content = reader.GetStringEx(8);
                                if (parameters.FilterExpression == FilterCriteria.HasText) {
                                    if (!string.IsNullOrEmpty(content)) {
                                        matchValue = content;
                                    }
                                    else {
                                        matchValue = null;
                                    }
                                } else if (parameters.FilterExpression == FilterCriteria.HasNoText) {
                                    // The text "//" counts as empty, just like null or "". A null
                                    // text is recorded as an empty string so that matchValue is
                                    // non-null.
                                    if (string.IsNullOrEmpty(content) || content.Equals("//")) {
                                        matchValue = content ?? string.Empty;
                                    }
                                    else {
                                        matchValue = null;
                                    }
                                } else if (!string.IsNullOrEmpty(content)) {
                                    if (parameters.FilterExpression == FilterCriteria.DoesNotMatch) {
                                        compareText = !CompareText(parameters, content);
                                    } else {
                                        compareText = CompareText(parameters, content);
                                    }
                                    matchValue = (compareText) ? content : null;
                                }
                                else {
                                    matchValue =  null;
                                }
                            }
                        } else if (parameters.FilterPart == FilterPart.PlaceFacts) {
                            if (factTypeID != FactTypeID.Name && factTypeID != FactTypeID.Sex || parameters.FactType >= 0) {
                                // match with PlaceID
                                int placeID = reader.GetInteger(7);
                                if (parameters.FilterExpression == FilterCriteria.HasNoText) {
                                    if (placeID == 0) {
                                        matchValue = placeID;
                                    }
                                } else if (parameters.FilterExpression == FilterCriteria.HasText) {
                                    if (placeID > 0) {
                                        matchValue = placeID;
                                    }
                                } else {
                                    // match with place name
                                    bool compareText = false;     // if compareText is true, content contains the text
                                    // check in the place names
                                    string placeName = "";
                                    // Every other expression loads the place and compares its
                                    // name. A fact whose place cannot be loaded never matches,
                                    // whichever expression is used.
                                    IDbPlace place = (this as IFtmDatabase).GetPlace(placeID);
                                    if (place != null) {
                                        placeName = place.Name;
                                        if (parameters.FilterExpression == FilterCriteria.DoesNotMatch) {
                                            compareText = !CompareText(parameters, placeName);
                                        } else {
                                            compareText = CompareText(parameters, placeName);
                                        }
                                        if (compareText) {
                                            matchValue = placeID;
                                        }
                                    }
                                }
                            }
                        } else if (parameters.FilterPart == FilterPart.Events) {
                            // Events give every row a provisional non-null value so that it
                            // reaches the recording step below.
                            matchValue = " ";
                        }
                    
                        if (matchValue != null || parameters.FilterPart == FilterPart.Events) {
                            if (parameters.FilterPart == FilterPart.Events) {
                                // For Matches and DoesNotMatch, a fact is kept when its date
                                // string, its text or its place name satisfies CompareText. The
                                // checks run in that order and stop at the first hit.
                                if (parameters.FilterExpression == FilterCriteria.Matches || parameters.FilterExpression == FilterCriteria.DoesNotMatch) {
                                    bool compareText = false;
                                    Date factDate = null;
                                    if (!reader.IsDBNull(6)) {
                                        // The date is rebuilt from the integer value through
                                        // Date.CreateInstance, unlike DateFacts, which uses
                                        // DecodeDate on the stored string.
                                        factDate = Date.CreateInstance((uint)reader.GetString(6).GetDate1());
                                    }
                                    if (factDate != null) {
                                        compareText = CompareText(parameters, factDate.ToString());
                                    }
                                    if (!compareText) {
                                        string content = reader.GetStringEx(8);
                                        if (content == null) {
                                            content = string.Empty;
                                        }
                                        compareText = (CompareText(parameters, content));
                                    }
                                    if (!compareText) {
                                        int placeID = reader.GetInteger(7);
                                        if (placeID > 0) {
                                            IDbPlace place = (this as IFtmDatabase).GetPlace(placeID);
                                            if (place != null) {
                                                compareText = (CompareText(parameters, place.Name));
                                            }
                                        }
                                    }
                                    if (!compareText) {
                                        // A fact where none of the three fields matched is skipped
                                        // entirely.
                                        continue;
                                    }
                                    if (person) {
                                        int id = reader.GetInteger(1);
                                        if (_lastFilterFactPerson.ContainsKey(id)) {
                                            _lastFilterFactPerson[id].Add(matchValue);
                                        }
                                        else {
                                            _lastFilterFactPerson[id] = new List<object>();
                                            _lastFilterFactPerson[id].Add(matchValue);
                                        }
                                    } else {
                                        int id = reader.GetInteger(1);
                                        if (_lastFilterFactRelationship.ContainsKey(id)) {
                                            _lastFilterFactRelationship[id].Add(matchValue);
                                        } else {
                                            _lastFilterFactRelationship[id] = new List<object>();
                                            _lastFilterFactRelationship[id].Add(matchValue);
                                        }
                                    }
                                    // A recorded Events row skips the general recording step
                                    // below, so it is not added twice.
                                    continue;
                                }
                            }
                            if (person) {
                                // For AnyText and NoText with no specific type, Name and Sex facts
                                // are not recorded, so every person having those facts does not
                                // make the set useless.
                                if (factTypeID != FactTypeID.Name && factTypeID != FactTypeID.Sex || parameters.FactType >= 0
                                    || (parameters.FilterExpression != FilterCriteria.AnyText && parameters.FilterExpression != FilterCriteria.NoText)) {
                                    int id = reader.GetInteger(1);
                                    if (_lastFilterFactPerson.ContainsKey(id)) {
                                        _lastFilterFactPerson[id].Add(matchValue);
                                    } else {
                                        _lastFilterFactPerson[id] = new List<object>();
                                        _lastFilterFactPerson[id].Add(matchValue);
                                    }

                                }
                            }
                            else {
                                // Relationship facts are recorded whenever matchValue is non-null,
                                // with no Name or Sex exception.
                                int id = reader.GetInteger(1);
                                if (_lastFilterFactRelationship.ContainsKey(id)) {
                                    _lastFilterFactRelationship[id].Add(matchValue);
                                }
                                else {
                                    _lastFilterFactRelationship[id] = new List<object>();
                                    _lastFilterFactRelationship[id].Add(matchValue);
                                }
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// The caller has already stored these parameters; storing them again here leaves the same
        /// result. The work itself is done in FilterNotes.
        /// </summary>
        private void RunNoteFilter(PersonFilterParameters parameters) {
            _lastFilterParameters = new PersonFilterParameters(parameters);
            FilterNotes(parameters);
        }

        /// <summary>
        /// Media file IDs matched by the note or media filters. AddPeopleFromFilteredMediaFiles
        /// turns them into people through MediaLink.
        /// </summary>
        private List<int> _filteredMediaFiles;
        /// <summary>
        /// Source IDs matched by the note or source filters. AddPeopleFromFilteredSources turns
        /// them into people through SourceLink.
        /// </summary>
        private List<int> _filteredSources;
        /// <summary>
        /// Scans notes attached to people, relationships and facts, plus media files or sources
        /// depending on the part. Owners of matching notes are gathered, and then expanded into
        /// person IDs by the routine that fits the part.
        /// </summary>
        private void FilterNotes(PersonFilterParameters parameters) {
            bool found = false;
            _lastFilterFactPerson = new Dictionary<int, List<object>>();
            _filteredRelationship = new List<int>();
            _filteredFact = new List<int>();
            var linkids = new List<int>() { DbRelationship.Table.LinkTableID, DbPerson.Table.LinkTableID, DbFact.Table.LinkTableID };
            if (parameters.FilterPart == FilterPart.MediaFiles) {
                linkids.Add(DbMediaFile.Table.LinkTableID);
                _filteredMediaFiles = new List<int>();
            } else if (parameters.FilterPart == FilterPart.Sources) {
                linkids.AddRange(new int[] { DbSource.Table.LinkTableID, DbMasterSource.Table.LinkTableID });
                _filteredSources = new List<int>();
            }
            StringBuilder wherePart = new StringBuilder();
            // Column 2 of Note is its link table, so the clause reads " <col2> IN (a,b,c)" with
            // the table IDs collected above.
            wherePart.AppendFormat(" {0} IN ({1})", DbNote.Table.ColumnName(2), string.Join(",", linkids.ToArray()));
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = string.Format("SELECT * FROM Note WHERE {0}", wherePart);
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        found = false;
                        // Column 7 holds the note text as a blob string.
                        string content = reader.GetBlobString(7);
                        // For AnyText and NoText any non-empty note counts; PersonFilterMatch
                        // turns NoText into "has no such note".
                        if ((parameters.FilterExpression == FilterCriteria.AnyText) || (parameters.FilterExpression == FilterCriteria.NoText)) {
                            if (content.Length > 0) {
                                found = true;
                            }
                        } else {
                            if (parameters.FilterExpression == FilterCriteria.Matches) {
                                if (CompareText(parameters, content)) {
                                    found = true;
                                }
                            } else if (parameters.FilterExpression == FilterCriteria.DoesNotMatch) {
                                if (!CompareText(parameters, content)) {
                                    found = true;
                                }
                            }
                        }
                        if (found) {
                            int linktableid = reader.GetInteger(2);
                            if (parameters.FilterPart == FilterPart.MediaFiles) {
                                if (linktableid == DbMediaFile.Table.LinkTableID) {
                                    // In MediaFiles mode only notes on media files are kept, even
                                    // though person, relationship and fact notes are also read.
                                    _filteredMediaFiles.Add(reader.GetInteger(1));
                                }
                            } else if (parameters.FilterPart == FilterPart.Sources) {
                                int tableID = reader.GetInteger(2);
                                int objId = reader.GetInteger(1);
                                // In Sources mode every matched note not on a master source adds
                                // its owner ID (column 1) to _filteredSources, whatever table that
                                // owner is in.
                                if (tableID != DbMasterSource.Table.LinkTableID) {
                                    _filteredSources.Add(objId);
                                }
                            } else {
                                if (linktableid == DbPerson.Table.LinkTableID) {
                                    // The person key gets a list holding the note's own ID from
                                    // column 0.
                                    _lastFilterFactPerson[reader.GetInteger(1)] = new List<object>();
                                    _lastFilterFactPerson[reader.GetInteger(1)].Add(reader.GetInteger(0));
                                } else if (linktableid == DbRelationship.Table.LinkTableID) {
                                    _filteredRelationship.Add(reader.GetInteger(1));
                                } else if (linktableid == DbFact.Table.LinkTableID) {
                                    _filteredFact.Add(reader.GetInteger(1));
                                }
                            }
                        }
                    }
                }
            }
            // Each mode expands its own list. The plain Notes mode resolves facts before
            // relationships, because fact resolution can add relationships.
            if (parameters.FilterPart == FilterPart.MediaFiles) {
                AddPeopleFromFilteredMediaFiles();
            } else if (parameters.FilterPart == FilterPart.Sources) {
                AddPeopleFromFilteredSources();
            } else {
                AddPeopleFromFilteredFacts();
                AddPeopleFromFilteredRelationships();
            }
        }

        /// <summary>
        /// Resolves each collected fact. A person fact adds its owner with a null value, and a
        /// relationship fact queues its relationship. This must run before
        /// AddPeopleFromFilteredRelationships, which reads the list it appends to.
        /// </summary>
        private void AddPeopleFromFilteredFacts() {
            // Link people from events
            foreach (int id in _filteredFact) {
                IDbFact fact = (this as IFtmDatabase).GetFact(id);
                if (fact.TableId == DbPerson.Table.LinkTableID) {
                    if (fact.LinkId > 0) {
                        _lastFilterFactPerson[fact.LinkId] = null;
                    }
                } else if (fact.TableId == DbRelationship.Table.LinkTableID) {
                    if (fact.LinkId > 0) {
                        _filteredRelationship.Add(fact.LinkId);
                    }
                }
            }
        }

        /// <summary>
        /// Adds both partners of every collected relationship, skipping a missing partner. Each
        /// partner gets an empty list, replacing any value stored earlier.
        /// </summary>
        private void AddPeopleFromFilteredRelationships() {
            // Link people from relationships
            foreach (int id in _filteredRelationship) {
                IDbRelationship rel = (this as IFtmDatabase).GetRelationship(id);
                if (rel.Person1ID > 0) {
                    _lastFilterFactPerson[rel.Person1ID] = new List<object>();
                }
                if (rel.Person2ID > 0) {
                    _lastFilterFactPerson[rel.Person2ID] = new List<object>();
                }
            }
        }

        /// <summary>
        /// MarriageFacts and DivorceFacts select relationships by column 4 or 5 compared with
        /// MatchDateOrValue, and record both partners. UnionFacts counts each person's two-partner
        /// relationships and compares that count instead.
        /// </summary>
        private void RunUnionRelationshipFilter(PersonFilterParameters parameters) {
            _lastFilterFactPerson = new Dictionary<int, List<object>>();
            Dictionary<int, int> people = new Dictionary<int, int>();
            // NoValue uses "=" and every other expression uses "<>". MarriageFacts with NoValue
            // and 0 gives " WHERE <col4> = 0".
            string compareFunc = (parameters.FilterExpression == FilterCriteria.NoValue) ? "=" : "<>";
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                StringBuilder wherePart = new StringBuilder();
                if (parameters.FilterPart != FilterPart.UnionFacts) {
                    wherePart.AppendFormat(" WHERE {0} {1} {2}", (parameters.FilterPart == FilterPart.MarriageFacts) ? DbRelationship.Table.ColumnName(4) : DbRelationship.Table.ColumnName(5), compareFunc, parameters.MatchDateOrValue);
                }
                command.CommandText = string.Format("SELECT * FROM Relationship {0}", wherePart);
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        int id1 = reader.GetInteger(1);
                        int id2 = reader.GetInteger(2);
                        // Relationships with a missing partner are ignored in both modes.
                        if (id1 > 0 && id2 > 0) {
                            if (parameters.FilterPart != FilterPart.UnionFacts) {
                                _lastFilterFactPerson[id1] = null;
                                _lastFilterFactPerson[id2] = null;
                            } else {
                                if (people.ContainsKey(id1)) {
                                    people[id1]++;
                                } else {
                                    people[id1] = 1;
                                }
                                if (people.ContainsKey(id2)) {
                                    people[id2]++;
                                } else {
                                    people[id2] = 1;
                                }
                            }
                        }
                    }
                }
                if (parameters.FilterPart == FilterPart.UnionFacts) {
                    // Example: a person in 3 two-partner relationships is included for MoreThan 2
                    // but not for LessThan 2, and for HasValue 3 is excluded because the count
                    // equals 3.
                    foreach (var pair in people) {
                        if (parameters.FilterExpression == FilterCriteria.NoValue) {
                            if (pair.Value == parameters.MatchDateOrValue) {
                                _lastFilterFactPerson[pair.Key] = null;
                            }
                        } else if (parameters.FilterExpression == FilterCriteria.HasValue) {
                            if (pair.Value != parameters.MatchDateOrValue) {
                                _lastFilterFactPerson[pair.Key] = null;
                            }
                        } else if (parameters.FilterExpression == FilterCriteria.MoreThan) {
                            if (pair.Value > parameters.MatchDateOrValue) {
                                _lastFilterFactPerson[pair.Key] = null;
                            }
                        } else if (parameters.FilterExpression == FilterCriteria.LessThan && pair.Value < parameters.MatchDateOrValue) {
                            _lastFilterFactPerson[pair.Key] = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records column 1 of every ChildRelationship row whose column 3 or 4 compares to
        /// MatchDateOrValue with "=" (NoValue) or "&lt;&gt;" (all other expressions). IDs of 0 or
        /// less are skipped.
        /// </summary>
        private void RunChildRelationshipFilter(PersonFilterParameters parameters) {
            _lastFilterFactPerson = new Dictionary<int, List<object>>();
            string compareFunc = (parameters.FilterExpression == FilterCriteria.NoValue) ? "=" : "<>";
            StringBuilder wherePart = new StringBuilder();
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                // NoValue with 2 gives " <col3> = 2 OR <col4> = 2", while HasValue with 2 gives "
                // <col3> <> 2 OR <col4> <> 2".
                wherePart.AppendFormat(" {0} {1} {2} OR {3} {1} {2}", DbChildRelationship.Table.ColumnName(3), compareFunc, parameters.MatchDateOrValue, DbChildRelationship.Table.ColumnName(4));
                command.CommandText = string.Format("SELECT * FROM ChildRelationship WHERE {0}", wherePart);
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        int id = reader.GetInt32(1);
                        if (id > 0) {
                            _lastFilterFactPerson[id] = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// HasMedia takes every media file except ID 0. MediaCaptions with Matches or DoesNotMatch
        /// compares description (column 3) and caption (column 2), and any other expression takes
        /// none. The matched files are then expanded into people.
        /// </summary>
        private void RunMediaFilter(PersonFilterParameters parameters) {
            _filteredMediaFiles = new List<int>();
            _lastFilterFactPerson = new Dictionary<int, List<object>>();
            _filteredRelationship = new List<int>();
            _filteredFact = new List<int>();
            var expr = parameters.FilterExpression;
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT * FROM MediaFile";
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        int mid = reader.GetInteger(0);
                        // ID == 0 a dummy media file to be used by the Add Media command
                        if (mid > 0) {
                            if (parameters.FilterPart != FilterPart.HasMedia) {
                                string description = reader.GetStringEx(3);
                                string caption = reader.GetStringEx(2);
                                if (expr == FilterCriteria.DoesNotMatch) {
                                    // DoesNotMatch needs both fields to fail; Matches needs either
                                    // one to succeed.
                                    if (!CompareText(parameters, description) && !CompareText(parameters, caption)) {
                                        _filteredMediaFiles.Add(mid);
                                    }
                                } else if (expr == FilterCriteria.Matches) {
                                    if (CompareText(parameters, description)) {
                                        _filteredMediaFiles.Add(mid);
                                    } else if (CompareText(parameters, caption)) {
                                        _filteredMediaFiles.Add(mid);
                                    }
                                }
                            } else {
                                _filteredMediaFiles.Add(mid);
                            }
                        }
                    }
                }
            }
            AddPeopleFromFilteredMediaFiles();
        }

        /// <summary>
        /// Runs one MediaLink query per matched file, reusing one parameter. Person links go
        /// straight into the person set; relationship and fact links are resolved afterwards, facts
        /// first.
        /// </summary>
        private void AddPeopleFromFilteredMediaFiles() {
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT * FROM MediaLink WHERE MediaFileID = @mid";
                command.Parameters.Add("@mid", DbType.Int32);
                foreach (var mediaFileID in _filteredMediaFiles) {
                    command.Parameters[0].Value = mediaFileID;
                    using (var reader = command.ExecuteReader()) {
                        while (reader.Read()) {
                            // Column 2 is the link table and column 1 the owner ID, as in
                            // MediaIDsLinkedToAnyPerson.
                            int linktableid = reader.GetInt32(2);
                            int linkid = reader.GetInt32(1);
                            if (linktableid == DbPerson.Table.LinkTableID) {
                                _lastFilterFactPerson[linkid] = null;
                            } else if (linktableid == DbRelationship.Table.LinkTableID) {
                                _filteredRelationship.Add(linkid);
                            } else if (linktableid == DbFact.Table.LinkTableID) {
                                _filteredFact.Add(linkid);
                            }
                        }
                    }
                }
            }
            AddPeopleFromFilteredFacts();
            AddPeopleFromFilteredRelationships();
        }

        /// <summary>
        /// First marks the master sources whose fields match. Then it selects sources by their own
        /// fields and by their master source, and expands the selected sources into people through
        /// SourceLink.
        /// </summary>
        private void RunSourceFilter(PersonFilterParameters parameters) {
            _filteredSources = new List<int>();
            _lastFilterFactPerson = new Dictionary<int, List<object>>();
            _filteredRelationship = new List<int>();
            _filteredFact = new List<int>();
            Dictionary<int, object> haveMasterSource = new Dictionary<int, object>();
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "Select * FROM MasterSource";
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        if ((parameters.FilterExpression != FilterCriteria.AnyText) && (parameters.FilterExpression != FilterCriteria.NoText)) {
                            if ((parameters.FilterExpression == FilterCriteria.Matches) || (parameters.FilterExpression == FilterCriteria.DoesNotMatch)) {
                                // A master source matches when its blob column 8 or string columns
                                // 1 to 4 satisfy CompareText. DoesNotMatch also uses this positive
                                // test, and the Source pass below negates it.
                                if (CompareText(parameters, reader.GetBlobString(8)) ||
                                    CompareText(parameters, reader.GetStringEx(1)) ||
                                    CompareText(parameters, reader.GetStringEx(2)) ||
                                    CompareText(parameters, reader.GetStringEx(3)) ||
                                    CompareText(parameters, reader.GetStringEx(4))) {
                                    int id = reader.GetInteger(0);
                                    haveMasterSource[id] = "";
                                }
                            }
                        } else {
                            // AnyText and NoText mark every master source. Other expressions, such
                            // as HasText, mark none.
                            int id = reader.GetInteger(0);
                            haveMasterSource[id] = "";
                        }
                    }
                }
                command.CommandText = "SELECT * FROM Source";
                using (var reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        int masterSourceID = reader.GetInteger(1);
                        if ((parameters.FilterExpression != FilterCriteria.AnyText) && (parameters.FilterExpression != FilterCriteria.NoText)) {
                            string fullText = reader.GetBlobString(3);
                            string text = reader.GetStringEx(5);
                            string title = reader.GetStringEx(2);
                            if (parameters.FilterExpression == FilterCriteria.Matches) {
                                // Matches includes a source when its master source was marked or
                                // when its own full text, text, title or column 6 matches.
                                if (haveMasterSource.ContainsKey(masterSourceID)) {
                                    int id = reader.GetInteger(0);
                                    _filteredSources.Add(id);
                                } else if (CompareText(parameters, fullText) ||
                                       CompareText(parameters, text) ||
                                       CompareText(parameters, title) ||
                                       CompareText(parameters, reader.GetStringEx(6))) {
                                    int id = reader.GetInteger(0);
                                    _filteredSources.Add(id);
                                }
                            } else if (parameters.FilterExpression == FilterCriteria.DoesNotMatch) {
                                // DoesNotMatch includes a source only when none of its own fields
                                // match and its master source was not marked.
                                if (!CompareText(parameters, fullText) &&
                                    !CompareText(parameters, text) &&
                                    !CompareText(parameters, title) &&
                                    !CompareText(parameters, reader.GetStringEx(6)) &&
                                     !haveMasterSource.ContainsKey(masterSourceID)
                                    ) {
                                    int id = reader.GetInteger(0);
                                    _filteredSources.Add(id);
                                }
                            }
                        } else {
                            // AnyText and NoText include every source. Expressions other than
                            // these two, Matches and DoesNotMatch include none.
                            int id = reader.GetInteger(0);
                            _filteredSources.Add(id);
                        }
                    }
                }
            }
            AddPeopleFromFilteredSources();
        }

        /// <summary>
        /// Same expansion as AddPeopleFromFilteredMediaFiles, using SourceLink rows of each matched
        /// source.
        /// </summary>
        private void AddPeopleFromFilteredSources() {
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT * FROM SourceLink WHERE SourceID = @sid";
                command.Parameters.Add("@sid", DbType.Int32);
                foreach (var sourceID in _filteredSources) {
                    command.Parameters[0].Value = sourceID;
                    using (var reader = command.ExecuteReader()) {
                        while (reader.Read()) {
                            int linktableid = reader.GetInt32(2);
                            int linkid = reader.GetInt32(1);
                            if (linktableid == DbPerson.Table.LinkTableID) {
                                _lastFilterFactPerson[linkid] = null;
                            } else if (linktableid == DbRelationship.Table.LinkTableID) {
                                _filteredRelationship.Add(linkid);
                            } else if (linktableid == DbFact.Table.LinkTableID) {
                                _filteredFact.Add(linkid);
                            }
                        }
                    }
                }
            }
            AddPeopleFromFilteredFacts();
            AddPeopleFromFilteredRelationships();
        }

        /// <summary>
        /// Token match of MatchString against text. Commas and runs of spaces separate the tokens,
        /// each token is a case-insensitive substring test, and FilterMatch decides between any
        /// token and all tokens. Null text or a null MatchString gives false.
        /// </summary>
        private bool CompareText(PersonFilterParameters parameters, string text) {
            if (StringIsRtf(text)) {
                // if the input string contains unicode characters these will be stored in escaped unicode but the database query will fail
                text = RtfFormatInfo.StripRtf(text);
            }

            // Empty text fails whenever MatchString is non-empty, before any expression is
            // considered.
            if (text == null || parameters.MatchString == null || (text.Equals("") && parameters.MatchString.Length > 0)) {
                return false;
            }
            if (parameters.FilterExpression == FilterCriteria.HasNoText) {
                // Text is non-null here, so HasNoText is true only for "", which by the check
                // above also needs an empty MatchString.
                return (text == null || text.Length == 0);
            }
            if (parameters.FilterExpression == FilterCriteria.HasText) {
                return (text != null && text.Length > 0);
            }
            // Empty text with an empty match string counts as a match for the remaining
            // expressions.
            if (text.Equals("") && parameters.MatchString.Equals("")) {
                return true;
            }
            string match = parameters.MatchString;
            // "Smith,  John" becomes "Smith   John", the loop collapses it to "Smith John", and
            // the split gives ["Smith", "John"].
            match = match.Replace(",", " ");
            while (match.IndexOf("  ") > -1) {
                match = match.Replace("  ", " ");
            }
            var items = match.Trim().Split(' ');
            int found = 0; // number of items
            bool didMatch = false;
            foreach (var item in items) {
                if (!string.IsNullOrEmpty(item)) {
                    // The culture-aware ignore-case comparison makes "smith" match "SMITH".
                    if (text.IndexOf(item, StringComparison.CurrentCultureIgnoreCase) > -1) {
                        found++;
                    }
                    if (parameters.FilterMatch == FilterMatch.AtLeastOne && found > 0) {
                        didMatch = true;
                        break;
                    }
                }
            }
            if (!didMatch && (parameters.FilterMatch == FilterMatch.AllItems)) {
                // Example: tokens ["Smith", "John"] against "John Smythe" find 1, so AllItems
                // gives false, while AtLeastOne already returned true in the loop. An empty token
                // still counts in items.Length, so it can make AllItems fail.
                didMatch = (found == items.Length);
            }
            return didMatch;
        }

        /// <summary>
        /// Detects an RTF header such as "{\rtf1". Multiline lets ^ match at any line start, so a
        /// header on a later line is also detected.
        /// </summary>
        private static bool StringIsRtf(string s) {
            bool success = false;
            if (!string.IsNullOrEmpty(s)) {
                // RTF file formats {\rtf1 or {\rtf2 etc.
                string pattern = @"^{\\rtf[0-9]";
                RegexOptions options = RegexOptions.IgnoreCase
                    | RegexOptions.Multiline
                    | RegexOptions.IgnorePatternWhitespace;
                Regex reg = new Regex(pattern, options);
                if (reg.IsMatch(s)) {
                    success = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Drops the cached sets and parameters, so the next PersonFilterMatch runs its filter
        /// again even with equal parameters.
        /// </summary>
        void IFtmDatabase.ResetFilter() {
            _lastFilterFactPerson = null;
            _lastFilterFactRelationship = null;
            _lastFilterParameters = null;
        }

        void IFtmDatabase.GenerateAllMediaThumbnailsThreaded() {
        }

        void IFtmDatabase.InitializePrivitization() {
        }

        /// <summary>
        /// True when any source under the master source has a media link, found by joining
        /// MediaLink to Source on the source link table.
        /// </summary>
        bool IFtmDatabase.HasAssociatedMedia(IDbMasterSource dbObj) {
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT ml.ID FROM MediaLink ml JOIN Source s ON ml.LinkID = s.ID AND ml.LinkTableID = @linktableid WHERE s.MasterSourceID = @msid LIMIT 1";
                command.Parameters.Add("@linktableid", DbType.Int32).Value = DbSource.Table.LinkTableID;
                command.Parameters.Add("@msid", DbType.Int32).Value = dbObj.ID;
                using (var reader = command.ExecuteReader()) {
                    if (reader.Read()) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This method is called only when the Media Filters are activated.
        /// </summary>
        int IFtmDatabase.GetIndirectlyLinkedMediaCount(IDbMasterSource dbObj) {
            // Counts media link rows on all sources of the master source, so one file linked to
            // two of its sources counts twice.
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT Count(*) FROM Source s JOIN MediaLink ml ON ml.LinkID = s.ID AND ml.LinkTableID = @linktableid WHERE MasterSourceID = @msid";
                command.Parameters.Add("@linktableid", DbType.Int32).Value = DbSource.Table.LinkTableID;
                command.Parameters.Add("@msid", DbType.Int32).Value = dbObj.ID;
                return (int)(long)command.ExecuteScalar();
            }
        }

        /// <summary>
        /// This method is called only when the Media Filters are activated.
        /// </summary>
        int IFtmDatabase.GetDirectlyLinkedMediaCount(IDbMasterSource dbObj) {
            // Counts media links made directly to the master source's own ID and link table.
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT Count(*) FROM MediaLink WHERE LinkID = @linkid AND LinkTableID = @linktableid";
                command.Parameters.Add("@linkid", DbType.Int32).Value = dbObj.ID;
                command.Parameters.Add("@linktableid", DbType.Int32).Value = dbObj.Table.LinkTableID;
                return (int)(long)command.ExecuteScalar();
            }
        }

        /// <summary>
        /// The method returns all the items that are most recently added or modified.
        /// </summary>
        ICollection<DataChangeEntry> IFtmDatabase.GetChanges(DateTime since) {
            // Both public overloads reach the private GetChanges, which throws
            // NotSupportedException; this one passes DateTime.Now as the end.
            return GetChanges(since, DateTime.Now);
        }
        ICollection<DataChangeEntry> IFtmDatabase.GetChanges(DateTime begin, DateTime end) {
            return GetChanges(begin, end);
        }
        private ICollection<DataChangeEntry> GetChanges(DateTime begin, DateTime end) {
            throw new NotSupportedException("Mustn't be called by new implementation");
        }
        ICollection<DataChangeEntry> IFtmDatabase.GetDeletes(DateTime begin, DateTime end) {
            // Delegates to the private GetDeletes, which throws NotSupportedException.
            return GetDeletes(begin, end);
        }

        private ICollection<DataChangeEntry> GetDeletes(DateTime begin, DateTime end) {
            throw new NotSupportedException("Mustn't be called by new implementation");
        }

        /// <summary>
        /// Get the latest record update or modification timestamp.
        /// </summary>
        DateTime IFtmDatabase.GetLatestChange() {
            // Latest change time: the largest of 1970-01-01 UTC and the maximum stored timestamp
            // of several tables. Each GetMaxDateTime call passes its table and a column index.
            DateTime latest = new DateTime[] {
                new DateTime(1970, 1, 1, 0,0,0,DateTimeKind.Utc),
                _storage.GetMaxDateTime(DbPerson.Table, 24),
                _storage.GetMaxDateTime(DbSource.Table, 10),
                _storage.GetMaxDateTime(DbFact.Table, 12),
                _storage.GetMaxDateTime(DbMasterSource.Table, 13),
                _storage.GetMaxDateTime(DbRepository.Table, 7),
                _storage.GetMaxDateTime(DbMediaFile.Table, 10),
                _storage.GetMaxDateTime(DbDeleted.Table, 2),
            }.Max();
            var setting = (this as IFtmDatabase).GetSetting("LatestSyncUpdate");
            long num;
            // The setting value is read as a Windows file time in UTC. GetSetting creates a
            // missing setting with an empty value, which TryParse rejects, so a fresh database
            // keeps the table maximum.
            if (setting != null && long.TryParse(setting.Value, out num)) {
                latest = new DateTime[]{
                    latest,
                    DateTime.FromFileTimeUtc(num)
                }.Max();
            }
            return latest;
        }

        /// <summary>
        /// False when the connection is missing or not open. Otherwise it compares since with
        /// GetLatestChange.
        /// </summary>
        bool IFtmDatabase.HasChanged(DateTime since) {
            if (_storage.Connection == null || _storage.Connection.State != ConnectionState.Open) {
                return false;
            }
            if (since.Kind == DateTimeKind.Local) {
                // A Local value is converted to UTC; Utc and Unspecified values pass unchanged.
                // DateTime comparison uses ticks only and ignores Kind.
                since = since.ToUniversalTime();
            }
            DateTime latest = (this as IFtmDatabase).GetLatestChange();
            return since < latest;
        }

        /// <summary>
        /// Reads one column of the object's stored row by index, converted with the column's type.
        /// It returns default(T) when the row does not exist.
        /// </summary>
        T IFtmDatabase.GetColumnData<T>(IDbDataObject obj, int columnIndex) {
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = string.Format("SELECT {0} FROM {1} WHERE ID = @id", obj.Table.ColumnName(columnIndex), obj.Table.TableName);
                command.Parameters.Add("@id", DbType.Int32).Value = obj.ID;
                using (var reader = command.ExecuteReader()) {
                    if (reader.Read()) {
                        // The boxed value must be exactly the type T, or the cast throws.
                        return (T)reader.GetObject(obj.Table.Columns[columnIndex].Type, 0);
                    }
                }
            }
            return default(T);
        }

        IMediaConsolidator IFtmDatabase.CreateMediaConsolidator() {
            // A new consolidator is created on every call.
            return new SQLiteConsolidateMedia();
        }

        /// <summary>
        /// Existence test for a fact of type 46 on link table 5 owned by this ID. PeopleWithAKA
        /// uses the same literals.
        /// </summary>
        bool IFtmDatabase.PersonHasAKA(int id) {
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT ID FROM Fact WHERE FactTypeID = 46 AND LinkID = @id AND LinkTableID = 5 LIMIT 1";
                command.Parameters.Add("@id", DbType.Int32).Value = id;
                using (var reader = command.ExecuteReader()) {
                    if (reader.Read()) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Distinct positive owner IDs of fact type 46 on link table 5.
        /// </summary>
        IEnumerable<int> IFtmDatabase.PeopleWithAKA {
            get {
                List<int> ids = new List<int>();
                using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                    command.CommandText = "SELECT DISTINCT LinkID FROM Fact WHERE LinkID > 0 AND LinkTableID = 5 AND FactTypeID = 46";
                    using (var reader = command.ExecuteReader()) {
                        while (reader.Read()) {
                            int value = reader.GetInt32(0);
                            ids.Add(value);
                        }
                    }
                }
                return ids;
            }
        }

        /// <summary>
        /// Looks up PersonExternal by PersonID = internalId and ProviderID, and returns that row's
        /// own ID. It returns -1 when the connection is not open or no row exists.
        /// </summary>
        int IFtmDatabase.FindPersonExternal(int providerId, long internalId) {
            if (_storage.Connection == null || _storage.Connection.State != ConnectionState.Open) {
                return -1;
            }
            using (var command = (SQLiteCommand)_storage.Connection.CreateCommand()) {
                command.CommandText = "SELECT ID FROM PersonExternal WHERE PersonID = @personid AND ProviderID = @providerid LIMIT 1";
                command.Parameters.Add("@personid", DbType.Int64).Value = internalId;
                command.Parameters.Add("@providerid", DbType.Int32).Value = providerId;
                long? id = (long?)command.ExecuteScalar();
                // ExecuteScalar gives null when no row matches, so the nullable cast becomes null
                // and the result -1.
                return (int)(id ?? -1L);
            }
        }
        #endregion
    }

    #endregion
}
