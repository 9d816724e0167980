/*
 * Contract for an edit panel that hosts a WinForms edit control for a report type string, sets its
 * caption, and shows or hides a preview.
 */
using System.Windows.Forms;
using FTM.Shared;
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
