/*
 * Minimal view contract: apply changed program settings and take focus.
 */
namespace FTM.UI.PublishModule
{
    public interface IPublishCollectionListView
    {
        void PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged info);
        void ReceiveFocus();
    }
}
