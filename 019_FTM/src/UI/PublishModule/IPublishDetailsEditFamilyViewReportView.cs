/*
 * Contract for a family view report edit view; its single member reacts to changed program
 * settings.
 */
using FTM.Shared;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using FTM.UI.Common;
using FTM.UI.Common.ProgramSettingsInfoChanged;


namespace FTM.UI.PublishModule
{
    public interface IPublishDetailsEditFamilyViewReportView
    {
        void PreferencesChanged(SettingsChanged settings);

    }
}
