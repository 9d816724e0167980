/*
 * The Fenbera and TreeVault summary panel contracts share one shape: each only receives
 * settings-change notifications.
 */
using System.Windows.Forms;
using FTM.UI.Common.ProgramSettingsInfoChanged;

namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel
{
    public interface IPlanProjectFenberaPanel
    {
        void PreferencesChanged(SettingsChanged info);
    }

    public interface IPlanProjectTreeVaultPanel
    {
        void PreferencesChanged(SettingsChanged info);
    }
}
