/*
 * Creates a named custom color group from a list of person IDs and keeps the group ID that the
 * manager returns. Undo deletes that group record. Callers read the new ID through GroupId after
 * execute.
 */
using FTM.Data.NextDB;
using FTM.Shared.Commands;
using System.Collections.Generic;
using System.Drawing;

namespace FTM.Data.Commands.ColorCoding
{
    /// <summary>
    /// Command for creating custom color coding group.
    /// </summary>
    public class CommandCreateCustomGroup: ColorCodingCommand
    {
        private IFtmDatabaseNext _dbNext;
        private Color? _color;
        private string _name;
        private List<long> _personIDs;
        /// <summary>
        /// Stays zero until execute stores the manager's result. Undo skips deletion unless the
        /// value is positive, so undo before execute does nothing.
        /// </summary>
        private long _groupID;

        

        public CommandCreateCustomGroup(IFtmDatabaseNext provider, 
            List<long> personIDs,
            Color? color,
            string name
            )
        {
            _dbNext = provider;
            _color = color;
            _name = name;
            _personIDs = personIDs;
        }

        protected override void DoExecute()
        {
            _groupID = _dbNext.DbPersonGroupManager.CreateGroup(
                _personIDs,
                _color,
                _name
                );
        }

        protected override void DoUnexecute()
        {
            if(_groupID > 0)
            {
                _dbNext.DbPersonGroupManager.DeleteGroupRecord(_groupID);
            }
        }

        public long GroupId()
        {
            return _groupID;
        }
    }
}
