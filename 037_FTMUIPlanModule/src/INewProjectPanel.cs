/*
 * Lets a new-project panel resize its controls and react to changed preferences.
 */
namespace FTM.UI.PlanModule
{
    using System.Windows.Forms;
    using Constants;
    using TaldaTor.Shared;
    using FTM.UI.Common.ProgramSettingsInfoChanged;

    public interface INewProjectPanel
    {
        void ResizeControls();
        void PreferencesChanged(SettingsChanged info);
    }
}
