/*
 * Family group sheet edit view contract: it only applies changed program settings.
 */
using FTM.UI.Common.ProgramSettingsInfoChanged;

namespace FTM.UI.PublishModule
{
    public interface IPublishDetailsEditFamilyGroupSheetView
    {
        void PreferencesChanged(SettingsChanged settings);
    }
}
