using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Threading.Tasks;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.NextDB.Sort;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the person records of the tree file.
    /// </summary>
    public interface IDbPersonManager : IDbDataManager<IDbPerson>
    {
        IDbPerson CreatePerson();
        IDbPerson CreatePerson(int id, Guid pid);
        IDbPerson FindDuplicatePerson(IDbPerson person);
        IDbPerson GetFirstPerson(params int[] ignore);
        IList<IDbPerson> GetAssociatedPeople(IDbSource source);
        IList<IDbPerson> GetAllAssociatedPeople(IDbSource source);
        IList<IDbPerson> AllPeopleWithMedia { get; }
        IList<IDbPerson> AllPeopleWithSources { get; }
        IDictionary<string, int> GetSurnames();
        void IteratePersonID(Action<PersonID> callback);
        IList<int> GetPersonIdsByPreferedMediaId(int mediaId);
        int PersonCount { get; }
        event EventHandler<DataEventArgs> PersonSaved;
        IPersonProvider PersonProvider { get; }
        /// <summary>
        /// People sorted by each order in turn (order, ascending, name format), built off the calling thread.
        /// </summary>
        Task<IDbUpdatablePersonSortedList> GetSortedBySortOrder(IEnumerable<Tuple<PersonSortOrder, bool, PersonFormatInfo>> sortOrders);
        /// <summary>
        /// As GetSortedBySortOrder; an order with a predicate sorts by whether the person's id passes it.
        /// </summary>
        Task<IDbUpdatablePersonSortedList> GetSortedBySortOrder(IEnumerable<Tuple<PersonSortOrder, bool, PersonFormatInfo, Predicate<int>>> sortOrders);
        /// <summary>
        /// As GetSortedBySortOrder, with one more row for each person who has an also-known-as name.
        /// </summary>
        Task<IPersonWithAKAEntitiesSortedList> GetSortedPeopleWithAKAEntities(IEnumerable<Tuple<PersonSortOrder, bool, PersonFormatInfo>> sortOrders);
        /// <summary>
        /// The distinct years of the people's birth (death, marriage) dates, of the people in idFilter when one is given.
        /// </summary>
        List<int> GetAllSortedBirthDateYears(bool ascending = true, bool addAka = false, IList<int> idFilter = null);
        List<int> GetAllSortedDeathDateYears(bool ascending = true, bool addAka = false, IList<int> idFilter = null);
        List<int> GetAllSortedMarriageDateYears(bool ascending = true, bool addAka = false, IList<int> idFilter = null);
        /// <summary>
        /// The ids of every descendant of the person (not the person itself).
        /// </summary>
        List<long> GetAllDescendants(long parentId);
        /// <summary>
        /// What deleting these people would leave unused: the number of citations, master sources and
        /// media files that only they and their facts are linked to.
        /// </summary>
        (long citations, long sources, long media) GetOrphanedReferencesData(IEnumerable<long> personIds);
        /// <summary>
        /// The ids behind GetOrphanedReferencesData, with the ids of the people's research tasks.
        /// </summary>
        (IList<int> citations, IList<int> sources, IList<int> media, IList<int> tasks) GetPersonRelatedIds(IEnumerable<long> personIds);
        /// <summary>
        /// The people within level - 1 relationship steps of the person (IDbFamilyCirclePeople).
        /// excludeFactOnly: the tree file marks no person as known from a fact only, so every relative is listed.
        /// </summary>
        Task<IDbFamilyCirclePeople> GetFamilyCirclePeople(int personId, int level, FamilyCircleSortOrder sortOrder, bool excludeFactOnly);
    }

    /// <summary>
    /// The people the person reports read, in the order the reports list them.
    /// </summary>
    public interface IDbPersonManagerForReports
    {
        IList<IDbPerson> GetAllPersonsForSurmaneReport();
        IList<IDbPerson> GetAllPersonsForListOfIndividualsReport();
        IList<IDbPerson> GetAllPersonsForDataErrorsReport();
    }
}
