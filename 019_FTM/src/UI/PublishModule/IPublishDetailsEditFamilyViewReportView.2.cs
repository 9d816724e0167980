/*
 * Family view report edit view contract: it only applies changed program settings.
 */
using FTM.UI.Common.ProgramSettingsInfoChanged;

namespace FTM.UI.PublishModule
{
    public interface IPublishDetailsEditFamilyViewReportView
    {
        void PreferencesChanged(SettingsChanged settings);
    }
}
