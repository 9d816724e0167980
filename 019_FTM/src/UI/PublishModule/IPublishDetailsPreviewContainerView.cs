/*
 * Contract for a container hosting a WinForms preview control for a given report type. It can
 * clear its caption, take focus, follow preference changes, and show or hide the preview.
 */
using System.Windows.Forms;
using FTM.UI.Common;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.PublishModule.Models;


namespace FTM.UI.PublishModule
{
    public interface IPublishDetailsPreviewContainerView
    {
        void SetPreviewControl(UserControl previewControl, string reportType);
        void ClearCaption();
        void PreferencesChanged(SettingsChanged info);
        void ReceiveFocus();
        void HidePreview();
        void ShowPreview();
    }
}
