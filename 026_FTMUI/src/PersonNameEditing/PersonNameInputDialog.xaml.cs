using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Input;
using System.Collections.Generic;
using FTM.Shared;
using FTM.Shared.Controls;

namespace FTM.UI.PersonNameEditing
{
    public partial class PersonNameInputDialog : Window
    {
        private SymbolsDialog2 _symbolsDialog;
        private TextBox _activeTextbox;
        private WindowInteropHelper _windowInteropHelper;

        public PersonNameInputDialog()
        {
            InitializeComponent();
            _windowInteropHelper = new WindowInteropHelper(this);
            // The owner is the first open Windows Forms form, so one must exist when this dialog
            // is built; CenterOwner then centres the dialog over it.
            _windowInteropHelper.Owner = System.Windows.Forms.Application.OpenForms[0].Handle;
            Loaded += MainWindow_Loaded;
        }

        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            _givenName.Focus();
            // The caret goes to the end, so typing adds to the given names instead of replacing
            // them.
            _givenName.CaretIndex = _givenName.Text.Length;
        }

        private void InsertSymbolButtonClick(object sender, RoutedEventArgs e)
        {
            // Symbols go into whichever name box last had keyboard focus; until one has, the
            // button does nothing.
            if (_activeTextbox == null)
                return;

            // Initialize the symbols dialog if it hasn't been set up already.
            if (_symbolsDialog == null)
            {
                // Created once and reused, so the SymbolSelected handler is attached only once.
                _symbolsDialog = new SymbolsDialog2();
                _symbolsDialog.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                _symbolsDialog.SymbolSelected += SymbolsDialog_SymbolSelected;
            }

            // This method handles all the active textbox work.
            _symbolsDialog.ShowDialog();
            // Focus returns to the box the symbol was pasted into.
            _activeTextbox.Focus();
        }

        /// <summary>
        /// The symbol is inserted by pasting it through the clipboard. Each clipboard format is
        /// saved first and written back afterwards.
        /// </summary>
        private void SymbolsDialog_SymbolSelected(object sender, EventArgs<string> e)
        {
            // We're going to have to backup everything on the clipboard so that things like copy/paste don't break.
            Dictionary<string, object> originalClipboardContent = new Dictionary<string, object>();
            IDataObject currentClipboardDataObject = System.Windows.Clipboard.GetDataObject();
            string[] formats = currentClipboardDataObject.GetFormats(false);
            foreach (string format in formats)
            {
                if (!originalClipboardContent.ContainsKey(format))
                    originalClipboardContent.Add(format, currentClipboardDataObject.GetData(format, false));
            }

            // Now we can set the clipboard to what we want and paste into the textbox.
            System.Windows.Clipboard.Clear();
            System.Windows.Clipboard.SetText(e.Data);
            _activeTextbox.Paste();
            _activeTextbox.Focus();

            // This part restores the user's clipboard back to what it was before. All of it.
            DataObject restoreObj = new DataObject();
            foreach (string format in formats)
            {
                // A format whose saved data cannot be set again is dropped instead of stopping the
                // restore.
                try
                {
                    restoreObj.SetData(format, originalClipboardContent[format]);
                }
                catch { }
            }
            System.Windows.Clipboard.SetDataObject(restoreObj);
        }

        private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Only the three name boxes are wired to this handler, so NewFocus is one of them.
            _activeTextbox = (e.NewFocus as TextBox);
        }
    }
}
