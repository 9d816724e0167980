/*
 * A dialog that asks for a name under which to save either a report (text item) or a media file.
 * It checks the name through SaveStoryHelper. Each radio button carries its StoryType in Tag, and
 * checking one runs UpdateUI, which swaps the labels, the list contents and the suggested name.
 * Every edit of the name re-runs CheckNameIsValid. Save trims the name and checks it again. It
 * then closes with OK, asks whether to replace a duplicate, or reports a bad file name and keeps
 * the dialog open.
 */
#region Using Directives

using Properties = FTM.UI.PublishModule.Properties;
using System;
using System.Windows.Forms;

using FTM.UI.PublishModule.Models.Books;

using FTM.Shared;

#endregion Using Directives

namespace FTM.UI.PublishModule.Views.TextItemView
{
    public partial class SaveSmartStoryDialog : Form
    {
        #region Constants

        /// <summary>
        /// Records why the last check failed; buttonSave_Click picks its message from this.
        /// </summary>
        private enum InvalidNameReasons
        {
            None,
            NotUnique,
            InvalidFileName
        }

     
        /// <summary>
        /// Each value is stored in a radio button's Tag and read back in rbCheckedChanged.
        /// </summary>
        public enum StoryType
        {
            TextItem,
            Media,
        }

        #endregion Constants
      

 

        #region Variables

        /// <summary>
        /// ShowReportList passes this to AddRange, so it must be non-null before the text item mode
        /// is shown on load.
        /// </summary>
        public string[] SavedReportTitles;
        /// <summary>
        /// ShowMediaList passes this to AddRange, so it must be non-null before the media mode is
        /// chosen.
        /// </summary>
        public string[] SavedMediaFilenames;
        /// <summary>
        /// These two hold the result of the most recent CheckNameIsValid run; buttonSave_Click
        /// re-runs the check before it reads them.
        /// </summary>
        private bool _isNameValid;
        private InvalidNameReasons InvalidNameReason;

        #endregion Variables

        #region Construction and Initializing

        public SaveSmartStoryDialog()
        {
            InitializeComponent();
            // The Tags let one CheckedChanged handler serve both buttons.
            rbMediaItem.Tag = StoryType.Media;
            rbTextItem.Tag = StoryType.TextItem;

            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        #endregion Construction and Initializing

        #region Properties

        /// <summary>
        /// Gets or sets the saveStoryHelper.
        /// </summary>
        public SaveHelper SaveStoryHelper
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the SelectedStoryType.
        /// </summary>
        public StoryType SelectedStoryType
        {
            get;
            // Only rbCheckedChanged sets this; until a button is checked it is TextItem, the
            // enum's default.
            private set;
        }

        /// <summary>
        /// Gets or sets the suggestedPublicationName.
        /// </summary>
        public string SuggestedPublicationName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the suggestedStoryName.
        /// </summary>
        public string SuggestedStoryName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ReportName.
        /// </summary>
        public string ReportName
        {
            get
            {
                return textBoxName.Text;
            }
            // Setting this fires textBoxName_TextChanged, which calls into SaveStoryHelper, so the
            // helper must be assigned first.
            set
            {
                textBoxName.Text = value;
            }
        }

        #endregion

        #region Event Handlers

        private void rbCheckedChanged(object sender, EventArgs e)
        {
            var rb = sender as RadioButton;
            // CheckedChanged also fires for the button losing its check; that event leaves the
            // type alone, but UpdateUI still runs for it.
            if (rb.Checked)
            {
                SelectedStoryType = (StoryType)rb.Tag;
            }

            UpdateUI(SelectedStoryType);
        }

        /// <summary>
        /// The parameter hides the property of the same name.
        /// </summary>
        private void UpdateUI(StoryType SelectedStoryType)
        {
            if (SelectedStoryType == StoryType.TextItem)
            {
                // The suggestion is swapped only if the box still holds the other suggestion. For
                // example, with the story suggestion "Story" and the publication suggestion
                // "Book", switching to text item turns "Story" into "Book", but a name the user
                // typed is kept.
                if (textBoxName.Text == SuggestedStoryName)
                {
                    textBoxName.Text = SuggestedPublicationName;
                }

                labelListTitle.Text = GlobalStrings.SavedReports;
                labelNameTitle.Text = GlobalStrings.ReportName;
 
                ShowReportList();
            }
            else if (SelectedStoryType == StoryType.Media)
            {
                if (textBoxName.Text == SuggestedPublicationName)
                {
                    textBoxName.Text = SuggestedStoryName;
                }

                labelListTitle.Text = GlobalStrings.SavedSmartStoryMediaFiles;
                labelNameTitle.Text = GlobalStrings.NewMediaFilename;
                ShowMediaList();
            }
        }

        private void ShowMediaList()
        {
            // The list is cleared first so that switching modes replaces the items instead of
            // adding to them.
            listBoxItems.Items.Clear();
            listBoxItems.Items.AddRange(SavedMediaFilenames);
        }

        private void ShowReportList()
        {
            listBoxItems.Items.Clear();
            listBoxItems.Items.AddRange(SavedReportTitles);
        }

        private void listBoxItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When nothing is selected, the typed name is left unchanged.
            if (listBoxItems.SelectedItem != null)
            {
                // Copying the item's name fires TextChanged, which checks the name again.
                textBoxName.Text = listBoxItems.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// Checking the text item button here runs rbCheckedChanged, which fills the list and
        /// labels for the first time.
        /// </summary>
        private void SaveSmartStoryDialog_Load(object sender, EventArgs e)
        {
            // Initialize the selection
            rbTextItem.Checked = true;
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            // Save is enabled for any non-blank text, even a duplicate or invalid name, because
            // buttonSave_Click deals with those by asking the user.
            CheckNameIsValid();
            buttonSave.Enabled = !string.IsNullOrEmpty(textBoxName.Text.Trim());
        }

        #endregion

        #region Internal Implementation

        /// <summary>
        /// Only a confirmed overwrite sets this; once true, it stays true for this dialog.
        /// </summary>
        public bool Replacing { get; private set; }

        private void CheckNameIsValid()
        {
            _isNameValid = true;
            InvalidNameReason = InvalidNameReasons.None;

            switch (SelectedStoryType)
            {
                case StoryType.TextItem:
                    // Text items are checked for uniqueness only; file name rules are not applied
                    // to them.
                    _isNameValid = SaveStoryHelper.IsChartNameUnique(textBoxName.Text);
                    if (!_isNameValid)
                        InvalidNameReason = InvalidNameReasons.NotUnique;
                    break;
                case StoryType.Media:
                    if (!Utils.IsFileNameValid(textBoxName.Text))
                    {
                        InvalidNameReason = InvalidNameReasons.InvalidFileName;
                        _isNameValid = false;
                    }
                    
                    // The uniqueness lookup is skipped once the file name is rejected, so
                    // InvalidFileName wins over NotUnique.
                    if (_isNameValid && !SaveStoryHelper.IsStoryNameUnique(textBoxName.Text))
                    {
                        InvalidNameReason = InvalidNameReasons.NotUnique;
                        _isNameValid = false;
                    }
                    break;
            }
        }

        #endregion Internal Implementation

        #region Control Handlers

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // save the name that will be saved
            textBoxName.Text = textBoxName.Text.Trim();
            
            // check that the name is valid
            CheckNameIsValid();

            // An invalid name leads either to a replace question (Yes/No) or, for a bad file name,
            // to a plain notice (OK).
            if (!_isNameValid)
            {
                // an existing name is overwritten only after the user confirms it
                string replaceOrCaption = "";
                string replaceOrMessage = "";
                MessageBoxButtons msgButtons = MessageBoxButtons.YesNo;

                if (InvalidNameReason == InvalidNameReasons.NotUnique)
                {
                    replaceOrCaption = FTM.UI.PublishModule.Properties.Resources.ReplaceItem;
                    replaceOrMessage = FTM.UI.PublishModule.Properties.Resources.ReplaceItemQuestion;
                    replaceOrMessage = string.Format(replaceOrMessage, textBoxName.Text);
                }
                else
                {
                    replaceOrCaption = GlobalStrings.InvalidValue;
                    replaceOrMessage = GlobalStrings.InvalidValue;
                    // With only an OK button the result can never be Yes, so an invalid file name
                    // always keeps the dialog open.
                    msgButtons = MessageBoxButtons.OK;
                }

                if (MessageBox.Show(replaceOrMessage, replaceOrCaption, msgButtons) == DialogResult.Yes)
                {
                    Replacing = true;
                    // Callers read Replacing to learn that the name overwrites an existing item.
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    // Setting DialogResult to None keeps the form open so the user can change the
                    // name.
                    DialogResult = DialogResult.None;
                }
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }

        void buttonHelp_Click(object sender, EventArgs e)
        {
            // Help opens with the navigator and keyword set on the form itself, not on any single
            // control.
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }

        #endregion
    }
}
