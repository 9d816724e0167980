/*
 * Partial settings class declaring handlers for setting-changing and settings-saving events, both
 * with empty bodies.
 */
namespace FTM.UI.TreeSharingModule.Properties {
    using System.ComponentModel;
    using System.Configuration;

    public sealed partial class Settings {

        private void SettingChangingEventHandler(object sender, SettingChangingEventArgs e) {
        }

        private void SettingsSavingEventHandler(object sender, CancelEventArgs e) {
        }
    }
}
