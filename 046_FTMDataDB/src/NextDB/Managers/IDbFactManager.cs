using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the facts of people and relationships of the tree file.
    /// </summary>
    public interface IDbFactManager : IDbDataManager<IDbFact>
    {
        /// <summary>
        /// Copies the fact under another fact type.
        /// </summary>
        IDbDataObject CreateFactByOriginalWithNewFactType(IDbFact original, int factTypeId);
        IList<IDbFact> GetFacts(IDbDataObject dataObject, int factTypeId);
        IList<int> GetFactIDs(IDbDataObject dataObject);
        IDbDataObject GetAssociatedObject(IDbFact fact);
        bool SetFactPreferred(IDbDataObject dataObject, IDbFact fact);
        /// <summary>
        /// Fact types listed in excludeFactTypes are left out of the result.
        /// </summary>
        IDictionary<string, int> GetFactDescriptions(int[] excludeFactTypes);
        /// <summary>
        /// Each tuple holds the owner id, the fact id and the citation id.
        /// </summary>
        IList<Tuple<long, long, long>> FindFactAndCitationsForPeople(IList<long> peopleFilter, bool amongPreferedFactsOnly, bool longOperation = true);
        IList<Tuple<long, long, long>> FindFactAndCitationsForRelationships(IList<long> peopleFilter, bool amongPreferedFactsOnly, bool longOperation = true);
        /// <summary>
        /// The cited facts of these people, each with its citation and person.
        /// </summary>
        IList<Data.FindFactAndCitationsForPersonSearchResult> FindFactAndCitationsForPeople(IList<int> peopleFilter, bool amongPreferedFactsOnly);
        /// <summary>
        /// The cited facts of these people's relationships, once for each partner among the people.
        /// </summary>
        IList<Data.FindFactAndCitationsForPersonSearchResult> FindFactAndCitationsForRelationships(IList<int> peopleFilter, bool amongPreferedFactsOnly);
        bool PersonHasAKA(int id);
        IEnumerable<int> PeopleWithAKA { get; }
        event EventHandler<DataEventArgs> FactSaved;
        IList<IDbFact> GetAllFactsOfType(int factTypeId);
        /// <summary>
        /// The facts of each person (relationship) by its id, of the given types only when some are given.
        /// </summary>
        IDictionary<int, IEnumerable<IDbFact>> GetFactsForPeople(IList<int> peopleIds, IList<int> factTypeIds = null, bool onlyPreferred = false);
        IDictionary<int, IEnumerable<IDbFact>> GetFactsForRelationships(IList<int> relationshipsIds, IList<int> factTypeIds = null, bool onlyPreferred = false);
        /// <summary>
        /// The number of facts the given people own.
        /// </summary>
        int GetFactCountAssociatedWithPersons(IList<int> personIds);
        /// <summary>
        /// Each person's fact held at one of the places.
        /// </summary>
        IList<Tuple<IDbPerson, IDbFact>> GetPersonsFactsForPlace(IEnumerable<long> placeIds);
    }

    /// <summary>
    /// Fact lookups of the reports.
    /// </summary>
    public interface IDbFactManagerForRepors
    {
        /// <summary>
        /// The facts of the people that no citation documents, with their person ids.
        /// </summary>
        IEnumerable<Tuple<int, IDbFact>> GetPersonFactsForUnDocumentedFactsReport(IEnumerable<int> personIds, bool preferredOnly);
    }
}
