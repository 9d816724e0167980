/*
 * Relationship provider that maps relationships to people and walks all relationships through a
 * callback taking three longs. It also gathers related, preferred and per-person relationships for
 * int person ids.
 */
using System;
using System.Collections.Generic;
using FTM.Data.DF.DataObjects;

namespace FTM.Data.DF.DataObjectProvider
{
    public interface IRelationshipProvider : IDataObjectProvider
    {
        IList<long> GetPersonForRelationship(long relationshipId);
        /// <summary>
        /// useMainOperationQueue is optional and false by default.
        /// </summary>
        void IterateRelationship(Action<long,long,long> callback, bool useMainOperationQueue = false);

        IEnumerable<IDataObject> GetReleatedRelationships(IList<int> lookupPersonsIDs, bool isSortedByWife=false);

        IDictionary<int, IDataObject> GetPreferredRelationships(IList<int> lookupPersonsIDs);
        IDictionary<int, IEnumerable<IDataObject>> GetPeopleRelationships(IList<int> lookupPersonsIDs);
        void FixRelationShips();
    }
}
