/*
 * Declares the note mapping store, where a note is found by owner id, owner type and research-note
 * flag. ownerType defaults to 0 and isResearchNote to false, so a call with just the owner id uses
 * those values.
 */
using System;
using FTM.Data.DF.Sync.DataObjects;

namespace FTM.Data.DF.Sync
{
    public interface ISyncNoteProvider : ISyncProvider
    {
        void DeleteNoteByAmtId(string amtId);
        void DeleteNoteBy(long ownerId, int ownerType = 0, bool isResearchNote = false);
        Note GetNote(long ownerId, int ownerType = 0, bool isResearchNote = false);
        bool UpdateNoteWithBadAmtId(long ownerId, int ownerType, bool isResearchNote, string amtId, string ftmId);
        bool ChangeNoteAmtId(string ftmId, string amtId);
        void AddNote(string amtId, string ftmId, long ownerId, int ownerType, bool isResearchNote, bool isPrivate, DateTime createDate, DateTime modifyDate);
    }
}
