/*
 * Edits a cloned copy of a BookProperties object and closes with DialogResult.OK only after the
 * copy differs from the original and has a usable title. The constructor clones the input, then
 * fills the controls from the clone while the initializing flag makes every change handler return
 * early. After that, each handler writes its control's value into the clone and calls
 * CheckDirtyStatus. CheckDirtyStatus compares the whole clone with the original and sets both
 * dataChanged and the OK button's Enabled state. Callers read the edited clone through the
 * BookProperties property.
 */
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Properties;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Views.Dialogs
{
    [ToolboxItem(false)]
    public class BookPropertiesDialog : Form
    {
        #region Members

        /// <summary>
        /// Working copy that the controls edit; the BookProperties property returns this object.
        /// </summary>
        private BookProperties tempProperties;
        /// <summary>
        /// Caller's object, used as the baseline for the dirty comparison and as the starting font
        /// in both font pickers.
        /// </summary>
        private BookProperties bookProperties;
        /// <summary>
        /// Set only by CheckDirtyStatus; buttonOK_Click does nothing while it is false.
        /// </summary>
        private bool dataChanged;
        /// <summary>
        /// True only while InitializeControls runs, so handlers fired by setting control values
        /// neither write back nor recompute the dirty state.
        /// </summary>
        private bool initializing;
        private System.ComponentModel.IContainer components;
        private Button buttonHelp;
        private Button buttonCancel;
        private Button buttonOK;
        private CheckBox checkBoxUseRomanNumerals;
        private HelpProvider helpProvider;
        private Label labelBookTitle;
        private Label labelAuthor;
        private TextBox textBoxBookTitle;
        private TextBox textBoxAuthorName;
        private Label labelHeader;
        private ComboBox comboBoxHeader;
        private Label labelHeaderFont;
        private Button buttonHeaderFont;
        private Button buttonFooterFont;
        private Label labelFooterFont;
        private ComboBox comboBoxFooter;
        private Label labelFooter;
        private GroupBox groupBox1;
        private NumericUpDown numericUpDownStartingNumber;
        private Label labelStartingNumber;
        private CheckBox checkBoxUseChapterPageNumbering;
        private CheckBox checkBoxDoubleSided;
        private System.Windows.Forms.FontDialog fontDialog;

        #endregion

        #region Construction and Destruction

        public BookPropertiesDialog(BookProperties bookProperties)
        {
            this.bookProperties = bookProperties;
            // The as cast yields null if Clone returns anything other than a BookProperties, and
            // InitializeControls would then throw on the first property read.
            tempProperties = bookProperties.Clone() as BookProperties;

            // Must run before InitializeControls, because it creates the controls that are filled
            // next.
            InitializeComponent();

            // Setting Text, Checked, SelectedIndex and Value raises the wired change events; the
            // flag makes those handlers skip their work.
            initializing = true;
            InitializeControls();
            initializing = false;

            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The base class gets the key first, so the Accept and Cancel button keys keep
            // working; F1 is then reported as handled whatever the base returned.
            bool handled = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1)
            {
                this.buttonHelp_Click(null, null);
                handled = true;
            }
            return handled;
        }

        /// <summary>
        /// Returns the working copy whether the dialog ended with OK or Cancel, so callers decide
        /// by DialogResult whether to use it.
        /// </summary>
        public BookProperties BookProperties
        {
            get
            {
                return tempProperties;
            }
        }

        #endregion

        #region Initialization and Destruction

        private void InitializeControls()
        {
            textBoxBookTitle.Text = tempProperties.BookTitle;
            textBoxAuthorName.Text = tempProperties.Author;

            checkBoxDoubleSided.Checked = tempProperties.FormatForDoubleSidedPrinting;
            checkBoxUseChapterPageNumbering.Checked = tempProperties.UseChapterPageNumbering;
            checkBoxUseRomanNumerals.Checked = tempProperties.UseRomanNumbersForPreliminaries;

            // Uses the enum's numeric value as the item position; the SelectedIndexChanged
            // handlers map positions 0 to 6 back to enum members by name.
            comboBoxFooter.SelectedIndex = (int)tempProperties.FooterFormat;
            comboBoxHeader.SelectedIndex = (int)tempProperties.HeaderFormat;

            // The designer limits the control to 1 through 10000, and NumericUpDown throws
            // ArgumentOutOfRangeException for a value outside that range.
            numericUpDownStartingNumber.Value = (decimal)tempProperties.StartingPageNumber;

            // Math.Round on a float size uses round-half-to-even, so 10.5 points shows as 10 and
            // 11.5 as 12, followed by the point-size word and the font name.
            labelHeaderFont.Text = Math.Round(tempProperties.HeaderFont.Size).ToString() + " " + Resources.FontPointSize + " " + tempProperties.HeaderFont.Name;
            labelFooterFont.Text = Math.Round(tempProperties.FooterFont.Size).ToString() + " " + Resources.FontPointSize + " " + tempProperties.FooterFont.Name;
        }

        #endregion

        #region Cleaning Up

        /// <summary>
        /// Rebuilds the result from every field on each call, so undoing an edit disables OK again.
        /// For example, with an original author "Smith", typing "Smith " marks the data dirty
        /// because the author is stored untrimmed. A title typed with only extra trailing spaces
        /// does not, because the title is stored trimmed.
        /// </summary>
        private void CheckDirtyStatus()
        {
            bool dirty = false;

            if (tempProperties.Author != bookProperties.Author)
            {
                dirty = true;
            }
			if (tempProperties.BookTitle != bookProperties.BookTitle)
			{
				dirty = true;
			}
			if (tempProperties.FooterFont != bookProperties.FooterFont)
			{
				dirty = true;
			}
			if (tempProperties.FooterFormat != bookProperties.FooterFormat)
			{
				dirty = true;
			}
			if (tempProperties.FormatForDoubleSidedPrinting != bookProperties.FormatForDoubleSidedPrinting)
			{
				dirty = true;
			}
			if (tempProperties.HeaderFont != bookProperties.HeaderFont)
			{
				dirty = true;
			}
			if (tempProperties.HeaderFormat != bookProperties.HeaderFormat)
			{
				dirty = true;
			}
			if (tempProperties.StartingPageNumber != bookProperties.StartingPageNumber)
			{
				dirty = true;
			}
			if (tempProperties.UseChapterPageNumbering != bookProperties.UseChapterPageNumbering)
			{
				dirty = true;
			}
            if (tempProperties.UseRomanNumbersForPreliminaries != bookProperties.UseRomanNumbersForPreliminaries)
            {
                dirty = true;
            }

            // dataChanged and the OK button's Enabled state are always updated together, so they
            // cannot disagree.
            if (dirty)
            {
                dataChanged = true;
                buttonOK.Enabled = true;
            }
            else
            {
                dataChanged = false;
                buttonOK.Enabled = false;
            }
        }
        #endregion

        #region Private Methods

		/// <summary>
		/// When nothing has changed, the click returns without closing. Otherwise the title must be
		/// non-empty after trimming and contain a word character. A title of "   " shows the
		/// information box, and "---" shows the error box.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e)
		{
            if (dataChanged)
			{
				if (!string.IsNullOrEmpty(this.tempProperties.BookTitle.Trim()))
				{
					if (HasValidSavedPubName(this.tempProperties.BookTitle))
					{
						// After this line both fields refer to the same edited object.
						this.bookProperties = this.tempProperties;
                        DialogResult = DialogResult.OK;
						Close();
					}
					else
					{
						MessageBox.Show(GlobalStrings.ValidNameRequest, GlobalStrings.InvalidValue, MessageBoxButtons.OK, MessageBoxIcon.Error);

					}
				}
				else
				{
					MessageBox.Show(GlobalStrings.BookTitleRequirement, GlobalStrings.BookPropertiesTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		private static bool HasValidSavedPubName(string publicationName)
		{
			bool isValid = true;

			// \w matches a letter, digit or underscore anywhere, so "A-1" passes and "-- !" fails;
			// this rejects titles made only of punctuation that the emptiness check lets through.
			if (!System.Text.RegularExpressions.Regex.IsMatch(publicationName, @"\w"))
			{
				isValid = false;
			}

			return isValid;
		}

        private void BookProperitesDialog_Load(object sender, EventArgs e)
        {

        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Navigator and keyword come from the form-level helpProvider settings that
            // InitializeComponent loads from resources; F1 also reaches here with null arguments.
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }

        private void buttonHeaderFont_Click(object sender, EventArgs e)
        {
            if (initializing == false)
            {
                // The picker is seeded from the original header font in bookProperties, not from
                // the clone, and CheckDirtyStatus runs even if the user cancels the picker.
                fontDialog.Font = bookProperties.HeaderFont;
                if (fontDialog.ShowDialog(this) == DialogResult.OK)
                {
                    tempProperties.HeaderFont = fontDialog.Font;
                    labelHeaderFont.Text = Math.Round(tempProperties.HeaderFont.Size).ToString() + " " + Resources.FontPointSize + " " + tempProperties.HeaderFont.Name;
                }
                CheckDirtyStatus();
            }
        }

        private void buttonFooterFont_Click(object sender, EventArgs e)
        {
            if (initializing == false)
            {
                // Same flow as the header font button, applied to the footer font and its label.
                fontDialog.Font = bookProperties.FooterFont;
                if (fontDialog.ShowDialog(this) == DialogResult.OK)
                {
                    tempProperties.FooterFont = fontDialog.Font;
                    labelFooterFont.Text = Math.Round(tempProperties.FooterFont.Size).ToString() + " " + Resources.FontPointSize + " " + tempProperties.FooterFont.Name;
                }
                CheckDirtyStatus();
            }
        }

        private void textBoxBookTitle_TextChanged(object sender, EventArgs e)
        {
            if (initializing == false)
            {
                // The text box may show leading or trailing spaces, but the stored title never has
                // them, which keeps the OK checks and the dirty comparison space-insensitive.
                tempProperties.BookTitle = textBoxBookTitle.Text.Trim();
                CheckDirtyStatus();
            }
        }

        private void textBoxAuthorName_TextChanged(object sender, EventArgs e)
        {
            if (initializing == false)
            {
                // Unlike the title, the author is stored exactly as typed.
                tempProperties.Author = textBoxAuthorName.Text;
                CheckDirtyStatus();
            }
        }

        private void comboBoxHeader_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (initializing == false)
            {
				// The combo box is a drop-down list with seven resource items. An index of -1 (no
				// selection) matches no branch, so it leaves HeaderFormat unchanged, though the
				// dirty check still runs.
				if (comboBoxHeader.SelectedIndex == 0)
				{
					tempProperties.HeaderFormat = BookHeaderFooterFormat.None;
				}
				else if (comboBoxHeader.SelectedIndex == 1)
				{
					tempProperties.HeaderFormat = BookHeaderFooterFormat.PubName;
				}
				else if (comboBoxHeader.SelectedIndex == 2)
				{
					tempProperties.HeaderFormat = BookHeaderFooterFormat.AuthorAndPubName;
				}
				else if (comboBoxHeader.SelectedIndex == 3)
				{
					tempProperties.HeaderFormat = BookHeaderFooterFormat.PubNameAndAuthor;
				}
				else if (comboBoxHeader.SelectedIndex == 4)
				{
					tempProperties.HeaderFormat = BookHeaderFooterFormat.AuthorAndPubNameSeparated;
				}
				else if (comboBoxHeader.SelectedIndex == 5)
				{
					tempProperties.HeaderFormat = BookHeaderFooterFormat.PubNameAndAuthorSeparated;
				}
				else if (comboBoxHeader.SelectedIndex == 6)
				{
					tempProperties.HeaderFormat = BookHeaderFooterFormat.MatchSavedPubManner;
				}
                CheckDirtyStatus();
            }
        }

        private void comboBoxFooter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if( initializing == false )
            {
				// Same position-to-enum mapping as the header combo box, written to FooterFormat.
				if (comboBoxFooter.SelectedIndex == 0)
				{
					tempProperties.FooterFormat = BookHeaderFooterFormat.None;
				}
				else if (comboBoxFooter.SelectedIndex == 1)
				{
					tempProperties.FooterFormat = BookHeaderFooterFormat.PubName;
				}
				else if (comboBoxFooter.SelectedIndex == 2)
				{
					tempProperties.FooterFormat = BookHeaderFooterFormat.AuthorAndPubName;
				}
				else if (comboBoxFooter.SelectedIndex == 3)
				{
					tempProperties.FooterFormat = BookHeaderFooterFormat.PubNameAndAuthor;
				}
				else if (comboBoxFooter.SelectedIndex == 4)
				{
					tempProperties.FooterFormat = BookHeaderFooterFormat.AuthorAndPubNameSeparated;
				}
				else if (comboBoxFooter.SelectedIndex == 5)
				{
					tempProperties.FooterFormat = BookHeaderFooterFormat.PubNameAndAuthorSeparated;
				}
				else if (comboBoxFooter.SelectedIndex == 6)
				{
					tempProperties.FooterFormat = BookHeaderFooterFormat.MatchSavedPubManner;
				}
                CheckDirtyStatus();
            }
        }

        private void numericUpDownStartingNumber_ValueChanged(object sender, EventArgs e)
        {
            if (initializing == false)
            {
                // The decimal is cast to int, and the designer's 1 to 10000 range keeps it well
                // inside int.
                tempProperties.StartingPageNumber = (int)numericUpDownStartingNumber.Value;
                CheckDirtyStatus();
            }
        }

        private void checkBoxUseChapterPageNumbering_CheckedChanged(object sender, EventArgs e)
        {
            if (initializing == false)
            {
                tempProperties.UseChapterPageNumbering = checkBoxUseChapterPageNumbering.Checked;
                CheckDirtyStatus();            
            }
        }

        private void checkBoxDoubleSided_CheckedChanged(object sender, EventArgs e)
        {
            if (initializing == false)
            {
                // Each check box writes its flag straight into the clone and re-evaluates the OK
                // button.
                tempProperties.FormatForDoubleSidedPrinting = checkBoxDoubleSided.Checked;
                CheckDirtyStatus();
            }
        }

        private void checkBoxUseRomanNumerals_CheckedChanged(object sender, EventArgs e)
        {
            if (initializing == false)
            {
                tempProperties.UseRomanNumbersForPreliminaries = checkBoxUseRomanNumerals.Checked;
                CheckDirtyStatus();            
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on explicit disposal; base.Dispose then
            // disposes the form and its child controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BookPropertiesDialog));
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.checkBoxUseRomanNumerals = new System.Windows.Forms.CheckBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.labelBookTitle = new System.Windows.Forms.Label();
            this.labelAuthor = new System.Windows.Forms.Label();
            this.textBoxAuthorName = new System.Windows.Forms.TextBox();
            this.labelHeader = new System.Windows.Forms.Label();
            this.comboBoxHeader = new System.Windows.Forms.ComboBox();
            this.labelHeaderFont = new System.Windows.Forms.Label();
            this.buttonFooterFont = new System.Windows.Forms.Button();
            this.labelFooterFont = new System.Windows.Forms.Label();
            this.comboBoxFooter = new System.Windows.Forms.ComboBox();
            this.labelFooter = new System.Windows.Forms.Label();
            this.checkBoxUseChapterPageNumbering = new System.Windows.Forms.CheckBox();
            this.checkBoxDoubleSided = new System.Windows.Forms.CheckBox();
            this.textBoxBookTitle = new System.Windows.Forms.TextBox();
            this.buttonHeaderFont = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.numericUpDownStartingNumber = new System.Windows.Forms.NumericUpDown();
            this.labelStartingNumber = new System.Windows.Forms.Label();
            this.fontDialog = new System.Windows.Forms.FontDialog();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartingNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // checkBoxUseRomanNumerals
            // 
            resources.ApplyResources(this.checkBoxUseRomanNumerals, "checkBoxUseRomanNumerals");
            this.checkBoxUseRomanNumerals.Name = "checkBoxUseRomanNumerals";
            this.checkBoxUseRomanNumerals.UseVisualStyleBackColor = true;
            this.checkBoxUseRomanNumerals.CheckedChanged += new System.EventHandler(this.checkBoxUseRomanNumerals_CheckedChanged);
            // 
            // labelBookTitle
            // 
            resources.ApplyResources(this.labelBookTitle, "labelBookTitle");
            this.labelBookTitle.Name = "labelBookTitle";
            this.helpProvider.SetShowHelp(this.labelBookTitle, ((bool)(resources.GetObject("labelBookTitle.ShowHelp"))));
            // 
            // labelAuthor
            // 
            resources.ApplyResources(this.labelAuthor, "labelAuthor");
            this.labelAuthor.Name = "labelAuthor";
            this.helpProvider.SetShowHelp(this.labelAuthor, ((bool)(resources.GetObject("labelAuthor.ShowHelp"))));
            // 
            // textBoxAuthorName
            // 
            resources.ApplyResources(this.textBoxAuthorName, "textBoxAuthorName");
            this.textBoxAuthorName.Name = "textBoxAuthorName";
            this.helpProvider.SetShowHelp(this.textBoxAuthorName, ((bool)(resources.GetObject("textBoxAuthorName.ShowHelp"))));
            this.textBoxAuthorName.TextChanged += new System.EventHandler(this.textBoxAuthorName_TextChanged);
            // 
            // labelHeader
            // 
            resources.ApplyResources(this.labelHeader, "labelHeader");
            this.labelHeader.Name = "labelHeader";
            this.helpProvider.SetShowHelp(this.labelHeader, ((bool)(resources.GetObject("labelHeader.ShowHelp"))));
            // 
            // comboBoxHeader
            // 
            this.comboBoxHeader.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHeader.FormattingEnabled = true;
            this.comboBoxHeader.Items.AddRange(new object[] {
            resources.GetString("comboBoxHeader.Items"),
            resources.GetString("comboBoxHeader.Items1"),
            resources.GetString("comboBoxHeader.Items2"),
            resources.GetString("comboBoxHeader.Items3"),
            resources.GetString("comboBoxHeader.Items4"),
            resources.GetString("comboBoxHeader.Items5"),
            resources.GetString("comboBoxHeader.Items6")});
            resources.ApplyResources(this.comboBoxHeader, "comboBoxHeader");
            this.comboBoxHeader.Name = "comboBoxHeader";
            this.helpProvider.SetShowHelp(this.comboBoxHeader, ((bool)(resources.GetObject("comboBoxHeader.ShowHelp"))));
            this.comboBoxHeader.SelectedIndexChanged += new System.EventHandler(this.comboBoxHeader_SelectedIndexChanged);
            // 
            // labelHeaderFont
            // 
            resources.ApplyResources(this.labelHeaderFont, "labelHeaderFont");
            this.labelHeaderFont.Name = "labelHeaderFont";
            this.helpProvider.SetShowHelp(this.labelHeaderFont, ((bool)(resources.GetObject("labelHeaderFont.ShowHelp"))));
            // 
            // buttonFooterFont
            // 
            resources.ApplyResources(this.buttonFooterFont, "buttonFooterFont");
            this.buttonFooterFont.Name = "buttonFooterFont";
            this.helpProvider.SetShowHelp(this.buttonFooterFont, ((bool)(resources.GetObject("buttonFooterFont.ShowHelp"))));
            this.buttonFooterFont.UseVisualStyleBackColor = true;
            this.buttonFooterFont.Click += new System.EventHandler(this.buttonFooterFont_Click);
            // 
            // labelFooterFont
            // 
            resources.ApplyResources(this.labelFooterFont, "labelFooterFont");
            this.labelFooterFont.Name = "labelFooterFont";
            this.helpProvider.SetShowHelp(this.labelFooterFont, ((bool)(resources.GetObject("labelFooterFont.ShowHelp"))));
            // 
            // comboBoxFooter
            // 
            this.comboBoxFooter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFooter.FormattingEnabled = true;
            this.comboBoxFooter.Items.AddRange(new object[] {
            resources.GetString("comboBoxFooter.Items"),
            resources.GetString("comboBoxFooter.Items1"),
            resources.GetString("comboBoxFooter.Items2"),
            resources.GetString("comboBoxFooter.Items3"),
            resources.GetString("comboBoxFooter.Items4"),
            resources.GetString("comboBoxFooter.Items5"),
            resources.GetString("comboBoxFooter.Items6")});
            resources.ApplyResources(this.comboBoxFooter, "comboBoxFooter");
            this.comboBoxFooter.Name = "comboBoxFooter";
            this.helpProvider.SetShowHelp(this.comboBoxFooter, ((bool)(resources.GetObject("comboBoxFooter.ShowHelp"))));
            this.comboBoxFooter.SelectedIndexChanged += new System.EventHandler(this.comboBoxFooter_SelectedIndexChanged);
            // 
            // labelFooter
            // 
            resources.ApplyResources(this.labelFooter, "labelFooter");
            this.labelFooter.Name = "labelFooter";
            this.helpProvider.SetShowHelp(this.labelFooter, ((bool)(resources.GetObject("labelFooter.ShowHelp"))));
            // 
            // checkBoxUseChapterPageNumbering
            // 
            resources.ApplyResources(this.checkBoxUseChapterPageNumbering, "checkBoxUseChapterPageNumbering");
            this.checkBoxUseChapterPageNumbering.Name = "checkBoxUseChapterPageNumbering";
            this.helpProvider.SetShowHelp(this.checkBoxUseChapterPageNumbering, ((bool)(resources.GetObject("checkBoxUseChapterPageNumbering.ShowHelp"))));
            this.checkBoxUseChapterPageNumbering.UseVisualStyleBackColor = true;
            this.checkBoxUseChapterPageNumbering.CheckedChanged += new System.EventHandler(this.checkBoxUseChapterPageNumbering_CheckedChanged);
            // 
            // checkBoxDoubleSided
            // 
            resources.ApplyResources(this.checkBoxDoubleSided, "checkBoxDoubleSided");
            this.checkBoxDoubleSided.Name = "checkBoxDoubleSided";
            this.helpProvider.SetShowHelp(this.checkBoxDoubleSided, ((bool)(resources.GetObject("checkBoxDoubleSided.ShowHelp"))));
            this.checkBoxDoubleSided.UseVisualStyleBackColor = true;
            this.checkBoxDoubleSided.CheckedChanged += new System.EventHandler(this.checkBoxDoubleSided_CheckedChanged);
            // 
            // textBoxBookTitle
            // 
            resources.ApplyResources(this.textBoxBookTitle, "textBoxBookTitle");
            this.textBoxBookTitle.Name = "textBoxBookTitle";
            this.textBoxBookTitle.TextChanged += new System.EventHandler(this.textBoxBookTitle_TextChanged);
            // 
            // buttonHeaderFont
            // 
            resources.ApplyResources(this.buttonHeaderFont, "buttonHeaderFont");
            this.buttonHeaderFont.Name = "buttonHeaderFont";
            this.buttonHeaderFont.UseVisualStyleBackColor = true;
            this.buttonHeaderFont.Click += new System.EventHandler(this.buttonHeaderFont_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxUseChapterPageNumbering);
            this.groupBox1.Controls.Add(this.numericUpDownStartingNumber);
            this.groupBox1.Controls.Add(this.labelStartingNumber);
            this.groupBox1.Controls.Add(this.checkBoxUseRomanNumerals);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // numericUpDownStartingNumber
            // 
            resources.ApplyResources(this.numericUpDownStartingNumber, "numericUpDownStartingNumber");
            this.numericUpDownStartingNumber.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownStartingNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownStartingNumber.Name = "numericUpDownStartingNumber";
            this.numericUpDownStartingNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownStartingNumber.ValueChanged += new System.EventHandler(this.numericUpDownStartingNumber_ValueChanged);
            // 
            // labelStartingNumber
            // 
            resources.ApplyResources(this.labelStartingNumber, "labelStartingNumber");
            this.labelStartingNumber.Name = "labelStartingNumber";
            // 
            // BookPropertiesDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.checkBoxDoubleSided);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonFooterFont);
            this.Controls.Add(this.labelFooterFont);
            this.Controls.Add(this.comboBoxFooter);
            this.Controls.Add(this.labelFooter);
            this.Controls.Add(this.buttonHeaderFont);
            this.Controls.Add(this.labelHeaderFont);
            this.Controls.Add(this.comboBoxHeader);
            this.Controls.Add(this.labelHeader);
            this.Controls.Add(this.textBoxAuthorName);
            this.Controls.Add(this.textBoxBookTitle);
            this.Controls.Add(this.labelAuthor);
            this.Controls.Add(this.labelBookTitle);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BookPropertiesDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.BookProperitesDialog_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartingNumber)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
