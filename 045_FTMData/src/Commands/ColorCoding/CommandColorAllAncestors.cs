/*
 * Colors a list of ancestor IDs as one AncestorsGroup keyed by a person, or deletes that person's
 * AncestorsGroup, and reverses the change on undo. Execute uses the new color and undo uses the
 * previous one, both with the same ID list. A null color on either side selects the delete path
 * instead of CreateGroup.
 */
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.NextDB;
using FTM.Shared.Commands;
using System.Collections.Generic;
using System.Drawing;

namespace FTM.Data.Commands.ColorCoding
{
    /// <summary>
    /// Command for coloring person ancestors for given person.
    /// </summary>
    public class CommandColorAllAncestors: ColorCodingCommand
    {
        private IFtmDatabaseNext _dbNext;
        private long _personID;
        /// <summary>
        /// Null makes execute delete the AncestorsGroup instead of creating one.
        /// </summary>
        private Color? _color;
        /// <summary>
        /// Color to restore on undo; null makes undo delete the group.
        /// </summary>
        private Color? _previuosColor;
        private List<long> _personIDs;

        public CommandColorAllAncestors(IFtmDatabaseNext provider, 
            List<long> personIDs,
            long personID, 
            Color? color,
            Color? previuosColor)
        {
            _dbNext = provider;
            _personID = personID;
            _color = color;
            _previuosColor = previuosColor;
            _personIDs = personIDs;
        }

        protected override void DoExecute()
        {
            if (_color != null)
            {
                // _personIDs become the members, and _personID is the key, the same value
                // DeleteGroup receives on the other path.
                this._dbNext.DbPersonGroupManager.CreateGroup(_personIDs, _color.Value, _personID, PersonGroupType.AncestorsGroup);
            }
            else
            {
                this._dbNext.DbPersonGroupManager.DeleteGroup(_personID, PersonGroupType.AncestorsGroup);
            }
        }

        protected override void DoUnexecute()
        {
            if (_previuosColor != null)
            {
                this._dbNext.DbPersonGroupManager.CreateGroup(
                        _personIDs, _previuosColor.Value, _personID, PersonGroupType.AncestorsGroup);
            }
            else
            {
                this._dbNext.DbPersonGroupManager.DeleteGroup(_personID, PersonGroupType.AncestorsGroup);
            }
        }
    }
}
