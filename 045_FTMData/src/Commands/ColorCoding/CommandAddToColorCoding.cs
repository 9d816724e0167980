/*
 * Adds a person to a set of color coding groups. Undo does not reverse each addition; it removes
 * the person through a single call keyed by person ID.
 */
using FTM.Data.NextDB;
using FTM.Data.NextDB.Managers;
using FTM.Shared.Commands;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;

namespace FTM.Data.Commands.ColorCoding
{
    /// <summary>
    /// Command for update color coding groups for a person.
    /// </summary>
    public class CommandAddToColorCoding : ColorCodingCommand
    {
        private IFtmDatabaseNext _dbNext;
        private long _personID;
       

        /// <summary>
        /// Each tuple's three items are passed to AddPersonToGroup as its three arguments, in
        /// order. Execute does not read _personID.
        /// </summary>
        private List<Tuple<long, long, GroupType>> _groups;

        /// <summary>
        /// Creates the command.
        /// </summary>
        public CommandAddToColorCoding(IFtmDatabaseNext provider, 
            long personID,
            List<Tuple<long, long, GroupType>> groups)
        {
            _dbNext = provider;
            _personID = personID;
            _groups = groups;
        }

        protected override void DoExecute()
        {
            foreach(var group in _groups)
            {
                _dbNext.DbPersonGroupManager.AddPersonToGroup(group.Item1,
                    group.Item2,
                    group.Item3
                    );
            }
        }

        protected override void DoUnexecute()
        {
            // Undo uses only _personID and never reads _groups, so it calls
            // DeletePersonFromAllGroups rather than undoing each tuple.
            _dbNext.DbPersonGroupManager.DeletePersonFromAllGroups(_personID);
        }
    }
}
