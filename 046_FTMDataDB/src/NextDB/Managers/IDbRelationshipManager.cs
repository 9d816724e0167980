using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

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
    }
}
