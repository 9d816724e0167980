using System;
using System.Collections.Generic;
using FTM.Data.DF.Sync.DataObjects;

namespace FTM.Data.DF.Sync
{
    /// <summary>
    /// Maps a local citation id to one or more online citation ids, so lookups by local id return
    /// lists.
    /// </summary>
    public interface ISyncCitationProvider : ISyncProvider
    {
        Citation GetCitation(string amtId);
        /// <summary>
        /// Returns every online id tied to one local citation, since a single citation can have
        /// several online copies.
        /// </summary>
        List<string> GetAmtIds(long citationId);
        List<Citation> GetCitations(long citationId);
        List<Citation> GetCitationsForOwner(long ownerId);
        List<string> GetCitationAmtIdsForOwner(long ownerId);
        long GetCitationId(string amtId);
        void DeleteCitationByAmtId(string amtId);
        void DeleteCitationsByOwnerId(long ownerId);
        /// <summary>
        /// Returns a bool, so callers can tell whether a row matching the online id was there to
        /// rewrite.
        /// </summary>
        bool UpdateCitationWithBadFtmId(string amtId, string ftmId, long citationId, long ownerId);
        void AddCitation(string ftmId, string amtId, long citationId, long ownerId, DateTime createDate, DateTime modifyDate);
        void AddCitation(string ftmId, string amtId, long citationId, long ownerId, DateTime createDate, DateTime modifyDate, int mapState);

        /// <summary>
        /// A record still written by a bulk sync has a map state (IsTemplate); the sync clears it
        /// when it is done with the record.
        /// </summary>
        bool IsTemplate(string amtId);
        void SetIsTemplateToNull(string amtId);
        void ClearAllIsTeplate();
    }

    /// <summary>
    /// Tracks where a citation is attached, keyed by citation, person and fact together.
    /// </summary>
    public interface ISyncCitationReferenceProvider : ISyncProvider
    {
        void DeleteByFactId(long factId);
        void DeleteByAmtId(string amtId);
        void DeleteByCitationIdAndPersonId(long citationId, long personId);
        /// <summary>
        /// All three ids must match; narrower deletes are available through the other methods.
        /// </summary>
        void DeleteBy(long citationId, long personId, long factId);
        List<CitationReference> GetCitationReferencesForCitationId(long citationId);
        List<CitationReference> GetCitationReferencesForFactId(long factId);
        List<CitationReference> GetCitationReferences(long citationId, long personId);
        List<CitationReference> GetCitationReferencesForFactIdAndPersonId(long factId, long personId);
        CitationReference GetCitationReference(string amtId);
        string GetCitationAmtId(long citationId, long factId, long personId);
        void AddCitationReference(string ftmId, string amtId, long factId, long personId, long citationId, DateTime createDate, DateTime modifyDate);
        /// <summary>
        /// Here the local id is the key and the online id is the value replaced, the reverse of the
        /// citation version.
        /// </summary>
        bool UpdateCitationReferenceWithBadAmtId(string ftmId, string amtId);
        bool UpdateCitationReference(string amtId, string ftmId, long citationId);

        /// <summary>
        /// Rewrites the link of this online id: its local id, fact, person and citation.
        /// </summary>
        bool UpdateCitationReference(string ftmId, string amtId, long factId, long personId, long citationId);

        /// <summary>
        /// Rewrites the link of this local id whose online id differs: online id, person, fact and
        /// citation.
        /// </summary>
        bool UpdateCitationReferenceWithBadAmtId(string ftmId, string amtId, long personId, long factId, long citationId);
    }
}
