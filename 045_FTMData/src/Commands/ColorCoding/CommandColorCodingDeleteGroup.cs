/*
 * Deletes one color coding group by its ID under a fresh deletion ID, and on undo restores what
 * was deleted under that ID.
 */
using FTM.Data.NextDB;
using FTM.Shared.Commands;
using System;

namespace FTM.Data.Commands.ColorCoding
{
    /// <summary>
    /// Command for deleting the colors groups for person.
    /// </summary>
    public class CommandColorCodingDeleteGroup: ColorCodingCommand
    {
        private IFtmDatabaseNext _dbNext;
        private long _groupID;
        private string deletionID;

        public CommandColorCodingDeleteGroup(IFtmDatabaseNext provider,
            long groupID)
        {
            _dbNext = provider;
            _groupID = groupID;
            // A new hyphen-free GUID per command pairs this delete with its undo. Undo passes
            // false to RestoreAllGroups, where the clear-all command passes true.
            deletionID = Guid.NewGuid().ToString("N");
        }


        protected override void DoExecute()
        {
            _dbNext.DbPersonGroupManager.DeleteGroup(_groupID, deletionID);
        }

        protected override void DoUnexecute()
        {
            _dbNext.DbPersonGroupManager.RestoreAllGroups(deletionID, false);
        }        
    }
}
