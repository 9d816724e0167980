/*
 * Moves a person's four-color group membership from the current lists to the new ones, and back
 * again on undo. Unlike most color coding commands, it keeps both sides of the change itself and
 * passes null as the last argument of UpdateFourColorGroup. It also overrides the empty base event
 * set.
 */
using FTM.Data.NextDB;
using FTM.Shared.Commands;
using System.Collections.Generic;

namespace FTM.Data.Commands.ColorCoding
{
    public class CommandUpdateFourColorGroups: ColorCodingCommand
    {
        private IFtmDatabaseNext _dbNext;
        private long _personID;
        private List<long> _currentFFIDs;
        private List<long> _currentFMIDs;
        private List<long> _currentMFIDs;
        private List<long> _currentMMIDs;
        private List<long> _newFFIDs;
        private List<long> _newFMIDs;
        private List<long> _newMFIDs;
        private List<long> _newMMIDs;

        public CommandUpdateFourColorGroups(IFtmDatabaseNext provider,
            long personID,
            List<long> currentFFIDs,
            List<long> currentFMIDs,
            List<long> currentMFIDs,
            List<long> currentMMIDs,
            List<long> newFFIDs,
            List<long> newFMIDs,
            List<long> newtMFIDs,
            List<long> newMMIDs)
        {
            _dbNext = provider;
            _personID = personID;
            _currentFFIDs = currentFFIDs;
            _currentFMIDs = currentFMIDs;
            _currentMFIDs = currentMFIDs;
            _currentMMIDs = currentMMIDs;
            _newFFIDs = newFFIDs;
            _newFMIDs = newFMIDs;
            // The newtMFIDs parameter feeds _newMFIDs. The lists follow the order FF, FM, MF, MM,
            // which is the order UpdateFourColorGroup takes them.
            _newMFIDs = newtMFIDs;
            _newMMIDs = newMMIDs;
        }

        /// <summary>
        /// Both execute and undo raise DataObjectListChanged and ActiveDataObjectChanged instead of
        /// the base class's zero.
        /// </summary>
        public override EventsToFire EventsToFireAfterExecute
        {
            get
            {
                return EventsToFire.DataObjectListChanged | EventsToFire.ActiveDataObjectChanged;
            }
        }
        public override EventsToFire EventsToFireAfterUnexecute
        {
            get
            {
                return EventsToFire.DataObjectListChanged | EventsToFire.ActiveDataObjectChanged;
            }
        }

        protected override void DoExecute()
        {
            _dbNext.DbPersonGroupManager.UpdateFourColorGroup(_personID,
                _newFFIDs, _newFMIDs, _newMFIDs, _newMMIDs, null);
        }

        protected override void DoUnexecute()
        {
            // Undo is a second update back to the current lists, so it depends on those lists
            // matching the group as it was before execute.
            _dbNext.DbPersonGroupManager.UpdateFourColorGroup(_personID,
                _currentFFIDs, _currentFMIDs, _currentMFIDs, _currentMMIDs, null);
        }
    }
}
