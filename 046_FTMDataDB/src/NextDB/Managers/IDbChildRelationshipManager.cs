using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the child-to-relationship links of the tree file.
    /// </summary>
    public interface IDbChildRelationshipManager : IDbDataManager<IDbChildRelationship>
    {
        IDbChildRelationship CreateChildRelationship(IDbPerson person, IDbRelationship relationship);
        void ClearChildSortOrder();
        void IterateChildRelationship(Action<RelationshipID, PersonID> callback);
        event EventHandler<DataEventArgs> ChildRelationshipSaved;
    }
}
