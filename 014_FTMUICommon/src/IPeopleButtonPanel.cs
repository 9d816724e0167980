using FTM.UI.Common.ProgramSettingsInfoChanged;

namespace FTM.UI.Common
{
    public interface IPeopleButtonPanel
    {
        void PreferencesChanged(SettingsChanged info);

        void PrivatizeControl(bool privatize);

        void ShowPrintOptions();
    }
}
