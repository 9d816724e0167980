/*
 * Rewrites a root person's four-color group with four new ID lists, in FF, FM, MF and MM order.
 * Undo restores under the deletion ID that was given to that update. The class is internal to its
 * assembly.
 */
using FTM.Data.NextDB;
using FTM.Shared.Commands;
using System;
using System.Collections.Generic;

namespace FTM.Data.Commands.ColorCoding
{
    /// <summary>
    /// Command for 4-color group recalculation.
    /// </summary>
    internal class CommandRecalculateFourColorGroup: ColorCodingCommand
    {
        private IFtmDatabaseNext _dbNext;
        private long _rootPersonID;
        private List<long> _personsFF;
        private List<long> _personsFM;
        private List<long> _personsMF;
        private List<long> _personsMM;
        private string _deletionID;

        public CommandRecalculateFourColorGroup(IFtmDatabaseNext provider,
            long rootPersonID,
            List<long> personsFF,
            List<long> personsFM,
            List<long> personsMF,
            List<long> personsMM)
        {
            _dbNext = provider;
            _rootPersonID = rootPersonID;
            _personsFF = personsFF;
            _personsFM = personsFM;
            _personsMF = personsMF;
            _personsMM = personsMM;
            // A single GUID per command links execute to its undo. CommandUpdateFourColorGroups
            // calls the same UpdateFourColorGroup with null in this position and undoes by running
            // a second update instead.
            _deletionID = Guid.NewGuid().ToString("N");
        }

        protected override void DoExecute()
        {
            _dbNext.DbPersonGroupManager.UpdateFourColorGroup(_rootPersonID, _personsFF, _personsFM, _personsMF, _personsMM, _deletionID);
        }

        protected override void DoUnexecute()
        {
            _dbNext.DbPersonGroupManager.RestoreAllGroups(_deletionID, false);
        }
    }
}
