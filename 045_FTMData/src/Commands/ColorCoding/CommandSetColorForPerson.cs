/*
 * Sets or clears one person's CommonGroup color and reverses it on undo. Execute creates the group
 * with the new color, or deletes it when the color is null. Undo does the same with the previous
 * color.
 */
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.NextDB;
using FTM.Shared.Commands;
using System.Drawing;

namespace FTM.Data.Commands.ColorCoding
{
    /// <summary>
    /// Command for setting color for the common group for one person.
    /// </summary>
    public class CommandSetColorForPerson: ColorCodingCommand
    {
        private IFtmDatabaseNext _dbNext;
        private long _personID;
        private Color? _color;
        /// <summary>
        /// Null makes undo delete the person's CommonGroup instead of recreating it.
        /// </summary>
        private Color? _previuosColor;

        public CommandSetColorForPerson(IFtmDatabaseNext provider, long personID, Color? color, Color? previuosColor)
        {
            _dbNext = provider;
            _personID = personID;
            _color = color;
            _previuosColor = previuosColor;
        }

        protected override void DoExecute()
        {
            if (_color != null)
            {
                // This two-argument CreateGroup overload takes no group type, while the delete
                // path names CommonGroup explicitly.
                _dbNext.DbPersonGroupManager.CreateGroup(_personID, _color.Value);
            }
            else
            {
                _dbNext.DbPersonGroupManager.DeleteGroup(_personID, PersonGroupType.CommonGroup);
            }
        }

        protected override void DoUnexecute()
        {
            if (_previuosColor != null)
            {
                _dbNext.DbPersonGroupManager.CreateGroup(_personID, _previuosColor.Value);
            }
            else
            {
                _dbNext.DbPersonGroupManager.DeleteGroup(_personID, PersonGroupType.CommonGroup);
            }
        }
    }
}
