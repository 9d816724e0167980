/*
 * Applies or removes a four-color coding of a root person's ancestors through the database's
 * person group manager, and reverses it on undo. The constructor captures four ID lists and two
 * color tuples. Execute writes the new tuple and undo writes the previous one, each against the
 * same four lists. A null tuple on either side deletes the root's FourColor group instead of
 * creating it.
 */
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.NextDB;
using FTM.Shared.Commands;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace FTM.Data.Commands.ColorCoding
{
    // command for coloring person ancestors for given person
    public class Command4ColorAncestors: ColorCodingCommand
    {
        private IFtmDatabaseNext _dbNext;
        private long _rootPersonID;
        /// <summary>
        /// New colors, in list order: Item1 goes with the FF list, Item2 with FM, Item3 with MF and
        /// Item4 with MM. Null turns execute into a delete.
        /// </summary>
        private Tuple<Color, Color, Color, Color> _colors;
        /// <summary>
        /// Colors to write back on undo; null makes undo delete the root's FourColor group.
        /// </summary>
        private Tuple<Color, Color, Color, Color> _previousColors;
        private List<long> _personFFIDs;
        private List<long> _personFMIDs;
        private List<long> _personMFIDs;
        private List<long> _personMMIDs;

        public Command4ColorAncestors(IFtmDatabaseNext provider,
            long rootPersonID,
            List<long> personFFIDs,
            List<long> personFMIDs,
            List<long> personMFIDs,
            List<long> personMMIDs,
            Tuple<Color, Color, Color, Color> colors,
            Tuple<Color, Color, Color, Color> previousColors)
        {
            _dbNext = provider;
            _rootPersonID = rootPersonID;
            _colors = colors;
            _previousColors = previousColors;
            _personFFIDs = personFFIDs;
            _personFMIDs = personFMIDs;
            _personMFIDs = personMFIDs;
            _personMMIDs = personMMIDs;
        }

        protected override void DoExecute()
        {
            if (_colors != null)
            {
                _dbNext.DbPersonGroupManager.CreateGroup(_personFFIDs, 
                    _colors.Item1, 
                    _personFMIDs, 
                    _colors.Item2,
                    _personMFIDs,
                    _colors.Item3,
                    _personMMIDs,
                    _colors.Item4,
                    _rootPersonID);
            }
            else
            {
                _dbNext.DbPersonGroupManager.DeleteGroup(_rootPersonID, PersonGroupType.FourColor);
            }
        }

        /// <summary>
        /// Undo reuses the lists passed to the constructor, so only the colors differ from what
        /// execute wrote.
        /// </summary>
        protected override void DoUnexecute()
        {
            if (_previousColors != null)
            {
                _dbNext.DbPersonGroupManager.CreateGroup(_personFFIDs,
                    _previousColors.Item1,
                    _personFMIDs,
                    _previousColors.Item2,
                    _personMFIDs,
                    _previousColors.Item3,
                    _personMMIDs,
                    _previousColors.Item4,
                    _rootPersonID);
            }
            else
            {
                _dbNext.DbPersonGroupManager.DeleteGroup(_rootPersonID, PersonGroupType.FourColor);
            }
        }
    }
}
