using FTM.Data.NextDB;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;

namespace FTM.Data
{
    /// <summary>
    /// Interface for ftm relationship manager.
    /// </summary>
    public interface IFtmRelationshipManager
    {
        /// <summary>
        /// Gets the releated relationships in synchronous execution.
        /// </summary>
        /// <param name="lookupPersonsIDs">The lookup persons Ids.</param>
        /// <returns></returns>
        IEnumerable<IRelationship> GetReleatedRelationshipsSync(IList<int> lookupPersonsIDs, bool isSortedByWife = false);

        /// <summary>
        /// Gets only the preferred relationships for given set ids.
        /// </summary>
        /// <param name="lookupPersonsIDs">The lookup persons Ids.</param>
        /// <returns></returns>
        IDictionary<int, IRelationship> GetPreferredRelationships(IList<int> lookupPersonsIDs);

        /// <summary>
        /// Gets the person relationships.
        /// </summary>
        /// <param name="lookupPersonsIDs">The lookup persons ids.</param>
        /// <returns></returns>
        IDictionary<int, IEnumerable<IRelationship>> GetPeopleRelationships(IList<int> lookupPersonsIDs);
    }
}
