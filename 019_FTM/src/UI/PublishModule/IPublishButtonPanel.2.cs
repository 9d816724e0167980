/*
 * Button panel contract: load buttons per category, reset them, refresh component state, apply
 * settings changes and toggle print and share.
 */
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
