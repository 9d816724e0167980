/*
 * Tasks panel contract to refresh and select tasks, show a wait state, and follow preference
 * changes.
 */
using System.Windows.Forms;

namespace FTM.UI.PlanModule
{
    using FTM.UI.Common.ProgramSettingsInfoChanged;
    using TaldaTor.Shared;
    using TaldaTor.Shared.Interfaces;

    public interface IPlanProjectTasksPanel
    {
        void PreferencesChanged(SettingsChanged info);
        void RefreshTasks();
        void SelectTask(ITask task);
        void Wait(bool wait);
    }
}
