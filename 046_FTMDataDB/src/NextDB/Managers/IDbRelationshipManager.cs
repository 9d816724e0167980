using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data.DF.DataObjectProvider;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the couple relationships of the tree file.
    /// </summary>
    public interface IDbRelationshipManager : IDbDataManager<IDbRelationship>
    {
        IDbRelationship CreateRelationship(IDbPerson person1, IDbPerson person2);
        /// <summary>
        /// Null when the two people share no relationship.
        /// </summary>
        IDbRelationship GetPeopleRelationship(int person1Id, int person2Id);
        void FixRelationShips();
        void IterateRelationship(Action<RelationshipID, PersonID, PersonID> callback);
        int MarriageCount { get; }
        event EventHandler<DataEventArgs> RelationshipSaved;
        IRelationshipProvider RelationshipProvider { get; }
        /// <summary>
        /// A relationship with the given id (0 takes the next free one) between the two people, either of which may be null.
        /// </summary>
        IDbRelationship CreateRelationshipWithID(int id, IDbPerson person1, IDbPerson person2);
        /// <summary>
        /// The relationships of the given people, each once.
        /// </summary>
        IEnumerable<IDbRelationship> GetReleatedRelationshipsSync(IList<int> lookupPersonsIDs, bool isSortedByWife = false);
        /// <summary>
        /// Each person's preferred relationship, by person id.
        /// </summary>
        IDictionary<int, IDbRelationship> GetPreferredRelationships(IList<int> lookupPersonsIDs);
        IDictionary<int, IEnumerable<IDbRelationship>> GetPeopleRelationships(IList<int> lookupPersonsIDs);
    }

    /// <summary>
    /// Relationship lookups of the reports.
    /// </summary>
    public interface IDbRelationshipManagerForReports
    {
        /// <summary>
        /// The relationship ids of each person, by person id.
        /// </summary>
        IDictionary<int, IEnumerable<int>> GetRelationshipsByPersonID(IList<int> lookupPersonsIDs);
    }
}
