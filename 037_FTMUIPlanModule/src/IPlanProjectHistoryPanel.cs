/*
 * Lets the history panel react to changed preference settings.
 */
namespace FTM.UI.PlanModule
{
    using FTM.UI.Common.ProgramSettingsInfoChanged;

    public interface IPlanProjectHistoryPanel
    {
        void PreferencesChanged(SettingsChanged info);
    }
}
