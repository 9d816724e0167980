/*
 * Edits four name-display options in a modal dialog. The caller sets the Use* properties and calls
 * InnitializeDialog to copy them into the check boxes. It then shows the dialog and reads the
 * properties, DialogResult and ValueChanged afterwards. Each check-box handler writes its option
 * straight back to its field, so the properties already hold edited values even when the dialog is
 * cancelled. The _initializing flag keeps the programmatic check-box updates from counting as user
 * changes.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using FTM.Shared;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    public partial class NameOptionsDialog : Form
    {
        private bool _useAKA;
        private bool _useAKAAdditionalEntry;
        private bool _useTitles;
        private bool _useMarriedName;
        /// <summary>
        /// True only while InitializeComponent or InnitializeDialog sets controls, so the
        /// CheckedChanged handlers ignore those updates.
        /// </summary>
        private bool _initializing;
        /// <summary>
        /// Set by any user toggle and never reset, so it stays true even if a box is toggled back
        /// to its first value.
        /// </summary>
        private bool _valueChanged;

        public bool ValueChanged
        {
            get { return _valueChanged; }
        }
        public bool UseAKA
        {
            get { return _useAKA; }
            set { _useAKA = value; }
        }
        public bool UseAKAAdditionalEntry
        {
            get { return _useAKAAdditionalEntry; }
            set { _useAKAAdditionalEntry = value; }
        }
        public bool UseTitles
        {
            get { return _useTitles; }
            set { _useTitles = value; }
        }
        public bool UseMarriedName
        {
            get { return _useMarriedName; }
            set { _useMarriedName = value; }
        }

        public NameOptionsDialog()
        {
            _initializing = true;
            InitializeComponent();
            _initializing = false;
        }
        /// <summary>
        /// Must run before the dialog is shown, or the check boxes keep their designer defaults. It
        /// also points the help provider at the application's help file, which the Help button
        /// relies on.
        /// </summary>
        public void InnitializeDialog()
        {
            _initializing = true;
            checkBoxUseAKA.Checked = _useAKA;
            checkBoxUseAKAAdditionalEntry.Checked = _useAKAAdditionalEntry;
            checkBoxUseTitles.Checked = _useTitles;
            checkBoxUseMarriedName.Checked = _useMarriedName;
            _initializing = false;
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        /// <summary>
        /// The OK button has no DialogResult of its own, so the handler sets it before closing.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void checkBoxUseAKA_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _valueChanged = true;
                _useAKA = checkBoxUseAKA.Checked;
            }
        }
        private void checkBoxUseAKAAdditionalEntry_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _valueChanged = true;
                _useAKAAdditionalEntry = checkBoxUseAKAAdditionalEntry.Checked;
            }
        }
        private void checkBoxUseTitles_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _valueChanged = true;
                _useTitles = checkBoxUseTitles.Checked;
            }
        }
        private void checkBoxUseMarriedName_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _valueChanged = true;
                _useMarriedName = checkBoxUseMarriedName.Checked;
            }
        }

        /// <summary>
        /// Opens help using the navigator and keyword attached to the form itself, not to the
        /// button.
        /// </summary>
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }
    }
}
