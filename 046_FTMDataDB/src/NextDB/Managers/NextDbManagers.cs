using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using FTM.Data.DB;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.NextDB.Objects;
using FTM.Data.NextDB.Sort;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// The records of one table of the open tree file, read and written through the table's
    /// data-object provider by the database manager that owns this manager.
    /// </summary>
    /// <summary>
    /// How the database manager raises a record manager's save events.
    /// </summary>
    internal interface INextDbEvents
    {
        DbTable Table { get; }
        void RaiseSaving(DataEventArgs args);
        void RaiseSaved(DataEventArgs args);
    }

    internal class NextDbManager<T> : DbDataManager, IDbDataManager<T>, INextDbEvents where T : class, IDbDataObject
    {
        protected readonly FtmNextDatabaseManagerBase Owner;
        protected readonly T Prototype;

        public NextDbManager(FtmNextDatabaseManagerBase owner, T prototype)
        {
            Owner = owner;
            Prototype = prototype;
        }

        public event EventHandler<DataEventArgs> Saving;
        public event EventHandler<DataEventArgs> Saved;
        public event EventHandler<DataEventArgs> PostSaved;

        protected IFtmDatabase Db { get { return Owner.Database; } }
        protected IDataObjectProvider Provider { get { return Owner.ProviderFor(Prototype.Table); } }
        public DbTable Table { get { return Prototype.Table; } }

        public IDbDataObjectMetaData ObjectMetaData { get { return Prototype; } }

        public int ObjectsCount { get { return (int)Provider.GetCount(); } }

        public bool ContainsObject(int id) { return Provider.ContainsObject(id); }

        public IList<int> GetAllIDs() { return Owner.IdsWhere(Table, null); }

        public T Get(int id) { return Owner.ToRecord(Prototype, Provider.GetObject(id)); }

        public override IDbDataObject GetDataObject(int id) { return Get(id); }

        public IList<T> GetAll() { return Owner.Records(Prototype, Provider.EnumerateAllObjects()); }

        public IEnumerable<T> EnumerateAllObjects()
        {
            return Provider.EnumerateAllObjects().Select(o => Owner.ToRecord(Prototype, o)).Where(r => r != null);
        }

        /// <summary>
        /// Id 0 in slot 0 takes the next id after the table's highest.
        /// </summary>
        public T InsertObject(object[] data)
        {
            if (Convert.ToInt32(data[0]) == 0)
                data[0] = (int)Provider.MaxID + 1;
            var record = (T)((DbRecord)(object)Prototype).NewInstance(Db, data);
            Db.Insert(record);
            return record;
        }

        /// <summary>
        /// The database manager raises the save events (as for a record saving itself).
        /// </summary>
        public bool SaveObject(T dataObject) { return Db.Save(dataObject); }

        public void RaiseSaving(DataEventArgs args) { Saving?.Invoke(this, args); }

        public void RaiseSaved(DataEventArgs args)
        {
            Saved?.Invoke(this, args);
            OnSaved(args);
            PostSaved?.Invoke(this, args);
        }

        public bool RemoveObject(T dataObject) { return Db.Remove(dataObject); }

        /// <summary>
        /// Raises the manager's own saved event after Saved.
        /// </summary>
        protected virtual void OnSaved(DataEventArgs args) { }

        protected IList<T> Where(string whereClause, params object[] parameters)
        {
            return Owner.Where(Prototype, whereClause, parameters);
        }
    }

    internal sealed partial class NextDbPersonManager : NextDbManager<IDbPerson>, IDbPersonManager
    {
        public NextDbPersonManager(FtmNextDatabaseManagerBase owner) : base(owner, NextDbPerson.Prototype) { }

        public event EventHandler<DataEventArgs> PersonSaved;
        protected override void OnSaved(DataEventArgs args) { PersonSaved?.Invoke(this, args); }

        public IDbPerson CreatePerson() { return CreatePerson(0, Guid.NewGuid()); }
        public IDbPerson CreatePerson(int id, Guid pid) { Owner.LoadMaxIds(); return Owner.CreateAndInsertDataObject<IDbPerson>(NextDbPerson.Prototype, NextDbPerson.NewRow(id, pid)); }

        /// <summary>
        /// Another person of the same full name, sex and birth date.
        /// </summary>
        public IDbPerson FindDuplicatePerson(IDbPerson person)
        {
            return Where("ID <> ? AND FullName IS ? AND Sex IS ?", person.ID, person.FullName, person.Sex)
                .FirstOrDefault(p => p.BirthDate == person.BirthDate);
        }

        public IDbPerson GetFirstPerson(params int[] ignore) { return Db.GetFirstPerson(ignore); }
        public IList<IDbPerson> GetAssociatedPeople(IDbSource source) { return Where("ID IN (SELECT LinkID FROM SourceLink WHERE SourceID = ? AND LinkTableID = ?)", source.ID, Table.LinkTableID); }

        /// <summary>
        /// The people cited by the source directly or through one of their facts.
        /// </summary>
        public IList<IDbPerson> GetAllAssociatedPeople(IDbSource source)
        {
            return Where("ID IN (SELECT LinkID FROM SourceLink WHERE SourceID = ? AND LinkTableID = ?) OR ID IN (SELECT f.LinkID FROM Fact f JOIN SourceLink s ON s.LinkID = f.ID AND s.LinkTableID = ? WHERE s.SourceID = ? AND f.LinkTableID = ?)",
                source.ID, Table.LinkTableID, DbFact.Table.LinkTableID, source.ID, Table.LinkTableID);
        }

        public IList<IDbPerson> AllPeopleWithMedia { get { return Where("ID IN (SELECT LinkID FROM MediaLink WHERE LinkTableID = ?)", Table.LinkTableID); } }
        public IList<IDbPerson> AllPeopleWithSources { get { return Where("ID IN (SELECT LinkID FROM SourceLink WHERE LinkTableID = ?)", Table.LinkTableID); } }

        /// <summary>
        /// Each family name with the number of people who carry it.
        /// </summary>
        public IDictionary<string, int> GetSurnames()
        {
            return GetAll().GroupBy(p => p.FamilyName ?? string.Empty).ToDictionary(g => g.Key, g => g.Count());
        }

        public void IteratePersonID(Action<PersonID> callback) { foreach (var id in GetAllIDs()) callback(id); }
        public IList<int> GetPersonIdsByPreferedMediaId(int mediaId) { return Owner.IdsWhere(Table, "PreferredMediaFileID = ?", mediaId); }
        public int PersonCount { get { return ObjectsCount; } }

        public (long citations, long sources, long media) GetOrphanedReferencesData(IEnumerable<long> personIds)
        {
            var ids = GetPersonRelatedIds(personIds);
            return (ids.citations.Count, ids.sources.Count, ids.media.Count);
        }

        public (IList<int> citations, IList<int> sources, IList<int> media, IList<int> tasks) GetPersonRelatedIds(IEnumerable<long> personIds)
        {
            var people = personIds.Cast<object>().ToArray();
            if (people.Length == 0)
                return (new List<int>(), new List<int>(), new List<int>(), new List<int>());
            string inPeople = string.Join(",", people.Select(p => "?"));
            // A link row belongs to the people when it links one of them or one of their facts.
            string owned = "(LinkTableID = ? AND LinkID IN (" + inPeople + ")) OR (LinkTableID = ? AND LinkID IN (SELECT ID FROM Fact WHERE LinkTableID = ? AND LinkID IN (" + inPeople + ")))";
            var ownedParameters = new object[] { Table.LinkTableID }.Concat(people).Concat(new object[] { DbFact.Table.LinkTableID, Table.LinkTableID }).Concat(people).ToArray();
            var twice = ownedParameters.Concat(ownedParameters).ToArray();

            var citations = Owner.IdsWhere(DbSource.Table,
                "ID IN (SELECT SourceID FROM SourceLink WHERE " + owned + ") AND ID NOT IN (SELECT SourceID FROM SourceLink WHERE SourceID IS NOT NULL AND NOT (" + owned + "))", twice);
            var media = Owner.IdsWhere(DbMediaFile.Table,
                "ID IN (SELECT MediaFileID FROM MediaLink WHERE " + owned + ") AND ID NOT IN (SELECT MediaFileID FROM MediaLink WHERE MediaFileID IS NOT NULL AND NOT (" + owned + "))", twice);
            IList<int> sources = new List<int>();
            if (citations.Count > 0)
            {
                // Master sources all of whose citations go with the people.
                string inCitations = string.Join(",", citations.Select(c => "?"));
                var citationParameters = citations.Cast<object>().ToArray();
                sources = Owner.IdsWhere(DbMasterSource.Table,
                    "ID IN (SELECT MasterSourceID FROM Source WHERE ID IN (" + inCitations + ")) AND ID NOT IN (SELECT MasterSourceID FROM Source WHERE MasterSourceID IS NOT NULL AND ID NOT IN (" + inCitations + "))",
                    citationParameters.Concat(citationParameters).ToArray());
            }
            var tasks = Owner.IdsWhere(DbTask.Table, "LinkTableID = ? AND LinkID IN (" + inPeople + ")", new object[] { Table.LinkTableID }.Concat(people).ToArray());
            return (citations, sources, media, tasks);
        }
    }

    internal sealed partial class NextDbRelationshipManager : NextDbManager<IDbRelationship>, IDbRelationshipManager
    {
        public NextDbRelationshipManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.Relationship) { }

        public event EventHandler<DataEventArgs> RelationshipSaved;
        protected override void OnSaved(DataEventArgs args) { RelationshipSaved?.Invoke(this, args); }

        public IDbRelationship CreateRelationship(IDbPerson person1, IDbPerson person2) { Owner.LoadMaxIds(); return Db.CreateRelationship(person1, person2); }

        public IDbRelationship GetPeopleRelationship(int person1Id, int person2Id)
        {
            return Where("(Person1ID = ? AND Person2ID = ?) OR (Person1ID = ? AND Person2ID = ?)", person1Id, person2Id, person2Id, person1Id).FirstOrDefault();
        }

        /// <summary>
        /// Moves a relationship with only a second partner to the first place, as relationships
        /// are made with the known partner first.
        /// </summary>
        public void FixRelationShips()
        {
            foreach (var r in Where("(Person1ID IS NULL OR Person1ID = 0) AND Person2ID > 0"))
            {
                r.Person1ID = r.Person2ID;
                r.Person2ID = 0;
                SaveObject(r);
            }
        }

        public void IterateRelationship(Action<RelationshipID, PersonID, PersonID> callback)
        {
            foreach (var r in EnumerateAllObjects()) callback(r.ID, r.Person1ID, r.Person2ID);
        }

        public int MarriageCount { get { return Db.MarriageCount; } }
    }

    internal sealed class NextDbChildRelationshipManager : NextDbManager<IDbChildRelationship>, IDbChildRelationshipManager
    {
        public NextDbChildRelationshipManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.ChildRelationship) { }

        public event EventHandler<DataEventArgs> ChildRelationshipSaved;
        protected override void OnSaved(DataEventArgs args) { ChildRelationshipSaved?.Invoke(this, args); }

        public IDbChildRelationship CreateChildRelationship(IDbPerson person, IDbRelationship relationship) { Owner.LoadMaxIds(); return Db.CreateChildRelationship(person, relationship); }
        public void ClearChildSortOrder() { Db.ClearChildSortOrder(); }
        public void IterateChildRelationship(Action<RelationshipID, PersonID> callback) { foreach (var c in EnumerateAllObjects()) callback(c.RelationshipId, c.PersonId); }
    }

    internal sealed partial class NextDbFactManager : NextDbManager<IDbFact>, IDbFactManager
    {
        public NextDbFactManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.Fact) { }

        public event EventHandler<DataEventArgs> FactSaved;
        protected override void OnSaved(DataEventArgs args) { FactSaved?.Invoke(this, args); }

        public IDbDataObject CreateFactByOriginalWithNewFactType(IDbFact original, int factTypeId)
        {
            object[] data = original.Data;
            data[0] = 0;
            data[DbFact.Table.ColumnIndex("FactTypeID")] = factTypeId;
            return InsertObject(data);
        }

        public IList<IDbFact> GetFacts(IDbDataObject dataObject, int factTypeId) { return Db.GetFacts(dataObject, factTypeId); }
        public IList<int> GetFactIDs(IDbDataObject dataObject) { return Owner.IdsWhere(Table, "LinkID = ? AND LinkTableID = ?", dataObject.ID, dataObject.Table.LinkTableID); }
        public IDbDataObject GetAssociatedObject(IDbFact fact) { return Db.GetAssociatedObject(fact); }
        public bool SetFactPreferred(IDbDataObject dataObject, IDbFact fact) { return Db.SetFactPreferred(dataObject, fact); }

        /// <summary>
        /// Each fact description (the fact text) with the number of facts that carry it.
        /// </summary>
        public IDictionary<string, int> GetFactDescriptions(int[] excludeFactTypes)
        {
            var excluded = new HashSet<int>(excludeFactTypes ?? new int[0]);
            return Where("Text IS NOT NULL AND Text <> ''").Where(f => !excluded.Contains(f.FactTypeId))
                .GroupBy(f => f.Text).ToDictionary(g => g.Key, g => g.Count());
        }

        public IList<Tuple<long, long, long>> FindFactAndCitationsForPeople(IList<long> peopleFilter, bool amongPreferedFactsOnly, bool longOperation = true)
        {
            return FactsAndCitations(DbPerson.Table.LinkTableID, peopleFilter, amongPreferedFactsOnly);
        }

        public IList<Tuple<long, long, long>> FindFactAndCitationsForRelationships(IList<long> peopleFilter, bool amongPreferedFactsOnly, bool longOperation = true)
        {
            return FactsAndCitations(DbRelationship.Table.LinkTableID, peopleFilter, amongPreferedFactsOnly);
        }

        public IList<Data.FindFactAndCitationsForPersonSearchResult> FindFactAndCitationsForPeople(IList<int> peopleFilter, bool amongPreferedFactsOnly)
        {
            return FactsAndCitations(DbPerson.Table.LinkTableID, peopleFilter.Select(id => (long)id).ToList(), amongPreferedFactsOnly)
                .Select(t => new Data.FindFactAndCitationsForPersonSearchResult((int)t.Item2, (int)t.Item3, (int)t.Item1)).ToList();
        }

        public IList<Data.FindFactAndCitationsForPersonSearchResult> FindFactAndCitationsForRelationships(IList<int> peopleFilter, bool amongPreferedFactsOnly)
        {
            var people = new HashSet<int>(peopleFilter);
            var result = new List<Data.FindFactAndCitationsForPersonSearchResult>();
            foreach (var t in FactsAndCitations(DbRelationship.Table.LinkTableID, null, amongPreferedFactsOnly))
            {
                var relationship = Owner.Where<IDbRelationship>(DbUtil.Relationship, "ID = ?", (int)t.Item1).FirstOrDefault();
                if (relationship == null)
                    continue;
                foreach (int personId in new[] { relationship.Person1ID, relationship.Person2ID }.Distinct())
                {
                    if (people.Contains(personId))
                        result.Add(new Data.FindFactAndCitationsForPersonSearchResult((int)t.Item2, (int)t.Item3, personId));
                }
            }
            return result.Distinct().ToList();
        }

        /// <summary>
        /// Owner, fact and citation of every cited fact of the table's records (those in the
        /// filter, when one is given).
        /// </summary>
        private IList<Tuple<long, long, long>> FactsAndCitations(int linkTableId, IList<long> filter, bool preferredOnly)
        {
            var owners = filter == null ? null : new HashSet<long>(filter);
            var result = new List<Tuple<long, long, long>>();
            var facts = Where("LinkTableID = ?" + (preferredOnly ? " AND Preferred = 1" : string.Empty), linkTableId)
                .Where(f => owners == null || owners.Contains(f.LinkId)).ToDictionary(f => f.ID);
            foreach (var link in Owner.Where<IDbSourceLink>(DbUtil.SourceLink, "LinkTableID = ?", Table.LinkTableID))
            {
                IDbFact fact;
                if (facts.TryGetValue(link.LinkId, out fact))
                    result.Add(Tuple.Create((long)fact.LinkId, (long)fact.ID, (long)link.SourceID));
            }
            return result;
        }

        public bool PersonHasAKA(int id)
        {
            return Provider.GetNumberOfObjectsByFilter("LinkID = ? AND LinkTableID = ? AND FactTypeID = ?", id, DbPerson.Table.LinkTableID, (int)FactTypeID.AlsoKnownAs) > 0;
        }

        public IEnumerable<int> PeopleWithAKA
        {
            get { return Where("LinkTableID = ? AND FactTypeID = ?", DbPerson.Table.LinkTableID, (int)FactTypeID.AlsoKnownAs).Select(f => f.LinkId).Distinct().ToList(); }
        }
    }

    internal sealed partial class NextDbFactTypeManager : NextDbManager<IDbFactType>, IDbFactTypeManager
    {
        public NextDbFactTypeManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.FactType) { }
        public IDbFactType CreateFactType() { Owner.LoadMaxIds(); return Db.CreateFactType(); }
    }

    internal sealed partial class NextDbPlaceManager : NextDbManager<IDbPlace>, IDbPlaceManager
    {
        public NextDbPlaceManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.Place) { }
        public IDbPlace CreatePlace(PlaceName name) { Owner.LoadMaxIds(); return Db.CreatePlace(name); }
        public int PlaceCount { get { return ObjectsCount; } }
    }

    internal sealed partial class NextDbNoteManager : NextDbManager<IDbNote>, IDbNoteManager
    {
        public NextDbNoteManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.Note) { }
        public IDbNote CreateNote(IDbDataObject dataObject) { Owner.LoadMaxIds(); return Db.CreateNote(dataObject); }

        public IDbNote CreateNote(IDbDataObject dataObject, string category)
        {
            var note = CreateNote(dataObject);
            note.Category = category;
            SaveObject(note);
            return note;
        }

        public IList<IDbNote> GetNotes(IDbDataObject dataObject) { return Db.GetNotes(dataObject); }

        public IDbNote GetFirstNoteWithCategory(IDbDataObject dataObject, string category, bool takeIntoAccountEmptyCategory)
        {
            foreach (IDbNote note in GetNotes(dataObject))
            {
                if (note.Category == category
                    || (takeIntoAccountEmptyCategory && string.IsNullOrWhiteSpace(category) && string.IsNullOrWhiteSpace(note.Category)))
                    return note;
            }
            return null;
        }

        /// <summary>
        /// Counts what GetNotes shows (none for living people in a privatized file).
        /// </summary>
        public int GetNotesCount(IDbDataObject dataObject) { return GetNotes(dataObject).Count; }
    }

    internal sealed partial class NextDbCitationManager : NextDbManager<IDbSource>, IDbCitationManager
    {
        public NextDbCitationManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.Source) { }
        public IDbSource CreateSource() { Owner.LoadMaxIds(); return Db.CreateSource(); }
        public IList<IDbSource> GetAssociatedSources(IDbMasterSource masterSource) { return Where("MasterSourceID = ?", masterSource.ID); }
        public int SourceCount { get { return ObjectsCount; } }

        private const string InRepository = "MasterSourceID IN (SELECT ID FROM MasterSource WHERE RepositoryID = ?)";
        public IList<IDbSource> GetAssociatedSources(IDbRepository repository) { return Where(InRepository, repository.ID); }
        public long GetAssociatedSourcesCount(IDbRepository repository) { return Provider.GetNumberOfObjectsByFilter(InRepository, repository.ID); }

        public Task<IDbCitationsTextSortedList> CreatePrepareCitationSortedList(IDictionary<int, string> preparedData)
        {
            return Task.Run<IDbCitationsTextSortedList>(() => new DbCitationsTextSortedList(preparedData));
        }

        public int FindCitation(string pid, string comment, string pageNumber, string url, string masterSourceStrRepres, string masterSourcePID, int? masterSourceId, object masterSourceFormatter)
        {
            return (int)Owner.Providers.GetSourceProvider().FindCitation(pid, comment, pageNumber, url, masterSourceStrRepres, masterSourcePID, masterSourceId, masterSourceFormatter);
        }

        public void InitializeDbSourceWithCitationData(IDbSource dest, CitationData src)
        {
            if (src.PID.IsValid)
                dest.PID = src.PID.ToString();
            dest.MasterSourceID = src.MasterSourceID;
            dest.Comment = src.CitationText ?? string.Empty;
            dest.PageNumber = src.Location ?? string.Empty;
            dest.Footnote = src.Footnote;
            dest.Abbreviated = src.Abbreviation ?? string.Empty;
            dest.IncludeComment = ((int)src.Info & 0x01) > 0;
            dest.IncludeWebLink = ((int)src.Info & 0x8) > 0;
            SaveObject(dest);
            if (!string.IsNullOrEmpty(src.Url))
            {
                var link = dest.CreateWebLink();
                link.Url = src.Url;
                Db.Save(link);
            }
        }
    }

    internal sealed class NextDbCitationLinkManager : NextDbManager<IDbSourceLink>, IDbCitationLinkManager
    {
        public NextDbCitationLinkManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.SourceLink) { }

        public IDbSourceLink GetSourceLink(IDbSource source, IDbDataObject dataObject)
        {
            return Where("SourceID = ? AND LinkID = ? AND LinkTableID = ?", source.ID, dataObject.ID, dataObject.Table.LinkTableID).FirstOrDefault();
        }

        public IList<IDbSourceLink> GetSourceLinks(int sourceId) { return Where("SourceID = ?", sourceId); }
        public IList<IDbSourceLink> GetAssociatedSourceLinks(IDbPerson person) { return Db.GetAssociatedSourceLinks(person); }
    }

    internal sealed partial class NextDbMasterSourceManager : NextDbManager<IDbMasterSource>, IDbMasterSourceManager
    {
        public NextDbMasterSourceManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.MasterSource) { }
        public IDbMasterSource CreateMasterSource() { Owner.LoadMaxIds(); return Db.CreateMasterSource(); }

        public event EventHandler<DataEventArgs> SourceSaved;
        protected override void OnSaved(DataEventArgs args) { SourceSaved?.Invoke(this, args); }

        /// <summary>
        /// A data PID that names no source keeps the record's own PID.
        /// </summary>
        public void InitializeDbMasterSourceWithMasterSourceData(IDbMasterSource dest, MasterSourceData src)
        {
            if (src.PID.IsValid)
                dest.PID = src.PID.ToString();
            dest.RepositoryID = src.RepositoryID.HasValue ? (int)src.RepositoryID.Value : 0;
            dest.Title = src.Title;
            dest.Author = src.Author;
            dest.PublisherName = src.PublisherName;
            dest.PublisherLocation = src.PublisherLocation;
            dest.PublishDate = src.PublishDate;
            dest.CallNumber = src.CallNumber;
            dest.Comments = src.Comment;
            SaveObject(dest);
        }

        public IDbMasterSource CreateMasterSource(string title)
        {
            var masterSource = CreateMasterSource();
            masterSource.Title = title;
            SaveObject(masterSource);
            return masterSource;
        }

        public IList<long> GetAssociatedSourceObjectIDsWhichContainsMedia(long mediaFileID)
        {
            return Owner.ProviderFor(DbSource.Table).GetObjectsIDLinkedToMediaFile(mediaFileID, DbSource.Table.LinkTableID);
        }

        public IList<long> GetObjectIDsWhichContainsMedia(long mediaFileID)
        {
            return Provider.GetObjectsIDLinkedToMediaFile(mediaFileID, Table.LinkTableID);
        }

        public int MasterSourceCount { get { return ObjectsCount; } }

        /// <summary>
        /// How many master sources are written on a source template (a source type set).
        /// </summary>
        public int GetCountWithSourceTypeFilter() { return EnumerateAllObjects().Count(ms => ms.SourceType > 0); }
    }

    internal sealed class NextDbRepositoryManager : NextDbManager<IDbRepository>, IDbRepositoryManager
    {
        public NextDbRepositoryManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.Repository) { }
        public IDbRepository CreateRepository() { Owner.LoadMaxIds(); return Db.CreateRepository(); }
        public int RepositoryCount { get { return ObjectsCount; } }

        public Task<IDbUpdatableRepositorySortedList> GetSortedByName(bool ascending)
        {
            return Task.Run<IDbUpdatableRepositorySortedList>(() => new DbRepositorySortedList(() =>
            {
                var ids = GetAll().OrderBy(r => r.Name ?? string.Empty, StringComparer.CurrentCultureIgnoreCase).Select(r => r.ID).ToList();
                if (!ascending)
                    ids.Reverse();
                return ids;
            }, Get, (id, reversed) => Get(id)?.Name));
        }

        public event EventHandler<DataEventArgs> RepositorySaved;
        protected override void OnSaved(DataEventArgs args) { RepositorySaved?.Invoke(this, args); }

        public void InitializeDbRepositoryWithRepositoryData(IDbRepository dest, RepositoryData src)
        {
            dest.Name = src.Name;
            dest.Address = src.Address;
            dest.Phone = src.Phone;
            dest.Email = src.Email;
            SaveObject(dest);
        }
    }

    internal sealed partial class NextDbMediaFileManager : NextDbManager<IDbMediaFile>, IDbMediaFileManager
    {
        public NextDbMediaFileManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.MediaFile) { }

        public event EventHandler<DataEventArgs> MediaSaved;
        protected override void OnSaved(DataEventArgs args) { MediaSaved?.Invoke(this, args); }

        public IDbMediaFile CreateMediaFile() { Owner.LoadMaxIds(); return Db.CreateMediaFile(); }
        public IDbMediaFile CreateMediaFile(IDbDataObject dataObject) { return CreateMediaFile(dataObject, 0); }
        public IDbMediaFile CreateMediaFile(IDbDataObject dataObject, int order) { Owner.LoadMaxIds(); return Db.CreateMediaFile(dataObject, order); }

        private IList<IDbMediaFile> Linked(bool linked, params int[] tables)
        {
            string inList = string.Join(", ", tables.Select(t => "?"));
            return Where("ID " + (linked ? "IN" : "NOT IN") + " (SELECT MediaFileID FROM MediaLink WHERE LinkTableID IN (" + inList + "))", tables.Cast<object>().ToArray());
        }

        public IList<IDbMediaFile> MediaNotLinkedToAnySource { get { return Linked(false, DbSource.Table.LinkTableID, DbMasterSource.Table.LinkTableID); } }
        public IList<IDbMediaFile> MediaLinkedToAnySource { get { return Linked(true, DbSource.Table.LinkTableID, DbMasterSource.Table.LinkTableID); } }
        public IList<IDbMediaFile> MediaNotLinkedToAnyPerson { get { return Linked(false, DbPerson.Table.LinkTableID); } }
        public IList<IDbMediaFile> MediaLinkedToAnyPerson { get { return Linked(true, DbPerson.Table.LinkTableID); } }
        public int MediaCount { get { return ObjectsCount; } }
    }

    internal sealed partial class NextDbMediaLinkManager : NextDbManager<IDbMediaLink>, IDbMediaLinkManager
    {
        public NextDbMediaLinkManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.MediaLink) { }
        public bool AddMediaFile(IDbDataObject dataObject, IDbMediaFile mediaFile, int order) { Owner.LoadMaxIds(); return Db.AddMediaFile(dataObject, mediaFile, order); }
        public IDbMediaLink GetMediaLink(int mediaId, IDbDataObject dataObject) { return Db.GetMediaLink(mediaId, dataObject); }
        public IList<IDbMediaLink> GetMediaLinks(int mediaId) { return Where("MediaFileID = ?", mediaId); }

        public IList<IDbPerson> GetAssociatedPeople(IDbMediaFile mediaFile)
        {
            return Owner.Where<IDbPerson>(DbUtil.Person, "ID IN (SELECT LinkID FROM MediaLink WHERE MediaFileID = ? AND LinkTableID = ?)", mediaFile.ID, DbPerson.Table.LinkTableID);
        }

        /// <summary>
        /// The people the media is linked to directly or through one of their facts.
        /// </summary>
        public IList<IDbPerson> GetAllAssociatedPeople(IDbMediaFile mediaFile)
        {
            return Owner.Where<IDbPerson>(DbUtil.Person,
                "ID IN (SELECT LinkID FROM MediaLink WHERE MediaFileID = ? AND LinkTableID = ?) OR ID IN (SELECT f.LinkID FROM Fact f JOIN MediaLink m ON m.LinkID = f.ID AND m.LinkTableID = ? WHERE m.MediaFileID = ? AND f.LinkTableID = ?)",
                mediaFile.ID, DbPerson.Table.LinkTableID, DbFact.Table.LinkTableID, mediaFile.ID, DbPerson.Table.LinkTableID);
        }
    }

    internal sealed class NextDbTagManager : NextDbManager<IDbTag>, IDbTagManager
    {
        public NextDbTagManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.Tag) { }

        public event EventHandler<DataEventArgs> TagSaved;
        protected override void OnSaved(DataEventArgs args) { TagSaved?.Invoke(this, args); }

        public IDbTag CreateTag(int id, string name, bool isSystem, int? color, bool emphasize, int? tableId) { Owner.LoadMaxIds(); return Db.CreateTag(id, name, isSystem, color, emphasize, tableId); }
        public IDbTag GetTag(string name, IDbDataObject prototype) { return Db.GetTag(name, prototype); }
        public IList<IDbTag> GetTags(IDbDataObject dataObject) { return Db.GetTags(dataObject); }
        public IList<IDbTag> GetAllTags(int tableId) { return Where("TableID = ?", tableId); }
    }

    internal sealed class NextDbTagLinkManager : NextDbManager<IDbTagLink>, IDbTagLinkManager
    {
        public NextDbTagLinkManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.TagLink) { }
        public void AttachTag(IDbDataObject dataObject, IDbTag tag) { Owner.LoadMaxIds(); Db.AttachTag(dataObject, tag); }
        public void DetachTag(IDbDataObject dataObject, IDbTag tag) { Db.DetachTag(dataObject, tag); }
        public bool HasAssociatedObject(IDbTag tag) { return Db.HasAssociatedObject(tag); }
        public IList<T> GetAssociatedObjects<T>(IDbTag tag, T prototype) where T : class, IDbDataObject { return Db.GetAssociatedObjects(tag, prototype); }

        public bool IsIdPresentAmongAssociatedObjects(IDbTag tag, IDbDataObject prototype, int id)
        {
            return Provider.GetNumberOfObjectsByFilter("TagID = ? AND LinkTableID = ? AND LinkID = ?", tag.ID, prototype.Table.LinkTableID, id) > 0;
        }

        public IDbTagLink InsertDataObject(object[] data) { return InsertObject(data); }
    }

    internal sealed class NextDbTaskManager : NextDbManager<IDbTask>, IDbTaskManager
    {
        public NextDbTaskManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.Task) { }
        public IDbTask CreateTask() { Owner.LoadMaxIds(); return Db.CreateTask(); }
        public IList<IDbTask> GetTasks(IDbDataObject dataObject) { return Db.GetTasks(dataObject); }
        public IList<IDbTask> GetUnlinkedTasks() { return Db.GetUnlinkedTasks(); }
    }

    internal sealed class NextDbWebLinkManager : NextDbManager<IDbWebLink>, IDbWebLinkManager
    {
        public NextDbWebLinkManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.WebLink) { }

        public event EventHandler<DataEventArgs> WebLinkSaved;
        protected override void OnSaved(DataEventArgs args) { WebLinkSaved?.Invoke(this, args); }

        public void InitializeDbWebLinkWithWebLinkData(IDbWebLink dest, WebLinkData src)
        {
            dest.Title = src.Name;
            dest.Url = src.URL;
            SaveObject(dest);
        }
    }

    internal sealed class NextDbPublicationManager : NextDbManager<IDbPublication>, IDbPublicationManager, IPublicationInfoManager
    {
        public IEnumerable<IPublicationInfo> EnumeratePublicationInfo() { return EnumerateAllObjects().Select(p => (IPublicationInfo)new DbPublicationInfo(p)); }

        public IPublicationInfo GetPublicationInfo(PublicationID id)
        {
            var record = Get((int)id);
            return record == null ? null : new DbPublicationInfo(record);
        }

        public NextDbPublicationManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.Publication) { }
        public IDbPublication CreatePublication() { Owner.LoadMaxIds(); return Db.CreatePublication(); }

        public void InitializeDbPublicationWithPublicationData(IDbPublication dest, PublicationData src)
        {
            dest.Category = (int)src.Category;
            dest.Type = src.Type;
            dest.Name = src.Name;
            dest.Attributes = (int)src.Attributes;
            dest.Context = src.Context;
            dest.Xml = src.Xml;
            SaveObject(dest);
        }
    }

    internal sealed class NextDbSettingsManager : NextDbManager<IDbSetting>, IDbSettingsManager
    {
        public NextDbSettingsManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.Setting) { }

        public IDbSetting Get(string name) { return Db.GetSetting(name); }

        /// <summary>
        /// Writes the setting, making it when the file has none of that name.
        /// </summary>
        public void Set(string name, string value)
        {
            var setting = Get(name) ?? InsertObject(new DbSetting(Db, 0, name).Data);
            setting.Value = value;
            SaveObject(setting);
        }

        public string ProjectId { get { return Get("ProjectID")?.Value; } set { Set("ProjectID", value); } }

        public int HomePerson
        {
            get { var setting = Get("HomePerson"); return setting == null ? 0 : setting.IntValue; }
            set { Set("HomePerson", value.ToString()); }
        }

        public int ChangeMacroCommandMaxCount
        {
            get { var setting = Get(FTM.Shared.Constants.KnownSettings.ChangeMacroCommandMaxCount); return setting == null ? 5000 : setting.IntValue; }
            set { Set(FTM.Shared.Constants.KnownSettings.ChangeMacroCommandMaxCount, value.ToString()); }
        }

        public string RenameToFileName
        {
            get { return Get(FTM.Shared.Constants.KnownSettings.RenameToFileName)?.Value ?? string.Empty; }
            set { Set(FTM.Shared.Constants.KnownSettings.RenameToFileName, value); }
        }

        public int RenameToFileNameRedBy
        {
            get { return IntSetting(FTM.Shared.Constants.KnownSettings.RenameToFileNameRedBy); }
            set { Set(FTM.Shared.Constants.KnownSettings.RenameToFileNameRedBy, value.ToString()); }
        }

        public bool RestoreGuestListAlertWasShown
        {
            get { return IntSetting(FTM.Shared.Constants.KnownSettings.RestoreGuestListAlertWasShown) != 0; }
            set { Set(FTM.Shared.Constants.KnownSettings.RestoreGuestListAlertWasShown, value ? "1" : "0"); }
        }

        public int ConnectWorkspaceLastCircleLevel
        {
            get { return IntSetting(FTM.Shared.Constants.KnownSettings.ConnectWorkspaceLastCircleLevel); }
            set { Set(FTM.Shared.Constants.KnownSettings.ConnectWorkspaceLastCircleLevel, value.ToString()); }
        }

        /// <summary>
        /// Kept as the ids joined by commas.
        /// </summary>
        public IList<int> ConnectWorkspaceLastLivingPersonsList
        {
            get
            {
                var value = Get(FTM.Shared.Constants.KnownSettings.ConnectWorkspaceLastLivingPersonsList)?.Value;
                return string.IsNullOrEmpty(value) ? new List<int>() : value.Split(',').Select(int.Parse).ToList();
            }
            set { Set(FTM.Shared.Constants.KnownSettings.ConnectWorkspaceLastLivingPersonsList, string.Join(",", value ?? new int[0])); }
        }

        public ISettingsProvider SettingsProvider { get { return Owner.Providers.GetSettingsProvider(); } }

        public int AutoRinPersonEnabled { get { return IntSetting(FTM.Shared.Constants.KnownSettings.AutoRinPersonEnabled); } set { Set(FTM.Shared.Constants.KnownSettings.AutoRinPersonEnabled, value.ToString()); } }
        public int AutoRinPersonOption { get { return IntSetting(FTM.Shared.Constants.KnownSettings.AutoRinPersonOption); } set { Set(FTM.Shared.Constants.KnownSettings.AutoRinPersonOption, value.ToString()); } }
        public string AutoRinPersonValue { get { return Get(FTM.Shared.Constants.KnownSettings.AutoRinPersonValue)?.Value ?? string.Empty; } set { Set(FTM.Shared.Constants.KnownSettings.AutoRinPersonValue, value); } }
        public int AutoRinUnionEnabled { get { return IntSetting(FTM.Shared.Constants.KnownSettings.AutoRinUnionEnabled); } set { Set(FTM.Shared.Constants.KnownSettings.AutoRinUnionEnabled, value.ToString()); } }
        public int AutoRinUnionOption { get { return IntSetting(FTM.Shared.Constants.KnownSettings.AutoRinUnionOption); } set { Set(FTM.Shared.Constants.KnownSettings.AutoRinUnionOption, value.ToString()); } }
        public string AutoRinUnionValue { get { return Get(FTM.Shared.Constants.KnownSettings.AutoRinUnionValue)?.Value ?? string.Empty; } set { Set(FTM.Shared.Constants.KnownSettings.AutoRinUnionValue, value); } }
        public string FenberaTempTree { get { return Get(FTM.Shared.Constants.KnownSettings.FenberaTempTree)?.Value ?? string.Empty; } set { Set(FTM.Shared.Constants.KnownSettings.FenberaTempTree, value); } }

        public string TasksFilteredCategoriesList
        {
            get
            {
                var list = new System.Text.StringBuilder();
                for (int x = 0; !string.IsNullOrEmpty(Get(FTM.Shared.Constants.KnownSettings.TasksFilteredCategoriesList + x)?.Value); x++)
                {
                    list.Append(Get(FTM.Shared.Constants.KnownSettings.TasksFilteredCategoriesList + x).Value);
                }
                return list.ToString();
            }
        }

        private int IntSetting(string name) { var setting = Get(name); return setting == null ? 0 : setting.IntValue; }

        public event EventHandler<FTM.Shared.EventArgs<DateTime>> LatestDateTimeLocalChanged;

        internal void OnLocalChange()
        {
            LatestDateTimeLocalChanged?.Invoke(this, new FTM.Shared.EventArgs<DateTime>(DateTime.UtcNow));
        }
    }

    internal sealed class NextDbHistoryListManager : NextDbManager<IDbHistoryList>, IDbHistoryListManager
    {
        public NextDbHistoryListManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.HistoryList) { }
        public void CreateHistory(int objectId, string description, DateTime dt, int type) { Owner.LoadMaxIds(); Db.CreateHistory(objectId, description, dt, type); }
        public void ClearHistory() { foreach (var item in GetAll()) RemoveObject(item); }
    }

    internal sealed class NextDbDeletedManager : NextDbManager<IDbDataObject>, IDbDeletedManager
    {
        private DateTime? _customDeleteDate;

        public NextDbDeletedManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.Deleted) { }

        /// <summary>
        /// One entry per record deleted between the two times (ItemID, TableID, DeleteDate).
        /// </summary>
        public ICollection<DataChangeEntry> GetDeletes(DateTime begin, DateTime end)
        {
            var entries = new List<DataChangeEntry>();
            foreach (var o in Provider.GetObjectsByFilter("DeleteDate >= ? AND DeleteDate <= ?", begin, end))
            {
                int tableId = Convert.ToInt32(o["TableID"]);
                var prototype = tableId > 0 && tableId < DbUtil.DataObjects.Length ? DbUtil.DataObjects[tableId] : null;
                entries.Add(new DataChangeEntry { Operation = DataOperation.Deleted, ItemID = Convert.ToInt32(o["ItemID"]), ItemType = prototype?.GetType() });
            }
            return entries;
        }

        /// <summary>
        /// The file keeps no sync version per delete, so none is found between two versions.
        /// </summary>
        public ICollection<DataChangeEntry> GetDeletesBetweenSyncVersion(long fromVersion, long toVersion)
        {
            return new List<DataChangeEntry>();
        }

        public void SetCustomDefaultDateTimeForDeleteDate(DateTime deleteDate) { _customDeleteDate = deleteDate; }
        public void ResetCustomDefaultDateTimeForDeleteDate() { _customDeleteDate = null; }
    }

    internal sealed class NextDbPersonExternalManager : NextDbManager<DbPersonExternal>, IDbPersonExternalManager
    {
        public NextDbPersonExternalManager(FtmNextDatabaseManagerBase owner) : base(owner, DbUtil.PersonExternal) { }
        public int FindPersonExternal(int providerId, long internalId) { return Db.FindPersonExternal(providerId, internalId); }
    }
}

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// The colour groups of the open tree file, kept by the storage's person-group provider.
    /// </summary>
    internal sealed class NextDbPersonGroupManager : IDbPersonGroupManager
    {
        private readonly FtmNextDatabaseManagerBase _owner;

        public NextDbPersonGroupManager(FtmNextDatabaseManagerBase owner) { _owner = owner; }

        private IPersonGroupProvider Provider { get { return _owner.Providers.GetPersonGroupProvider(); } }

        public int ObjectsCount { get { return (int)Provider.GetCount(); } }

        private static readonly DbPersonGroup Prototype = new DbPersonGroup(null, 0);

        public IEnumerable<IDbPersonGroup> EnumerateAllObjects()
        {
            return Provider.EnumerateAllObjects().Select(o => _owner.ToRecord<IDbPersonGroup>(Prototype, o)).Where(r => r != null);
        }

        public IDbPersonGroup InsertObject(object[] data)
        {
            if (Convert.ToInt32(data[0]) == 0)
                data[0] = (int)Provider.MaxID + 1;
            var record = (IDbPersonGroup)Prototype.NewInstance(_owner.Database, data);
            _owner.Database.Insert(record);
            return record;
        }

        public List<System.Drawing.Color> GetColorsForPerson(long personID) { return Provider.GetColorsForPerson(personID); }
        public List<PersonGroup> GetGroups(long personID, System.Drawing.Color color) { return Provider.GetGroups(personID, color); }
        public List<long> GetGroups(long personID) { return Provider.GetGroups(personID); }
        public List<PersonGroup> GetAllGroups(bool countPersons = false) { return Provider.GetAllGroups(countPersons); }
        public PersonGroup GetPersonGroup(long groupID) { return Provider.GetPersonGroup(groupID); }
        public void GetGroupsForFourColor(long rootPerson, List<long> groupFFIDs, List<long> groupFMIDs, List<long> groupMFIDs, List<long> groupMMIDs) { Provider.GetGroupsForFourColor(rootPerson, groupFFIDs, groupFMIDs, groupMFIDs, groupMMIDs); }
        public List<long> GetPersonsForGroup(long groupID) { return Provider.GetPersonsForGroup(groupID); }
        public System.Drawing.Color? ColorForGroup(long rootPersonID, PersonGroupType type) { return Provider.ColorForGroup(rootPersonID, type); }
        public List<System.Drawing.Color> ColorsForFourColorGroup(long rootPersonID) { return Provider.ColorsForFourColorGroup(rootPersonID); }
        public long CreateGroup(long personID, System.Drawing.Color color) { return Provider.CreateGroup(personID, color); }
        public long CreateGroup(List<long> persons, System.Drawing.Color color, long rootPerson, PersonGroupType type) { return Provider.CreateGroup(persons, color, rootPerson, type); }
        public long CreateGroup(List<long> persons, System.Drawing.Color? color, string name) { return Provider.CreateGroup(persons, color, name); }
        public long CreateGroup(List<long> group1, System.Drawing.Color color1, List<long> group2, System.Drawing.Color color2, List<long> group3, System.Drawing.Color color3, List<long> group4, System.Drawing.Color color4, long rootPerson)
        {
            return Provider.CreateGroup(group1, color1, group2, color2, group3, color3, group4, color4, rootPerson);
        }
        public void DeleteGroup(long rootPersonID, PersonGroupType type) { Provider.DeleteGroup(rootPersonID, type); }
        public void DeleteGroup(long groupID, string deletionID) { Provider.DeleteGroup(groupID, deletionID); }
        public void DeleteAllGroups(string deletionID) { Provider.DeleteAllGroups(deletionID); }
        public void DeleteGroups(long rootPersonID, string deletionID) { Provider.DeleteGroups(rootPersonID, deletionID); }
        public void RestoreAllGroups(string deletionID, bool clearCustomGroupDescriptions = false) { Provider.RestoreAllGroups(deletionID, clearCustomGroupDescriptions); }
        public void DeletePersonAllGroups(long personID) { Provider.DeletePersonAllGroups(personID); }
        public void AddPersonToGroup(long groupID, long personID, GroupType groupType) { Provider.AddPersonToGroup(groupID, personID, groupType); }
        public void AddPersonToGroup(long groupID, long personID) { Provider.AddPersonToGroup(groupID, personID); }
        public void DeletePersonFromAllGroups(long personID) { Provider.DeletePersonFromAllGroups(personID); }
        public void DeleteGroupRecord(long groupID) { Provider.DeleteGroupRecord(groupID); }
        public void UpdateCustomGroup(long groupID, List<long> persons, System.Drawing.Color? color, string name, string updateID) { Provider.UpdateCustomGroup(groupID, persons, color, name, updateID); }
        public void UpdateCustomGroup(long groupID, System.Drawing.Color? color, string name) { Provider.UpdateCustomGroup(groupID, color, name); }
        public List<long> RootPersonsInFourColorGroup(long personID) { return Provider.RootPersonsInFourColorGroup(personID); }
        public void UpdateFourColorGroup(long personID, List<long> group1, List<long> group2, List<long> group3, List<long> group4, string deletionID = null) { Provider.UpdateFourColorGroup(personID, group1, group2, group3, group4, deletionID); }
        public List<Tuple<long, long>> GetGroupsForPerson(long personID, PersonGroupType groupType) { return Provider.GetGroupsForPerson(personID, groupType); }
        public List<Tuple<long, long, long>> GetGroupsForPersonFourColors(long personID) { return Provider.GetGroupsForPersonFourColors(personID); }
        public void UpdateGroup(long group, List<long> persons, string deletionID) { Provider.UpdateGroup(group, persons, deletionID); }
        public void RecalculateCustomGroups(List<long> deletedPersons, string deletionID) { Provider.RecalculateCustomGroups(deletedPersons, deletionID); }
        public void CheckGroup(long groupId) { Provider.CheckGroup(groupId); }
    }
}
