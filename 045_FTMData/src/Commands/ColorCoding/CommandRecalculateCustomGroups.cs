using FTM.Data.NextDB;
using FTM.Shared.Commands;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FTM.Data.Commands.ColorCoding
{
    /// <summary>
    /// Command for recalculating custom color coding groups.
    /// It has to be called when a person is deleted from
    /// the database.
    /// </summary>
    public class CommandRecalculateCustomGroups: ColorCodingCommand
    {
        private IFtmDatabaseNext _dbNext;
        /// <summary>
        /// Never assigned, so it keeps its default value.
        /// </summary>
        private long _groupID;
        private List<long> _deletedPersons;
        private string _deletionID;

        public CommandRecalculateCustomGroups(IFtmDatabaseNext provider, 
            List<long> deletedPersons)
        {
            _dbNext = provider;
            _deletedPersons = deletedPersons;
            _deletionID = Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Removes the deleted people from the custom groups under the deletion ID.
        /// </summary>
        protected override void DoExecute()
        {
            _dbNext.DbPersonGroupManager.RecalculateCustomGroups(_deletedPersons, _deletionID);
        }

        protected override void DoUnexecute()
        {
            _dbNext.DbPersonGroupManager.RestoreAllGroups(_deletionID, false);
        }
    }
}
