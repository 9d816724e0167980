/*
 * Updates a custom color group's color and name, and optionally its members, with a different undo
 * path for each case. With a null person list only color and name change, and the constructor
 * reads the old values so undo can write them back. With a list, the member update runs under an
 * update ID, and undo deletes the group record and then restores by that ID.
 */
using FTM.Data.NextDB;
using FTM.Shared.Commands;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace FTM.Data.Commands.ColorCoding
{
    /// <summary>
    /// Command for updating custom color coding group.
    /// </summary>
    public class CommandUpdateCustomGroup: ColorCodingCommand
    {
        private IFtmDatabaseNext _dbNext;
        private long _groupID;
        private List<long> _persons;
        private string _updateID;
        private Color? _color;
        private string _name;

        private Color? _previuosColor;
        private string _previousName;

        public CommandUpdateCustomGroup(IFtmDatabaseNext provider,
            long groupID,
            List<long> persons,
            Color? color,
            string name)
        {
            _dbNext = provider;
            _groupID = groupID;
            _persons = persons;
            _color = color;
            _name = name;
            
            // The old group is read at construction, not at execute, so the saved color and name
            // are the ones current when the command is built. They are captured only when persons
            // is null.
            if(persons == null)
            {
                var prevGroup = _dbNext.DbPersonGroupManager.GetPersonGroup(groupID);
                _previuosColor = prevGroup.groupColor;
                _previousName = prevGroup.Name;
            }
            _updateID = Guid.NewGuid().ToString("N");
        }

        protected override void DoExecute()
        {
            if(_persons == null)
            {
                _dbNext.DbPersonGroupManager.UpdateCustomGroup(
                    _groupID,
                    _color,
                    _name);
            }
            else
            {
                _dbNext.DbPersonGroupManager.UpdateCustomGroup(
                    _groupID,
                    _persons,
                    _color,
                    _name,
                    _updateID);
            }
        }

        protected override void DoUnexecute()
        {
            if(_persons == null)
            {
                _dbNext.DbPersonGroupManager.UpdateCustomGroup(
                    _groupID,
                    _previuosColor,
                    _previousName);
            }
            else
            {
                // The member path keeps no old color or name. Its undo relies on deleting the
                // record and then restoring whatever was saved under _updateID.
                _dbNext.DbPersonGroupManager.DeleteGroupRecord(_groupID);
                _dbNext.DbPersonGroupManager.RestoreAllGroups(_updateID, false);
            }
        }
    }
}
