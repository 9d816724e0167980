/*
 * Window code-behind for the upload dialog. The constructor builds the view model and passes the
 * window's Close method as its close action, so the view model's commands close the window. After
 * the window is shut, the caller reads the outcome through ShowDialog's return value, AutoSync and
 * SyncImportOptions, all taken from the view model. Pastes into the tree name box are taken over
 * by OnPaste.
 */
using FTM.UI.Extra.BulkUploadDialog.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.Extra.BulkUploadDialog.Views
{
    /// <summary>
    /// Interaction logic for BulkUploadDialog.xaml
    /// </summary>
    public partial class BulkUploadDialog : Window
    {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel",
                                                                      typeof(BulkUploadDialogVM),
                                                                      typeof(BulkUploadDialog));

        public BulkUploadDialogVM ViewModel
        {
            get => (BulkUploadDialogVM)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public bool AutoSync => ViewModel?.IsAutomatically ?? false;
        public Shared.SyncImportOptions SyncImportOptions => ViewModel?.SyncImportOptions;

        /// <summary>
        /// Initializes a new instance of the <see cref="BulkUploadDialog"/> class.
        /// </summary>
        /// <param name="ftmFileName">Name of the FTM File.</param>
        /// <param name="mySettings">My settings.</param>
        public BulkUploadDialog(string ftmFileName,
                                Shared.Settings mySettings)
        {
            InitializeComponent();
            ViewModel = new BulkUploadDialogVM(ftmFileName, mySettings, Close);
            DataObject.AddPastingHandler(treeNameTextBox, OnPaste);
        }

        /// <summary>
        /// Replaces the selection with the pasted Unicode text itself, then cancels the built-in
        /// paste. Example: text 'abcdef' with selection start 2 and length 2, pasting 'XY': the
        /// remaining text is 'ab' + 'ef' = 'abef', the result is 'abXYef', and the caret lands at 2
        /// + 2 = 4.
        /// </summary>
        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            if (e.SourceDataObject == null)
            {
                return;
            }

            // The true argument also accepts data that can be converted to Unicode text; otherwise
            // the built-in paste goes ahead.
            if (!e.SourceDataObject.GetDataPresent(DataFormats.UnicodeText, true))
            {
                return;
            }

            var text = e.SourceDataObject.GetData(DataFormats.UnicodeText) as string;
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            var pasteText = text;

            var selectionStart = treeNameTextBox.SelectionStart;
            var selectionLength = treeNameTextBox.SelectionLength;
            var selectionEnd = selectionStart;

            var currentString = treeNameTextBox.Text?.Substring(0, selectionStart);
            currentString += treeNameTextBox.Text?.Substring(selectionStart + selectionLength);

            var currentStringHalf1 = currentString.Substring(0, selectionEnd) + pasteText;
            currentStringHalf1 += currentString.Substring(selectionEnd);
            treeNameTextBox.Text = currentStringHalf1;
            treeNameTextBox.CaretIndex = selectionEnd + pasteText.Length;

            // Without cancelling, the built-in paste would insert the text a second time.
            e.CancelCommand();
        }

        /// <summary>
        /// Shows the BulkUploadDialogVM with the user inputs.
        /// Null true, if Uploaded or Manually
        /// </summary>
        /// <returns>true, if Uploaded or Manually; otherwise false</returns>
        public bool? ShowDialog()
        {
            // The base result is discarded; null, true or false comes from the view model's
            // DialogResult.
            base.ShowDialog();
            return ViewModel?.DialogResult;
        }
    }
}
