using FTM.UI.Common.ProgramSettingsInfoChanged;

namespace FTM.UI.Common
{
    public interface ITaskTabView
    {
        void PreferencesChanged(SettingsChanged info);

        void RefreshTasks();
    }
}
