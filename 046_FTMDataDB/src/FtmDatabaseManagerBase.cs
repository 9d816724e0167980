/*
 * Provides the record-level operations of a family-tree database on top of an IFtmFileDatabase
 * storage object. Derived classes supply the table queries, counts, inserts and removals through
 * the abstract members. This base builds the default column arrays for each kind of record, hands
 * out new ids from per-table counters in MaxIds, and routes the explicit IFtmDatabase and
 * IFtmDatabaseCore members to those abstract members. GetMaxIds must fill the counters before any
 * id is allocated. Saves fan out through OnSaved to per-type events. Linking media or sources
 * keeps direct and indirect counters in step by walking up-linked counter objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using FTM.Data.DB;
using FTM.Data.DF;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.DB
{
    public abstract partial class FtmDatabaseManagerBase : IFtmDatabase, IFtmDatabaseCore
    {
        /// <summary>
        /// The storage backend handed in by the derived class. IsOpen tolerates a null value here,
        /// but FileName, Close and CleanDatabase read it without a check.
        /// </summary>
        private IFtmFileDatabase _dbStorage;
        /// <summary>
        /// Builds ancestor and descendant lists for the GetAncestors, GetDescendents and
        /// GetAncestorsAndDescendents members; it is handed this manager so it can read records
        /// back through it.
        /// </summary>
        private DbRelatives _relatives;

        /// <summary>
        /// DbRelatives receives `this` before the derived class's constructor body has run, so at
        /// that moment only base-class state is set up.
        /// </summary>
        protected FtmDatabaseManagerBase(IFtmFileDatabase storage)
        {
            _dbStorage = storage;
            _relatives = new DbRelatives(this);
            // Delay loading starts enabled; the explicit IFtmDatabase.AllowDelayLoad property near
            // the end of the class reads and writes this same value.
            this.AllowDelayLoad = true;
        }

        /// <summary>
        /// Exposed to callers only through the explicit IFtmDatabase.AllowDelayLoad property, so
        /// outside code must go through the interface.
        /// </summary>
        protected bool AllowDelayLoad { get; set; }

        protected abstract IDbMediaFile CreateMediaFile(IDbDataObject dataObject, MediaData mediaData, int order);
        protected abstract bool CompactAndRepairDatabase();
        protected abstract void CopyObject<T>(T dataObject, IFtmDatabase database) where T : class, IDbDataObject;
        protected abstract int CountItems(DbTable table);
        /// <summary>
        /// Every GetAll wrapper in this class calls this, passing either null or an array of
        /// (column index, value) pairs built from the Column* constants of the record classes.
        /// </summary>
        protected abstract IList<T> GetAll<T>(T prototype, KeyValuePair<int, int>[] columnValues) where T : class, IDbDataObject;
        protected abstract T GetDataObject<T>(T prototype, int id) where T : class, IDbDataObject;
        /// <summary>
        /// Callers here take only the returned fact ids and pass null for the list argument.
        /// </summary>
        protected abstract IList<int> GetFacts(IDbDataObject dataObject, IList<IDbFact> objects);
        /// <summary>
        /// Backs both the (dataObject, factTypeId) overload and SetFactPreferred(fact), which pass
        /// a link id, a link table id and a fact type id.
        /// </summary>
        protected abstract IList<IDbFact> GetFacts(int linkID, int linkTableID, int factTypeID);
        /// <summary>
        /// IFtmDatabase.GetFirstPerson forwards its params array here unchanged.
        /// </summary>
        protected abstract IDbPerson GetFirstPerson(params int[] ignore);
        protected abstract int GetMarriageCount();
        /// <summary>
        /// GetMaxIds calls this once per non-null prototype in DbUtil.DataObjects, and the result
        /// seeds that table's counter in MaxIds.
        /// </summary>
        protected abstract int GetMaxId(DbTable dbTable);
        protected abstract IList<IDbNote> GetNotes(int objId, int linkTableId);
        /// <summary>
        /// Callers pass a list and ignore the returned ids; the links are read back from the list
        /// after the call, and several calls can append to the same list.
        /// </summary>
        protected abstract IList<int> GetSourceLinks(int objId, int linkTableId, IList<IDbSourceLink> objects);
        /// <summary>
        /// GetUnlinkedTasks passes (0, -1), the same link id and link table id that the
        /// parameterless CreateTask writes.
        /// </summary>
        protected abstract IList<IDbTask> GetTasks(int objId, int linkTableId);
        protected abstract IList<IDbWebLink> GetWebLinks(int objId, int linkTableId);
        protected abstract bool ObjectLinkedToMediaFile(IDbDataObject obj, IDbMediaFile mediaFile);
        protected abstract bool ObjectLinkedToSource(IDbDataObject obj, IDbSource source);
        /// <summary>
        /// Reached through IFtmDatabase.Remove(IDbDataObject), which also serves as the removal
        /// step for media links and source links further down.
        /// </summary>
        protected abstract bool Remove(IDbDataObject dataObject);

        #region Implementation of IDbDataProvider

        /// <summary>
        /// Column 0 of the data array is the record id. A zero there is replaced with the next
        /// value of the table's counter, and any other id is kept as given without moving the
        /// counter. The finished array then goes to the prototype's NewInstance, the new object is
        /// inserted through IFtmDatabase.Insert, and only after that is it marked valid.
        /// </summary>
        public T CreateAndInsertDataObject<T>(T prototype, object[] data) where T : class, IDbDataObject
        {
            // A null data array takes the prototype's own defaults, whose id 0 allocates a new id.
            if (data == null)
                data = ((DbRecord)(object)prototype).Data;
            // The prototype's Data array may itself be null, and in that case no id is allocated
            // here.
            if (data != null)
            {
                // The id must be a boxed int, because the unboxing cast fails on any other numeric
                // type.
                if ((int)data[0] == 0)
                {
                    // Pre-increment, so the counter always holds the last id handed out. With
                    // MaxIds["T"] at 41, the record gets id 42 and the counter stays at 42. The
                    // table's key must already exist, which means GetMaxIds has run; otherwise the
                    // dictionary lookup throws KeyNotFoundException.
                    data[0] = ++MaxIds[prototype.Table.TableName];
                }
            }

            // The data array is passed to the instance as it is, so when data came from the
            // prototype, the prototype's own array has just had its id column written.
            T dataObject = (T)((DbRecord)(object)prototype).NewInstance(this, data);
            ((IFtmDatabase)this).Insert(dataObject);

            ((dataObject as DbRecord)).IsValid = true;

            // The object is returned after insertion, so callers that change it further must save
            // it themselves.
            return dataObject;
        }

        #endregion

        /// <summary>
        /// Per-table counters keyed by table name, each holding the highest id handed out so far.
        /// They are filled by GetMaxIds and advanced by CreateAndInsertDataObject, AddMediaFile,
        /// AddSource and CreateHistory.
        /// </summary>
        protected readonly System.Collections.Generic.Dictionary<string, int> MaxIds = new System.Collections.Generic.Dictionary<string, int>();

        public IFtmFileDatabase Storage
        {
            get { return _dbStorage; }
        }

        /// <summary>
        /// An id of 0 gets the next person id through CreateAndInsertDataObject; a nonzero id is
        /// used as given.
        /// </summary>
        protected IDbPerson CreatePerson(int id, Guid pid)
        {
            // An empty Guid is replaced by a fresh one, so every person created here carries a
            // non-empty Guid.
            if (pid == Guid.Empty)
                pid = Guid.NewGuid();

            // Column order must match what the person prototype's NewInstance expects. Columns 21
            // to 23 start at zero and columns 24 and 25 both get the current local time.
            object[] data = new object[]
                       {
                           id, // 0
                           pid, // 1
                           false, // 2
                           null, // 3
                           null, // 4
                           Sex.Unknown.ToString("D"), // 5
                           null, // 6
                           null, // 7
                           null, // 8
                           null, // 9
                           null, // 10
                           null, // 11
                           null, // 12
                           null, // 13
                           null, // 14
                           null, // 15
                           null, // 16
                           null, // 17
                           null, // 18
                           null, // 19
                           null, // 20
                           0, // 21
                           0, // 22
                           0, // 23
                           DateTime.Now,  // 24
                           DateTime.Now   // 25
                       };

            // DbUtil.Person is the prototype whose NewInstance builds the concrete person object.
            return this.CreateAndInsertDataObject<IDbPerson>(DbUtil.Person, data);
        }

        /// <summary>
        /// Every statistics property below goes through this, except MarriageCount, which has its
        /// own abstract query.
        /// </summary>
        private int GetCount(DbTable table)
        {
            return this.CountItems(table);
        }


        /// <summary>
        /// Find current max ids for each table
        /// </summary>
        public System.Collections.Generic.Dictionary<string, int> MaxIDs
        {
            // Each read queries storage again for every table before returning the shared
            // dictionary, so callers get fresh values but pay one GetMaxId call per table on every
            // access.
            get
            {
                this.GetMaxIds();
                return MaxIds;
            }
        }


        /// <summary>
        /// Find current max ids for each table
        /// </summary>
        public void GetMaxIds()
        {
            // DbUtil.DataObjects can hold null slots, which are skipped. Existing counters are
            // overwritten, so any ids allocated in memory but not yet stored are forgotten.
            foreach (var dataObject in DbUtil.DataObjects)
            {
                if (dataObject != null)
                {
                    // A table whose stored maximum is lower than its in-memory counter has its
                    // counter moved back down to the stored value.
                    MaxIds[dataObject.Table.TableName] = this.GetMaxId(dataObject.Table);
                }
            }

            // Floors the fact-type counter at 1000, so the next fact type created gets 1001 or
            // higher. ToXml later leaves out fact types with ids up to 999. The key must already
            // be present, which means DbUtil.DataObjects must contain the fact-type prototype.
            MaxIds[DbFactType.Table.TableName] = Math.Max(1000, MaxIds[DbFactType.Table.TableName]);
            // Floors the setting counter at 2, so with an empty setting table the next new setting
            // id is 3.
            MaxIds[DbSetting.Table.TableName] = Math.Max(2, MaxIds[DbSetting.Table.TableName]);
        }

        #region Open Database
        #region Properties

        public bool IsOpen
        {
            get
            {
                // False when no storage was given, as well as when the storage reports itself
                // closed.
                return this._dbStorage != null && this._dbStorage.IsOpen;
            }
        }

        protected bool IsPrivitized
        {
            get
            {
                // Reads the setting through the string-keyed GetSetting overload of IFtmDatabase.
                var setting = ((IFtmDatabase)this).GetSetting("FilePrivitized");
                // The comparison is exact and case-sensitive: only the text "True" counts, so
                // "true", "1" or a missing setting all give false.
                if (setting != null && setting.Value.Equals("True"))
                {
                    return true;
                }
                return false;
            }
        }

        public string FileName
        {
            get
            {
                // Reads _dbStorage directly, so this throws NullReferenceException when no storage
                // was given.
                return _dbStorage.FileName;
            }
        }


        public string MediaDirectory
        {
            get
            {
                // Worked out from the database file name each time it is read; nothing is cached.
                return StorageProvider.GetMediaDirectory(this.FileName);
            }
        }
        #endregion

        #endregion

        #region Close Database
        /// <summary>
        /// Storage is closed first. The caches are then cleared, so records and settings read from
        /// the closed file are not handed out later.
        /// </summary>
        protected virtual void Close()
        {
            _dbStorage.Close();

            // ResetCache swaps in a new settings dictionary and clears the object caches.
            this.ResetCache();
        }
        #endregion

        #region Cache Management

        /// <summary>
        /// Holds one setting instance per setting name, filled by GetAllSettings so that repeated
        /// reads return the same objects.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, IDbSetting> _settings = new System.Collections.Generic.Dictionary<string, IDbSetting>();
        protected System.Collections.Generic.Dictionary<string, IDbSetting> Settings { get { return _settings; } }

        /// <summary>
        /// Object cache behind ClearCache, RemoveCachedItem and GetCachedItem; the cache wrappers
        /// below give derived classes access to it.
        /// </summary>
        private DataObjectCache dataObjectCache = new DataObjectCache();

        #region Methods

        /// <summary>
        /// Clears only the object caches and leaves the settings dictionary as it is; ResetCache
        /// clears both.
        /// </summary>
        protected void ClearCache()
        {
            dataObjectCache.ClearCaches();
        }

        protected void ClearCache(IDbDataObject prototype)
        {
            dataObjectCache.ClearCache(prototype);
        }

        /// <summary>
        /// The settings cache is replaced with a new dictionary rather than cleared in place. Code
        /// that reads it through the Settings property afterwards sees the new, empty instance.
        /// </summary>
        public void ResetCache()
        {
            _settings = new System.Collections.Generic.Dictionary<string, IDbSetting>();
            this.ClearCache();
        }

        protected void RemoveCachedItem<T>(T item) where T : class, IDbDataObject
        {
            dataObjectCache.RemoveCachedItem<T>(item);
        }

        /// <summary>
        /// Looks up a cached object through the prototype alone; the overload below adds an
        /// explicit id.
        /// </summary>
        protected T GetCachedItem<T>(T prototype) where T : class, IDbDataObject
        {
            return dataObjectCache.GetCachedItem<T>(prototype);
        }

        protected T GetCachedItem<T>(T prototype, int id) where T : class, IDbDataObject
        {
            return dataObjectCache.GetCachedItem<T>(prototype, id);
        }
        #endregion

        #endregion

        #region Events

        /// <summary>
        /// Declared without an access modifier, so these events are private. Outside subscribers
        /// attach through the explicit IFtmDatabase event accessors further down.
        /// </summary>
        event EventHandler<DataEventArgs> Saving;
        event EventHandler<DataEventArgs> Saved;
        event EventHandler<DataEventArgs> FactTypeSaved;
        event EventHandler<DataEventArgs> FactSaved;
        event EventHandler<DataEventArgs> NameFactSaved;
        event EventHandler<DataEventArgs> PersonSaved;
        event EventHandler<DataEventArgs> PersonNameSaved;
        event EventHandler<DataEventArgs> RelationshipSaved;
        event EventHandler<DataEventArgs> ChildRelationshipSaved;
        event EventHandler<DataEventArgs> SourceSaved;
        event EventHandler<DataEventArgs> CitationSaved;
        event EventHandler<DataEventArgs> CitationLinkSaved;
        event EventHandler<DataEventArgs> MediaSaved;
        event EventHandler<DataEventArgs> MediaLinkSaved;
        event EventHandler<DataEventArgs> NoteSaved;
        event EventHandler<DataEventArgs> PlaceSaved;
        event EventHandler<DataEventArgs> PublicationSaved;
        event EventHandler<DataEventArgs> RepositorySaved;
        event EventHandler<DataEventArgs> TaskSaved;
        event EventHandler<DataEventArgs> WebLinkSaved;
        event EventHandler<DataEventArgs> TagSaved;
        event EventHandler<DataEventArgs> PostSaved;

        /// <summary>
        /// The event arguments carry the object and both the old and new column arrays; they are
        /// built even when no handler is attached.
        /// </summary>
        protected void OnSaving(IDbDataObject obj, object[] oldData, object[] newData)
        {
            DataEventArgs args = new DataEventArgs(obj, oldData, newData);

            if (Saving != null)
            {
                Saving(this, args);
            }
        }

        /// <summary>
        /// One set of arguments is shared by every event raised here. The general Saved event fires
        /// first, then each type-specific event whose interface the object implements. An object
        /// implementing several interfaces raises several events in the fixed order below.
        /// </summary>
        protected void OnSaved(IDbDataObject obj, object[] oldData, object[] newData)
        {
            DataEventArgs args = new DataEventArgs(obj, oldData, newData);

            if (Saved != null)
            {
                // Saved fires for every object regardless of type, before any type-specific event.
                Saved(this, args);
            }

            if (FactTypeSaved != null && obj is IDbFactType)
            {
                FactTypeSaved(this, args);
            }

            // For a fact, NameFactSaved is raised only when the fact-type column holds 1, and it
            // fires before the general FactSaved raised further down.
            if (NameFactSaved != null && obj is IDbFact)
            {
                // The column value must be a boxed int for this unboxing cast.
                if ((int)obj.Data[DbFact.ColumnFactTypeID] == 1)
                {
                    NameFactSaved(this, args);
                }
            }

            if (RelationshipSaved != null && obj is IDbRelationship)
            {
                RelationshipSaved(this, args);
            }

            if (ChildRelationshipSaved != null && obj is IDbChildRelationship)
            {
                ChildRelationshipSaved(this, args);
            }

            if (SourceSaved != null && obj is IDbMasterSource)
            {
                SourceSaved(this, args);
            }

            if (CitationSaved != null && obj is IDbSource)
            {
                CitationSaved(this, args);
            }

            if (CitationLinkSaved != null && obj is IDbSourceLink)
            {
                CitationLinkSaved(this, args);
            }

            if (MediaSaved != null && obj is IDbMediaFile)
            {
                MediaSaved(this, args);
            }

            if (MediaLinkSaved != null && obj is IDbMediaLink)
            {
                MediaLinkSaved(this, args);
            }

            if (NoteSaved != null && obj is IDbNote)
            {
                NoteSaved(this, args);
            }

            if (PlaceSaved != null && obj is IDbPlace)
            {
                PlaceSaved(this, args);
            }

            if (PublicationSaved != null && obj is IDbPublication)
            {
                PublicationSaved(this, args);
            }

            if (RepositorySaved != null && obj is IDbRepository)
            {
                RepositorySaved(this, args);
            }

            if (TaskSaved != null && obj is IDbTask)
            {
                TaskSaved(this, args);
            }

            if (WebLinkSaved != null && obj is IDbWebLink)
            {
                WebLinkSaved(this, args);
            }

            if (TagSaved != null && obj is IDbTag)
            {
                TagSaved(this, args);
            }

            // FactSaved fires for every fact, including those that already raised NameFactSaved.
            if (FactSaved != null && obj is IDbFact)
            {
                FactSaved(this, args);
            }

            if (PersonSaved != null && obj is IDbPerson)
            {
                PersonSaved(this, args);
            }

            if (PersonNameSaved != null && obj is IDbPerson)
            {
                throw new NotSupportedException("Mustn't be called by old implementation");
            }
        }

        /// <summary>
        /// Raised apart from OnSaved, with its own arguments, for handlers that must run after the
        /// save handling.
        /// </summary>
        protected void OnPostSaved(IDbDataObject obj, object[] oldData, object[] newData)
        {
            DataEventArgs args = new DataEventArgs(obj, oldData, newData);

            if (PostSaved != null)
            {
                PostSaved(this, args);
            }
        }

        #endregion

        #region Media Support

        /// <summary>
        /// Adds step to the indirect media count of every up-linked counter, saves each one, and
        /// recurses into that counter's own up-links, so the change climbs the whole chain. For a
        /// fact up-linked to a person, step 1 raises the person's indirect count by 1 and then
        /// continues from the person. The recursion ends only where a counter has no up-linked
        /// counters.
        /// </summary>
        protected void AdjustLinkedMediaCounters(IDbMediaCounter mediaCounter, int step)
        {
            // A zero step would change nothing, so the walk and its saves are skipped.
            if (step == 0)
                return;

            foreach (IDbMediaCounter objCounter in mediaCounter.UpLinkedMediaCounterObjects)
            {
                if (objCounter != null)
                {
                    // Null entries in the up-link list are skipped; only real counters change.
                    objCounter.MediaIndirectlyLinkedCount += step;
                    ((IDbDataObject)objCounter).Save();
                    // Recurses with the same step, so every level of the chain gets the same
                    // amount, not an amount scaled by depth.
                    this.AdjustLinkedMediaCounters(objCounter, step);
                }
            }
        }

        /// <summary>
        /// Changes the direct count of each person, fact and source associated with the file, then
        /// pushes the same step up their chains. The directly linked objects changed here are not
        /// saved by this method; only the up-linked counters are saved, inside
        /// AdjustLinkedMediaCounters.
        /// </summary>
        protected void AdjustMediaCounts(IDbMediaFile file, int step)
        {
            // Adjust Directly Linked Counts for People
            foreach (var person in file.AssociatedPeople)
            {
                ((IDbMediaCounter)person).MediaDirectlyLinkedCount += step;
                // The person must implement IDbMediaCounter, otherwise the cast throws
                // InvalidCastException.
                this.AdjustLinkedMediaCounters((IDbMediaCounter)person, step);
            }

            // Adjust Directly Linked Counts for Facts
            foreach (var fact in file.AssociatedFacts)
            {
                ((IDbMediaCounter)fact).MediaDirectlyLinkedCount += step;
                this.AdjustLinkedMediaCounters((IDbMediaCounter)fact, step);
            }

            foreach (var source in file.AssociatedSources)
            {
                ((IDbMediaCounter)source).MediaDirectlyLinkedCount += step;
                this.AdjustLinkedMediaCounters((IDbMediaCounter)source, step);
            }
        }
        #endregion

        #region IO

        protected abstract IList<int> AllRecords<T>(T prototype) where T : class, IDbDataObject;

        /// <summary>
        /// Selects the nodes for one table by the path group/table, both in lower case, relative to
        /// the given base node.
        /// </summary>
        protected void ImportItem(IFtmDatabase db, XmlNode baseNode, IDbDataObject dataObject)
        {
            var table = dataObject.Table;

            // For a table with XmlGroup "Group" and TableName "Item", the path is "group/item".
            // This is the same lower-cased group name that ExportXml writes for each table.
            var nodeName = table.XmlGroup.ToLower() + "/" + table.TableName.ToLower();

            // The table and its path are read before these checks, so a null dataObject fails
            // before any of them.
            if (db == null)
                throw new NullReferenceException("db");
            if (baseNode == null)
                throw new NullReferenceException("baseNode");
            if (nodeName == null)
                throw new NullReferenceException("nodeName");

            // SelectNodes gives an empty list when nothing matches, so a table missing from the
            // file simply yields no nodes.
            var dataNodes = baseNode.SelectNodes(nodeName);
            foreach (XmlNode node in dataNodes)
            {

            }
        }

        /// <summary>
        /// Loads the file, then visits every non-null prototype in DbUtil.DataObjects in array
        /// order and calls ImportItem for each.
        /// </summary>
        public bool ImportXml(IFtmDatabase db, string fileName)
        {
            if (db == null || fileName == null)
            {
                throw new FtmDbException("Null References Passed");
            }

            var xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities named in the file are not fetched
            // during Load.
            xmlDoc.XmlResolver = null;
            try
            {
                // Only XmlException is caught below; a missing file or an I/O failure propagates
                // to the caller instead of returning false.
                xmlDoc.Load(fileName);

                // ExportXml writes no XML declaration, so for files it produced the first child is
                // the FamilyTreeMaker root element. A file that begins with a declaration or
                // comment would hand that node to ImportItem instead.
                var docNode = xmlDoc.FirstChild;

                foreach (var dataObject in DbUtil.DataObjects)
                {
                    if (dataObject != null)
                    {
                        this.ImportItem(db, docNode, dataObject);
                    }
                }
            }
            catch (XmlException)
            {
                // Malformed XML gives false rather than an exception.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Wraps the records of one table in an element named nodeName, with one child per record
        /// from the record's ToXmlNode. Two group names filter by id, as below.
        /// </summary>
        public static XmlNode ToXml<I>(XmlDocument doc, string nodeName, IList<I> objectList)
        {
            var node = doc.CreateElement(nodeName);

            // Matching is exact and case-sensitive; ExportXml passes lower-cased group names, so
            // these literals must be lower case to ever match.
            bool isFactType = nodeName.Equals("facttypes");

            bool isCategory = nodeName.Equals("categories");

            foreach (var obj in objectList)
            {
                IDbDataObject dataObject = obj as IDbDataObject;
                // For fact types, ids up to 999 are left out, so a fact type with id 1001 is
                // written and id 5 is not. For categories, ids up to 99 are left out. Every other
                // group writes all of its records.
                if (!isFactType || dataObject.ID > 999)
                {
                    if (!isCategory || dataObject.ID > 99)
                        node.AppendChild(dataObject.ToXmlNode(doc));
                }
            }

            return node;
        }

        /// <summary>
        /// Builds the whole document in memory, with one group element per non-null table prototype
        /// under the root, then writes it to the file. The method returns true whenever it
        /// finishes; write failures surface as exceptions.
        /// </summary>
        public bool ExportXml(IFtmDatabase db, string fileName)
        {
            var doc = new XmlDocument();
            // The root element name is written here; ImportXml takes whatever the document's first
            // child is.
            var root = doc.CreateElement("FamilyTreeMaker");

            doc.AppendChild(root);
            foreach (var dobj in DbUtil.DataObjects)
            {
                if (dobj != null)
                {
                    // The records come from the db argument, not from this manager, so the export
                    // reflects whichever database was passed in.
                    root.AppendChild(ToXml(doc, dobj.Table.XmlGroup.ToLower(), db.GetAll<IDbDataObject>(dobj)));
                }
            }

            // File.CreateText overwrites an existing file. The text is written with no XML
            // declaration.
            var sw = File.CreateText(fileName);
            sw.Write(doc.OuterXml);
            sw.Close();
            sw.Dispose();
            doc = null;

            return true;
        }
        #endregion


        #region IFtmDatabase Members

        /// <summary>
        /// Each explicit accessor forwards to the private event of the same name, so these handlers
        /// are the ones OnSaving, OnSaved and OnPostSaved invoke.
        /// </summary>
        event EventHandler<DataEventArgs> IFtmDatabase.Saving
        {
            add { this.Saving += value; }
            remove { this.Saving -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.Saved
        {
            add { this.Saved += value; }
            remove { this.Saved -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.FactTypeSaved
        {
            add { this.FactTypeSaved += value; }
            remove { this.FactTypeSaved -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.FactSaved
        {
            add { this.FactSaved += value; }
            remove { this.FactSaved -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.NameFactSaved
        {
            add { this.NameFactSaved += value; }
            remove { this.NameFactSaved -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.PersonSaved
        {
            add { this.PersonSaved += value; }
            remove { this.PersonSaved -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.PersonNameSaved
        {
            add { this.PersonNameSaved += value; }
            remove { this.PersonNameSaved -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.RelationshipSaved
        {
            add { this.RelationshipSaved += value; }
            remove { this.RelationshipSaved -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.ChildRelationshipSaved
        {
            add { this.ChildRelationshipSaved += value; }
            remove { this.ChildRelationshipSaved -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.SourceSaved
        {
            add { this.SourceSaved += value; }
            remove { this.SourceSaved -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.CitationSaved
        {
            add { this.CitationSaved += value; }
            remove { this.CitationSaved -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.CitationLinkSaved
        {
            add { this.CitationLinkSaved += value; }
            remove { this.CitationLinkSaved -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.MediaSaved
        {
            add { this.MediaSaved += value; }
            remove { this.MediaSaved -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.MediaLinkSaved
        {
            add { this.MediaLinkSaved += value; }
            remove { this.MediaLinkSaved -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.NoteSaved
        {
            add { this.NoteSaved += value; }
            remove { this.NoteSaved -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.PlaceSaved
        {
            add { this.PlaceSaved += value; }
            remove { this.PlaceSaved -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.PublicationSaved
        {
            add { this.PublicationSaved += value; }
            remove { this.PublicationSaved -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.RepositorySaved
        {
            add { this.RepositorySaved += value; }
            remove { this.RepositorySaved -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.TaskSaved
        {
            add { this.TaskSaved += value; }
            remove { this.TaskSaved -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.WebLinkSaved
        {
            add { this.WebLinkSaved += value; }
            remove { this.WebLinkSaved -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.TagSaved
        {
            add { this.TagSaved += value; }
            remove { this.TagSaved -= value; }
        }

        event EventHandler<DataEventArgs> IFtmDatabase.PostSaved
        {
            add { this.PostSaved += value; }
            remove { this.PostSaved -= value; }
        }

        /// <summary>
        /// The core interface members below only forward to the matching protected or public
        /// members of this class.
        /// </summary>
        IFtmFileDatabase IFtmDatabaseCore.Storage
        {
            get
            {
                return this.Storage;
            }
        }

        bool IFtmDatabaseCore.IsOpen => IsOpen;

        bool IFtmDatabaseCore.CompactAndRepairDatabase()
        {
            return this.CompactAndRepairDatabase();
        }

        void IFtmDatabaseCore.Close()
        {
            Close();
        }
        string IFtmDatabaseCore.FileName
        {
            get
            {
                return this.FileName;
            }
        }
        string IFtmDatabaseCore.MediaDirectory
        {
            get
            {
                return this.MediaDirectory;
            }
        }
        /// <summary>
        /// Forwards to the protected IsPrivitized check, which reads the FilePrivitized setting.
        /// </summary>
        bool IFtmDatabase.IsPrivitized => IsPrivitized;

        /// <summary>
        /// Passes this manager as the target database for the import.
        /// </summary>
        bool IFtmDatabase.ImportXml(string fileName)
        {
            return ImportXml(this, fileName);
        }


        bool IFtmDatabase.ExportXml(string fileName)
        {
            return ExportXml(this, fileName);
        }

        #region People

        /// <summary>
        /// Forwards to the protected CreatePerson: an id of 0 gets a new id, and an empty Guid gets
        /// a new one.
        /// </summary>
        IDbPerson IFtmDatabase.CreatePerson(int id, Guid pid)
        {
            return this.CreatePerson(id, pid);
        }

        IDbPerson IFtmDatabase.GetFirstPerson(params int[] ignore)
        {
            return this.GetFirstPerson(ignore);
        }

        /// <summary>
        /// The protected GetDataObject is called with the person prototype, and the same pattern
        /// serves every typed Get method below.
        /// </summary>
        IDbPerson IFtmDatabase.GetPerson(int id)
        {
            return this.GetDataObject(DbUtil.Person, id);
        }

        IList<IDbPerson> IFtmDatabase.GetAllPeople()
        {
            return ((IFtmDatabase)this).GetAll<IDbPerson>(DbUtil.Person);
        }

        /// <summary>
        /// All three relative queries go through the shared DbRelatives instance and differ only in
        /// the RelativeType they pass.
        /// </summary>
        IList<IDbPerson> IFtmDatabase.GetAncestors(IDbPerson person)
        {
            return _relatives.FindRelatives(person, RelativeType.Ancestors);
        }

        IList<IDbPerson> IFtmDatabase.GetDescendents(IDbPerson person)
        {
            return _relatives.FindRelatives(person, RelativeType.Descendents);
        }

        IList<IDbPerson> IFtmDatabase.GetAncestorsAndDescendents(IDbPerson person)
        {
            return _relatives.FindRelatives(person, RelativeType.Both);
        }

        #endregion

        #region Relationships

        /// <summary>
        /// Forwards to the three-argument CreateRelationship overload with 0 as the id.
        /// </summary>
        IDbRelationship IFtmDatabase.CreateRelationship(IDbPerson person1, IDbPerson person2)
        {
            return ((IFtmDatabase)this).CreateRelationship(0, person1, person2);
        }

        IDbRelationship IFtmDatabase.GetRelationship(int id)
        {
            return this.GetDataObject(DbUtil.Relationship, id);
        }

        #endregion

        #region Tasks

        /// <summary>
        /// Creates a task linked to nothing: link id 0 and link table id -1. GetUnlinkedTasks
        /// queries with exactly these two values.
        /// </summary>
        IDbTask IFtmDatabase.CreateTask()
        {
            // Column 5 stores the creation time through DbUtil.EncodeDateTime, while column 10
            // stores a plain DateTime.
            object[] data = new object[]
                       {
                           0, // 0
                           0,  // 1
                           -1,  // 2
                           0,   // 3
                           0,   // 4
                           DbUtil.EncodeDateTime(DateTime.Now),  // 5
                           0,   // 6
                           false,   // 7
                           false,   // 8
                           string.Empty,  // 9
                           DateTime.Now   // 10
                       };

            return this.CreateAndInsertDataObject<IDbTask>(DbUtil.Task, data);
        }

        /// <summary>
        /// Matches the link id 0 and link table id -1 that the parameterless CreateTask writes.
        /// </summary>
        IList<IDbTask> IFtmDatabase.GetUnlinkedTasks()
        {
            return GetTasks(0, -1);
        }

        /// <summary>
        /// A null object gives null and nothing is inserted. Otherwise the task's link columns take
        /// the object's id and its table's LinkTableID, the pair GetTasks(dataObject) queries on.
        /// </summary>
        IDbTask IFtmDatabase.CreateTask(IDbDataObject dataObject)
        {
            if (dataObject == null)
            {
                return null;
            }

            object[] data = new object[]
                       {
                           0, // 0
                           dataObject.ID,  // 1
                           dataObject.Table.LinkTableID,  // 2
                           0,   // 3
                           0,   // 4
                           DbUtil.EncodeDateTime(DateTime.Now),  // 5
                           0,   // 6
                           false,   // 7
                           false,   // 8
                           string.Empty,  // 9
                           DateTime.Now   // 10
                       };

            return this.CreateAndInsertDataObject<IDbTask>(DbUtil.Task, data);
        }

        /// <summary>
        /// Reads the object's id and table with no null check, so a null object throws.
        /// </summary>
        IList<IDbTask> IFtmDatabase.GetTasks(IDbDataObject dataObject)
        {
            return GetTasks(dataObject.ID, dataObject.Table.LinkTableID);
        }

        IList<IDbTask> IFtmDatabase.GetAllTasks()
        {
            return this.GetAll<IDbTask>(DbUtil.Task, null);
        }

        IDbTask IFtmDatabase.GetTask(int taskId)
        {
            return this.GetDataObject(DbUtil.Task, taskId);
        }

        #endregion

        #region Facts

        /// <summary>
        /// An id of 0 gets the next fact id, and a nonzero id is kept without moving the counter.
        /// The fact is linked to the object through its id and table LinkTableID, with both flag
        /// columns false.
        /// </summary>
        IDbFact IFtmDatabase.CreateFact(IDbDataObject dataObject, int id, int factTypeId)
        {
            object[] data = new object[]
                       {
                           id, // 0
                           dataObject.ID,  // 1
                           dataObject.Table.LinkTableID,  // 2
                           factTypeId,   // 3
                           false,   // 4
                           false,   // 5
                           null,  // 6
                           null,   // 7
                           null,   // 8
                           0,   // 9
                           0,   // 10
                           DateTime.Now,   // 11
                           DateTime.Now,   // 12
                           null  // 13
                       };

            return this.CreateAndInsertDataObject<IDbFact>(DbUtil.Fact, data);
        }

        /// <summary>
        /// Makes the new fact the only preferred fact of its type on the object. When
        /// firstFactOfType is true, the lookup of existing facts is skipped, so the caller takes on
        /// that no other fact of the type exists.
        /// </summary>
        IDbFact IFtmDatabase.CreateFactPreferred(IDbDataObject dataObject, int factTypeId, bool firstFactOfType)
        {
            // Each earlier fact that was preferred is cleared and saved one by one; facts that
            // were not preferred are left untouched.
            if (!firstFactOfType)
            {
                // Clear any previous Preferred flags

                IList<IDbFact> facts = ((IFtmDatabase)this).GetFacts(dataObject, factTypeId);
                foreach (IDbFact fact in facts)
                {
                    if (fact.IsPreferred)
                    {
                        fact.IsPreferred = false;
                        fact.Save();
                    }
                }
            }

            // The flag is set on the returned object after it has been inserted, and this method
            // does not save it again.
            IDbFact newFact = ((IFtmDatabase)this).CreateFact(dataObject, 0, factTypeId);
            newFact.IsPreferred = true;

            return newFact;
        }

        /// <summary>
        /// Moves the fact onto the object by overwriting its link id and link table id, then saves
        /// it; the result is true whenever the save returns.
        /// </summary>
        bool IFtmDatabase.AddFact(IDbDataObject dataObject, IDbFact fact)
        {
            fact.LinkId = dataObject.ID;
            fact.TableId = dataObject.Table.LinkTableID;

            ((IFtmDatabase)this).Save(fact);

            return true;
        }

        /// <summary>
        /// A linear scan by id keeps the list free of duplicates, so for n people already listed
        /// each call costs n comparisons. A missing person is fetched through GetPerson.
        /// </summary>
        private void AddPersonToList(IList<IDbPerson> people, int personID)
        {
            bool isNew = true;

            foreach (IDbPerson entry in people)
            {
                if (personID == entry.ID)
                {
                    isNew = false;
                    break;
                }
            }

            if (isNew)
            {
                people.Add(((IFtmDatabase)this).GetPerson(personID));
            }
        }

        /// <summary>
        /// Gets all the people associated with a Source object.
        /// The source may be attached to a Person object directly, or one
        /// one of the Person's Facts, or to a RelationshipObject.  The 
        /// RelationshipObject is associated with the Person directly, so
        /// it will have a "normal" relationship.  If there is a Relationship 
        /// associated with the Source, we add the two persons from the 
        /// relationship as well.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        IList<IDbPerson> IFtmDatabase.GetAllAssociatedPeople(IDbSource source)
        {
            // Returns an empty list, not null, when storage is closed or the source is null.
            var people = new List<IDbPerson>();

            // Checks _dbStorage.IsOpen directly, so a manager built without storage throws here
            // instead of returning empty.
            if (_dbStorage.IsOpen && source != null)
            {
                // 1st, people linked directly to the source
                people.AddRange(((IFtmDatabase)this).GetAssociatedPeople(source));

                // 2nd, people linked to the Fact objects associated with the Source
                var factObjects = ((IFtmDatabase)this).GetAssociatedFacts(source);
                // For each fact on the source, only the two people of each of the fact's
                // associated relationships are added; facts with no relationships add nobody.
                foreach (IDbFact fact in factObjects)
                {
                    foreach (var rel in fact.AssociatedRelationships)
                    {
                        // An id of 0 or less marks an empty side of the relationship and is
                        // skipped. AddPersonToList drops anyone already in the list, including
                        // people added in the first step.
                        if (rel.Person1ID > 0)
                        {
                            AddPersonToList(people, rel.Person1ID);
                        }

                        if (rel.Person2ID > 0)
                        {
                            AddPersonToList(people, rel.Person2ID);
                        }
                    }
                }
            }

            return people;
        }

        /// <summary>
        /// Returns the fact only when the link points into the fact table with a nonzero id;
        /// otherwise null.
        /// </summary>
        IDbFact IFtmDatabase.GetAssociatedFact(IDbSourceLink sourceLink)
        {
            int id = 0;
            if (sourceLink.TableId == DbFact.Table.LinkTableID)
            {
                id = sourceLink.LinkId;
            }

            if (id != 0)
            {
                return ((IFtmDatabase)this).GetFact(id);
            }

            return null;
        }

        /// <summary>
        /// Returns 0 when the link does not point into the fact table.
        /// </summary>
        int IFtmDatabase.GetAssociatedFactID(IDbSourceLink sourceLink)
        {
            int factID = 0;
            if (sourceLink.TableId == DbFact.Table.LinkTableID)
            {
                factID = sourceLink.LinkId;
            }

            return factID;
        }

        /// <summary>
        /// Returns only the ids of person records, not loaded objects, through the derived class's
        /// AllRecords.
        /// </summary>
        IList<int> IFtmDatabase.AllPeople
        {
            get { return this.AllRecords(DbUtil.Person); }
        }

        /// <summary>
        /// One source per link, in link order, so a source cited by several of the person's facts
        /// appears once per citation.
        /// </summary>
        IList<IDbSource> IFtmDatabase.GetAssociatedSources(IDbPerson person)
        {
            return new List<IDbSourceLink>(((IFtmDatabase)this).GetAssociatedSourceLinks(person)).
                ConvertAll<IDbSource>(
                    link => ((IFtmDatabase)this).GetSource(link.SourceID));
        }

        /// <summary>
        /// Gathers the person's own facts and the facts of each of the person's relationships, then
        /// collects the source links on all those facts into one list. Only links attached to facts
        /// are collected here.
        /// </summary>
        IList<IDbSourceLink> IFtmDatabase.GetAssociatedSourceLinks(IDbPerson person)
        {
            var sourceLinks = new List<IDbSourceLink>();
            // Copied into a List so the relationship facts can be appended to it.
            var facts = new List<int>(this.GetFacts(person, null));

            foreach (IDbRelationship rel in person.Relationships)
            {
                facts.AddRange(this.GetFacts(rel, null));
            }

            // Each call appends the fact's links to the shared sourceLinks list.
            foreach (int factID in facts)
            {
                this.GetSourceLinks(factID, DbFact.Table.LinkTableID, sourceLinks);
            }

            return sourceLinks;
        }

        /// <summary>
        /// As for a person, one source per link, without duplicates removed.
        /// </summary>
        IList<IDbSource> IFtmDatabase.GetAssociatedSources(IDbRelationship relationship)
        {
            return new List<IDbSourceLink>(((IFtmDatabase)this).GetAssociatedSourceLinks(relationship)).
                ConvertAll<IDbSource>(link =>
                ((IFtmDatabase)this).GetSource(link.SourceID));
        }

        IList<IDbSourceLink> IFtmDatabase.GetAssociatedSourceLinks(IDbRelationship relationship)
        {
            List<IDbSourceLink> sourceLinks = new List<IDbSourceLink>();
            foreach (int factID in new List<int>(this.GetFacts(relationship, null)))
            {
                this.GetSourceLinks(factID, DbFact.Table.LinkTableID, sourceLinks);
            }

            return sourceLinks;
        }

        /// <summary>
        /// Filters source links only on the SourceID column, so links to every kind of object are
        /// returned.
        /// </summary>
        IList<IDbSourceLink> IFtmDatabase.GetSourceLinks(IDbSource source)
        {
            KeyValuePair<int, int>[] values = new KeyValuePair<int, int>[] {
                new KeyValuePair<int, int>(DbSourceLink.ColumnSourceID, source.ID)
            };
            return ((IFtmDatabase)this).GetAll<IDbSourceLink>(DbUtil.SourceLink, values);
        }

        #endregion

        #region Repositories

        /// <summary>
        /// A null data array makes CreateAndInsertDataObject use the repository prototype's own
        /// default columns.
        /// </summary>
        IDbRepository IFtmDatabase.CreateRepository()
        {
            return this.CreateAndInsertDataObject<IDbRepository>(DbUtil.Repository, null);
        }

        IDbRepository IFtmDatabase.GetRepository(int id)
        {
            return this.GetDataObject(DbUtil.Repository, id);
        }

        IList<IDbRepository> IFtmDatabase.GetAllRepositories()
        {
            return this.GetAll<IDbRepository>(DbUtil.Repository, null);
        }

        #endregion

        #region Media Files

        /// <summary>
        /// An order of -1 is the value AddMediaFile treats as keeping the link's default file
        /// order.
        /// </summary>
        IDbMediaFile IFtmDatabase.CreateMediaFile()
        {
            return this.CreateMediaFile(null, null, -1);
        }

        IDbMediaFile IFtmDatabase.CreateMediaFile(MediaData mediaData)
        {
            return this.CreateMediaFile(null, mediaData, -1);
        }

        IDbMediaFile IFtmDatabase.CreateMediaFile(IDbDataObject dataObject, int order)
        {
            return this.CreateMediaFile(dataObject, null, order);
        }

        IDbMediaFile IFtmDatabase.CreateMediaFile(IDbDataObject dataObject, MediaData mediaData, int order)
        {
            return this.CreateMediaFile(dataObject, mediaData, order);
        }

        IList<IDbMediaLink> IFtmDatabase.GetMediaLinks(IDbMediaFile mediaFile)
        {
            return this.GetAll<IDbMediaLink>(DbUtil.MediaLink, new KeyValuePair<int, int>[] {
                new KeyValuePair<int, int>(DbMediaLink.ColumnMediaFileID, mediaFile.ID) });
        }

        IDbMediaFile IFtmDatabase.GetMediaFile(int id)
        {
            return this.GetDataObject(DbUtil.MediaFile, id);
        }

        IList<IDbMediaFile> IFtmDatabase.GetAllMediaFiles()
        {
            return this.GetAll<IDbMediaFile>(DbUtil.MediaFile, null);
        }

        /// <summary>
        /// Removes the link between the object and the file, then takes one from the object's
        /// direct media count, saves it and subtracts one along its up-link chain. A null file
        /// returns at once.
        /// </summary>
        bool IFtmDatabase.Remove(IDbDataObject dataObject, IDbMediaFile mediaFile)
        {
            if (mediaFile == null)
                return false;

            // The link is found by file id and object; when no link exists, no counter changes.
            var mediaLink = ((IFtmDatabase)this).GetMediaLink(mediaFile.ID, dataObject);
            if (mediaLink != null)
            {
                ((IFtmDatabase)this).Remove((IDbDataObject)mediaLink);

                // Only objects that implement IDbMediaCounter have counters to lower.
                if (dataObject is IDbMediaCounter)
                {
                    ((IDbMediaCounter)dataObject).MediaDirectlyLinkedCount--;
                    dataObject.Save();
                    this.AdjustLinkedMediaCounters((IDbMediaCounter)dataObject, -1);
                }

                // Relationships also adjust their own media counts through UpdateMediaCounts, with
                // the same -1.
                if (dataObject is IDbRelationship)
                {
                    ((DbRelationship)dataObject).UpdateMediaCounts(-1);
                }
            }

            return false;
        }

        /// <summary>
        /// Links the file to the object only when they are not already linked, and returns true
        /// only in that case; a repeated call leaves everything unchanged and returns false.
        /// </summary>
        bool IFtmDatabase.AddMediaFile(IDbDataObject dataObject, IDbMediaFile mediaFile, int order)
        {
            bool retVal = false;

            if (!this.ObjectLinkedToMediaFile(dataObject, mediaFile))
            {
                // The link is built directly with the next media-link id instead of through
                // CreateAndInsertDataObject, so MaxIds for that table must already be loaded.
                IDbMediaLink mediaLink = new DbMediaLink((IFtmDatabase)this, ++MaxIds[DbMediaLink.Table.TableName],
                    dataObject.ID, dataObject.Table.LinkTableID, mediaFile.ID);

                // -1 keeps the order DbMediaLink sets by default; any other value, including 0, is
                // written as the file order.
                if (order != -1)
                {
                    mediaLink.FileOrder = order;
                }

                ((IFtmDatabase)this).Insert(mediaLink);

                // After insertion, counter objects gain one direct media link, are saved, and push
                // +1 up their chain.
                if (dataObject is IDbMediaCounter)
                {
                    var mediaCounter = (IDbMediaCounter)dataObject;
                    mediaCounter.MediaDirectlyLinkedCount += 1;
                    dataObject.Save();
                    this.AdjustLinkedMediaCounters((IDbMediaCounter)dataObject, 1);
                }

                // A relationship both passes through the counter step above, when it implements
                // IDbMediaCounter, and updates its own media counts here.
                if (dataObject is IDbRelationship)
                {
                    ((DbRelationship)dataObject).UpdateMediaCounts(1);
                }

                retVal = true;
            }

            return retVal;
        }

        #endregion

        #region Tags

        /// <summary>
        /// A null data array means the master source gets the prototype's default columns and a
        /// newly allocated id.
        /// </summary>
        IDbMasterSource IFtmDatabase.CreateMasterSource()
        {
            return this.CreateAndInsertDataObject<IDbMasterSource>(DbUtil.MasterSource, null);
        }

        /// <summary>
        /// An id of 0 gets the next tag id. Colour and table id may be null; the table id limits
        /// which objects AttachTag will accept.
        /// </summary>
        IDbTag IFtmDatabase.CreateTag(int id, string name, bool isSystem, int? color, bool emphasize, int? tableId)
        {
            object[] data = new object[]
                       {
                           id, // 0
                           name,  // 1
                           isSystem,  // 2
                           color,   // 3
                           emphasize,  // 4
                           tableId,   // 5
                           DateTime.Now,   // 6
                           DateTime.Now   // 7
                       };

            return this.CreateAndInsertDataObject<DbTag>(DbUtil.Tag, data);
        }

        /// <summary>
        /// Links a tag to an object only when the tag belongs to the object's table. A mismatch
        /// does nothing and reports nothing.
        /// </summary>
        void IFtmDatabase.AttachTag(IDbDataObject dbObj, IDbTag tag)
        {
            int tableId = dbObj.Table.LinkTableID;

            // The comparison of an int with a nullable int is false whenever TableId is null, so a
            // tag created with no table id never attaches here.
            if (tableId == tag.TableId)
            {
                object[] data = new object[]
                           {
                               0, // 0
                               tag.ID,  // 1
                               dbObj.ID,  // 2
                               dbObj.Table.LinkTableID,  // 3
                               DateTime.Now,   // 4
                               DateTime.Now   // 5
                           };

                this.CreateAndInsertDataObject<DbTagLink>(DbUtil.TagLink, data);
            }
        }

        IDbTag IFtmDatabase.GetTag(int id)
        {
            return this.GetDataObject(DbUtil.Tag, id);
        }

        /// <summary>
        /// Returns only the tags whose table-id column equals tableId; the overload below returns
        /// every tag.
        /// </summary>
        IList<IDbTag> IFtmDatabase.GetAllTags(int tableId)
        {
            var values = new KeyValuePair<int, int>[]{
                new KeyValuePair<int, int>(DbTag.ColumnTableId, tableId)
            };

            return this.GetAll<IDbTag>(DbUtil.Tag, values);
        }


        IList<IDbTag> IFtmDatabase.GetAllTags()
        {
            return this.GetAll<IDbTag>(DbUtil.Tag, null);
        }
        #endregion

        #region MasterSources

        IDbMasterSource IFtmDatabase.GetMasterSource(int id)
        {
            return this.GetDataObject(DbUtil.MasterSource, id);
        }

        IList<IDbMasterSource> IFtmDatabase.GetAllMasterSources()
        {
            return this.GetAll<IDbMasterSource>(DbUtil.MasterSource, null);
        }

        #endregion

        #region Facts

        /// <summary>
        /// Filters on both the link id and the link table id, because ids in different tables can
        /// be equal.
        /// </summary>
        IList<IDbFact> IFtmDatabase.GetFacts(IDbDataObject dataObject)
        {
            KeyValuePair<int, int>[] values = new KeyValuePair<int, int>[] {
                new KeyValuePair<int, int>(DbFact.ColumnLinkID, dataObject.ID),
                new KeyValuePair<int, int>(DbFact.ColumnLinkTableID, dataObject.Table.LinkTableID)
            };

            return this.GetAll<IDbFact>(DbUtil.Fact, values);
        }

        IList<IDbFact> IFtmDatabase.GetFacts(IDbDataObject dataObject, int factTypeId)
        {
            return this.GetFacts(dataObject.ID, dataObject.Table.LinkTableID, factTypeId);
        }

        IList<IDbFact> IFtmDatabase.GetAllFacts()
        {
            return this.GetAll<IDbFact>(DbUtil.Fact, null);
        }

        IList<IDbFact> IFtmDatabase.GetAllFactsOfType(int factType)
        {
            return this.GetAll<IDbFact>(DbUtil.Fact, new KeyValuePair<int, int>[] {
                new KeyValuePair<int, int>(DbFact.ColumnFactTypeID, factType) });
        }

        /// <summary>
        /// Clears the preferred flag on the other facts of the same type found on dataObject,
        /// saving only those that change, then marks and saves the given fact. The given fact must
        /// belong to dataObject for the clearing to reach its siblings.
        /// </summary>
        bool IFtmDatabase.SetFactPreferred(IDbDataObject dataObject, IDbFact fact)
        {
            // The lookup uses the fact's type but dataObject's link, not the fact's own link.
            var facts = ((IFtmDatabase)this).GetFacts(dataObject, fact.FactTypeId);
            foreach (IDbFact itr in facts)
            {
                if (itr.ID != fact.ID && itr.IsPreferred)
                {
                    ((DbFact)itr).Preferred = false;
                    itr.Save();
                }
            }

            fact.IsPreferred = true;
            fact.Save();

            return true;
        }

        /// <summary>
        /// Like the overload above, but it finds the sibling facts through the fact's own link id
        /// and table id. The flag is written through the concrete DbFact, so the fact must be a
        /// DbFact.
        /// </summary>
        bool IFtmDatabase.SetFactPreferred(IDbFact fact)
        {
            var facts = this.GetFacts(fact.LinkId, fact.TableId, fact.FactTypeId);
            foreach (IDbFact itr in facts)
            {
                if (itr.ID != fact.ID && itr.IsPreferred)
                {
                    ((DbFact)itr).Preferred = false;
                    itr.Save();
                }
            }

            ((DbFact)fact).Preferred = true;
            fact.Save();

            return true;
        }

        /// <summary>
        /// Leaves no fact of that type preferred on the object. Only facts that were preferred are
        /// saved, and the result is true whenever the loop finishes.
        /// </summary>
        bool IFtmDatabase.ClearFactPreferred(IDbDataObject dataObject, int factTypeId)
        {
            var facts = ((IFtmDatabase)this).GetFacts(dataObject, factTypeId);
            foreach (IDbFact itr in facts)
            {
                if (itr.IsPreferred)
                {
                    ((DbFact)itr).Preferred = false;
                    itr.Save();
                }
            }

            return true;
        }

        IDbFact IFtmDatabase.GetFact(int factId)
        {
            return this.GetDataObject(DbUtil.Fact, factId);
        }

        #endregion

        #region Notes

        /// <summary>
        /// The note is linked to the object and starts with empty text and the flag false; a null
        /// object gives null.
        /// </summary>
        IDbNote IFtmDatabase.CreateNote(IDbDataObject dataObject)
        {
            if (dataObject != null)
            {
                return this.CreateAndInsertDataObject<IDbNote>(DbUtil.Note, new object[] {
                    0, dataObject.ID, dataObject.Table.LinkTableID, string.Empty,
                    DateTime.Now, DateTime.Now, false, string.Empty
                });
            }

            return null;
        }

        /// <summary>
        /// For a privatised file, notes on living people and on relationships that include a living
        /// person are hidden by returning an empty list. Otherwise the notes are read through the
        /// link id and table.
        /// </summary>
        IList<IDbNote> IFtmDatabase.GetNotes(IDbDataObject dataObject)
        {
            // Hiding happens only when the file is privatised and the person counts as living
            // through IsLiving(true).
            if (((IFtmDatabase)this).IsPrivitized && dataObject is IDbPerson && (dataObject as IDbPerson).IsLiving(true))
            {
                return new List<IDbNote>();
            }

            if (((IFtmDatabase)this).IsPrivitized && dataObject is IDbRelationship && (dataObject as IDbRelationship).IsLivingPersonInRelationship)
            {
                return new List<IDbNote>();
            }

            return GetNotes(dataObject.ID, dataObject.Table.LinkTableID);
        }

        IList<IDbNote> IFtmDatabase.GetAllNotes()
        {
            return this.GetAll<IDbNote>(DbUtil.Note, null);
        }

        IDbNote IFtmDatabase.GetNote(int noteID)
        {
            return this.GetDataObject(DbUtil.Note, noteID);
        }

        /// <summary>
        /// A null filter returns every record of the prototype's table.
        /// </summary>
        IList<T> IFtmDatabase.GetAllDataObjects<T>(T dataObject)
        {
            return this.GetAll(dataObject, null);
        }

        #endregion

        #region FactType

        IList<IDbFactType> IFtmDatabase.GetAllFactTypes()
        {
            return this.GetAll<IDbFactType>(DbUtil.FactType, null);
        }

        IDbFactType IFtmDatabase.GetFactType(int factTypeId)
        {
            return this.GetDataObject(DbUtil.FactType, factTypeId);
        }

        /// <summary>
        /// Uses the prototype's default columns; GetMaxIds floors this table's counter so the new
        /// id is at least 1001.
        /// </summary>
        IDbFactType IFtmDatabase.CreateFactType()
        {
            return this.CreateAndInsertDataObject<IDbFactType>(DbUtil.FactType, null);
        }

        #endregion

        #region Places

        /// <summary>
        /// Column 1 stores the encoded form of the place name; the next column starts as an empty
        /// string.
        /// </summary>
        IDbPlace IFtmDatabase.CreatePlace(PlaceName name)
        {
            object[] data = new object[]
                       {
                           0, // 0
                           name.EncodePlaceName(),  // 1
                           string.Empty,  // 2
                           DateTime.Now,  // 3
                           DateTime.Now   // 4
                       };

            return this.CreateAndInsertDataObject<IDbPlace>(DbUtil.Place, data);
        }

        /// <summary>
        /// Repoints the fact at the place and saves it, which detaches the fact from whatever it
        /// was linked to before.
        /// </summary>
        bool IFtmDatabase.AddPlace(IDbPlace place, IDbFact fact)
        {
            fact.LinkId = place.ID;
            fact.TableId = DbPlace.Table.LinkTableID;
            fact.Save();

            return true;
        }

        IList<IDbPlace> IFtmDatabase.GetAllPlaces()
        {
            return this.GetAll<IDbPlace>(DbUtil.Place, null);
        }

        IDbPlace IFtmDatabase.GetPlace(int placeId)
        {
            return this.GetDataObject(DbUtil.Place, placeId);
        }

        /// <summary>
        /// Get-or-create by name: an existing place with this name is returned unchanged. Otherwise
        /// a new place is created from the decoded name, its Name is set back to the given string,
        /// and it is saved.
        /// </summary>
        IDbPlace IFtmDatabase.CreatePlace(string name)
        {
            var place = ((IFtmDatabase)this).GetPlace(name);
            if (place == null)
            {
                // After creation the stored name is replaced with the raw string, so a later
                // GetPlace with the same text finds it.
                place = ((IFtmDatabase)this).CreatePlace(name.DecodePlaceName());
                place.Name = name;
                place.Save();
            }

            return place;
        }
        #endregion

        #region Child Relationships

        /// <summary>
        /// Links the child to the relationship through the person id and relationship id, with zero
        /// codes and both flags false.
        /// </summary>
        IDbChildRelationship IFtmDatabase.CreateChildRelationship(IDbPerson person, IDbRelationship relationship)
        {
            object[] data = new object[]
                       {
                           0, // 0
                           person.ID,  // 1
                           relationship.ID,  // 2
                           0,   // 3
                           0,   // 4
                           0,   // 5
                           false,   // 6
                           false,   // 7
                           DateTime.Now,  // 8
                           DateTime.Now   // 9
                       };

            return this.CreateAndInsertDataObject<IDbChildRelationship>(DbUtil.ChildRelationship, data);
        }

        IDbChildRelationship IFtmDatabase.GetChildRelationship(int childId)
        {
            return this.GetDataObject(DbUtil.ChildRelationship, childId);
        }

        IList<IDbChildRelationship> IFtmDatabase.GetAllChildRelationships()
        {
            return this.GetAll<IDbChildRelationship>(DbUtil.ChildRelationship, null);
        }

        IList<IDbChildRelationship> IFtmDatabase.GetChildRelationships(IDbRelationship relationship)
        {
            KeyValuePair<int, int>[] values = new KeyValuePair<int, int>[] {
                new KeyValuePair<int, int>(DbChildRelationship.ColumnRelationshipId, relationship.ID)
            };

            return this.GetAll<IDbChildRelationship>(DbUtil.ChildRelationship, values);
        }

        IList<IDbChildRelationship> IFtmDatabase.GetChildRelationships(IDbPerson person)
        {
            KeyValuePair<int, int>[] values = new KeyValuePair<int, int>[] {
                new KeyValuePair<int, int>(DbChildRelationship.ColumnPersonId, person.ID)
            };

            return this.GetAll<IDbChildRelationship>(DbUtil.ChildRelationship, values);
        }

        /// <summary>
        /// Filters on the person and on the preferred column equal to 1, and takes the first match
        /// or null when none is found.
        /// </summary>
        IDbChildRelationship IFtmDatabase.GetPreferredChildRelationship(IDbPerson person)
        {
            KeyValuePair<int, int>[] values = new KeyValuePair<int, int>[] {
                new KeyValuePair<int, int>(DbChildRelationship.ColumnPersonId, person.ID),
                new KeyValuePair<int, int>(DbChildRelationship.ColumnPreferred, 1),
            };

            var children = this.GetAll<IDbChildRelationship>(DbUtil.ChildRelationship, values);

            return children.FirstOrDefault();
        }

        /// <summary>
        /// Makes the given child relationship the person's only preferred one, and saves only the
        /// records whose flag actually changes. Passing null clears every preferred flag, since
        /// allocated ids start at 1 and none equals 0.
        /// </summary>
        void IFtmDatabase.SetPreferredChildRelationship(IDbPerson person, IDbChildRelationship childRelationship)
        {
            int childID = childRelationship == null ? 0 : childRelationship.ID;

            KeyValuePair<int, int>[] values = new KeyValuePair<int, int>[] {
                new KeyValuePair<int, int>(DbChildRelationship.ColumnPersonId, person.ID)
            };

            var children = this.GetAll<IDbChildRelationship>(DbUtil.ChildRelationship, values);
            foreach (IDbChildRelationship child in children)
            {
                // For records A (id 5, preferred) and B (id 7), choosing B sets A to false and B
                // to true and saves both; choosing A again saves nothing.
                if (child.Preferred != (child.ID == childID))
                {
                    child.Preferred = child.ID == childID;
                    child.Save();
                }
            }
        }
        #endregion

        #region Setting Support

        IDbSetting IFtmDatabase.GetSetting(int id)
        {
            return this.GetDataObject(DbUtil.Setting, id);
        }

        /// <summary>
        /// Gives back the shared cached instance for each setting name. A name seen for the first
        /// time is cached; a later read of the same name is swapped for the cached object, so every
        /// caller works on one object per name.
        /// </summary>
        IList<IDbSetting> IFtmDatabase.GetAllSettings()
        {
            var settings = this.GetAll<IDbSetting>(DbUtil.Setting, null);

            for (int i = 0; i < settings.Count; i++)
            {
                IDbSetting setting = settings[i];

                // When two stored settings share a name, the second position in the list is also
                // filled with the first cached instance.
                if (Settings.ContainsKey(setting.Name))
                {
                    settings[i] = Settings[setting.Name];
                }
                else
                {
                    Settings[setting.Name] = setting;
                }
            }

            return settings;
        }
        #endregion

        #region Database Support

        /// <summary>
        /// Reloads every table counter from storage.
        /// </summary>
        void IFtmDatabase.Refresh()
        {
            this.GetMaxIds();
        }

        /// <summary>
        /// Storage is cleaned first, then the object caches are cleared so they hold no records
        /// from before the clean. Last, the counters are recomputed so they reflect the emptied
        /// tables, with the floors of 1000 for fact types and 2 for settings.
        /// </summary>
        void IFtmDatabase.CleanDatabase()
        {
            _dbStorage.CleanDatabase();
            // Only the object caches are cleared here; the settings dictionary keeps its entries.
            this.ClearCache();
            this.GetMaxIds();
        }

        #endregion

        #region IO

        bool IFtmDatabase.Remove(IDbDataObject obj)
        {
            return (this.Remove(obj));
        }
        #endregion

        #region Database Statistics

        /// <summary>
        /// Each statistics property counts the rows of one table through CountItems.
        /// </summary>
        int IFtmDatabase.ChildRelationshipCount
        {
            get { return this.GetCount(DbChildRelationship.Table); }
        }

        int IFtmDatabase.FactCount
        {
            get { return this.GetCount(DbFact.Table); }
        }

        int IFtmDatabase.FactTypeCount
        {
            get { return this.GetCount(DbFactType.Table); }
        }

        int IFtmDatabase.NoteCount
        {
            get { return this.GetCount(DbNote.Table); }
        }

        int IFtmDatabase.PersonCount
        {
            get { return this.GetCount(DbPerson.Table); }
        }

        int IFtmDatabase.PlaceCount
        {
            get { return this.GetCount(DbPlace.Table); }
        }

        int IFtmDatabase.RelationshipCount
        {
            get { return this.GetCount(DbRelationship.Table); }
        }

        /// <summary>
        /// MarriageCount is the one figure computed by its own abstract query instead of a table
        /// row count.
        /// </summary>
        int IFtmDatabase.MarriageCount
        {
            get { return this.GetMarriageCount(); }
        }

        int IFtmDatabase.SettingCount
        {
            get { return this.GetCount(DbSetting.Table); }
        }

        int IFtmDatabase.TaskCount
        {
            get { return this.GetCount(DbTask.Table); }
        }

        int IFtmDatabase.SourceCount
        {
            get { return this.GetCount(DbSource.Table); }
        }

        int IFtmDatabase.MasterSourceCount
        {
            get { return this.GetCount(DbMasterSource.Table); }
        }

        int IFtmDatabase.RepositoryCount
        {
            get { return this.GetCount(DbRepository.Table); }
        }

        int IFtmDatabase.MediaCount
        {
            get { return this.GetCount(DbMediaFile.Table); }
        }

        #endregion

        #region Source Support

        IDbSource IFtmDatabase.CreateSource()
        {
            return this.CreateAndInsertDataObject<IDbSource>(DbUtil.Source, null);
        }

        /// <summary>
        /// The new source is linked to the object through AddSource and then saved again after the
        /// link is made.
        /// </summary>
        IDbSource IFtmDatabase.CreateSource(IDbDataObject dataObject)
        {
            IDbSource source = this.CreateAndInsertDataObject<IDbSource>(DbUtil.Source, null);
            ((IFtmDatabase)this).AddSource(dataObject, source);
            ((IFtmDatabase)this).Save(source);
            return source;
        }

        /// <summary>
        /// Adds a source link only when the object is not already linked to the source, and returns
        /// true only then. Linking a fact also passes the source's media totals into the fact's
        /// counters and raises the source counts along the chain.
        /// </summary>
        bool IFtmDatabase.AddSource(IDbDataObject dataObject, IDbSource source)
        {
            bool retVal = false;

            if (!this.ObjectLinkedToSource(dataObject, source))
            {
                // The link id comes from the pre-incremented counter of the source-link table, so
                // that counter must already be loaded.
                IDbSourceLink sourceLink = new DbSourceLink((IFtmDatabase)this, ++MaxIds[DbSourceLink.Table.TableName]);
                sourceLink.SourceID = source.ID;
                sourceLink.LinkId = dataObject.ID;
                sourceLink.TableId = dataObject.Table.LinkTableID;

                ((IFtmDatabase)this).Insert(sourceLink);

                // Only facts take part in counter updates, and a fact must implement both
                // IDbMediaCounter and IDbSourceCounter for the casts below.
                if (dataObject is IDbFact)
                {
                    var mediaCounter = (IDbMediaCounter)dataObject;
                    // A source with 2 direct and 1 indirect media link gives step 3: the fact's
                    // indirect count rises by 3, and every counter above it rises by 3 as well.
                    int step = ((IDbMediaCounter)source).MediaDirectlyLinkedCount + ((IDbMediaCounter)source).MediaIndirectlyLinkedCount;

                    mediaCounter.MediaIndirectlyLinkedCount += step;
                    ((IDbDataObject)mediaCounter).Save();
                    this.AdjustLinkedMediaCounters(mediaCounter, step);

                    // The fact's SourceCount is changed after the fact was saved above, and this
                    // method does not save it again.
                    var sourceCounter = (IDbSourceCounter)dataObject;
                    sourceCounter.SourceCount += 1;
                    // Only the fact's immediate up-linked counters gain one source; unlike the
                    // media walk, this does not recurse further up.
                    foreach (IDbSourceCounter objCounter in ((IDbSourceCounter)dataObject).UpLinkedSourceCounterObjects)
                    {
                        if (objCounter != null)
                        {
                            objCounter.SourceCount += 1;
                        }
                    }
                }

                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Undoes AddSource: for facts, the media step and the source counts are subtracted, then
        /// any link between the source and the object is removed. The method returns true whenever
        /// it finishes.
        /// </summary>
        bool IFtmDatabase.Remove(IDbDataObject dataObject, IDbSource source)
        {
            // The counters are reduced whether or not a link is found below, so this should be
            // called only for a pair that is linked.
            if (dataObject is IDbFact)
            {
                var mediaCounter = (IDbMediaCounter)dataObject;
                int step = ((IDbMediaCounter)source).MediaDirectlyLinkedCount + ((IDbMediaCounter)source).MediaIndirectlyLinkedCount;

                mediaCounter.MediaIndirectlyLinkedCount -= step;
                ((IDbDataObject)mediaCounter).Save();
                this.AdjustLinkedMediaCounters(mediaCounter, -step);

                ((IDbSourceCounter)dataObject).SourceCount -= 1;
                foreach (IDbSourceCounter objCounter in ((IDbSourceCounter)dataObject).UpLinkedSourceCounterObjects)
                {
                    objCounter.SourceCount -= 1;
                }
            }

            // The link lookup runs after the counter changes and is skipped when no link exists.
            var sourceLink = ((IFtmDatabase)this).GetSourceLink(source, dataObject);
            if (sourceLink != null)
            {
                ((IFtmDatabase)this).Remove(sourceLink);
            }

            return true;
        }

        /// <summary>
        /// One source per link on the object, in link order, without removing duplicates.
        /// </summary>
        IList<IDbSource> IFtmDatabase.GetSources(IDbDataObject dataObject)
        {
            List<IDbSourceLink> sourceLinks = new System.Collections.Generic.List<IDbSourceLink>();
            this.GetSourceLinks(dataObject.ID, dataObject.Table.LinkTableID, sourceLinks);

            return sourceLinks.
                ConvertAll<IDbSource>(
                    link =>
                        ((IFtmDatabase)this).GetSource(link.SourceID));
        }

        IList<IDbSource> IFtmDatabase.GetAllSources()
        {
            return this.GetAll<IDbSource>(DbUtil.Source, null);
        }

        IDbSource IFtmDatabase.GetSource(int id)
        {
            return this.GetDataObject(DbUtil.Source, id);
        }

        #endregion

        #region Generic Object Support

        IList<T> IFtmDatabase.GetAll<T>(T prototype)
        {
            return this.GetAll(prototype, null);
        }

        IList<T> IFtmDatabase.GetAll<T>(T prototype, KeyValuePair<int, int>[] columnValues)
        {
            return this.GetAll(prototype, columnValues);
        }

        /// <summary>
        /// The link's TableId doubles as an index into DbUtil.DataObjects. The prototype at that
        /// slot picks the table, and LinkId picks the record.
        /// </summary>
        IDbDataObject IFtmDatabase.GetLinkedObject(IDbLinkObject linkObject)
        {
            // An index outside the array, including a negative one such as the -1 of unlinked
            // tasks, gives null.
            if ((linkObject.TableId >= DbUtil.DataObjects.Length) || (linkObject.TableId < 0))
            {
                return null;
            }

            // A slot that holds no prototype also gives null.
            var obj = DbUtil.DataObjects[linkObject.TableId];

            if (obj == null)
            {
                return null;
            }

            return this.GetDataObject(obj, linkObject.LinkId);
        }


        #endregion


        #region History Support

        /// <summary>
        /// The history record is built directly with the next history id and inserted; the counter
        /// must already be loaded.
        /// </summary>
        void IFtmDatabase.CreateHistory(int objectId, string description, DateTime dt, int type)
        {
            var historyRecord = new DbHistoryList((IFtmDatabase)this, ++MaxIds[DbHistoryList.Table.TableName],
                objectId, description, dt, type
                );

            ((IFtmDatabase)this).Insert(historyRecord);
        }

        IList<IDbHistoryList> IFtmDatabase.GetAllHistory()
        {
            return this.GetAll<IDbHistoryList>(DbUtil.HistoryList, null);
        }
        #endregion

        T IFtmDatabase.GetDataObject<T>(T prototype, int id)
        {
            return this.GetDataObject(prototype, id);
        }

        T IFtmDatabase.CreateDataObject<T>(T prototype, object[] data)
        {
            return null;
        }

        /// <summary>
        /// Empties this database first, then calls CopyObject once for each non-null table
        /// prototype in array order, reporting progress after each one.
        /// </summary>
        void IFtmDatabase.CopyDatabase(IFtmDatabase database, ProgressDelegate progressDelegate)
        {
            ((IFtmDatabase)this).CleanDatabase();

            if (progressDelegate != null)
            {
                // The total passed is the length of the array including its null slots. With 10
                // slots of which 2 are null, progress runs from 0/10 to 8/10.
                progressDelegate(0, DbUtil.DataObjects.Length);
            }

            int cnt = 0;

            foreach (var dataObject in DbUtil.DataObjects)
            {
                if (dataObject != null)
                {
                    this.CopyObject(dataObject, database);

                    if (progressDelegate != null)
                    {
                        // The count rises only for non-null slots, so it reaches the total only
                        // when no slot is null.
                        progressDelegate(++cnt, DbUtil.DataObjects.Length);
                    }
                }
            }
        }

        #region Publications

        /// <summary>
        /// New publications start with zero codes, empty text columns and the current time in both
        /// date columns.
        /// </summary>
        IDbPublication IFtmDatabase.CreatePublication()
        {
            object[] data = new object[]
                       {
                           0, // 0
                           0,  // 1
                           string.Empty,  // 2
                           string.Empty,   // 3
                           0,   // 4
                           0,   // 5
                           0,  // 6
                           string.Empty,  // 7
                           DateTime.Now,   // 8
                           DateTime.Now // 9
                       };

            return this.CreateAndInsertDataObject<IDbPublication>(DbUtil.Publication, data);
        }

        IList<IDbPublication> IFtmDatabase.GetAllPublications()
        {
            return this.GetAll<IDbPublication>(DbUtil.Publication, null);
        }

        IDbPublication IFtmDatabase.GetPublication(int publicationId)
        {
            return this.GetDataObject(DbUtil.Publication, publicationId);
        }
        #endregion

        #region Web Links

        /// <summary>
        /// The web link is tied to the object through its id and table with the two text columns
        /// null; a null object gives null.
        /// </summary>
        IDbWebLink IFtmDatabase.CreateWebLink(IDbDataObject dataObject)
        {
            if (dataObject != null)
            {
                return this.CreateAndInsertDataObject<IDbWebLink>(DbUtil.WebLink, new object[] {
                    0, dataObject.ID, dataObject.Table.LinkTableID, null, null, DateTime.Now, DateTime.Now
                });
            }

            return null;
        }

        IList<IDbWebLink> IFtmDatabase.GetWebLinks(IDbDataObject dataObject)
        {
            return GetWebLinks(dataObject.ID, dataObject.Table.LinkTableID);
        }

        IList<IDbWebLink> IFtmDatabase.GetAllWebLinks()
        {
            return this.GetAll<IDbWebLink>(DbUtil.WebLink, null);
        }

        IDbWebLink IFtmDatabase.GetWebLink(int id)
        {
            return this.GetDataObject(DbUtil.WebLink, id);
        }
        #endregion

        /// <summary>
        /// Reads and writes the protected AllowDelayLoad property, which the constructor sets to
        /// true.
        /// </summary>
        bool IFtmDatabase.AllowDelayLoad { get => AllowDelayLoad; set => AllowDelayLoad = value; }

        /// <summary>
        /// An unknown id gives false; otherwise the result depends on whether the person has a
        /// preferred fact of type 46.
        /// </summary>
        bool IFtmDatabase.PersonHasAKA(int id)
        {
            var person = ((IFtmDatabase)this).GetPerson(id);
            if (person == null)
            {
                return false;
            }

            // GetFactPreferred's argument is a fact type id, the same 46 the PeopleWithAKA scan
            // filters on.
            return person.GetFactPreferred(46) != null;
        }

        /// <summary>
        /// Loads every fact in the database on each read, so the cost grows with the size of the
        /// fact table.
        /// </summary>
        IEnumerable<int> IFtmDatabase.PeopleWithAKA
        {
            get 
            {
                // Return list of distinct people IDs
                var peopleIds = new Dictionary<int, int>();

                var facts = ((IFtmDatabase)this).GetAllFacts();
                foreach (IDbFact fact in facts)
                {
                    // Only person-linked facts of type 46 with a positive link id count, and each
                    // person id is kept once.
                    if (fact.FactTypeId == 46 &&
                        fact.TableId == DbPerson.Table.LinkTableID &&
                        fact.LinkId > 0 &&
                        !peopleIds.ContainsKey(fact.LinkId))
                    {
                        peopleIds.Add(fact.LinkId, fact.LinkId);
                    }
                }

                // Dictionary does not promise any enumeration order, so callers should not rely on
                // the order of the ids.
                return peopleIds.Values;
            }
        }

        /// <summary>
        /// An id of 0 gets the next id for this table; column 4 starts as null.
        /// </summary>
        DbPersonExternal IFtmDatabase.CreatePersonExternal(int id, int personId, int providerId, string externalId)
        {
            object[] data = new object[]
                       {
                           id, // 0
                           personId,  // 1
                           providerId,  // 2
                           externalId,   // 3
                           null,   // 4
                           DateTime.Now,   // 5
                           DateTime.Now,   // 6
                       };

            return CreateAndInsertDataObject<DbPersonExternal>(DbUtil.PersonExternal, data);
        }

        /// <summary>
        /// Returns only the external-person records whose provider column equals providerId.
        /// </summary>
        IList<DbPersonExternal> IFtmDatabase.GetExternalPeople(int providerId)
        {
            return GetAll<DbPersonExternal>(DbUtil.PersonExternal, new KeyValuePair<int, int>[] {
                new KeyValuePair<int, int>(DbPersonExternal.ColumnProviderID, providerId) });
        }
        #endregion
    }
}
