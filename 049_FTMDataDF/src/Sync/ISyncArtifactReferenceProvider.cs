/*
 * Declares the store that links an ftmId to an amtId for artifacts, keyed further by person, owner
 * and a numeric type. It extends ISyncProvider, so every implementer also offers the two single-id
 * lookups. Records are added, looked up by id, person or owner and type, checked for existence,
 * and deleted by several key combinations.
 */
using System;
using System.Collections.Generic;
using FTM.Data.DF.Sync.DataObjects;

namespace FTM.Data.DF.Sync
{
    public interface ISyncArtifactReferenceProvider : ISyncProvider
    {
        /// <summary>
        /// The two overloads differ only in int versus long person and owner ids, so callers
        /// holding int ids bind here without a cast.
        /// </summary>
        void AddArtifactReference(string ftmId, string amtId, int personId, int ownerId, int type, DateTime createDate, DateTime modifyDate);
        void AddArtifactReference(string ftmId, string amtId, long personId, long ownerId, int type, DateTime createDate, DateTime modifyDate);
        string GetArtifactReferenceFtmId(string amtId, long ownerId, int type);
        List<ArtifactReference> GetArtifactReferencesByAmtId(string amtId);
        List<ArtifactReference> GetArtifactReferencesByAmtIdAndPersonId(string amtId, long personId);
        List<ArtifactReference> GetArtifactReferencesByPersonId(long personId);
        List<ArtifactReference> GetArtifactReferencesByFtmIdAndOwnerIdOfType(string ftmId, long ownerId, int type);
        /// <summary>
        /// The first Exists overload matches on amtId, owner and type alone, while the second also
        /// requires the ftmId.
        /// </summary>
        bool Exists(string amtId, long ownerId, int type);
        bool Exists(string amtId, string ftmId, long ownerId, int type);

        void DeleteByOwnerOfType(long ownerId, int type);
        void DeleteByPersonAndOwnerOfType(long personId, long ownerId, int type);
        void DeleteByAmtIdAndOwnerOfType(string amtId, long ownerId, int type);
        void DeleteByAmtId(string amtId);
        void DeleteByPersonFtmId(long ftmId);
    }
}
