using System;
using System.Collections.Generic;

using TaldaTor.Shared;

namespace FTM.Data.DB
{
    /// <summary>
    /// IFtmDatabase members that only a storage provider can answer. Each provider derived from
    /// this base re-implements IFtmDatabase and supplies those it answers; a member its provider
    /// does not answer falls through to these and throws NotSupportedException.
    /// </summary>
    public abstract partial class FtmDatabaseManagerBase
    {
        private static NotSupportedException NotProvided()
        {
            return new NotSupportedException("The storage provider answers this member.");
        }

        IDbPerson IFtmDatabase.FindDuplicatePerson(IDbPerson person) => throw NotProvided();
        int IFtmDatabase.FindPerson(string name) => throw NotProvided();
        bool IFtmDatabase.HasDeathRelatedFact(IDbPerson person) => throw NotProvided();
        IDbRelationship IFtmDatabase.CreateRelationship(int id, IDbPerson person1, IDbPerson person2) => throw NotProvided();
        IList<IDbRelationship> IFtmDatabase.GetRelationships(IDbPerson person) => throw NotProvided();
        IList<IDbRelationship> IFtmDatabase.GetAllRelationships() => throw NotProvided();
        IList<IDbPerson> IFtmDatabase.GetAssociatedPeople(IDbSource source) => throw NotProvided();
        IList<IDbSourceLink> IFtmDatabase.GetSourceLinksToSourceID(IDbPerson person, int sourceID) => throw NotProvided();
        IList<IDbFact> IFtmDatabase.GetAssociatedFacts(IDbSource source) => throw NotProvided();
        IList<IDbFact> IFtmDatabase.GetAssociatedFacts(IDbMediaFile mediaFile) => throw NotProvided();
        IList<IDbPerson> IFtmDatabase.GetAssociatedPeople(IDbMediaFile mediaFile) => throw NotProvided();
        IList<IDbPerson> IFtmDatabase.GetAllAssociatedPeople(IDbMediaFile mediaFile) => throw NotProvided();
        IList<IDbPerson> IFtmDatabase.AllPeopleWithMedia { get => throw NotProvided(); }
        IList<IDbPerson> IFtmDatabase.AllPeopleWithSources { get => throw NotProvided(); }
        IList<IDbPerson> IFtmDatabase.AllPeopleWithoutMedia { get => throw NotProvided(); }
        IList<IDbPerson> IFtmDatabase.AllPeopleWithoutSources { get => throw NotProvided(); }
        IList<IDbPlace> IFtmDatabase.GetAssociatedPlaces(IDbMediaFile mediaFile) => throw NotProvided();
        IList<IDbSource> IFtmDatabase.GetAssociatedSources(IDbMediaFile mediaFile) => throw NotProvided();
        IList<IDbSource> IFtmDatabase.GetAssociatedSources(IDbMasterSource masterSource) => throw NotProvided();
        Dictionary<int, IList<IDbSourceLink>> IFtmDatabase.GetAllSourceLinksBySourceID() => throw NotProvided();
        bool IFtmDatabase.HasAssociatedMasterSources(IDbRepository repository) => throw NotProvided();
        int IFtmDatabase.AssociatedMasterSourceCount(IDbRepository repository) => throw NotProvided();
        IList<IDbMasterSource> IFtmDatabase.AssociatedMasterSources(IDbRepository repository) => throw NotProvided();
        IList<IDbMediaFile> IFtmDatabase.GetMediaFiles(IDbDataObject dataObject) => throw NotProvided();
        IDbMediaLink IFtmDatabase.GetMediaLink(int mediaId, IDbDataObject dataObject) => throw NotProvided();
        IList<IDbMediaFile> IFtmDatabase.MediaNotLinkedToAnySource { get => throw NotProvided(); }
        IList<IDbMediaFile> IFtmDatabase.MediaLinkedToAnySource { get => throw NotProvided(); }
        IList<IDbMediaFile> IFtmDatabase.MediaNotLinkedToAnyPerson { get => throw NotProvided(); }
        IList<IDbMediaFile> IFtmDatabase.MediaLinkedToAnyPerson { get => throw NotProvided(); }
        void IFtmDatabase.DetachTag(IDbDataObject dbObj, IDbTag tag) => throw NotProvided();
        IList<IDbTag> IFtmDatabase.GetTags(IDbDataObject dbObj) => throw NotProvided();
        IDbTag IFtmDatabase.GetTag(string name, IDbDataObject prototype) => throw NotProvided();
        bool IFtmDatabase.HasAssociatedObject(IDbTag tag) => throw NotProvided();
        IList<T> IFtmDatabase.GetAssociatedObjects<T>(IDbTag tag, T prototype) => throw NotProvided();
        IList<IDbFact> IFtmDatabase.GetPreferredFacts(IDbDataObject dataObject) => throw NotProvided();
        IDbDataObject IFtmDatabase.GetAssociatedObject(IDbFact fact) => throw NotProvided();
        IDbFact IFtmDatabase.GetFactPreferred(IDbDataObject dataObject, int factTypeId) => throw NotProvided();
        IDbPlace IFtmDatabase.GetPlace(string name) => throw NotProvided();
        int IFtmDatabase.PlaceReferenceCount(IDbPlace place) => throw NotProvided();
        IList<IDbFact> IFtmDatabase.GetAssociatedFacts(IDbPlace place) => throw NotProvided();
        void IFtmDatabase.ClearChildSortOrder() => throw NotProvided();
        IDbSetting IFtmDatabase.GetSetting(string name) => throw NotProvided();
        bool IFtmDatabase.BeginTransaction() => throw NotProvided();
        bool IFtmDatabase.IsTransaction { get => throw NotProvided(); }
        bool IFtmDatabase.Commit() => throw NotProvided();
        void IFtmDatabase.Rollback() => throw NotProvided();
        bool IFtmDatabase.Save(IDbDataObject obj) => throw NotProvided();
        bool IFtmDatabase.Insert(IDbDataObject obj) => throw NotProvided();
        IDbSourceLink IFtmDatabase.GetSourceLink(IDbSource source, IDbDataObject dataObject) => throw NotProvided();
        void IFtmDatabase.ClearHistory() => throw NotProvided();
        bool IFtmDatabase.PersonFilterMatch(IDbPerson person, PersonFilterParameters parameters) => throw NotProvided();
        void IFtmDatabase.ResetFilter() => throw NotProvided();
        void IFtmDatabase.GenerateAllMediaThumbnailsThreaded() => throw NotProvided();
        void IFtmDatabase.InitializePrivitization() => throw NotProvided();
        bool IFtmDatabase.HasAssociatedMedia(IDbMasterSource dbObj) => throw NotProvided();
        int IFtmDatabase.GetIndirectlyLinkedMediaCount(IDbMasterSource dbObj) => throw NotProvided();
        int IFtmDatabase.GetDirectlyLinkedMediaCount(IDbMasterSource dbObj) => throw NotProvided();
        ICollection<DataChangeEntry> IFtmDatabase.GetChanges(DateTime since) => throw NotProvided();
        ICollection<DataChangeEntry> IFtmDatabase.GetChanges(DateTime begin, DateTime end) => throw NotProvided();
        ICollection<DataChangeEntry> IFtmDatabase.GetDeletes(DateTime begin, DateTime end) => throw NotProvided();
        DateTime IFtmDatabase.GetLatestChange() => throw NotProvided();
        bool IFtmDatabase.HasChanged(DateTime since) => throw NotProvided();
        T IFtmDatabase.GetColumnData<T>(IDbDataObject obj, int columnIndex) => throw NotProvided();
        IMediaConsolidator IFtmDatabase.CreateMediaConsolidator() => throw NotProvided();
        int IFtmDatabase.FindPersonExternal(int providerId, long internalId) => throw NotProvided();
    }
}
