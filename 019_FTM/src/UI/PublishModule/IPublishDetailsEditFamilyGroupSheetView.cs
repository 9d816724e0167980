/*
 * Contract for a family group sheet edit view; its only member reacts to preference changes.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using FTM.UI.Common.ProgramSettingsInfoChanged;

namespace FTM.UI.PublishModule
{
    public interface IPublishDetailsEditFamilyGroupSheetView
    {
        void PreferencesChanged(SettingsChanged settings);

    }
}
