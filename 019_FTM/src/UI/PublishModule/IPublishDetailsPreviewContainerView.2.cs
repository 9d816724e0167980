/*
 * Hosts a WinForms preview control for a report type, clears its caption, shows or hides the
 * preview, applies settings and takes focus.
 */
using System.Windows.Forms;
using FTM.UI.Common.ProgramSettingsInfoChanged;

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
