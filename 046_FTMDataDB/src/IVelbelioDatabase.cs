using System;
using System.Collections;
using System.Collections.Generic;
#if !PocketPC 
using System.Data.SqlClient;
#endif
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data.DF;

namespace FTM.Data.DB
{
    public delegate void ProgressDelegate(int pos, int max);

    public enum RelativeType
    {
        Ancestors,
        Descendents,
        Both
    }

    public interface IFtmDatabase : IFtmDatabaseCore
    {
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

        bool IsPrivitized { get; }

        bool ImportXml(String fileName);
        bool ExportXml(String fileName);

        IDbPerson CreatePerson(int id, Guid pid);
        IDbPerson GetFirstPerson(params int[] ignore);
        IDbPerson GetPerson(int id);
        IDbPerson FindDuplicatePerson(IDbPerson person);
        int FindPerson(String name);
        IList<IDbPerson> GetAllPeople();
        IList<IDbPerson> GetAncestors(IDbPerson person);
        IList<IDbPerson> GetDescendents(IDbPerson person);
        IList<IDbPerson> GetAncestorsAndDescendents(IDbPerson person);
        bool HasDeathRelatedFact(IDbPerson person);

        IDbRelationship CreateRelationship(IDbPerson person1, IDbPerson person2);
        IDbRelationship CreateRelationship(int id, IDbPerson person1, IDbPerson person2);
        IDbRelationship GetRelationship(int id);
        IList<IDbRelationship> GetRelationships(IDbPerson person);
        IList<IDbRelationship> GetAllRelationships();

        IDbTask CreateTask();
        IList<IDbTask> GetUnlinkedTasks();
        IDbTask CreateTask(IDbDataObject dataObject);
        IList<IDbTask> GetTasks(IDbDataObject dataObject);
        IList<IDbTask> GetAllTasks();
        IDbTask GetTask(int taskId);

        IDbFact CreateFact(IDbDataObject dataObject, int id, int factTypeId);
        IDbFact CreateFactPreferred(IDbDataObject dataObject, int factTypeId, bool firstFactOfType );
        bool AddFact(IDbDataObject dataObject, IDbFact fact);
        IList<IDbPerson> GetAssociatedPeople(IDbSource source);
        IList<IDbPerson> GetAllAssociatedPeople(IDbSource source);
        IDbFact GetAssociatedFact(IDbSourceLink sourceLink);
        int GetAssociatedFactID(IDbSourceLink sourceLink);
        IList<IDbSourceLink> GetSourceLinksToSourceID(IDbPerson person, int sourceID); 
        IList<IDbFact> GetAssociatedFacts(IDbSource source);
        IList<IDbFact> GetAssociatedFacts(IDbMediaFile mediaFile);
        IList<IDbPerson> GetAssociatedPeople(IDbMediaFile mediaFile);
        IList<IDbPerson> GetAllAssociatedPeople(IDbMediaFile mediaFile);
        IList<int> AllPeople { get; }
        IList<IDbPerson> AllPeopleWithMedia { get; }
        IList<IDbPerson> AllPeopleWithSources { get; }
        IList<IDbPerson> AllPeopleWithoutMedia { get; }
        IList<IDbPerson> AllPeopleWithoutSources { get; }

        IList<IDbPlace> GetAssociatedPlaces(IDbMediaFile mediaFile);
        IList<IDbSource> GetAssociatedSources(IDbMediaFile mediaFile);
        IList<IDbSource> GetAssociatedSources(IDbMasterSource masterSource);
        IList<IDbSource> GetAssociatedSources(IDbPerson person);
        IList<IDbSourceLink> GetAssociatedSourceLinks(IDbPerson person);
        IList<IDbSource> GetAssociatedSources(IDbRelationship relationship);
        IList<IDbSourceLink> GetAssociatedSourceLinks(IDbRelationship relationship);
        Dictionary<int, IList<IDbSourceLink>> GetAllSourceLinksBySourceID();
        IList<IDbSourceLink> GetSourceLinks(IDbSource source);

        IDbRepository CreateRepository();
        IDbRepository GetRepository(int id);
        IList<IDbRepository> GetAllRepositories();

        bool HasAssociatedMasterSources(IDbRepository repository);
        int AssociatedMasterSourceCount(IDbRepository repository);
        IList<IDbMasterSource> AssociatedMasterSources(IDbRepository repository);

        IDbMediaFile CreateMediaFile();
        IDbMediaFile CreateMediaFile(MediaData mediaData);
        IDbMediaFile CreateMediaFile(IDbDataObject dataObject, int order);
        IDbMediaFile CreateMediaFile(IDbDataObject dataObject, MediaData mediaData, int order);
        IList<IDbMediaLink> GetMediaLinks(IDbMediaFile mediaFile);
        IList<IDbMediaFile> GetMediaFiles(IDbDataObject dataObject);
        IDbMediaFile GetMediaFile(int id);
        IList<IDbMediaFile> GetAllMediaFiles();
        bool Remove(IDbDataObject dataObject, IDbMediaFile mediaFile);
        bool AddMediaFile(IDbDataObject dataObject, IDbMediaFile mediaFile, int order);
        IDbMediaLink GetMediaLink(int mediaId, IDbDataObject dataObject);
        IList<IDbMediaFile> MediaNotLinkedToAnySource { get; }
        IList<IDbMediaFile> MediaLinkedToAnySource { get; }
        IList<IDbMediaFile> MediaNotLinkedToAnyPerson { get; }
        IList<IDbMediaFile> MediaLinkedToAnyPerson { get; }

        IDbMasterSource CreateMasterSource();
        IDbTag CreateTag(int id, String name, bool isSystem, int? color, bool emphasize, int? tableId);
        void AttachTag(IDbDataObject dbObj, IDbTag tag);
        void DetachTag(IDbDataObject dbObj, IDbTag tag);
        IList<IDbTag> GetTags(IDbDataObject dbObj);
        IDbTag GetTag(int id);
        IDbTag GetTag(String name, IDbDataObject prototype);
        IList<IDbTag> GetAllTags(int tableId);
        IList<IDbTag> GetAllTags();
        bool HasAssociatedObject(IDbTag tag);
        IList<T> GetAssociatedObjects<T>(IDbTag tag, T prototype) where T : class, IDbDataObject;
        IDbMasterSource GetMasterSource(int id);
        IList<IDbMasterSource> GetAllMasterSources();

        IList<IDbFact> GetFacts(IDbDataObject dataObject);
        IList<IDbFact> GetPreferredFacts(IDbDataObject dataObject);
        IList<IDbFact> GetFacts(IDbDataObject dataObject, int factTypeId);
        IList<IDbFact> GetAllFacts();
        IList<IDbFact> GetAllFactsOfType( int factType );
        IDbDataObject GetAssociatedObject(IDbFact fact);
        bool SetFactPreferred(IDbDataObject dataObject, IDbFact fact);
        bool SetFactPreferred(IDbFact fact);
        IDbFact GetFactPreferred(IDbDataObject dataObject, int factTypeId);
        bool ClearFactPreferred(IDbDataObject dataObject, int factTypeId);
        IDbFact GetFact(int factId);

        IDbNote CreateNote(IDbDataObject dataObject);
        IList<IDbNote> GetNotes(IDbDataObject dataObject);
        IList<IDbNote> GetAllNotes();
        IDbNote GetNote(int noteID);

        IList<I> GetAllDataObjects<I>(I dataObject) where I : class, IDbDataObject;

        IList<IDbFactType> GetAllFactTypes();
        IDbFactType GetFactType(int factTypeId);
        IDbFactType CreateFactType();

        IDbPlace CreatePlace(PlaceName name);
        bool AddPlace(IDbPlace place, IDbFact fact);
        IList<IDbPlace> GetAllPlaces();
        IDbPlace GetPlace(int placeId);
        IDbPlace GetPlace(String name);
        IDbPlace CreatePlace(String name);
        int PlaceReferenceCount(IDbPlace place);
        IList<IDbFact> GetAssociatedFacts(IDbPlace place);

        IDbChildRelationship CreateChildRelationship(IDbPerson person, IDbRelationship relationship);
        IDbChildRelationship GetChildRelationship(int childId);
        IList<IDbChildRelationship> GetAllChildRelationships();
        IList<IDbChildRelationship> GetChildRelationships(IDbRelationship relationship);
        IList<IDbChildRelationship> GetChildRelationships(IDbPerson person);
        IDbChildRelationship GetPreferredChildRelationship(IDbPerson person);
        void SetPreferredChildRelationship(IDbPerson person, IDbChildRelationship childRelationship);
        void ClearChildSortOrder();

        IDbSetting GetSetting(String name);
        IDbSetting GetSetting(int id);
        IList<IDbSetting> GetAllSettings();

        bool BeginTransaction();

        bool IsTransaction { get; }

        bool Commit();

        void Rollback();

        void Refresh();

        void CleanDatabase();

        bool Save(IDbDataObject obj);
        bool Remove(IDbDataObject obj);
        bool Insert(IDbDataObject obj);

        int ChildRelationshipCount { get; }
        int FactCount { get; }
        int FactTypeCount { get; }
        int NoteCount { get; }
        int PersonCount { get; }
        int PlaceCount { get; }
        int RelationshipCount { get; }
        int MarriageCount { get; }
        int SettingCount { get; }
        int TaskCount { get; }
        int SourceCount { get; }
        int MasterSourceCount { get; }
        int RepositoryCount { get; }
        int MediaCount { get; }

        IDbSource CreateSource();
        IDbSource CreateSource(IDbDataObject dataObject);
        bool AddSource(IDbDataObject dataObject, IDbSource source);
        bool Remove(IDbDataObject dataObject, IDbSource source);
        IList<IDbSource> GetSources(IDbDataObject dataObject);
        IList<IDbSource> GetAllSources();
        IDbSource GetSource(int id);
        IDbSourceLink GetSourceLink(IDbSource source, IDbDataObject dataObject);

        IList<I> GetAll<I>(I interfaceType) where I : class, IDbDataObject;
        IList<T> GetAll<T>(T prototype, KeyValuePair<int, int>[] columnValues) where T : class, IDbDataObject;

        IDbDataObject GetLinkedObject(IDbLinkObject linkObject);

        void ClearHistory();
        void CreateHistory(int objectId, String description, DateTime dt, int type);
        IList<IDbHistoryList> GetAllHistory();

        I GetDataObject<I>(I interfaceType, int id) where I : class, IDbDataObject;
        I CreateDataObject<I>(I interfaceType, object[] data) where I : class, IDbDataObject;

        void CopyDatabase(IFtmDatabase database, ProgressDelegate progressDelegate);

        bool PersonFilterMatch(IDbPerson person, PersonFilterParameters parameters);
        void ResetFilter();

        void GenerateAllMediaThumbnailsThreaded();
        void InitializePrivitization();

        IDbPublication CreatePublication();
        IList<IDbPublication> GetAllPublications();
        IDbPublication GetPublication (int publicationId);

        bool HasAssociatedMedia(IDbMasterSource dbObj);
        int GetIndirectlyLinkedMediaCount(IDbMasterSource dbObj);
        int GetDirectlyLinkedMediaCount(IDbMasterSource dbObj);

        ICollection<DataChangeEntry> GetChanges(DateTime since);
        ICollection<DataChangeEntry> GetChanges(DateTime begin, DateTime end);
        ICollection<DataChangeEntry> GetDeletes(DateTime begin, DateTime end);
        DateTime GetLatestChange();
        bool HasChanged(DateTime since);

        IDbWebLink CreateWebLink(IDbDataObject dataObject);
        IList<IDbWebLink> GetWebLinks(IDbDataObject dataObject);
        IList<IDbWebLink> GetAllWebLinks();
        IDbWebLink GetWebLink(int id);

        T GetColumnData<T>(IDbDataObject obj, int columnIndex);

        bool AllowDelayLoad { get; set; }

        IMediaConsolidator CreateMediaConsolidator();

        bool PersonHasAKA(int id);

        IEnumerable<int> PeopleWithAKA { get; }

        int FindPersonExternal(int providerId, long internalId);

        DbPersonExternal CreatePersonExternal(int id, int personId, int providerId, String externalId);

        IList<DbPersonExternal> GetExternalPeople(int providerId);
    }
}
