using System;
using System.Collections.Generic;
using System.Linq;

using FTM.Data.DB;
using FTM.Data.DF;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.DataObjectProvider.Journal;
using FTM.Data.DF.DataObjects;
using FTM.Data.DF.Utils;
using FTM.Data.NextDB.Managers;
using FTM.Data.NextDB.Objects;
using FTM.Shared;
using FTM.Shared.Commands;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB
{
    /// <summary>
    /// The open tree file over the data-object providers of its storage (IFtmFileDatabase.IDatabaseManager).
    /// Records are the Db* records of the older API with this manager as their database: their rows are
    /// read from and written to the providers' data objects by column name. The record managers are
    /// thin views over the same rows. The provider derived from this base implements IFtmDatabaseNext,
    /// whose members this base answers by its public members of the same names.
    /// </summary>
    public abstract class FtmNextDatabaseManagerBase : FtmDatabaseManagerBase, IFtmDatabase, IDbManagersProvider
    {
        private readonly List<IDbDataManager> _managers = new List<IDbDataManager>();
        private IExceptionNotifyee _exceptionNotifyee;
        private IDbSyncManager _syncManager;
        private int _suspendUpdates;
        private bool _savingOwner;
        private readonly System.Runtime.CompilerServices.ConditionalWeakTable<IDbDataObject, object[]> _readRows = new System.Runtime.CompilerServices.ConditionalWeakTable<IDbDataObject, object[]>();

        protected FtmNextDatabaseManagerBase(IFtmFileDatabase storage)
            : base(storage)
        {
            _managers.Add(DbPersonManager = new NextDbPersonManager(this));
            _managers.Add(DbRelationshipManager = new NextDbRelationshipManager(this));
            _managers.Add(DbChildRelationshipManager = new NextDbChildRelationshipManager(this));
            _managers.Add(DbFactManager = new NextDbFactManager(this));
            _managers.Add(DbFactTypeManager = new NextDbFactTypeManager(this));
            _managers.Add(DbPlaceManager = new NextDbPlaceManager(this));
            _managers.Add(DbNoteManager = new NextDbNoteManager(this));
            _managers.Add(DbCitationManager = new NextDbCitationManager(this));
            _managers.Add(DbCitationLinkManager = new NextDbCitationLinkManager(this));
            _managers.Add(DbMasterSourceManager = new NextDbMasterSourceManager(this));
            _managers.Add(DbRepositoryManager = new NextDbRepositoryManager(this));
            _managers.Add(DbMediaFileManager = new NextDbMediaFileManager(this));
            _managers.Add(DbMediaLinkManager = new NextDbMediaLinkManager(this));
            _managers.Add(DbTagManager = new NextDbTagManager(this));
            _managers.Add(DbTagLinkManager = new NextDbTagLinkManager(this));
            _managers.Add(DbTaskManager = new NextDbTaskManager(this));
            _managers.Add(DbWebLinkManager = new NextDbWebLinkManager(this));
            _managers.Add(DbPublicationManager = new NextDbPublicationManager(this));
            _managers.Add(DbSettingsManager = new NextDbSettingsManager(this));
            _managers.Add(DbHistoryListManager = new NextDbHistoryListManager(this));
            _managers.Add(DbDeletedManager = new NextDbDeletedManager(this));
            _managers.Add(DbPersonExternalManager = new NextDbPersonExternalManager(this));
            DbPersonGroupManager = new NextDbPersonGroupManager(this);
            var contactStore = new NextDbContactStore(this);
            DbContactManager = new NextDbContactManager(contactStore);
            DbContactDetailManager = new NextDbContactDetailManager(contactStore);
            DbStickyNoteManager = new NextDbStickyNoteManager(this);
            var awNodeStore = new NextDbAwNodeStore(this);
            DbAwNodeManager = new NextDbAwNodeManager(awNodeStore);
            DbAwNodeMediaManager = new NextDbAwNodeMediaManager(awNodeStore);
            DbChangeLogManager = new NextDbChangeLogManager(this);
            LoadMaxIds();
        }

        internal IFtmDatabase Database
        {
            get { return this; }
        }

        internal IDatabaseManager Providers
        {
            get { return Storage.IDatabaseManager(); }
        }

        /// <summary>
        /// The record model hands out ids from the highest id of each table, read once the file is open:
        /// here for a file open before this is made (File › Open's path), so whatever record comes
        /// first gets the next free id of its table, else at the first record a manager makes.
        /// </summary>
        internal void LoadMaxIds()
        {
            if (MaxIds.Count == 0 && IsOpen)
                GetMaxIds();
        }

        #region Rows and data objects

        /// <summary>
        /// The provider that holds the rows of a table of the record model.
        /// </summary>
        internal IDataObjectProvider ProviderFor(DbTable table)
        {
            var db = Providers;
            switch (table.TableName)
            {
                case "Person": return db.GetPersonProvider();
                case "Fact": return db.GetFactProvider();
                case "FactType": return db.GetFactTypeProvider();
                case "Relationship": return db.GetRelationshipProvider();
                case "ChildRelationship": return db.GetChildProvider();
                case "Place": return db.GetPlaceProvider();
                case "Note": return db.GetNoteProvider();
                case "Setting": return db.GetSettingsProvider();
                case "Task": return db.GetTaskProvider();
                case "MasterSource": return db.GetMasterSourceProvider();
                case "Repository": return db.GetRepositoryProvider();
                case "MediaFile": return db.GetMediaFileProvider();
                case "MediaLink": return db.GetMediaLinkProvider();
                case "Source": return db.GetSourceProvider();
                case "SourceLink": return db.GetSourceLinkProvider();
                case "Publication": return db.GetPublicationProvider();
                case "HistoryList": return db.GetHistoryListProvider();
                case "Deleted": return db.GetDeletedProvider();
                case "WebLink": return db.GetWebLinkProvider();
                case "Tag": return db.GetCategoryProvider();
                case "TagLink": return db.GetCategoryLinkProvider();
                case "PersonExternal": return db.GetPersonExternalProvider();
                case "PersonGroup": return db.GetPersonGroupProvider();
                default: throw new FtmDbException("No provider holds table " + table.TableName);
            }
        }

        /// <summary>
        /// The record of the prototype's kind built from a data object, or null.
        /// </summary>
        internal T ToRecord<T>(T prototype, IDataObject dataObject) where T : class, IDbDataObject
        {
            if (dataObject == null || dataObject.State == DataObjectState.Deleted)
                return null;
            prototype = NextPrototype(prototype);
            object[] row = RowOf(prototype.Table, dataObject);
            var record = (T)((DbRecord)(object)prototype).NewInstance(this, row);
            _readRows.Add(record, row);
            return record;
        }

        /// <summary>
        /// Several records of one row may be about (a fact read by a dialog and the same fact read by
        /// its IFact): a record's save takes the row as the file holds it in the columns the record
        /// left as it read them, so it writes only its own changes and none of its older values.
        /// </summary>
        private void TakeNewerColumns(IDbDataObject record, object[] fileRow)
        {
            object[] read, row = record.Data;
            if (!_readRows.TryGetValue(record, out read))
                return;
            for (int i = 1; i < Math.Min(Math.Min(row.Length, read.Length), fileRow.Length); i++)
                if (Equals(row[i], read[i]) && !Equals(row[i], fileRow[i]))
                    ((DbRecord)record).SetData(i, fileRow[i]);
        }

        /// <summary>
        /// The row the file holds for the record, as it last read or wrote it.
        /// </summary>
        private void Read(IDbDataObject record, object[] row)
        {
            _readRows.Remove(record);
            _readRows.Add(record, row);
        }

        private static object[] RowOf(DbTable table, IDataObject dataObject)
        {
            var row = new object[table.Columns.Length];
            for (int i = 0; i < row.Length; i++)
                row[i] = FromField(table.Columns[i].Type, dataObject[table.ColumnName(i)]);
            row[0] = (int)dataObject.ID;
            return row;
        }

        /// <summary>
        /// Every insert, save and removal of a record, through its manager or the record itself,
        /// raises its manager's Saving, Saved, own saved event and PostSaved with the row before
        /// (null for an insert) and after (null for a removal).
        /// </summary>
        private void Raise(IDbDataObject obj, object[] oldRow, object[] newRow, bool saving)
        {
            var manager = _managers.OfType<INextDbEvents>().FirstOrDefault(m => m.Table.TableName == obj.Table.TableName);
            if (manager == null || UpdatesSuspended)
                return;
            // Rows compared by the handlers are at least as long as the table's columns.
            if (newRow != null && newRow.Length < obj.Table.Columns.Length)
            {
                var full = new object[obj.Table.Columns.Length];
                Array.Copy(newRow, full, newRow.Length);
                newRow = full;
            }
            var args = new DataEventArgs(obj, oldRow, newRow);
            if (saving)
                manager.RaiseSaving(args);
            else
            {
                manager.RaiseSaved(args);
                ((NextDbSettingsManager)DbSettingsManager).OnLocalChange();
            }
        }

        /// <summary>
        /// The record class of this API for a table whose older record refuses what callers use.
        /// </summary>
        private static T NextPrototype<T>(T prototype) where T : class, IDbDataObject
        {
            if (prototype is DbPerson)
                return (T)(object)NextDbPerson.Prototype;
            if (prototype is DbRelationship)
                return (T)(object)NextDbRelationship.Prototype;
            return prototype;
        }

        /// <summary>
        /// Integer columns hold ints, booleans bools, guids Guids and date columns DateTimes (the
        /// file keeps seconds since 1970), whatever type the provider read.
        /// </summary>
        private static object FromField(ColumnType type, object value)
        {
            if (value == null || value == DBNull.Value)
                return null;
            switch (type)
            {
                case ColumnType.Integer: return Convert.ToInt32(value);
                case ColumnType.Int64: return Convert.ToInt64(value);
                case ColumnType.Boolean: return Convert.ToBoolean(value);
                case ColumnType.Guid:
                    if (value is byte[]) return new Guid((byte[])value);
                    if (value is string) return Guid.Parse((string)value);
                    return value;
                case ColumnType.DateTime:
                    return value is DateTime ? value : DateTimeOffset.FromUnixTimeSeconds(Convert.ToInt64(value)).UtcDateTime;
                case ColumnType.BlobBitmap:
                    return value is byte[] ? FTM.Shared.ImageUtils.ImageFromBytes((byte[])value) : value;
                default: return value;
            }
        }

        /// <summary>
        /// A record's image (a media thumbnail) is kept in the file as the bytes of the thumbnail
        /// encoding, as the older provider keeps it; a local date (the records stamp DateTime.Now)
        /// is kept in UTC, as the file's readers take it.
        /// </summary>
        private static object ToField(object value)
        {
            if (value is DateTime && ((DateTime)value).Kind == DateTimeKind.Local)
                return ((DateTime)value).ToUniversalTime();
            return value is System.Drawing.Image ? FTM.Shared.ImageUtils.SaveThumbnail(value) : value;
        }

        internal IList<T> Records<T>(T prototype, IEnumerable<IDataObject> dataObjects) where T : class, IDbDataObject
        {
            return dataObjects.Select(o => ToRecord(prototype, o)).Where(r => r != null).ToList();
        }

        /// <summary>
        /// Records of the table where the SQL condition holds; values bind to its ? in order.
        /// </summary>
        internal IList<T> Where<T>(T prototype, string whereClause, params object[] parameters) where T : class, IDbDataObject
        {
            return Records(prototype, ProviderFor(prototype.Table).GetObjectsByFilter(whereClause, parameters));
        }

        internal IList<int> IdsWhere(DbTable table, string whereClause, params object[] parameters)
        {
            // The provider gives null when no row matches.
            return (ProviderFor(table).GetIdOfObjectsByFilter(whereClause, false, parameters) ?? new List<long>()).Select(id => (int)id).ToList();
        }

        private void WriteRow(IDataObject target, IDbDataObject record)
        {
            var table = record.Table;
            object[] row = record.Data;
            for (int i = 1; i < Math.Min(row.Length, table.Columns.Length); i++)
            {
                if (!Equals(FromField(table.Columns[i].Type, target[table.ColumnName(i)]), row[i]))
                    target[table.ColumnName(i)] = ToField(row[i]);
            }
        }

        bool IFtmDatabase.Insert(IDbDataObject obj)
        {
            var table = obj.Table;
            object[] row = obj.Data;
            var values = new Dictionary<string, object>();
            for (int i = 0; i < Math.Min(row.Length, table.Columns.Length); i++)
                if (row[i] != null)
                    values[table.ColumnName(i)] = ToField(row[i]);
            var provider = ProviderFor(table);
            Raise(obj, null, row, true);
            provider.CreateObjectWithData(values);
            provider.Commit();
            Raise(obj, null, row, false);
            Read(obj, row);
            RecordCommand(obj, null, row);
            SaveOwner(obj);
            return true;
        }

        bool IFtmDatabase.Save(IDbDataObject obj)
        {
            var provider = ProviderFor(obj.Table);
            IDataObject target = provider.GetObject(obj.ID);
            if (target == null)
                return ((IFtmDatabase)this).Insert(obj);
            object[] oldRow = RowOf(obj.Table, target);
            TakeNewerColumns(obj, oldRow);
            (obj as NextDbPerson)?.FollowPreferredFacts();
            Raise(obj, oldRow, obj.Data, true);
            WriteRow(target, obj);
            target.Save();
            provider.Commit();
            Raise(obj, oldRow, obj.Data, false);
            Read(obj, obj.Data);
            RecordCommand(obj, oldRow, obj.Data);
            SaveOwner(obj);
            return true;
        }

        /// <summary>
        /// A fact's insert, save or removal saves the person or couple it belongs to with a new
        /// update date, so GetChanges lists them as changed, as a note's change touches its
        /// person's (DbNote's triggers); a person's save also takes its preferred name, birth and death.
        /// Writes of an import or a sync are no local change (as for RecordCommand): the import
        /// saves each person after its facts. The owner's save is no undo step of its own: the
        /// fact's undo and redo save the owner again, which then follows the fact.
        /// </summary>
        private void SaveOwner(IDbDataObject obj)
        {
            var owner = obj is IDbFact && !Importing && !Syncing ? ((IFtmDatabase)this).GetAssociatedObject((IDbFact)obj) as DbRecord : null;
            if (owner == null)
                return;
            owner.Modified = true;
            _savingOwner = true;
            try { owner.Save(); }
            finally { _savingOwner = false; }
        }

        T IFtmDatabase.GetColumnData<T>(IDbDataObject obj, int columnIndex)
        {
            var table = obj.Table;
            // The whole row: a read of some columns only takes its first column for the row's ID.
            IDataObject source = ProviderFor(table).GetObject(obj.ID);
            object value = source == null ? null : FromField(table.Columns[columnIndex].Type, source[table.ColumnName(columnIndex)]);
            return value == null ? default(T) : (T)value;
        }

        IDbSetting IFtmDatabase.GetSetting(string name)
        {
            IDbSetting setting;
            if (Settings.TryGetValue(name, out setting))
                return setting;
            setting = Where<IDbSetting>(DbUtil.Setting, "Name = ?", name).FirstOrDefault();
            if (setting != null)
                Settings[name] = setting;
            return setting;
        }

        void IFtmDatabase.ClearChildSortOrder()
        {
            foreach (var child in GetAll<IDbChildRelationship>(DbUtil.ChildRelationship, null))
            {
                child.Order = 0;
                child.Save();
            }
        }

        /// <summary>
        /// A person row in this file's column order (the older row layout has one slot more).
        /// </summary>
        IDbPerson IFtmDatabase.CreatePerson(int id, Guid pid)
        {
            return DbPersonManager.CreatePerson(id, pid);
        }

        IDbRelationship IFtmDatabase.CreateRelationship(int id, IDbPerson person1, IDbPerson person2)
        {
            var relationship = CreateAndInsertDataObject<IDbRelationship>(NextDbRelationship.Prototype, new DbRelationship(this, id).Data);
            relationship.Person1ID = person1 == null ? 0 : person1.ID;
            relationship.Person2ID = person2 == null ? 0 : person2.ID;
            relationship.Save();
            return relationship;
        }

        IList<IDbRelationship> IFtmDatabase.GetRelationships(IDbPerson person)
        {
            return Where<IDbRelationship>(DbUtil.Relationship, "Person1ID = ? OR Person2ID = ?", person.ID, person.ID);
        }

        IList<IDbRelationship> IFtmDatabase.GetAllRelationships()
        {
            return GetAll<IDbRelationship>(DbUtil.Relationship, null);
        }

        IList<IDbFact> IFtmDatabase.GetPreferredFacts(IDbDataObject dataObject)
        {
            return Where<IDbFact>(DbUtil.Fact, "LinkID = ? AND LinkTableID = ? AND Preferred = 1", dataObject.ID, dataObject.Table.LinkTableID);
        }

        IDbFact IFtmDatabase.GetFactPreferred(IDbDataObject dataObject, int factTypeId)
        {
            return GetFacts(dataObject.ID, dataObject.Table.LinkTableID, factTypeId).FirstOrDefault(f => f.IsPreferred);
        }

        /// <summary>
        /// The person or relationship the fact belongs to.
        /// </summary>
        IDbDataObject IFtmDatabase.GetAssociatedObject(IDbFact fact)
        {
            var prototype = fact.TableId > 0 && fact.TableId < DbUtil.DataObjects.Length ? DbUtil.DataObjects[fact.TableId] : null;
            return prototype == null ? null : GetDataObject(prototype, fact.LinkId);
        }

        IDbMediaLink IFtmDatabase.GetMediaLink(int mediaId, IDbDataObject dataObject)
        {
            return Where<IDbMediaLink>(DbUtil.MediaLink, "MediaFileID = ? AND LinkID = ? AND LinkTableID = ?",
                mediaId, dataObject.ID, dataObject.Table.LinkTableID).FirstOrDefault();
        }

        IDbSourceLink IFtmDatabase.GetSourceLink(IDbSource source, IDbDataObject dataObject)
        {
            return Where<IDbSourceLink>(DbUtil.SourceLink, "SourceID = ? AND LinkID = ? AND LinkTableID = ?",
                source.ID, dataObject.ID, dataObject.Table.LinkTableID).FirstOrDefault();
        }

        IList<IDbFact> IFtmDatabase.GetAssociatedFacts(IDbPlace place)
        {
            return Where<IDbFact>(DbUtil.Fact, "PlaceID = ?", place.ID);
        }

        IList<IDbFact> IFtmDatabase.GetAssociatedFacts(IDbSource source)
        {
            return Where<IDbFact>(DbUtil.Fact, "ID IN (SELECT LinkID FROM SourceLink WHERE SourceID = ? AND LinkTableID = ?)", source.ID, DbFact.Table.LinkTableID);
        }

        IList<IDbPerson> IFtmDatabase.GetAssociatedPeople(IDbSource source)
        {
            return Where<IDbPerson>(DbUtil.Person, "ID IN (SELECT LinkID FROM SourceLink WHERE SourceID = ? AND LinkTableID = ?)", source.ID, DbPerson.Table.LinkTableID);
        }

        IList<IDbTag> IFtmDatabase.GetTags(IDbDataObject dbObj)
        {
            return Where<IDbTag>(DbUtil.Tag, "ID IN (SELECT TagID FROM TagLink WHERE LinkID = ? AND LinkTableID = ?)", dbObj.ID, dbObj.Table.LinkTableID);
        }

        IDbTag IFtmDatabase.GetTag(string name, IDbDataObject prototype)
        {
            return Where<IDbTag>(DbUtil.Tag, "Name = ? AND TableID = ?", name, prototype.Table.LinkTableID).FirstOrDefault();
        }

        void IFtmDatabase.DetachTag(IDbDataObject dbObj, IDbTag tag)
        {
            foreach (var link in Where<IDbTagLink>(DbUtil.TagLink, "TagID = ? AND LinkID = ? AND LinkTableID = ?", tag.ID, dbObj.ID, dbObj.Table.LinkTableID))
                Remove(link);
        }

        bool IFtmDatabase.HasAssociatedObject(IDbTag tag)
        {
            return ProviderFor(DbTagLink.Table).GetNumberOfObjectsByFilter("TagID = ?", tag.ID) > 0;
        }

        IList<T> IFtmDatabase.GetAssociatedObjects<T>(IDbTag tag, T prototype)
        {
            return Where(prototype, "ID IN (SELECT LinkID FROM TagLink WHERE TagID = ? AND LinkTableID = ?)", tag.ID, prototype.Table.LinkTableID);
        }

        int IFtmDatabase.FindPersonExternal(int providerId, long internalId)
        {
            var found = Where<IDbDataObject>(DbUtil.PersonExternal, "ProviderID = ? AND ExternalID = ?", providerId, internalId.ToString()).FirstOrDefault();
            return found == null ? 0 : (int)found.Data[1];
        }

        /// <summary>
        /// IsPrivitized reads the file's "FilePrivitized" setting each time, so nothing is kept to set up.
        /// </summary>
        void IFtmDatabase.InitializePrivitization()
        {
        }

        #endregion

        #region Hooks of the record model

        protected override T GetDataObject<T>(T prototype, int id)
        {
            return ToRecord(prototype, ProviderFor(prototype.Table).GetObject(id));
        }

        protected override IList<T> GetAll<T>(T prototype, KeyValuePair<int, int>[] columnValues)
        {
            if (columnValues == null || columnValues.Length == 0)
                return Records(prototype, ProviderFor(prototype.Table).EnumerateAllObjects());
            var table = prototype.Table;
            string where = string.Join(" AND ", columnValues.Select(c => table.ColumnName(c.Key) + " = ?"));
            return Where(prototype, where, columnValues.Select(c => (object)c.Value).ToArray());
        }

        protected override IList<int> AllRecords<T>(T prototype)
        {
            return IdsWhere(prototype.Table, null);
        }

        protected override int CountItems(DbTable table)
        {
            return (int)ProviderFor(table).GetCount();
        }

        /// <summary>
        /// The Deleted table has no id column and reports 0.
        /// </summary>
        protected override int GetMaxId(DbTable dbTable)
        {
            if (dbTable.TableName == "Deleted")
                return 0;
            return (int)ProviderFor(dbTable).MaxID;
        }

        protected override bool Remove(IDbDataObject dataObject)
        {
            IDataObject target = ProviderFor(dataObject.Table).GetObject(dataObject.ID);
            if (target == null)
                return false;
            object[] oldRow = RowOf(dataObject.Table, target);
            // The rows that refer to it go first, while it is still there for their events (a
            // child link's removal finds the child in the kinship graph).
            RemoveLinks(dataObject);
            Raise(dataObject, oldRow, null, true);
            target.Remove();
            ProviderFor(dataObject.Table).Commit();
            Raise(dataObject, oldRow, null, false);
            // Recorded after the rows that referred to it, so undo puts the record back first.
            RecordCommand(dataObject, oldRow, null);
            SaveOwner(dataObject);
            return true;
        }

        /// <summary>
        /// The rows that refer to a removed record go as its table's links say: a Row link removes
        /// them (and in turn what refers to them), a Cell link clears the referring column. A
        /// LinkID column refers to this record only in rows whose LinkTableID is its table's.
        /// </summary>
        private void RemoveLinks(IDbDataObject dataObject)
        {
            var links = ((IDbDataObjectMetaData)dataObject).Link ?? new DbLink[0];
            foreach (var link in links)
            {
                var table = link.DataObject.Table;
                string column = table.ColumnName(link.ColumnIndex);
                string where = column + " = ?";
                var parameters = new List<object> { dataObject.ID };
                if (column == "LinkID" && table.ColumnIndex("LinkTableID") >= 0)
                {
                    where += " AND LinkTableID = ?";
                    parameters.Add(dataObject.Table.LinkTableID);
                }
                if (link.LinkRemove == LinkRemove.Row)
                {
                    foreach (var record in Where((IDbDataObject)link.DataObject, where, parameters.ToArray()))
                        Remove(record);
                }
                else if (link.LinkRemove == LinkRemove.Cell)
                {
                    var provider = ProviderFor(table);
                    foreach (var row in provider.GetObjectsByFilter(where, parameters.ToArray()))
                    {
                        // The cleared reference is recorded like any other write, so undo restores it.
                        var record = ToRecord((IDbDataObject)link.DataObject, row);
                        row[column] = null;
                        row.Save();
                        if (record != null)
                        {
                            object[] before = record.Data, after = record.Data;
                            after[link.ColumnIndex] = null;
                            Read(record, after);
                            RecordCommand(record, before, after);
                        }
                    }
                    provider.Commit();
                }
            }
        }

        protected override IList<int> GetFacts(IDbDataObject dataObject, IList<IDbFact> objects)
        {
            var facts = Where<IDbFact>(DbUtil.Fact, "LinkID = ? AND LinkTableID = ?", dataObject.ID, dataObject.Table.LinkTableID);
            if (objects != null)
                foreach (var fact in facts)
                    objects.Add(fact);
            return facts.Select(f => f.ID).ToList();
        }

        protected override IList<IDbFact> GetFacts(int linkID, int linkTableID, int factTypeID)
        {
            return Where<IDbFact>(DbUtil.Fact, "LinkID = ? AND LinkTableID = ? AND FactTypeID = ?", linkID, linkTableID, factTypeID);
        }

        protected override IDbPerson GetFirstPerson(params int[] ignore)
        {
            var ignored = new HashSet<int>(ignore ?? new int[0]);
            var id = IdsWhere(DbPerson.Table, null).Where(i => !ignored.Contains(i)).DefaultIfEmpty(0).Min();
            return id == 0 ? null : GetDataObject<IDbPerson>(DbUtil.Person, id);
        }

        protected override int GetMarriageCount()
        {
            // Only relationships with both partners set count as marriages.
            return (int)ProviderFor(DbRelationship.Table).GetNumberOfObjectsByFilter("Person1ID > 0 AND Person2ID > 0");
        }

        protected override IList<IDbNote> GetNotes(int objId, int linkTableId)
        {
            return Where<IDbNote>(DbUtil.Note, "LinkID = ? AND LinkTableID = ?", objId, linkTableId);
        }

        protected override IList<int> GetSourceLinks(int objId, int linkTableId, IList<IDbSourceLink> objects)
        {
            var links = Where<IDbSourceLink>(DbUtil.SourceLink, "LinkID = ? AND LinkTableID = ?", objId, linkTableId);
            if (objects != null)
                foreach (var link in links)
                    objects.Add(link);
            return links.Select(l => l.ID).ToList();
        }

        protected override IList<IDbTask> GetTasks(int objId, int linkTableId)
        {
            return Where<IDbTask>(DbUtil.Task, "LinkID = ? AND LinkTableID = ?", objId, linkTableId);
        }

        protected override IList<IDbWebLink> GetWebLinks(int objId, int linkTableId)
        {
            return Where<IDbWebLink>(DbUtil.WebLink, "LinkID = ? AND LinkTableID = ?", objId, linkTableId);
        }

        protected override bool ObjectLinkedToMediaFile(IDbDataObject obj, IDbMediaFile mediaFile)
        {
            return ProviderFor(DbMediaLink.Table).GetNumberOfObjectsByFilter("MediaFileID = ? AND LinkID = ? AND LinkTableID = ?",
                mediaFile.ID, obj.ID, obj.Table.LinkTableID) > 0;
        }

        protected override bool ObjectLinkedToSource(IDbDataObject obj, IDbSource source)
        {
            return ProviderFor(DbSourceLink.Table).GetNumberOfObjectsByFilter("SourceID = ? AND LinkID = ? AND LinkTableID = ?",
                source.ID, obj.ID, obj.Table.LinkTableID) > 0;
        }

        protected override IDbMediaFile CreateMediaFile(IDbDataObject dataObject, MediaData mediaData, int order)
        {
            var mediaFile = CreateAndInsertDataObject<IDbMediaFile>(DbUtil.MediaFile, new DbMediaFile(this, 0).Data);
            if (mediaData != null)
                Managers.DbMediaFileManager.InitializeDbMediaWithMediaData(mediaFile, mediaData);
            if (dataObject != null)
                ((IFtmDatabase)this).AddMediaFile(dataObject, mediaFile, order);
            return mediaFile;
        }

        protected override void CopyObject<T>(T dataObject, IFtmDatabase database)
        {
            database.Insert(dataObject);
        }

        #endregion

        #region IDbManagersProvider

        bool IDbManagersProvider.IsPrivitized => IsPrivitized;

        bool IDbManagersProvider.IsReadOnly => Providers.IsReadOnly;

        public IDbPersonManager DbPersonManager { get; }
        public IDbRelationshipManager DbRelationshipManager { get; }
        public IDbChildRelationshipManager DbChildRelationshipManager { get; }
        public IDbFactManager DbFactManager { get; }
        public IDbFactTypeManager DbFactTypeManager { get; }
        public IDbPlaceManager DbPlaceManager { get; }
        public IDbNoteManager DbNoteManager { get; }
        public IDbCitationManager DbCitationManager { get; }
        public IDbCitationLinkManager DbCitationLinkManager { get; }
        public IDbMasterSourceManager DbMasterSourceManager { get; }
        public IDbRepositoryManager DbRepositoryManager { get; }
        public IDbMediaFileManager DbMediaFileManager { get; }
        public IDbMediaLinkManager DbMediaLinkManager { get; }
        public IDbTagManager DbTagManager { get; }
        public IDbTagLinkManager DbTagLinkManager { get; }
        public IDbTaskManager DbTaskManager { get; }
        public IDbWebLinkManager DbWebLinkManager { get; }
        public IDbPublicationManager DbPublicationManager { get; }
        public IDbSettingsManager DbSettingsManager { get; }
        public IDbHistoryListManager DbHistoryListManager { get; }
        public IDbDeletedManager DbDeletedManager { get; }
        public IDbPersonExternalManager DbPersonExternalManager { get; }
        public IDbPersonGroupManager DbPersonGroupManager { get; }
        public IDbContactManager DbContactManager { get; }

        public IDbStickyNoteManager DbStickyNoteManager { get; }
        public IDbContactDetailManager DbContactDetailManager { get; }
        public IDbAwNodeManager DbAwNodeManager { get; }
        public IDbAwNodeMediaManager DbAwNodeMediaManager { get; }

        #endregion

        #region IFtmDatabaseNext

        /// <summary>
        /// The transaction of the storage's database manager; the flags and table only narrow
        /// what the storage checks, so every overload opens the same transaction.
        /// </summary>
        public IDQTransaction BeginTransaction(bool openCommandBoundary, bool checkForeignKeysBeforeCommit, int? tableId)
        {
            return Providers.BeginTransaction();
        }

        public Func<IFtmDatabase, IDbDataObject, object[], object[], FTMCommand> TransactionCommandCreator { get; set; }

        public IDbChangeLogManager DbChangeLogManager { get; }

        /// <summary>
        /// A committed write becomes an undoable command that joins the open command boundary, or
        /// else makes an undo entry of its own, as CommandManager.Execute places a command. Writes
        /// made while a command runs (undo, redo), during an import or a sync, on a thread told
        /// to ignore commands, or by the save of a fact's owner (SaveOwner) are not recorded.
        /// </summary>
        private void RecordCommand(IDbDataObject obj, object[] oldRow, object[] newRow)
        {
            if (TransactionCommandCreator == null || CommandManager.Current == null || CommandManager.Executing
                || Importing || Syncing || CommandBoundary.IgnoreRequired || _savingOwner)
                return;
            var command = TransactionCommandCreator(this, obj, oldRow, newRow);
            if (CommandBoundary.Current != null)
            {
                CommandBoundary.Current.Add(command);
                return;
            }
            using (var boundary = new CommandBoundary(null, CommandManager.Current))
                boundary.Add(command);
        }

        public void SaveAllChanges()
        {
            Storage.SaveAllChanges();
        }

        /// <summary>
        /// While suspended, saves through the managers raise no Saved or PostSaved events.
        /// </summary>
        public void SuspendUpdateOperations()
        {
            _suspendUpdates++;
        }

        public void ResumeUpdateOperations()
        {
            if (_suspendUpdates > 0)
                _suspendUpdates--;
        }

        internal bool UpdatesSuspended
        {
            get { return _suspendUpdates > 0; }
        }

        /// <summary>
        /// The latest update or delete time of any table, in UTC.
        /// </summary>
        public DateTime GetLatestChange()
        {
            DateTime latest = DateTime.MinValue;
            foreach (var prototype in DbUtil.DataObjects)
            {
                if (prototype == null)
                    continue;
                DateTime changed = ProviderFor(prototype.Table).GetLatestChangeDate();
                if (changed.Kind == DateTimeKind.Local)
                    changed = changed.ToUniversalTime();
                if (changed > latest)
                    latest = changed;
            }
            return latest;
        }

        public long GetLatestVersion()
        {
            return SyncVersionManager.Version;
        }

        /// <summary>
        /// Inserts and updates of every table between the two times, then the deletes.
        /// </summary>
        public ICollection<DataChangeEntry> GetChanges(DateTime begin, DateTime end)
        {
            var changes = new List<DataChangeEntry>();
            foreach (var prototype in DbUtil.DataObjects)
            {
                if (prototype == null || prototype.Table.TableName == "Deleted" || prototype.Table.ColumnIndex("UpdateDate") < 0)
                    continue;
                var provider = ProviderFor(prototype.Table);
                foreach (var o in provider.GetObjectsByFilter("UpdateDate >= ? AND UpdateDate <= ?", begin, end))
                {
                    var record = ToRecord(prototype, o);
                    changes.Add(new DataChangeEntry
                    {
                        Operation = record.CreateDate >= begin ? DataOperation.Added : DataOperation.Modified,
                        ItemID = record.ID,
                        ItemType = record.GetType()
                    });
                }
            }
            foreach (var entry in DbDeletedManager.GetDeletes(begin, end))
                changes.Add(entry);
            return changes;
        }

        /// <summary>
        /// Records created or changed from the time given on (what a sync wrote) take the date given
        /// instead, so a later sync reads none of them as a change. The create dates go first: the
        /// file's triggers date a row changed without a new update date now.
        /// </summary>
        public void DateBack(DateTime since, DateTime date)
        {
            foreach (var prototype in DbUtil.DataObjects.Where(p => p != null && p.Table.ColumnIndex("UpdateDate") > 0))
            {
                var provider = ProviderFor(prototype.Table);
                foreach (string column in new[] { "CreateDate", "UpdateDate" })
                {
                    int i = prototype.Table.ColumnIndex(column);
                    if (i < 0 || prototype.Table.Columns[i].Type != ColumnType.DateTime)
                        continue;
                    foreach (var o in provider.GetObjectsByFilter(column + " >= ?", since))
                    {
                        o[column] = date;
                        o.Save();
                    }
                }
                provider.Commit();
            }
        }

        /// <summary>
        /// The sync version is kept in the file's "SyncVersion" setting.
        /// </summary>
        public ISyncVersionManager SyncVersionManager
        {
            get { return new SettingSyncVersionManager(DbSettingsManager); }
        }

        public ITreeVaultJournalProvider TreeVaultJournalJournalProvider
        {
            get { return Providers.GetSyncProvider() as ITreeVaultJournalProvider; }
        }

        public IList<IDbDataManager> DbManagersList
        {
            get { return _managers; }
        }

        public void SetCustomSyncManager(IDbSyncManager syncManager)
        {
            _syncManager = syncManager;
            _syncManager?.SetExceptionNotifyee(_exceptionNotifyee);
        }

        public void SetExceptionNotifyee(IExceptionNotifyee notifyee)
        {
            _exceptionNotifyee = notifyee;
            _syncManager?.SetExceptionNotifyee(notifyee);
        }

        public IExceptionNotifyee GetExceptionNotifyee()
        {
            return _exceptionNotifyee;
        }

        public void InitializePrivitization()
        {
            ((IFtmDatabase)this).InitializePrivitization();
        }

        /// <summary>
        /// Set while a sync (Syncing) or a full import (Importing) writes the file.
        /// </summary>
        public bool Syncing { get; set; }

        public bool Importing { get; set; }

        public void CancelImport()
        {
            Importing = false;
        }

        /// <summary>
        /// The file keeps no person filter results between calls, so there is nothing to drop.
        /// </summary>
        public void ResetFilter()
        {
        }

        #endregion

        private sealed class SettingSyncVersionManager : ISyncVersionManager
        {
            private const string Name = "SyncVersion";
            private readonly IDbSettingsManager _settings;

            public SettingSyncVersionManager(IDbSettingsManager settings)
            {
                _settings = settings;
            }

            public long Version
            {
                get
                {
                    long version;
                    var setting = _settings.Get(Name);
                    return setting != null && long.TryParse(setting.Value, out version) ? version : 0;
                }
                set { ((NextDbSettingsManager)_settings).Set(Name, value.ToString()); }
            }

            public long? CustomVersion { get; set; }
        }
    }
}
