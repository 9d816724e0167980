/*
 * Person provider that picks a first person while skipping given ids, lists ids and family names,
 * and saves a sorted order with progress reports. It also returns sorted year lists and sorted
 * views that include AKA entries. It runs a duplicate search that hands id pairs to a callback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FTM.Shared;

namespace FTM.Data.DF.DataObjectProvider
{
    public interface IPersonProvider : IDataObjectProvider
    {
        long GetFirstPerson(params long[] ignorePersons);

        ICollection<long> GetPeopleAssociatedWithSource(long sourceId);
        IList<long> GetAllIDs();

        void ProcessPersonFamilyName(Action<string> action, string whereClause, params object[] parameters);
        IDictionary<string, int> GetPersonFamilyNameUsage();

        void SaveSortedPeople(IEnumerable<long> people, Action<int> progress);

        /// <summary>
        /// All three year queries default to ascending order, no AKA entries and a null idFilter.
        /// </summary>
        List<int> GetAllSortedBirthDateYears(bool ascending = true, bool addAka = false, IList<long> idFilter = null);
        List<int> GetAllSortedDeathDateYears(bool ascending = true, bool addAka = false, IList<long> idFilter = null);
        List<int> GetAllSortedMarriageDateYears(bool ascending = true, bool addAka = false, IList<long> idFilter = null);

        Task<ISortedPersonDataProvider> GetSortedPeopleWithAKAEntities(IEnumerable<SortDescriptor> sortDescriptions);
        /// <summary>
        /// The database name and password are optional and default to null.
        /// </summary>
        Task QuickFindDuplicates(QuickSearchParameters options, Func<long, long, bool> completion, string fileDatabasename = null, string fileDatabasenamePassword = null);

        List<long> GetAllDescendants(long parentId);
    }

    /// <summary>
    /// Not derived from IPersonProvider, so an implementation opts in separately.
    /// </summary>
    public interface IPersonProviderExtended
    {
        IList<Tuple<long, string>> GetSortedListIDAndFamNamesByCustomSexOrder(IList<string> customSexOrder, SortDescriptor[] sortDescriptions);
    }
}
