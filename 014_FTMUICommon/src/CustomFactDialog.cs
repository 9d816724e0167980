/*
 * Shows a modal editor that either creates a custom fact type or edits an existing one, with a
 * live preview of its sentence format. The constructor loads the insertable sentence tokens, then
 * UpdateControls copies the fact type's values into the controls, and the change handlers set a
 * dirty flag and re-run EnableOkButton. btnOK_Click validates the sentence and checks for
 * duplicate labels, then writes the labels, sentence and flag bits back to the fact type, creating
 * it first when adding. The boolean mode fields set in UpdateControls (adding, custom,
 * born/married/died) decide which controls are enabled and which values are saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Shared.PersonFormatUtilities;
using InstallerLib;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using Place = TaldaTor.Shared.Place;
using TaldaTor.Shared.Interfaces;
using FTM.Shared.Controls;
using FTM.UI.Common.CustomFactSentenceTextEditor;
namespace FTM.UI.Common
{
    /// <summary>
    /// [FTM-7148] New dialog for managing all Custom This&That facts
    /// </summary>
    [ToolboxItem(false)]
    public partial class CustomFactDialog : Form
    {
        /// <summary>
        /// Created last in the constructor and released in Dispose through Cleanup.
        /// </summary>
        HiddenMenuManager _hiddenMenu;
        private IDataService dataManager;
        /// <summary>
        /// bDefaultLabels starts true, so the first label assignment in UpdateControls still copies
        /// into the short label and abbreviation fields.
        /// </summary>
        private bool bAdding = true, bBDM = false, bCustom = true, bDefaultLabels = true;
        IFactType _factType = null;
        bool bDirty = false;
        /// <summary>
        /// Working copy of the token list; it feeds both the suggestion box and the insert-token
        /// menu.
        /// </summary>
        List<CustomSentenceFactToken> _tokens;
        /// <summary>
        /// Built once on first use by ExamplePlace and reused by every preview.
        /// </summary>
        private IPlace _examplePlace;

        public CustomFactDialog(IDataService dataManager, IFactType factType)
        {
            // Must run first because every later step reads or sets designer controls.
            InitializeComponent();
            _factType = factType;

            //set up info box
            pictureBox1.Image = System.Drawing.SystemIcons.Information.ToBitmap();
            // A null fact type means add mode, where a note about applying settings to all facts
            // of a type has nothing to refer to.
            if (factType == null)
            {
                lblInfo.Visible = false;
                pictureBox1.Visible = false;
            }
            else
            {
                lblInfo.Text = String.Format(GlobalStrings.FactSettingsApplyToAll, factType);
            }

            //DM-11999:fact type list is modified so insert token list has to be refreshed and this is the
            //only place such refresh is happening and insert token list has to be refreshed each time a fact is opened for editing
            this.dataManager = dataManager;
            // The radio button still holds its designer default here, so person-fact tokens are
            // loaded first; UpdateControls may check the shared button later, which reloads them
            // through its handler.
            RefreshFactTokens(rbtnSharedFact.Checked);            
            UpdateControls();
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
            _hiddenMenu = new HiddenMenuManager(this);

            // In the starter edition the sentence panel is disabled and the form is shortened by
            // the panel height plus 8 pixels, so the unused space is hidden.
            if (RegistryManager.IsStarterEdition)
            {
                panelFactSentence.Enabled = !RegistryManager.IsStarterEdition;
                this.Height = this.Height - (panelFactSentence.Height + 8);
            }
        }

        private void RefreshFactTokens(bool sharedFact)
        {
            // A copy is taken so that removing tokens never changes the shared TokenExpressions
            // list.
            _tokens = new List<CustomSentenceFactToken>(TokenExpressions.Tokens);

            //if person fact, remove shared fact date and place tokens
            if (!sharedFact)
            {
                // The loop runs over the original list while removing from the copy, because a
                // List cannot be changed while it is being enumerated.
                foreach (var token in TokenExpressions.Tokens)
                {
                    if (token.TokenType == FactTokenType.SharedFactDate ||
                        token.TokenType == FactTokenType.sharedPlace)
                    {
                        _tokens.Remove(token);
                    }
                }
            }

            // The suggestion box and the menu are rebuilt together, so both always offer the same
            // tokens.
            textBoxInput.DataSource = _tokens;
            contextMenuStrip1.Items.Clear();
            foreach (var token in _tokens)
            {
                var toolStripItem = new ToolStripMenuItem();
                toolStripItem.Tag = token;
                toolStripItem.Text = token.ToString();
                // Each item carries its token in Tag, which item_Click reads back for InsertToken.
                toolStripItem.Click += new EventHandler(item_Click);


                contextMenuStrip1.Items.Add(toolStripItem);
            }

            // [DM-9552] fix for resetting fact sentence to its default
            var contextMenuItem_ResetSentence = new ToolStripMenuItem();
            contextMenuItem_ResetSentence.Text = GlobalStrings.ResetFactSentence;
            contextMenuItem_ResetSentence.Click += (s, e) => ResetSentence();
            // The reset entry is added after the tokens, so it always appears last in the menu.
            contextMenuStrip1.Items.Add(contextMenuItem_ResetSentence);
        }

        public IFactType IFactType
        {
            // Null until OK is pressed in add mode; after a successful OK it is the created or
            // edited fact type.
            get { return _factType; }
        }

          private void item_Click(object sender, EventArgs e)
          {
              InsertToken((sender as ToolStripItem).Tag as CustomSentenceFactToken);
          }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 opens help even when the base class has already handled the key.
            bool handled = base.ProcessCmdKey(ref msg, keyData);

            if (keyData == Keys.F1)
            {
                btnHelp_Click(null, null);
                handled = true;
            }
            return handled;
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            bool handled = false;
            
            // While the suggestion list has focus, keys are not treated as dialog keys, so Enter
            // or Escape there does not press OK or Cancel; the method then returns false and the
            // key reaches the list.
            if (!(ActiveControl is SuggestionListControl))
                handled = base.ProcessDialogKey(keyData);

            return handled;
        }

        public FactTypeInfo FactTypeInfo
        {
            set
            {
                // Only SharedFact has an effect. Checking the shared button fires its handler,
                // which reloads the tokens and marks the dialog dirty, and the person option is
                // then locked out.
                if (value == FactTypeInfo.SharedFact)
                {
                    rbtnSharedFact.Checked = true;
                    rbtnPersonFact.Enabled = false;
                }
            }
        }

        private void EnableOkButton()
        {
            bool bEnable = true;

            #region hackup to check if valid label name has been entered
            // The label must contain at least one ASCII letter, digit or asterisk, so a label of
            // "--" keeps OK disabled.
            Regex regex = new Regex("[a-zA-Z0-9*]");
            // Because && binds tighter than ||, the starter-edition exemption applies only to the
            // empty-sentence test. The three label fields are required in every edition.
            if (!regex.IsMatch(txtLabel.Text.Trim()) || string.IsNullOrEmpty(txtLabel.Text.Trim()) ||
                string.IsNullOrEmpty(txtShortLabel.Text.Trim()) || string.IsNullOrEmpty(txtAbbreviation.Text.Trim()) ||
                string.IsNullOrEmpty(textBoxInput.Text.Trim()) && !RegistryManager.IsStarterEdition)
                bEnable = false;
            #endregion
            // OK also requires a change since loading, so reopening and confirming unchanged
            // values is not possible.
            btnOK.Enabled = bEnable && bDirty;
        }

        private void UpdateControls()
        {
            bAdding = (_factType == null); //when _factType is null, we are in "add" mode
            // The || short-circuits, so _factType is never dereferenced in add mode.
            bCustom = (bAdding ||
                ((_factType.Info & FactTypeInfo.Custom) != 0));

            // Only the predefined born, married and died types set this flag, and it blocks the
            // description-only option.
            bBDM = !bAdding && !bCustom && ((_factType.ID == FactTypeID.Born || _factType.ID == FactTypeID.Married ||
                        _factType.ID == FactTypeID.Died));

            bool bForceRecalc = false;
            if (bAdding)
                this.Text = GlobalStrings.AddCustomFact;
            else if (bCustom)
                this.Text = GlobalStrings.EditCustomFact;
            else
                this.Text = String.Format(GlobalStrings.EditPreDefinedFact, _factType.ToString());
            
              rbtnDesc.Enabled  = !bBDM;

            if (_factType != null)
            {
                // Setting the label fires txtLabel_TextChanged, which may copy label prefixes into
                // the next two boxes; they are then overwritten with the stored values, so this
                // order must stay.
                txtLabel.Text = _factType.Label;
                txtShortLabel.Text = _factType.ShortLabel;
                txtAbbreviation.Text = _factType.AbbreviatedLabel;
                rbtnPersonFact.Checked = ((_factType.Info & FactTypeInfo.PersonFact) != 0);
                rbtnSharedFact.Checked = ((_factType.Info & FactTypeInfo.SharedFact) != 0);

                FactTypeInfo testFlags = FactTypeInfo.HasDescription;
                // The three radio tests overlap, because a type with date, place and description
                // also passes the first two. The last one that matches wins, so this order decides
                // which button ends up checked.
                rbtnDesc.Checked = (testFlags == (_factType.Info & testFlags));

                testFlags = FactTypeInfo.HasDate | FactTypeInfo.HasPlace;
                rbtnDatePlace.Checked = (testFlags == (_factType.Info & testFlags));

                testFlags = FactTypeInfo.HasDate | FactTypeInfo.HasPlace | FactTypeInfo.HasDescription;
                rbtnDatePlaceDesc.Checked = (testFlags == (_factType.Info & testFlags));

                testFlags = FactTypeInfo.IsPrivateFact;
                chkBoxPrivate.Checked = (testFlags == (_factType.Info & testFlags));
                //If it is standard attribute, disable the below controls.
                if (_factType.ID == FactTypeID.Name ||
                    _factType.ID == FactTypeID.Sex ||
                    _factType.ID == FactTypeID.RelationshipStatus ||
                    _factType.ID == FactTypeID.ParentStatus)
                {
                    rbtnDatePlace.Enabled = false;
                    rbtnDatePlaceDesc.Enabled = false;
                    rbtnDesc.Enabled = false;
                    chkBoxPrivate.Enabled = false;
                }
                // Loading the sentence fires textBoxInput_TextChanged, which builds the first
                // preview.
                textBoxInput.Text = _factType.SentenceFormat;
            }

            if (bAdding)
            {
                txtLabel.Enabled = true;
                txtShortLabel.Enabled = true;
                txtAbbreviation.Enabled = true;
                grpFactType.Enabled = true;
                bDefaultLabels = true;
            }
            else if (bCustom)
            {
                txtLabel.Enabled = true;
                txtShortLabel.Enabled = true;
                txtAbbreviation.Enabled = true;

                // The prefix is cut to MaxLength, as txtLabel_TextChanged does. With a label of
                // "Graduation" and a MaxLength of 5, the short label must be "Gradu" for automatic
                // copying to stay on.
                int len = Math.Min(txtLabel.TextLength, txtShortLabel.MaxLength);
                if (txtShortLabel.Text != txtLabel.Text.Substring(0, len))
                {
                    //doesn't match--turn off default text changing
                    bDefaultLabels = false;
                }

                len = Math.Min(txtLabel.TextLength, txtAbbreviation.MaxLength);
                if (txtAbbreviation.Text != txtLabel.Text.Substring(0, len))
                {
                    //doesn't match--turn off default text changing
                    bDefaultLabels = false;
                }
                // The person or shared choice is fixed once a fact type exists.
                grpFactType.Enabled = false;
            }
            else
            {
                txtLabel.Enabled = false;
                txtShortLabel.Enabled = false;
                txtAbbreviation.Enabled = false;
                grpFactType.Enabled = false;
                if (bBDM)
                {
                    //BDM defaults can't have just description
                    if (rbtnDesc.Checked)
                    {
                        // A predefined born, married or died type stored as description-only is
                        // switched to date and place. bForceRecalc keeps OK enabled so the
                        // correction can be saved.
                        rbtnDatePlace.Checked = true;
                        bForceRecalc = true;
                    }
                }
            }

            // The sentence box and the insert button stay disabled until a label exists;
            // txtLabel_Leave enables them later.
            buttonInsertToken.Enabled = textBoxInput.Enabled = !string.IsNullOrEmpty(txtLabel.Text);
            // The loading steps above fired change handlers that set bDirty, so it is reset here;
            // it stays true only for the forced correction.
            bDirty = bForceRecalc;
            EnableOkButton();
        }

        private void txtLabel_TextChanged(object sender, EventArgs e)
        {
           //updates the Label, Short Label and Abbreviation only if 
            //they are blank or when in "add" mode. If the user 
            //changes one of these fields then we don't touch them.
            if (bDefaultLabels)
            {
                // Copies the label prefix into both short fields. With a label of "Baptism" and an
                // abbreviation MaxLength of 3, the abbreviation becomes "Bap".
                int numberToCopy = Math.Min(txtLabel.TextLength, txtShortLabel.MaxLength);
                txtShortLabel.Text = txtLabel.Text.Substring(0, numberToCopy);
                numberToCopy = Math.Min(txtLabel.TextLength, txtAbbreviation.MaxLength); 
                txtAbbreviation.Text = txtLabel.Text.Substring(0, numberToCopy); 
                
            }

            bDirty = true;
            EnableOkButton();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            //[FTM - 13221] -  Trim the label value while saving
            //We are trimming the whitespaces while saving so that we can use it as Type Name in XML
            //Eg: Aruba - Whitespaces in the Fact name will result in Type not found and fact will be dropped.
            // Trimmed here as well as on leaving the label field, since Enter confirms without
            // leaving it.
            txtLabel.Text = txtLabel.Text.Trim();
            // In the starter edition an empty sentence is filled with the default when the box is
            // disabled, so the saved type still has a sentence.
            if (RegistryManager.IsStarterEdition && string.IsNullOrEmpty(textBoxInput.Text))
            {
                if (!textBoxInput.Enabled)
                    ResetSentence();
            }

            // btnOK's DialogResult is OK in the designer, so setting None here keeps the form
            // open.
            if (!ValidatetextBoxInput())
            {
                //Do not close
                DialogResult = DialogResult.None;
                return;
            }

            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            // The label is compared without regard to case against every person and shared fact
            // type. A match on the type being edited, found by ID, is allowed.
            foreach (IFactType fact in dataManager.FactTypes.FindAll(FactTypeInfo.PersonFact | FactTypeInfo.SharedFact))
            {
                if (txtLabel.Text.ToUpper().Equals(fact.ToString().ToUpper()))
                {
                    if ((_factType == null) || (fact.ID != _factType.ID))
                    {
                        MessageBox.Show(String.Format(GlobalStrings.AFactOfTheTypeAlreadyExists, txtLabel.Text), GlobalStrings.CustomFacts);
                        //Do not close
                        DialogResult = DialogResult.None;
                        this.Cursor = System.Windows.Forms.Cursors.Default;
                        return;
                    }
                }
            }

            // A new type starts from the custom and person or shared bits; an edited type keeps
            // all its existing bits, and only the date, place, description and private bits are
            // changed.
            FactTypeInfo newInfo = bAdding ? GetCustomFactTypeInfo() : _factType.Info;
            if (rbtnDatePlace.Checked)
            {
                newInfo |= FactTypeInfo.HasDate;
                newInfo |= FactTypeInfo.HasPlace;
                // If no radio button is checked, none of these three branches runs and the date,
                // place and description bits stay as they were.
                newInfo &= ~FactTypeInfo.HasDescription;
            }
            else if (rbtnDatePlaceDesc.Checked)
            {
                newInfo |= FactTypeInfo.HasDate;
                newInfo |= FactTypeInfo.HasPlace;
                newInfo |= FactTypeInfo.HasDescription;
            }
            else if (rbtnDesc.Checked)
            {
                newInfo &= ~FactTypeInfo.HasDate;
                newInfo &= ~FactTypeInfo.HasPlace;
                newInfo |= FactTypeInfo.HasDescription;
            }

            //Update the private flag
            newInfo = (newInfo & ~FactTypeInfo.IsPrivateFact) | (chkBoxPrivate.Checked ? FactTypeInfo.IsPrivateFact : 0);

            if (bAdding || bCustom)
            {
                if (bAdding)
                {
                    // The type has to exist before the label assignments below can be made on it.
                    _factType = dataManager.FactTypes.Create(newInfo, txtLabel.Text);
                }

                // Labels are written only for new or custom types; for predefined types only the
                // sentence and the flags are saved.
                _factType.Label = txtLabel.Text;
                _factType.ShortLabel = txtShortLabel.Text;
                _factType.AbbreviatedLabel = txtAbbreviation.Text;
            }
            _factType.SentenceFormat = textBoxInput.Text;
            _factType.Info = newInfo;
        }

        private FactTypeInfo GetCustomFactTypeInfo()
        {
            // Always includes Custom, plus whichever of person or shared is checked.
            FactTypeInfo factTypeInfo = FactTypeInfo.Custom;

            if (rbtnPersonFact.Checked)
            {
                factTypeInfo |= FactTypeInfo.PersonFact;
            }
            else if (rbtnSharedFact.Checked)
            {
                factTypeInfo |= FactTypeInfo.SharedFact;
            }

            return factTypeInfo;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // The HelpProvider.ShowHelp method will not show a Help File that has
            // relative path, therefore catering to that by using HelpUtility.ShowHelp

            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }

        private void txtShortLabel_TextChanged(object sender, EventArgs e)
        {
            bDirty = true;
            EnableOkButton();
        }

        private void txtAbbreviation_TextChanged(object sender, EventArgs e)
        {
            bDirty = true;
            EnableOkButton();
        }

        private void rbtnPersonFact_CheckedChanged(object sender, EventArgs e)
        {
            bDirty = true;
            EnableOkButton();
        }

        private void rbtnSharedFact_CheckedChanged(object sender, EventArgs e)
        {
            // This fires on both check and uncheck, so switching back to a person fact reloads the
            // tokens without the shared date and place tokens.
            RefreshFactTokens(rbtnSharedFact.Checked);
            bDirty = true;
            EnableOkButton();
        }

        private void rbtnPlaceFact_CheckedChanged(object sender, EventArgs e)
        {
            bDirty = true;
            EnableOkButton();
        }

        private void rbtnDatePlace_CheckedChanged(object sender, EventArgs e)
        {
            bDirty = true;
            EnableOkButton();
        }

        private void rbtnDatePlaceDesc_CheckedChanged(object sender, EventArgs e)
        {
            bDirty = true;
            EnableOkButton();
        }

        private void rbtnDesc_CheckedChanged(object sender, EventArgs e)
        {
            bDirty = true;
            EnableOkButton();
        }

        private void InsertToken(CustomSentenceFactToken token)
        {
            // Replacing Text moves the caret, so the original position is saved and restored just
            // after the inserted token. With the caret at 4 and a token 6 characters long, the
            // caret ends at 10. Selected text is kept and not replaced.
            int selectionStart = textBoxInput.SelectionStart;
            textBoxInput.Text = textBoxInput.Text.Insert(textBoxInput.SelectionStart, token.ToString());
            textBoxInput.SelectionStart = selectionStart + token.ToString().Length;
        }

        private void checkBoxDate_CheckedChanged(object sender, EventArgs e)
        {
            ResetExample();
        }

        private void checkBoxPlace_CheckedChanged(object sender, EventArgs e)
        {
            ResetExample();
        }

        private void checkBoxDescription_CheckedChanged(object sender, EventArgs e)
        {
            ResetExample();
        }

        private IPlace ExamplePlace
        {
            get
            {
                if (_examplePlace == null)
                {
                    // The sample place is only used for the preview and is never saved.
                    _examplePlace = new Place
                    {
                        Name = new PlaceName("Gladewater, Upshur, Texas, USA")
                    };
                }
                return _examplePlace;
            }
        }

        private void ResetExample()
        {
            // Builds a throwaway fact from the current settings and renders the sentence with it,
            // so the preview matches what the typed format would produce.
            var formatProvider = new CustomFactSentenceFormatInfo();
            var factType = new FactData();
            if (_factType != null)
            {
                // An existing type is copied into FactTypeData; in add mode the type is built from
                // the text boxes, using the abbreviation as its name.
                factType.Type = new FactTypeData(_factType);
            }
            else
            {
                factType = new FactData(new FactTypeData
                {
                    ShortLabel = txtShortLabel.Text,
                    Name = txtAbbreviation.Text,
                    Label = txtLabel.Text,
                    Info = GetCustomFactTypeInfo()
                });
            }

            if (checkBoxPlace.Checked)
            {
                factType.Place = ExamplePlace;
            }
            if (checkBoxDate.Checked)
            {
                // The date is today's date, formatted with the current culture's abbreviated
                // month.
                factType.Date = Date.CreateInstance(DateTime.Today.ToString("dd MMM yyyy"));
            }
            if (checkBoxDescription.Checked)
            {
                factType.Text = new TaldaTor.Shared.Text(GlobalStrings.DescriptionText);
            }

            //[FTM-8007] Changed to use shared fact and person difference, relationship figure to Primary.
            object member = null;
            // Shared facts need a relationship with a root person on the format provider for
            // relationship tokens to render; person facts use a single person.
            if((factType.Type.Info & FactTypeInfo.SharedFact) == FactTypeInfo.SharedFact)
            {
                var per = new Person(new PersonData(){Name = new PersonName("John", "Doe", string.Empty)});
                formatProvider.RootPerson = per;
                var spouse = new Person(new PersonData(){Name = new PersonName("Mary", "Smith", string.Empty)});
                member = new Relationship(new RelationshipData(){Primary = per, Secondary = spouse});
            }
            else
            {
                member = new Person(new PersonData(){Name = new PersonName("John", "Doe", string.Empty)});
            }

            var fact = new Fact(member, factType);

            // The result comes from Fact.ToString with the raw sentence text and the custom format
            // provider.
            labelExampleOutput.Text = fact.ToString(textBoxInput.Text, formatProvider);
        }

        private void textBoxInput_TextChanged(object sender, EventArgs e)
        {
            // The preview is rebuilt on every keystroke and on every programmatic change of the
            // sentence.
            ResetExample();
            bDirty = true;
            EnableOkButton();
        }

        private bool ValidatetextBoxInput()
        {
            // Both checks only warn: choosing OK saves anyway, and Cancel returns false so the
            // dialog stays open. Only the first unknown tag is named in the message.
            var unknownTags = CustomFactSentenceInputErrorChecker.FindUnknownTags(textBoxInput.Text);
            if (unknownTags.Count() > 0)
            {
                if (MessageBox.Show(String.Format(GlobalStrings.SentenceContainsAnUnknownTagClickOkToContinueOrCancelToFixTheSentence,unknownTags.First()), GlobalStrings.UnknownTag, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    return false;
                }
            }
            string missingBracket = CustomFactSentenceInputErrorChecker.FindMissingBrackets(textBoxInput.Text);
            if (!string.IsNullOrEmpty(missingBracket))
            {
                if (MessageBox.Show(String.Format(GlobalStrings.TheTagIsMissingOpeningClosingBracketClickOKToContinueOrCancelToFixTheSentence, missingBracket), GlobalStrings.MissingBracket, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    return false;
                }
            }
            return true;
        }

        private void buttonInsertToken_Click(object sender, EventArgs e)
        {
            // The token menu also opens on a plain click, not only from the split part.
            buttonInsertToken.ShowContextMenu();
        }

        private void txtLabel_Leave(object sender, EventArgs e)
        {
            //[FTM - 13221] -  Trim the label value while saving
            //We are trimming the whitespaces while saving so that we can use it as Type Name in XML
            //Eg: Aruba - Whitespaces in the Fact name will result in Type not found and fact will be dropped.
            txtLabel.Text = txtLabel.Text.Trim();

            //[FTM-10486] event custom name appearing in inline person edit does not update  
            if (!textBoxInput.Enabled)
                ResetSentence();

            buttonInsertToken.Enabled = textBoxInput.Enabled = !string.IsNullOrEmpty(txtLabel.Text);
        }

        private void ResetSentence()
        {
            //if default predefined fact update to default sentence
            if (_factType != null && _factType.ID < FactTypeID.CustomDescription)
                textBoxInput.Text = FactTypeData.GetFactSentence(_factType.Name);
            else
                textBoxInput.Text = FactTypeData.GetFactSentence(txtLabel.Text);
        }

        private void chkBoxPrivate_CheckedChanged(object sender, EventArgs e)
        {
            bDirty = true;
            EnableOkButton();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Cleans up the hidden menu created in the constructor before the designer
                // components are disposed.
                if (_hiddenMenu != null)
                {
                    _hiddenMenu.Cleanup();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
