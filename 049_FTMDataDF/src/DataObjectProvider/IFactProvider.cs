/*
 * Fact queries layered on the base provider: links to sources, places, relationships and people,
 * changes to the preferred flag, regex search and spell-check text.
 */
using System;
using System.Collections.Generic;
using FTM.Data.DF.DataObjects;

namespace FTM.Data.DF.DataObjectProvider
{
    public interface IFactProvider : IDataObjectProvider
    {
        ICollection<long> GetFactsAssociatedWithSource(long sourceId);
        long? GetAssociatedRelationship(long factId);
        ICollection<long> GetAkaFactIDList();

        bool HasFactsWithPlacesLinkedToObject(long objectId, long objectTableId);

        void ProcessFactDescription(Action<string, int> action, string whereClause, params object[] parameters);

        /// <summary>
        /// ResetPreferredFlag returns a list of ids; ignoredFact is optional and null by default.
        /// </summary>
        IList<long> ResetPreferredFlag(long linkID, int linkTableID, long factTypeID, long? ignoredFact = null);
        void SetPreferredFlag(long factID);

        /// <summary>
        /// Each result is a triple of longs. longOperation defaults to true here, while the base
        /// interface's queue flags default to false.
        /// </summary>
        IList<Tuple<long, long, long>> FindFactAndCitationsForPeople(IList<long> peopleFilter, bool amongPreferedFactsOnly, bool longOperation = true);
        IList<Tuple<long, long, long>> FindFactAndCitationsForRelationships(IList<long> peopleFilter, bool amongPreferedFactsOnly, bool longOperation = true);


        /// <summary>
        /// These take int ids and return dictionaries keyed by int, while most methods here use
        /// long. A null factTypeIds is the default.
        /// </summary>
        IDictionary<int, IEnumerable<IDataObject>> GetFactsForPeople(IList<int> peopleIds, IList<int> factTypeIds = null, bool onlyPreferred = false);
        IDictionary<int, IEnumerable<IDataObject>> GetFactsForRelationships(IList<int> relationshipsIds, IList<int> factTypeIds = null, bool onlyPreferred = false);
        Tuple<long, long> FindFactsByRegexp(string regexp, long startSearchingFromRowId);

        IList<Tuple<long, long>> GetPeopleAndFactsForPlace(IEnumerable<long> placeIds);
        long GetFactCountAssociatedWithPersons(IList<long> personList);

        IList<Tuple<long, string>> GetFactInfoForSpellCheck();
    }
}
