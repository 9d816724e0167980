using FTM.Data.NextDB;
using FTM.Shared.Commands;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FTM.Data.Commands.ColorCoding
{
    /// <summary>
    /// This command is called when a person is deleted
    /// from the database to delete color coding groups.
    /// When it is called the person is already marked as deleted.
    /// </summary>
    public class CommandDeleteColorCodingPerson: ColorCodingCommand
    {
        /// <summary>
        /// Lists the groups the person belonged to, so undo can re-add the memberships.
        /// </summary>
        private IFtmDatabaseNext _dbNext;
        private long _personID;
        private List<long> _personGroups;
        private string _deletionID;

        public CommandDeleteColorCodingPerson(IFtmDatabaseNext provider,
            long personID,
            List<long> personGroups)
        {
            _dbNext = provider;
            _personID = personID;
            _personGroups = personGroups;
            _deletionID = Guid.NewGuid().ToString("N");
        }

        protected override void DoExecute()
        {
            // Groups are deleted under the deletion ID first, then memberships are removed. Undo
            // reverses this order.
            _dbNext.DbPersonGroupManager.DeleteGroups(_personID, _deletionID);
            _dbNext.DbPersonGroupManager.DeletePersonFromAllGroups(_personID);
        }

        protected override void DoUnexecute()
        {
            foreach(var pg in _personGroups)
            {
                // Memberships are re-added before the tagged groups are restored.
                _dbNext.DbPersonGroupManager.AddPersonToGroup(pg, _personID);
            }
            _dbNext.DbPersonGroupManager.RestoreAllGroups(_deletionID, false);
        }
    }
}
