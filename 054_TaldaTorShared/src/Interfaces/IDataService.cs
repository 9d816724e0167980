using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Represents a store of personal genealogical information, facts,
    /// and relatives.
    /// </summary>
    public interface IDataService : IDisposable, IMediaContainer, IGeneralCitationContainer, ITaskContainer
    {
        /// <summary>
        /// The historical weather service the program hands the open tree; null until it does.
        /// </summary>
        HistoricalWeather.IHistoricalWeatherManager HistoricalWeather { get; set; }

        /// <summary>
        /// Gets or sets the home person.
        /// </summary>
        /// <remarks>
        /// By default, <see cref="HomePerson"/> and <see cref="CurrentPerson"/>
        /// are the same values. At some point, TaldaTor (the application) may allow
        /// multiple roots for a pedigree, and the current person will determine which
        /// root is displayed. 
        /// 
        /// One possible use case for the current person being different than the
        /// home person is a person with multiple pedigree (branches), such as 6-generation
        /// and 8-generation, where it might be helpful to set the current person to a
        /// 6-generation ancestor (the editor files).
        /// </remarks>
        PersonID HomePerson { get; set; }

        /// <summary>
        /// Gets or sets the current person.
        /// </summary>
        PersonID CurrentPerson { get; set; }

        /// <summary>
        /// Gets the list of unique surnames of the people in the store.
        /// </summary>
        /// <returns>A list of surnames.</returns>
        List<string> GetSurnames();

        /// <summary>
        /// Gets the first (nuclear) generation of ancestors of the specified person.
        /// </summary>
        /// <param name="person">The person.</param>
        /// <returns>A collection of people.</returns>
        /// <remarks>This is a convenience method as it only returns the first generation of
        /// ancestors and not the entire pedigree.
        /// </remarks>
        Collection<IPerson> GetAncestors(IPerson person);

        /// <summary>
        /// Gets the first (nuclear) generation of descendants of the specified person.
        /// </summary>
        /// <param name="person">The person.</param>
        /// <returns>A collection of people.</returns>
        Collection<IPerson> GetDescendants(IPerson person);

        /// <summary>
        /// Gets the number of generations of a person.
        /// This count stops at the first attachment point.
        /// </summary>
        /// <param name="id">The person ID.</param>
        /// <returns>An integer count.</returns>
        int GetGenerationCount(PersonID id);

        /// <summary>
        /// Gets the number of marriages.
        /// </summary>
        int MarriageCount { get; }

        /// <summary>
        /// Gets the number of surnames.
        /// </summary>
        int SurnameCount { get; }

        /// <summary>
        /// The option selects how much of the store's cache is dropped. The method returns nothing,
        /// so callers learn nothing about what was flushed.
        /// </summary>
        void FlushCache(FlushOption option);

        /// <summary>
        /// Gets the fully-qualified file name of this store.
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// Get's the media directory belonging to this store
        /// </summary>
        string MediaDirectory { get; }

        /// <summary>
        /// Gets a value determining whether this store is a read-only instance.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// The workspace shown last with this tree open, kept in the tree file.
        /// </summary>
        int LastVisitedWS { get; set; }

        /// <summary>
        /// Gets all category lists.
        /// </summary>
        /// <returns>A list of all categories.</returns>
        IList<string> GetCategories();

        /// <summary>
        /// Gets the categories of a specific type.
        /// </summary>
        /// <param name="type">The type of category.</param>
        /// <returns>A list of categories.</returns>
        IList<string> GetCategories(CategoryType type);

        /// <summary>
        /// Tests whether the specified category is used by any host item in the store.
        /// </summary>
        /// <param name="type">The category type.</param>
        /// <param name="category">The category in question.</param>
        /// <returns>True when the category is used; otherwise, false.</returns>
        bool IsCategoryUsed(CategoryType type, string category);

        /// <summary>
        /// Gets the stored id of the named category of a type.
        /// </summary>
        /// <param name="type">The category type.</param>
        /// <param name="category">The category name.</param>
        /// <returns>The category's id, or null when no category of that type has the name.</returns>
        int? GetCategoryId(CategoryType type, string category);

        /// <summary>
        /// Fact manager for the whole store, as opposed to the per-owner managers exposed through
        /// IFactContainer.
        /// </summary>
        FactManager Facts { get; }

        /// <summary>
        /// The fact is changed through the store rather than by setting IFact.Type, because that
        /// property has no setter.
        /// </summary>
        void ChangeFactType(IFact fact, IFactType newType);

        FactTypeManager FactTypes { get; }

        SourceManager MasterSources { get; }

        Predicate<IMasterSource> FilterMasterSource_ByRepository(RepositoryID id);

        Predicate<IMasterSource> FilterMasterSource_ByCitation(SourceID id);

        /// <summary>
        /// When deep is true, the match extends beyond media attached directly to the master
        /// source.
        /// </summary>
        Predicate<IMasterSource> FilterMasterSource_ByMedia(MediaID id, bool deep);

        /// <summary>
        /// Each argument is nullable, so "unknown" can be passed separately from "no" when scoring
        /// evidence. The same four values appear on IEvidence.
        /// </summary>
        int CalculateEvidenceScore(bool? original, bool? clear, bool? primary, bool? direct);

        /// <summary>
        /// No longer supported. Functionality provided in <see cref="MasterSource"/> and
        /// <see cref="GeneralCitation"/> and its descendants.
        /// </summary>
        [Obsolete("This method is no longer supported", false)]
        string GenerateCitationFootnote(IMasterSource masterSource, IRepository repository, string detail, string citation);

        /// <summary>
        /// Kept for binary compatibility. The attribute's false argument makes callers get a
        /// warning rather than a build error.
        /// </summary>
        [Obsolete("This method is no longer supported", false)]
        string GenerateCitationAbbreviation(IMasterSource masterSource, string detail);

        /// <summary>
        /// The FilterCitation_ methods return predicates, so callers can apply them to any citation
        /// sequence without the store doing the enumeration.
        /// </summary>
        Predicate<ICitation> FilterCitation_All();

        Predicate<ICitation> FilterCitation_ByID(SourceID id);

        Predicate<ICitation> FilterCitation_ByRepository(RepositoryID id);

        Predicate<ICitation> FilterCitation_ByMasterSource(SourceID id);

        Predicate<ICitation> FilterCitation_ByPerson(PersonID id);

        Predicate<ICitation> FilterCitation_ByMedia(MediaID id);

        /// <summary>
        /// Creates a no-op <see cref="Predicate{IMedia}"/> that simply returns <see langword="true"/>.
        /// </summary>
        Predicate<IMedia> FilterMedia_All();

        /// <summary>
        /// Creates a <see cref="Predicate{T}"/> that determines whether an item of <see cref="IMedia"/>
        /// is a <paramref name="type"/>.
        /// </summary>
        /// <param name="type">The type of media.</param>
        /// <returns>A <see cref="Predicate{T}"/> of <see cref="IMedia"/>.</returns>
        Predicate<IMedia> FilterMedia_ByType(string type);

        /// <summary>
        /// Creates a <see cref="Predicate{T}"/> that determines whether an item of
        /// <see cref="IMedia"/>
        /// has the specified ID.
        /// </summary>
        Predicate<IMedia> FilterMedia_ByID(MediaID id);

        /// <summary>
        /// Creates a <see cref="Predicate{T}"/> that determines whether an item of
        /// <see cref="IMedia"/>
        /// has the specified category.
        /// </summary>
        Predicate<IMedia> FilterMedia_ByCategory(string category);

        /// <summary>
        /// When deep is true, the match extends beyond media attached directly to the master
        /// source.
        /// </summary>
        Predicate<IMedia> FilterMedia_ByMasterSource(SourceID id, bool deep);

        /// <summary>
        /// Creates a <see cref="Predicate{IMedia}"/> that determines whether the item (src)
        /// is referenced by the person with the specified ID.
        /// </summary>
        /// <param name="id">The person identifier.</param>
        /// <param name="deep">
        /// When true, will include media items borrowed from relatives of the person.
        /// </param>
        Predicate<IMedia> FilterMedia_ByPerson(PersonID id, bool deep);

        PersonManager People { get; }

        /// <summary>
        /// Answers for a single person. PeopleWithAKA enumerates every person for whom this is
        /// true.
        /// </summary>
        bool PersonHasAKA(PersonID id);

        IEnumerable<PersonID> PeopleWithAKA { get; }

        Predicate<IPerson> FilterPerson_All();

        /// <summary>
        /// When deep is true, the match extends beyond media attached directly to the person.
        /// </summary>
        Predicate<IPerson> FilterPerson_ByMedia(MediaID id, bool deep);

        Predicate<IPerson> FilterPerson_ByCitation(SourceID id);

        PlaceManager Places { get; }

        IKinshipManager Kinship { get; }

        RelationshipManager Relationships { get; }

        RepositoryManager Repositories { get; }

        Predicate<IRepository> FilterRepository_ByCitation(SourceID id);

        NoteManager Notes { get; }

        PublicationManager Publications { get; }

        /// <summary>
        /// The type is a plain int here, while IHistoryListService uses HistoryEntryType.
        /// </summary>
        void CreateHistory(int objectId, string description, DateTime dt, int type);

        IList<HistoryEntry> GetAllHistory();

        void ClearHistory();

        bool IsAnyColorGroup();

        /// <summary>
        /// The group color methods key people by long, while GetColorsForPerson takes an int.
        /// Callers must pass an ID that fits both.
        /// </summary>
        Color? GetColorForPerson(long personID);

        Color? GetColorForAncestors(long personID);

        Color? GetColorForDescenders(long personID);

        /// <summary>
        /// Returns exactly four colors, paired with SetAllAncestorsFourColors.
        /// </summary>
        Tuple<Color, Color, Color, Color> GetFourColorsForPerson(long personID);

        List<Color> GetColorsForPerson(int personID);

        /// <summary>
        /// Passing null for the color is permitted by the signature.
        /// </summary>
        void SetColorForPerson(long personID, Color? color);

        void ColorAllAncestors(IPerson rootPerson, Color? color);

        void ColorAllDescenders(IPerson rootPerson, Color? color);

        void SetAllAncestorsFourColors(IPerson rootPerson, Tuple<Color, Color, Color, Color> colors);

        void ResetPersonsColor();

        void AddPersonToColorCodingDirect(long personID);

        void AddPersonColorCoding(IPerson person, FamilyInfo family, string role);

        /// <summary>
        /// When countPersons is true, the returned groups include PersonsCount.
        /// </summary>
        IEnumerable<IPersonGroupInfo> GetGroups(bool countPersons);

        List<IPersonGroupInfo> GetGroups(long personID, Color color);

        List<IColorGroupInfo> GetColorGroupsForPerson(IPerson person);

        IEnumerable<long> GetPersonsForGroup(long groupId);

        void CheckPersonsColorCoding(List<IPerson> person);

        /// <summary>
        /// The boolean controls whether a global refresh is raised after the check. The shorter
        /// overload takes no such flag.
        /// </summary>
        void CheckPersonsColorCoding(List<IPerson> person, bool raiseGlobalRefresh);

        void CheckPersonsColorCodingForAttachedPerson(IPerson targetPerson, IPerson attachedPerson, string role);

        void ChangeGender(IPerson person);

        /// <summary>
        /// Returns the ID of the new group, which is used by DeleteGroup and UpdateCustomGroup.
        /// </summary>
        long SaveCustomGroup(List<long> persons, Color? color, string name);

        void DeleteGroup(long groupID);

        void UpdateCustomGroup(long groupID, Color? color, string name);

        /// <summary>
        /// This overload also replaces the group's member list. The shorter overload changes only
        /// the color and name.
        /// </summary>
        void UpdateCustomGroup(long groupID, List<long> persons, Color? color, string name);

        /// <summary>
        /// Lets callers check the store before use, since the interface is IDisposable.
        /// </summary>
        bool IsDisposed { get; }
    }
}
