using System.Windows;

namespace FTM.UI.Extra.Registration
{
    /// <summary>
    /// Marks a window drawn without a title bar as a dialog, so that styles can give it a dialog's
    /// look.
    /// </summary>
    public static class DialogService
    {
        public static readonly DependencyProperty IsDialogProperty =
            DependencyProperty.RegisterAttached("IsDialog", typeof(bool), typeof(DialogService), new PropertyMetadata(false));

        public static void SetIsDialog(DependencyObject element, bool value) => element.SetValue(IsDialogProperty, value);
    }
}
