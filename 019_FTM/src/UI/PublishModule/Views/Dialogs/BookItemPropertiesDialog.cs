/*
 * Lets the user edit the page and naming options of one book item on a copy, so the caller's
 * object stays untouched while the dialog is open. The constructor clones the passed properties
 * and loads the copy into the controls under the _initializing guard. It enables the chapter box
 * only when allowed. Each control handler writes its value into the copy and calls
 * CheckDirtyStatus, which enables OK only while the copy differs from the original. OK checks that
 * the name is present and allowed for the item type before closing with DialogResult.OK, and the
 * edited copy is read back through Bip.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Shared.Interfaces;
using FTM.UI.PublishModule.Properties;

namespace FTM.UI.PublishModule.Views.Dialogs
{
    [ToolboxItem(false)]
    public partial class BookItemPropertiesDialog : Form
    {
        #region Variables

        /// <summary>
        /// Working copy that every change handler edits; Bip returns it.
        /// </summary>
        private BookItemProperties _tempBip;

        /// <summary>
        /// Properties as passed in, used as the baseline by CheckDirtyStatus.
        /// </summary>
        private BookItemProperties _bip;
        /// <summary>
        /// Set by CheckDirtyStatus; the OK handler acts only while it is true.
        /// </summary>
        private bool _dataChanged;
        /// <summary>
        /// True while the constructor fills the controls, so the change handlers ignore those
        /// programmatic updates.
        /// </summary>
        private bool _initializing;
        private  bool _allowChapterHeading = true;
        /// <summary>
        /// Compared with the title-page resource text in IsValidBookItemName.
        /// </summary>
        private string itemType = string.Empty; 
        #endregion

        #region Constructors

        public BookItemPropertiesDialog(BookItemProperties bip, bool allowChapterHeading, string itemType)
        {
            _allowChapterHeading = allowChapterHeading;
            _bip = bip;
            _tempBip = _bip.Clone() as BookItemProperties;
            this.itemType = itemType;

            InitializeComponent();

            // Setting Checked and Text in InitializeControls raises the change events; without
            // this flag the handlers would run CheckDirtyStatus and disable OK before any edit was
            // made.
            _initializing = true;
            InitializeControls();
           
            if (_allowChapterHeading)
            {
                checkBoxBeginsChapter.Enabled = true;
            }
            else
            {
                checkBoxBeginsChapter.Enabled = false;
            }

            _initializing = false;
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the edited copy whichever button closed the dialog, so DialogResult is what
        /// tells whether the edits were accepted.
        /// </summary>
        public BookItemProperties Bip
        {
            get { return _tempBip; }
        }
        #endregion

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The base class runs first; F1 then always opens help and is reported handled,
            // whatever the base returned.
            bool handled = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1)
            {
                buttonHelp_Click(null, null);
                handled = true;
            }
            return handled;
        }

        #region Methods

        private void InitializeControls()
        {
            checkBoxBeginsChapter.Checked = _tempBip.ItemBeginsChapter;
            checkBoxIncludeFooter.Checked = _tempBip.IncludeFooter;
            checkBoxIncludeHeader.Checked = _tempBip.IncludeHeader;
            checkBoxNoPageNumberFirstPage.Checked = _tempBip.NoPageNumberOnFirstPage;
            checkBoxStartOddNumberPage.Checked = _tempBip.ItemStartsOnOddPage;
            textBoxBookTitle.Text = _tempBip.ItemName;
        }

        /// <summary>
        /// Compares all six edited fields with the original and enables OK if any differ. Undoing
        /// an edit, such as rechecking a box that was just cleared, brings the values back in line
        /// and disables OK again.
        /// </summary>
        private void CheckDirtyStatus()
        {
            bool dataChanged = false;
            if (_tempBip.IncludeFooter != _bip.IncludeFooter)
            {
                dataChanged = true;
            }
            if (_tempBip.IncludeHeader != _bip.IncludeHeader)
            {
                dataChanged = true;
            }
            if (_tempBip.ItemBeginsChapter != _bip.ItemBeginsChapter)
            {
                dataChanged = true;
            }
            if (_tempBip.ItemName != _bip.ItemName)
            {
                dataChanged = true;
            }
            if (_tempBip.ItemStartsOnOddPage != _bip.ItemStartsOnOddPage)
            {
                dataChanged = true;
            }
            if (_tempBip.NoPageNumberOnFirstPage != _bip.NoPageNumberOnFirstPage)
            {
                dataChanged = true;
            }
            if (dataChanged)
            {
                _dataChanged = true;
                buttonOK.Enabled = true;
            }
            else
            {
                _dataChanged = false;
                buttonOK.Enabled = false;
            }
        }
        #endregion

        #region Event handlers

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Until some edit sets _dataChanged, a click does nothing and the dialog stays open.
            if (_dataChanged)
            {
                // A name made only of spaces counts as empty here.
                if (string.IsNullOrEmpty(_tempBip.ItemName.Trim()))
                {
                    MessageBox.Show(GlobalStrings.BookItemTitleRequirement,
                        GlobalStrings.BookItemPropertiesTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // The name check runs on the trimmed text after the empty check, so each failure
                // shows its own message and keeps the dialog open.
                if (!IsValidBookItemName(_tempBip.ItemName.Trim()))
                {
                    MessageBox.Show(Resources.InvalidBookItemNameMessage,
                    Resources.InvalidBookItemNameCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                _bip = _tempBip;
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void BookItemPropertiesDialog_Load(object sender, EventArgs e)
        {
           
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }

        private void textBoxBookTitle_TextChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                // The stored name is trimmed, so with an original name of "Intro", typing "Intro "
                // stores "Intro", CheckDirtyStatus finds no change, and OK stays disabled.
                _tempBip.ItemName = textBoxBookTitle.Text.Trim();
                CheckDirtyStatus();
            }
        }
        
        /// <summary>
        /// An item of the title-page type may take any name. Any other item is refused a name equal
        /// to the title-page resource text, compared case-insensitively under the invariant
        /// culture.
        /// </summary>
        private bool IsValidBookItemName(string name)
        {
            bool validity = false;
            if (itemType == OtherReportsResource.OtherReport_C_TitlePage)
            {
                validity = true;
            }
            else if (itemType != OtherReportsResource.OtherReport_C_TitlePage)
            {
                validity = !(string.Compare(name, OtherReportsResource.OtherReport_C_TitlePage, StringComparison.InvariantCultureIgnoreCase) == 0);
            }
            return validity;
        }

        private void checkBoxBeginsChapter_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _tempBip.ItemBeginsChapter = checkBoxBeginsChapter.Checked;
                CheckDirtyStatus();
            }
        }

        private void checkBoxStartOddNumberPage_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _tempBip.ItemStartsOnOddPage = checkBoxStartOddNumberPage.Checked;
                CheckDirtyStatus();
            }

        }

        private void checkBoxNoPageNumberFirstPage_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _tempBip.NoPageNumberOnFirstPage = checkBoxNoPageNumberFirstPage.Checked;
                CheckDirtyStatus();
            }
        }

        private void checkBoxIncludeHeader_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _tempBip.IncludeHeader = checkBoxIncludeHeader.Checked;
                CheckDirtyStatus();
            }
        }

        private void checkBoxIncludeFooter_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _tempBip.IncludeFooter = checkBoxIncludeFooter.Checked;
                CheckDirtyStatus();
            }
        }
        #endregion
    }
}
