/*
 * Deletes all color coding groups under a fresh deletion ID, and on undo restores them by that ID.
 */
using FTM.Data.NextDB;
using FTM.Shared.Commands;
using System;

namespace FTM.Data.Commands.ColorCoding
{
    /// <summary>
    /// Command to clear all coloring records
    /// </summary>
    public class CommandClearAllColors: ColorCodingCommand
    {
        private IFtmDatabaseNext _dbNext;
        private string deletionID;

        public CommandClearAllColors(IFtmDatabaseNext provider)
        {
            _dbNext = provider;
            // A new GUID per command, written without hyphens. It tags this clear so undo can name
            // it to RestoreAllGroups, which is called here with true.
            deletionID = Guid.NewGuid().ToString("N");
        }

        protected override void DoExecute()
        {
            _dbNext.DbPersonGroupManager.DeleteAllGroups(deletionID);
        }

        protected override void DoUnexecute()
        {
            _dbNext.DbPersonGroupManager.RestoreAllGroups(deletionID, true);
        }
    }
}
