/*
 * View model for a dialog that asks whether to associate files with the application, with OK,
 * Cancel and a do-not-show-again checkbox. The constructor fills every caption from localized
 * strings and preloads the checkbox from Shared.Settings. Both commands take the dialog window as
 * their parameter. Each saves the checkbox back to settings and then closes the window by setting
 * DialogResult, true for OK and false for Cancel.
 */
using FTM.Shared;
using FTM.Shared.ViewModels;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace FTM.UI.Extra.FileAssociation
{
    public class FileAssociationDialogVM : ViewModelBase
    {
        private string _dialogTitle;

        private BitmapSource _messageIcon;

        private bool _doNotShowAgain;

        private string _textDontShowAgain;
        private string _textOkButton;

        private string _textMessageTitle;
        private string _textMessage;

        private string _textCancelButton;
        public string DialogTitle
        {
            get { return _dialogTitle; }
            set { _dialogTitle = value; RaisePropertyChanged("DialogTitle"); }
        }
        public BitmapSource MessageIcon
        {
            get { return _messageIcon; }
            private set { _messageIcon = value; RaisePropertyChanged("MessageIcon"); }
        }
        public bool DoNotShowAgain
        {
            get { return _doNotShowAgain; }
            set { _doNotShowAgain = value; RaisePropertyChanged("DoNotShowAgain"); }
        }
        public string TextDontShowAgain
        {
            get { return _textDontShowAgain; }
            private set { _textDontShowAgain = value; RaisePropertyChanged("TextDontShowAgain"); }
        }
        public string TextOkButton
        {
            get { return _textOkButton; }
            private set { _textOkButton = value; RaisePropertyChanged("TextOkButton"); }
        }
        public string TextMessageTitle
        {
            get { return _textMessageTitle; }
            private set { _textMessageTitle = value; RaisePropertyChanged("TextMessageTitle"); }
        }
        public string TextMessage
        {
            get { return _textMessage; }
            private set { _textMessage = value; RaisePropertyChanged("TextMessage"); }
        }
        public string TextCancelButton
        {
            get { return _textCancelButton; }
            private set { _textCancelButton = value; RaisePropertyChanged("TextCancelButton"); }
        }


        public FileAssociationDialogVM()
        {
            DialogTitle = GlobalStrings.WindowTitleBlank;
            // Converts the standard Information icon to a WPF BitmapSource; an empty Int32Rect
            // takes the whole icon, and FromEmptyOptions keeps its native size.
            MessageIcon = Imaging.CreateBitmapSourceFromHIcon(SystemIcons.Information.Handle, new Int32Rect(), BitmapSizeOptions.FromEmptyOptions());
            TextOkButton = GlobalStrings.OK;
            TextCancelButton = GlobalStrings.Cancel;
            TextDontShowAgain = GlobalStrings.DontAskAgainText;
            // Both resource strings are format patterns, and the blank window title fills their
            // placeholder.
            TextMessageTitle = string.Format(Properties.Resources.FTMnotAssociated, GlobalStrings.WindowTitleBlank);
            TextMessage = string.Format(Properties.Resources.WantAssociate, GlobalStrings.WindowTitleBlank);
            DoNotShowAgain = FTM.Shared.Settings.Default.DontShowFileAssociationDialog;
        }

        private RelayCommand<Window> _okCommand;
        public RelayCommand<Window> OkCommand
        {
            get { return _okCommand ?? (_okCommand = new RelayCommand<Window>(AssociateExecute)); }
        }

        private RelayCommand<Window> _cancelCommand;
        public RelayCommand<Window> CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new RelayCommand<Window>(Cancel)); }
        }

        /// <summary>
        /// Setting DialogResult closes a window opened with ShowDialog and becomes its return
        /// value; WPF throws if the window was not shown as a dialog.
        /// </summary>
        private void AssociateExecute(Window dialog)
        {
            SaveUserChoise();
            dialog.DialogResult = true;
        }

        private void Cancel(Window dialog)
        {
            SaveUserChoise();
            dialog.DialogResult = false;
        }

        /// <summary>
        /// Stores the checkbox whether the user accepted or cancelled, so ticking it and pressing
        /// Cancel still saves true.
        /// </summary>
        private void SaveUserChoise()
        {
            FTM.Shared.Settings.Default.DontShowFileAssociationDialog = DoNotShowAgain;
            FTM.Shared.Settings.Default.Save();
        }
    }
}
