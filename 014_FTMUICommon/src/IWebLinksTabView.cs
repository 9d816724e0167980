using FTM.UI.Common.ProgramSettingsInfoChanged;

namespace FTM.UI.Common
{
    public interface IWebLinksTabView
    {
        void PreferencesChanged(SettingsChanged info);

        void RefreshLinks();
    }
}
