/*
 * Modal dialog in which the user saves either as a text item or as a media file and picks or types
 * a name. Each radio button carries its StoryType in Tag, and checking one sets SelectedStoryType;
 * UpdateUI then swaps the labels, the list contents and the suggested name. Every text change
 * re-validates the name through SaveStoryHelper. Save trims and re-validates, and on a duplicate
 * name asks whether to replace it. The caller must assign SaveStoryHelper and both title arrays
 * before the form loads or its name text changes.
 */
using System;
using System.Windows.Forms;

using FTM.Shared;
using FTM.UI.PublishModule.Properties;

namespace FTM.UI.PublishModule.Views.TextItemView
{
    public class SaveSmartStoryDialog : Form
    {
        private bool _isNameValid;
        /// <summary>
        /// Written by CheckNameIsValid and read by buttonSave_Click to choose between the replace
        /// prompt and the invalid-value box.
        /// </summary>
        private InvalidNameReasons InvalidNameReason = InvalidNameReasons.None;
        /// <summary>
        /// Loaded into the list when its type is selected; ListBox AddRange throws on a null array,
        /// so both arrays need values before Load.
        /// </summary>
        public string[] SavedReportTitles;
        public string[] SavedMediaFilenames;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton rbTextItem;
        private System.Windows.Forms.RadioButton rbMediaItem;
        private System.Windows.Forms.Label labelListTitle;
        private System.Windows.Forms.ListBox listBoxItems;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Label labelNameTitle;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.HelpProvider helpProvider;

        public SaveSmartStoryDialog()
        {
            InitializeComponent();
            // The shared CheckedChanged handler casts Tag back to StoryType to learn which type a
            // button stands for.
            rbMediaItem.Tag = StoryType.Media;
            rbTextItem.Tag = StoryType.TextItem;
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        /// <summary>
        /// Consulted on every name change, including a ReportName assignment made before the dialog
        /// is shown.
        /// </summary>
        public SaveHelper SaveStoryHelper
        {
            get;
            set;
        }
        
        private enum InvalidNameReasons
        {
            None,
            NotUnique,
            InvalidFileName
        }

        public enum StoryType
        {
            TextItem,
            Media
        }

        /// <summary>
        /// Starts as TextItem, the enum's first value, until a radio button is checked.
        /// </summary>
        public StoryType SelectedStoryType
        {
            get;
            private set; 
        }

        /// <summary>
        /// UpdateUI swaps between this and SuggestedStoryName only while the box still holds the
        /// other suggestion, so a name the user typed survives a type switch.
        /// </summary>
        public string SuggestedPublicationName
        { get; set; }

        public string SuggestedStoryName
        { get; set; }

        public string ReportName
        {
            get
            {
                return textBoxName.Text;
            }
            set
            {
                textBoxName.Text = value;
            }
        }

        /// <summary>
        /// This also fires for the button being unchecked; that call leaves the type unchanged but
        /// still refreshes the UI with the current type.
        /// </summary>
        private void rbCheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton.Checked)
            {
                SelectedStoryType = (StoryType)radioButton.Tag;
            }

            UpdateUI(SelectedStoryType);
        }

        /// <summary>
        /// The parameter shadows the property of the same name.
        /// </summary>
        private void UpdateUI(StoryType SelectedStoryType)
        {
            if (SelectedStoryType == StoryType.TextItem)
            {
                // Example: the box shows SuggestedStoryName and the user picks the text item, so
                // it becomes SuggestedPublicationName; any other text stays.
                if (textBoxName.Text == SuggestedStoryName)
                {
                    textBoxName.Text = SuggestedPublicationName;
                }
                labelListTitle.Text = GlobalStrings.SavedReports;
                labelNameTitle.Text = GlobalStrings.ReportName;
                this.ShowReportList();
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
            this.listBoxItems.Items.Clear();
            this.listBoxItems.Items.AddRange(SavedMediaFilenames);
        }

        private void ShowReportList()
        {
            this.listBoxItems.Items.Clear();
            this.listBoxItems.Items.AddRange(SavedReportTitles);
        }
         
        private void listBoxItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Copying the chosen item into the name box triggers TextChanged, so picking an
            // existing entry makes the name non-unique and Save then offers to replace it.
            if (listBoxItems.SelectedItem != null)
            {
                textBoxName.Text = listBoxItems.SelectedItem.ToString();
            }
        }

        private void SaveSmartStoryDialog_Load(object sender, EventArgs e)
        {
            // Checking the text-item button here fires rbCheckedChanged, which fills the initial
            // labels and list.
            rbTextItem.Checked = true;
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            this.CheckNameIsValid();
            // Save is enabled for any non-blank name; invalid names are still handled when Save is
            // clicked.
            buttonSave.Enabled = !String.IsNullOrEmpty(textBoxName.Text.Trim());
        }

        /// <summary>
        /// Becomes true only when the user answers Yes to the replace prompt; that answer also
        /// closes the dialog with OK.
        /// </summary>
        public bool Replacing
        {
            get;
            private set;
        }

        /// <summary>
        /// For media, an invalid file name is recorded first and uniqueness is checked only if the
        /// name is valid, so InvalidFileName wins over NotUnique. Text items are checked for
        /// uniqueness only.
        /// </summary>
        private void CheckNameIsValid()
        {
            _isNameValid = true;
            InvalidNameReason = InvalidNameReasons.None;
            if (SelectedStoryType == StoryType.Media)
            {
                if (!FTM.Shared.Utils.IsFileNameValid(textBoxName.Text) )
                {
                    InvalidNameReason = InvalidNameReasons.InvalidFileName;
                    _isNameValid = false;
                }
                if (_isNameValid && !this.SaveStoryHelper.IsStoryNameUnique(textBoxName.Text))
                {
                    InvalidNameReason = InvalidNameReasons.NotUnique;
                    _isNameValid = false;
                    return;
                }
            }
            else if (SelectedStoryType == StoryType.TextItem)
            {
                _isNameValid = this.SaveStoryHelper.IsChartNameUnique(textBoxName.Text);
                if (!_isNameValid)
                {
                    InvalidNameReason = InvalidNameReasons.NotUnique;
                }
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // Trimming may fire TextChanged, but the explicit check below runs on the final
            // trimmed text either way.
            textBoxName.Text = textBoxName.Text.Trim();
            this.CheckNameIsValid();
            if (!_isNameValid)
            {
                string caption = "";
                string message = "";
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;

                // A duplicate gets a Yes/No replace question with the name inserted; any other
                // reason gets an OK-only box, which can never return Yes and so keeps the dialog
                // open.
                if (InvalidNameReason == InvalidNameReasons.NotUnique)
                {
                    caption = Resources.ReplaceItem;
                    message = Resources.ReplaceItemQuestion;
                    message = String.Format(message, textBoxName.Text);
                }
                else
                {
                    caption = GlobalStrings.InvalidValue;
                    message = GlobalStrings.InvalidValue;
                    buttons = MessageBoxButtons.OK;
                }
                if (System.Windows.Forms.MessageBox.Show(message, caption, buttons) == DialogResult.Yes)
                {
                    this.Replacing = true;
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    // DialogResult None keeps the modal form open so the user can edit the name.
                    this.DialogResult = DialogResult.None;
                }
            }
            else
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads three help entries keyed by the control's resource prefix, for example
        /// buttonSave.HelpKeyword, buttonSave.HelpNavigator and buttonSave.HelpString.
        /// </summary>
        private void ApplyControlHelp(System.ComponentModel.ComponentResourceManager resources, Control control, string resourceName)
        {
            helpProvider.SetHelpKeyword(control, resources.GetString(resourceName + ".HelpKeyword"));
            helpProvider.SetHelpNavigator(control, (HelpNavigator)resources.GetObject(resourceName + ".HelpNavigator"));
            helpProvider.SetHelpString(control, resources.GetString(resourceName + ".HelpString"));
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveSmartStoryDialog));
            this.rbTextItem = new System.Windows.Forms.RadioButton();
            this.rbMediaItem = new System.Windows.Forms.RadioButton();
            this.labelListTitle = new System.Windows.Forms.Label();
            this.listBoxItems = new System.Windows.Forms.ListBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.labelNameTitle = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // rbTextItem
            // 
            resources.ApplyResources(this.rbTextItem, "rbTextItem");
            this.ApplyControlHelp(resources, this.rbTextItem, "rbTextItem");
            this.rbTextItem.Name = "rbTextItem";
            this.helpProvider.SetShowHelp(this.rbTextItem, (bool)resources.GetObject("rbTextItem.ShowHelp"));
            this.rbTextItem.TabStop = true;
            this.rbTextItem.UseVisualStyleBackColor = true;
            this.rbTextItem.CheckedChanged += new System.EventHandler(this.rbCheckedChanged);
            // 
            // rbMediaItem
            // 
            resources.ApplyResources(this.rbMediaItem, "rbMediaItem");
            this.ApplyControlHelp(resources, this.rbMediaItem, "rbMediaItem");
            this.rbMediaItem.Name = "rbMediaItem";
            this.helpProvider.SetShowHelp(this.rbMediaItem, (bool)resources.GetObject("rbMediaItem.ShowHelp"));
            this.rbMediaItem.TabStop = true;
            this.rbMediaItem.UseVisualStyleBackColor = true;
            this.rbMediaItem.CheckedChanged += new System.EventHandler(this.rbCheckedChanged);
            // 
            // labelListTitle
            // 
            resources.ApplyResources(this.labelListTitle, "labelListTitle");
            this.ApplyControlHelp(resources, this.labelListTitle, "labelListTitle");
            this.labelListTitle.Name = "labelListTitle";
            this.helpProvider.SetShowHelp(this.labelListTitle, (bool)resources.GetObject("labelListTitle.ShowHelp"));
            // 
            // listBoxItems
            // 
            resources.ApplyResources(this.listBoxItems, "listBoxItems");
            this.listBoxItems.FormattingEnabled = true;
            this.ApplyControlHelp(resources, this.listBoxItems, "listBoxItems");
            this.listBoxItems.Name = "listBoxItems";
            this.helpProvider.SetShowHelp(this.listBoxItems, (bool)resources.GetObject("listBoxItems.ShowHelp"));
            this.listBoxItems.SelectedIndexChanged += new System.EventHandler(this.listBoxItems_SelectedIndexChanged);
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.ApplyControlHelp(resources, this.buttonSave, "buttonSave");
            this.buttonSave.Name = "buttonSave";
            this.helpProvider.SetShowHelp(this.buttonSave, (bool)resources.GetObject("buttonSave.ShowHelp"));
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ApplyControlHelp(resources, this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.helpProvider.SetShowHelp(this.buttonCancel, (bool)resources.GetObject("buttonCancel.ShowHelp"));
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.ApplyControlHelp(resources, this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProvider.SetShowHelp(this.buttonHelp, (bool)resources.GetObject("buttonHelp.ShowHelp"));
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // labelNameTitle
            // 
            resources.ApplyResources(this.labelNameTitle, "labelNameTitle");
            this.ApplyControlHelp(resources, this.labelNameTitle, "labelNameTitle");
            this.labelNameTitle.Name = "labelNameTitle";
            this.helpProvider.SetShowHelp(this.labelNameTitle, (bool)resources.GetObject("labelNameTitle.ShowHelp"));
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.ApplyControlHelp(resources, this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.helpProvider.SetShowHelp(this.textBoxName, (bool)resources.GetObject("textBoxName.ShowHelp"));
            this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
            // 
            // helpProvider
            // 
            resources.ApplyResources(this.helpProvider, "helpProvider");
            // 
            // SaveSmartStoryDialog
            // 
            this.AcceptButton = this.buttonSave;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelNameTitle);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.listBoxItems);
            this.Controls.Add(this.labelListTitle);
            this.Controls.Add(this.rbMediaItem);
            this.Controls.Add(this.rbTextItem);
            this.ApplyControlHelp(resources, this, "$this");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveSmartStoryDialog";
            this.helpProvider.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SaveSmartStoryDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
