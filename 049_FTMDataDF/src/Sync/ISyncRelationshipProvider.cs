/*
 * Declares the relationship mapping store. Relationships are read by one person id, by either of
 * two ids, or by ftmID or amtID, and can be added, deleted or given a new amtId.
 */
using System.Collections.Generic;
using FTM.Data.DF.Sync.DataObjects;

namespace FTM.Data.DF.Sync
{
    public interface ISyncRelationshipProvider : ISyncProvider
    {
        List<Relationship> GetRelationshipsForPersonID(long personID);
        List<Relationship> GetRelationshipsByPersonIdOrOtherId(long personID, long otherID);
        Relationship GetRelationshipForFtmID(string ftmID);
        Relationship GetRelationshipForAmtID(string amtID);
        void AddRelationship(Relationship relationship);
        void DeleteRelationshipByAmtID(string amtID);
        void DeleteRelationshipByID(long id);
        void DeleteRelationshipsByPersonId(long personId);
        bool UpdateRelationshipWithBadAmtId(string amtId, string ftmId);
        Relationship GetRelationshipForAmtIdOrFtmId(string amtID, string ftmID);
        /// <summary>
        /// The temporary person-id index is handled by a trio of calls: create, delete and drop.
        /// </summary>
        void CreateTemporaryIndexForPersonId();
        void DeleteTemporaryIndexForPersonId();
        void DropTemporaryIndexForPersonId();
    }
}
