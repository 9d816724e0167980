/*
 * Contract for a button panel loaded per category string, whose state follows preference changes
 * and print/share enabling.
 */
using FTM.UI.Common;
using FTM.UI.Common.ProgramSettingsInfoChanged;

namespace FTM.UI.PublishModule
{
    public interface IPublishButtonPanel
    {
        void LoadButtons(string category);
        void ResetButtons();
        void UpdateUIComponentsState();



        void PreferencesChanged(SettingsChanged settingsChanged);


        void EnablePrintShare(bool enable);
    }
}
