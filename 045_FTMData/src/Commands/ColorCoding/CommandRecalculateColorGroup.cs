/*
 * Replaces the members of one color group with a new person list. Undo restores by the deletion ID
 * that was passed to the update.
 */
using FTM.Data.NextDB;
using FTM.Shared.Commands;
using System;
using System.Collections.Generic;

namespace FTM.Data.Commands.ColorCoding
{
    /// <summary>
    /// Command for recalculation of color coded group.
    /// </summary>
    public class CommandRecalculateColorGroup: ColorCodingCommand
    {
        private IFtmDatabaseNext _dbNext;
        private long _groupID;
        private List<long> _persons;
        private string _deletionID;

        public CommandRecalculateColorGroup(IFtmDatabaseNext provider,
            long groupID,
            List<long> persons)
        {
            _dbNext = provider;
            _groupID = groupID;
            _persons = persons;
            // A fresh hyphen-free GUID is handed to UpdateGroup so that undo can pass the same ID
            // to RestoreAllGroups.
            _deletionID = Guid.NewGuid().ToString("N");
        }

        protected override void DoExecute()
        {
            _dbNext.DbPersonGroupManager.UpdateGroup(_groupID, _persons, _deletionID);
        }

        protected override void DoUnexecute()
        {
            _dbNext.DbPersonGroupManager.RestoreAllGroups(_deletionID, false);
        }
    }
}
