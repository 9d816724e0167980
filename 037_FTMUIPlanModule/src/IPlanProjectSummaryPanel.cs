/*
 * Summary panel contract that shows the tree's filename, its people, file information and backup
 * date. It also refreshes its statistics and component states.
 */
using System.IO;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PlanModule
{
    using FTM.UI.Common.ProgramSettingsInfoChanged;

    public interface IPlanProjectSummaryPanel
    {
        void DisplayFtmFilename(string ftmDbFilename);
        void DisplayFirstPerson(IPerson person);
        void DisplayCurrentPerson(IPerson person);
        void DisplayFileInfo(FileInfo fi);
        void DisplayBackupDate(string date);
        void UpdateUIComponentsState();
        void PreferencesChanged(SettingsChanged info);
        void LoadFileStatistics();
    }
}
