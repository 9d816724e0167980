/*
 * Adds at most one extra tab to the program settings tab workspace, in a breakout or a puzzle
 * variant. The variant is chosen through the static ProgramSettingsOtherTab.Breakout flag, which
 * is set before the tab is created. The puzzle path also stores the work item's data service for
 * later use.
 */
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.CompositeUI.Collections;
using FTM.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    public class ProgramSettingsWarningsTabPresenter : Presenter<IProgramSettingsWarningsTab>
    {
        /// <summary>
        /// Static and shared by all presenters; only AddPuzzleTab assigns it, by casting the
        /// registered IDataService.
        /// </summary>
        public static DataManager DataManager;
        private ProgramSettingsOtherTab _otherTab;

        public bool HasOtherTab
        {
            get
            {
                // Becomes true after either Add method runs, so any later call to either one does
                // nothing.
                return (_otherTab != null);
            }
        }

        public void AddBreakoutTab()
        {
            if (_otherTab == null)
            {
                // Set before AddNew so the new tab can read which variant it is.
                ProgramSettingsOtherTab.Breakout = true;
                _otherTab = WorkItem.Items.AddNew<ProgramSettingsOtherTab>();
                WorkItem.Workspaces["TabWorkSpaceProgramSettings"].Show(_otherTab);
            }
        }

        public void AddPuzzleTab()
        {
            if (_otherTab == null)
            {
                DataManager = (DataManager)WorkItem.Services.Get<IDataService>();
                ProgramSettingsOtherTab.Breakout = false;
                _otherTab = WorkItem.Items.AddNew<ProgramSettingsOtherTab>();
                WorkItem.Workspaces["TabWorkSpaceProgramSettings"].Show(_otherTab);
            }
        }
    }
}
