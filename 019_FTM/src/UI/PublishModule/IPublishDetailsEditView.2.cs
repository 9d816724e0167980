/*
 * Hosts a WinForms edit control for a report type, sets the caption, shows or hides the preview,
 * applies settings and takes focus.
 */
using System.Windows.Forms;
using FTM.UI.Common.ProgramSettingsInfoChanged;

namespace FTM.UI.PublishModule
{
    public interface IPublishDetailsEditView
    {
        void SetEditControl(UserControl editControl, string reportType);
        void PreferencesChanged(SettingsChanged info);
        void ReceiveFocus();
        void ShowPreview();
        void HidePreview();
        void SetCaptionText(string captionText);
    }
}
