namespace FTM.UI.PublishModule.Views.Dialogs
{
    using FTM.Charting.Shared.Models;
    using static TaldaTor.Shared.DataChecker;
    using FTM.Shared;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Lets the user edit, on a clone, which date and name check warnings are included. The
    /// caller's container is replaced only when OK is pressed after a change. Cancel leaves it as
    /// it was passed in.
    /// </summary>
    [ToolboxItem(false)]
    public class ErrorsToIncludeDialog : Form
    {
        /// <summary>
        /// Set by any check change and never cleared, so once it is true the OK button stays
        /// enabled for the life of the dialog.
        /// </summary>
        private bool _dirty;
        /// <summary>
        /// While true, both ItemCheck handlers ignore events, so filling the lists from the
        /// caller's data neither writes to the clone nor marks the dialog dirty.
        /// </summary>
        private readonly bool _initializing;
        private ErrorsToIncludeContainer _errorsToInclude;
        /// <summary>
        /// All edits go to this copy. The instance passed to the constructor is not modified by
        /// this dialog.
        /// </summary>
        private readonly ErrorsToIncludeContainer _tmpErrorsToInclude;
        private IContainer components;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonIncludeAll;
        private Button buttonExcludeAll;
        private CheckedListBox checkedListBoxDateErrors;
        private CheckedListBox checkedListBoxNameErrors;
        private Label label1;
        private Label label2;
        private Button buttonHelp;
        private HelpProvider helpProvider;

        public ErrorsToIncludeDialog(ErrorsToIncludeContainer errorsToInclude)
        {
            // Set before the lists are filled and cleared only after. Filling them outside this
            // window would record the initial check states as user edits.
            this._initializing = true;
            this.InitializeComponent();
            this._errorsToInclude = errorsToInclude;
            // errorsToInclude must not be null, since Clone is called on it here.
            this._tmpErrorsToInclude = (ErrorsToIncludeContainer)errorsToInclude.Clone();
            this.LoadErrorListBox();
            this._initializing = false;
            this.helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Base processing runs first, so accept, cancel and mnemonic keys keep working. F1
            // always opens help and is reported as handled, whatever the base returned.
            bool flag = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1)
            {
                this.buttonHelp_Click(null, null);
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// After the dialog closes, this is the clone if OK was pressed with changes, otherwise the
        /// instance given to the constructor.
        /// </summary>
        public ErrorsToIncludeContainer ErrorsToInclude
        {
            get
            {
                return this._errorsToInclude;
            }
            set
            {
                this._errorsToInclude = value;
            }
        }

        /// <summary>
        /// Items follow the enumeration order of the two collections, each checked according to its
        /// stored value. A key with no case below gets no item, so it can't be changed here and
        /// keeps its value. The display strings are the only link back to the enum values, so each
        /// one added here needs a matching branch in MapTextToImprobableDate or MapNameError, and
        /// all of them must be distinct.
        /// </summary>
        private void LoadErrorListBox()
        {
            foreach (KeyValuePair<ImprobableDate, bool> pair in this._errorsToInclude.DateErrors)
            {
                switch (pair.Key)
                {
                    case ImprobableDate.BirthAfterDadDied:
                        this.checkedListBoxDateErrors.Items.Add(GlobalStrings.BirthAfterDadDied, pair.Value);
                        break;

                    case ImprobableDate.BirthAfterDadWasOfAge:
                        this.checkedListBoxDateErrors.Items.Add(GlobalStrings.BirthAfterDadWasOfAge, pair.Value);
                        break;

                    case ImprobableDate.BirthAfterDeath:
                        this.checkedListBoxDateErrors.Items.Add(GlobalStrings.BirthAfterDeath, pair.Value);
                        break;

                    case ImprobableDate.BirthAfterMomDied:
                        this.checkedListBoxDateErrors.Items.Add(GlobalStrings.BirthAfterMomDied, pair.Value);
                        break;

                    case ImprobableDate.BirthAfterMomWasOfAge:
                        this.checkedListBoxDateErrors.Items.Add(GlobalStrings.BirthAfterMomWasOfAge, pair.Value);
                        break;

                    case ImprobableDate.BirthBeforeDadWasOfAge:
                        this.checkedListBoxDateErrors.Items.Add(GlobalStrings.BirthBeforeDadWasOfAge, pair.Value);
                        break;

                    case ImprobableDate.BirthBeforeMomWasOfAge:
                        this.checkedListBoxDateErrors.Items.Add(GlobalStrings.BirthBeforeMomWasOfAge, pair.Value);
                        break;

                    case ImprobableDate.BurialBeforeDeath:
                        this.checkedListBoxDateErrors.Items.Add(GlobalStrings.BurialBeforeDeath, pair.Value);
                        break;

                    case ImprobableDate.DeathAgeGreaterThanExpected:
                        this.checkedListBoxDateErrors.Items.Add(GlobalStrings.DeathAgeGreaterThanExpected, pair.Value);
                        break;

                    case ImprobableDate.EventOccurredBeforeBirth:
                        this.checkedListBoxDateErrors.Items.Add(GlobalStrings.EventOccurredBeforeBirth, pair.Value);
                        break;

                    case ImprobableDate.EventDateIsNotValid:
                        this.checkedListBoxDateErrors.Items.Add(GlobalStrings.EventDateIsNotValid, pair.Value);
                        break;

                    case ImprobableDate.MarriageAfterDeath:
                        this.checkedListBoxDateErrors.Items.Add(GlobalStrings.MarriageAfterDeath, pair.Value);
                        break;

                    case ImprobableDate.MarriageAfterSpouseDeath:
                        this.checkedListBoxDateErrors.Items.Add(GlobalStrings.MarriageAfterSpouseDeath, pair.Value);
                        break;

                    case ImprobableDate.MarriageBeforeOfAge:
                        this.checkedListBoxDateErrors.Items.Add(GlobalStrings.MarriageBeforeOfAge, pair.Value);
                        break;

                    case ImprobableDate.MarriageSpouseNotOfAge:
                        this.checkedListBoxDateErrors.Items.Add(GlobalStrings.MarriageSpouseNotOfAge, pair.Value);
                        break;

                    case ImprobableDate.DivorceBeforeMarriage:
                        this.checkedListBoxDateErrors.Items.Add(GlobalStrings.DivorceBeforeMarriage, pair.Value);
                        break;

                    case ImprobableDate.EventDataIsMissing:
                        this.checkedListBoxDateErrors.Items.Add(GlobalStrings.EventDataIsMissing, pair.Value);
                        break;

                    case ImprobableDate.PossibleDuplicateFact:
                        this.checkedListBoxDateErrors.Items.Add(GlobalStrings.PossibleDuplicateFact, pair.Value);
                        break;
                }
            }
            foreach (KeyValuePair<ImprobableName, bool> pair2 in this._errorsToInclude.NameErrors)
            {
                switch (pair2.Key)
                {
                    case ImprobableName.IllegalCharacter:
                        this.checkedListBoxNameErrors.Items.Add(GlobalStrings.NameContainsIllegalCharacters, pair2.Value);
                        break;

                    case ImprobableName.MisplacedDash:
                        this.checkedListBoxNameErrors.Items.Add(GlobalStrings.NameHasMisplacedDash, pair2.Value);
                        break;

                    case ImprobableName.Nickname:
                        this.checkedListBoxNameErrors.Items.Add(GlobalStrings.NameHasNickname, pair2.Value);
                        break;

                    case ImprobableName.Title:
                        this.checkedListBoxNameErrors.Items.Add(GlobalStrings.NameHasTitle, pair2.Value);
                        break;

                    // DuplicateSurname is shown with the SpouseSurnameSameAsSpouse text, and
                    // MapNameError must map that same text back.
                    case ImprobableName.DuplicateSurname:
                        this.checkedListBoxNameErrors.Items.Add(GlobalStrings.SpouseSurnameSameAsSpouse, pair2.Value);
                        break;

                    case ImprobableName.PersonIsUnattached:
                        this.checkedListBoxNameErrors.Items.Add(GlobalStrings.PersonIsUnattached, pair2.Value);
                        break;

                    case ImprobableName.BirthDateMissing:
                        this.checkedListBoxNameErrors.Items.Add(GlobalStrings.BirthDateMissing, pair2.Value);
                        break;

                    case ImprobableName.MarriageDateMissing:
                        this.checkedListBoxNameErrors.Items.Add(GlobalStrings.MarriageDateMissing, pair2.Value);
                        break;

                    case ImprobableName.ChildrenOutOfOrder:
                        this.checkedListBoxNameErrors.Items.Add(GlobalStrings.ChildrenOutOfOrder, pair2.Value);
                        break;

                    case ImprobableName.PersonSexIsUnknown:
                        this.checkedListBoxNameErrors.Items.Add(GlobalStrings.PersonSexIsUnknown, pair2.Value);
                        break;

                    case ImprobableName.PersonPreferedParentsNotSet:
                        this.checkedListBoxNameErrors.Items.Add(GlobalStrings.PersonPreferedParentsNotSet, pair2.Value);
                        break;

                    case ImprobableName.PersonPreferedSpouseNotSet:
                        this.checkedListBoxNameErrors.Items.Add(GlobalStrings.PersonPreferedSpouseNotSet, pair2.Value);
                        break;
                }
            }
        }

        /// <summary>
        /// SetItemChecked raises ItemCheck for each item whose state changes, so the per-item
        /// handlers update the clone. CheckDirtyFlag still runs afterwards, even when no item
        /// changed.
        /// </summary>
        private void buttonIncludeAll_Click(object sender, EventArgs e)
        {
            this.SetCheckStateForAll(true);
            this.CheckDirtyFlag();
        }

        private void SetCheckStateForAll(bool isChecked)
        {
            for (int i = 0; i < this.checkedListBoxDateErrors.Items.Count; i++)
            {
                this.checkedListBoxDateErrors.SetItemChecked(i, isChecked);
            }
            for (int j = 0; j < this.checkedListBoxNameErrors.Items.Count; j++)
            {
                this.checkedListBoxNameErrors.SetItemChecked(j, isChecked);
            }
        }

        private void buttonExcludeAll_Click(object sender, EventArgs e)
        {
            this.SetCheckStateForAll(false);
            this.CheckDirtyFlag();
        }

        /// <summary>
        /// ItemCheck fires before the list updates its state, so the new state is read from
        /// e.NewValue and not from the list.
        /// </summary>
        private void checkedListBoxDateErrors_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (!this._initializing)
            {
                // Text with no matching branch yields ImprobableDate.BadData, and that key is then
                // set in the clone.
                ImprobableDate date = MapTextToImprobableDate(this.checkedListBoxDateErrors.Items[e.Index] as string);
                this._tmpErrorsToInclude.DateErrors[date] = e.NewValue == CheckState.Checked;
                this.CheckDirtyFlag();
            }
        }

        /// <summary>
        /// Inverse of the date switch in LoadErrorListBox. string.Compare here is culture-sensitive
        /// and case-sensitive, so the text must match the string that was added. If two strings
        /// were equal, the earlier branch would win. No match returns BadData.
        /// </summary>
        private static ImprobableDate MapTextToImprobableDate(string text)
        {
            ImprobableDate badData = ImprobableDate.BadData;
            if (string.Compare(GlobalStrings.BirthAfterDadDied, text) == 0)
            {
                return ImprobableDate.BirthAfterDadDied;
            }
            if (string.Compare(GlobalStrings.BirthAfterDadWasOfAge, text) == 0)
            {
                return ImprobableDate.BirthAfterDadWasOfAge;
            }
            if (string.Compare(GlobalStrings.BirthAfterDeath, text) == 0)
            {
                return ImprobableDate.BirthAfterDeath;
            }
            if (string.Compare(GlobalStrings.BirthAfterMomDied, text) == 0)
            {
                return ImprobableDate.BirthAfterMomDied;
            }
            if (string.Compare(GlobalStrings.BirthAfterMomWasOfAge, text) == 0)
            {
                return ImprobableDate.BirthAfterMomWasOfAge;
            }
            if (string.Compare(GlobalStrings.BirthBeforeDadWasOfAge, text) == 0)
            {
                return ImprobableDate.BirthBeforeDadWasOfAge;
            }
            if (string.Compare(GlobalStrings.BirthBeforeMomWasOfAge, text) == 0)
            {
                return ImprobableDate.BirthBeforeMomWasOfAge;
            }
            if (string.Compare(GlobalStrings.BurialBeforeDeath, text) == 0)
            {
                return ImprobableDate.BurialBeforeDeath;
            }
            if (string.Compare(GlobalStrings.DeathAgeGreaterThanExpected, text) == 0)
            {
                return ImprobableDate.DeathAgeGreaterThanExpected;
            }
            if (string.Compare(GlobalStrings.EventOccurredBeforeBirth, text) == 0)
            {
                return ImprobableDate.EventOccurredBeforeBirth;
            }
            if (string.Compare(GlobalStrings.EventDateIsNotValid, text) == 0)
            {
                return ImprobableDate.EventDateIsNotValid;
            }
            if (string.Compare(GlobalStrings.MarriageAfterDeath, text) == 0)
            {
                return ImprobableDate.MarriageAfterDeath;
            }
            if (string.Compare(GlobalStrings.MarriageAfterSpouseDeath, text) == 0)
            {
                return ImprobableDate.MarriageAfterSpouseDeath;
            }
            if (string.Compare(GlobalStrings.MarriageBeforeOfAge, text) == 0)
            {
                return ImprobableDate.MarriageBeforeOfAge;
            }
            if (string.Compare(GlobalStrings.MarriageSpouseNotOfAge, text) == 0)
            {
                return ImprobableDate.MarriageSpouseNotOfAge;
            }
            if (string.Compare(GlobalStrings.DivorceBeforeMarriage, text) == 0)
            {
                return ImprobableDate.DivorceBeforeMarriage;
            }
            if (string.Compare(GlobalStrings.EventDataIsMissing, text) == 0)
            {
                return ImprobableDate.EventDataIsMissing;
            }
            if (string.Compare(GlobalStrings.PossibleDuplicateFact, text) == 0)
            {
                badData = ImprobableDate.PossibleDuplicateFact;
            }
            return badData;
        }

        private void checkedListBoxNameErrors_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (!this._initializing)
            {
                // Text with no matching branch yields ImprobableName.BadData, and that key is then
                // set in the clone.
                ImprobableName name = MapNameError(this.checkedListBoxNameErrors.Items[e.Index] as string);
                this._tmpErrorsToInclude.NameErrors[name] = e.NewValue == CheckState.Checked;
                this.CheckDirtyFlag();
            }
        }

        /// <summary>
        /// Inverse of the name switch in LoadErrorListBox. The branch order differs from that
        /// switch, which matters only if two strings are equal. No match returns BadData.
        /// </summary>
        private static ImprobableName MapNameError(string text)
        {
            ImprobableName badData = ImprobableName.BadData;
            if (string.Compare(GlobalStrings.NameContainsIllegalCharacters, text) == 0)
            {
                return ImprobableName.IllegalCharacter;
            }
            if (string.Compare(GlobalStrings.NameHasMisplacedDash, text) == 0)
            {
                return ImprobableName.MisplacedDash;
            }
            if (string.Compare(GlobalStrings.NameHasNickname, text) == 0)
            {
                return ImprobableName.Nickname;
            }
            if (string.Compare(GlobalStrings.NameHasTitle, text) == 0)
            {
                return ImprobableName.Title;
            }
            if (string.Compare(GlobalStrings.SpouseSurnameSameAsSpouse, text) == 0)
            {
                return ImprobableName.DuplicateSurname;
            }
            if (string.Compare(GlobalStrings.BirthDateMissing, text) == 0)
            {
                return ImprobableName.BirthDateMissing;
            }
            if (string.Compare(GlobalStrings.MarriageDateMissing, text) == 0)
            {
                return ImprobableName.MarriageDateMissing;
            }
            if (string.Compare(GlobalStrings.PersonIsUnattached, text) == 0)
            {
                return ImprobableName.PersonIsUnattached;
            }
            if (string.Compare(GlobalStrings.ChildrenOutOfOrder, text) == 0)
            {
                return ImprobableName.ChildrenOutOfOrder;
            }
            if (string.Compare(GlobalStrings.PersonSexIsUnknown, text) == 0)
            {
                return ImprobableName.PersonSexIsUnknown;
            }
            if (string.Compare(GlobalStrings.PersonPreferedParentsNotSet, text) == 0)
            {
                return ImprobableName.PersonPreferedParentsNotSet;
            }
            if (string.Compare(GlobalStrings.PersonPreferedSpouseNotSet, text) == 0)
            {
                badData = ImprobableName.PersonPreferedSpouseNotSet;
            }
            return badData;
        }

        /// <summary>
        /// Only ever sets the flag, never clears it, and then syncs the OK button's enabled state
        /// to it.
        /// </summary>
        private void CheckDirtyFlag()
        {
            if (this._tmpErrorsToInclude != this._errorsToInclude)
            {
                this._dirty = true;
            }
            this.buttonOK.Enabled = this._dirty;
        }

        /// <summary>
        /// buttonOK also carries DialogResult.OK, so the form closes with OK even when nothing
        /// changed. In that case the caller gets the original container back. On a change, the
        /// caller receives the clone object itself, not the original updated in place.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (this._dirty)
            {
                this._errorsToInclude = this._tmpErrorsToInclude;
            }
            base.Close();
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(this.helpProvider.HelpNamespace, this.helpProvider.GetHelpNavigator(this), this.helpProvider.GetHelpKeyword(this));
        }

        protected override void Dispose(bool disposing)
        {
            if ((disposing && (this.components != null)))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ErrorsToIncludeDialog));
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.buttonIncludeAll = new Button();
            this.buttonExcludeAll = new Button();
            this.checkedListBoxDateErrors = new CheckedListBox();
            this.checkedListBoxNameErrors = new CheckedListBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.buttonHelp = new Button();
            this.helpProvider = new HelpProvider();
            base.SuspendLayout();
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.buttonIncludeAll, "buttonIncludeAll");
            this.buttonIncludeAll.Name = "buttonIncludeAll";
            this.buttonIncludeAll.UseVisualStyleBackColor = true;
            this.buttonIncludeAll.Click += new EventHandler(this.buttonIncludeAll_Click);
            resources.ApplyResources(this.buttonExcludeAll, "buttonExcludeAll");
            this.buttonExcludeAll.Name = "buttonExcludeAll";
            this.buttonExcludeAll.UseVisualStyleBackColor = true;
            this.buttonExcludeAll.Click += new EventHandler(this.buttonExcludeAll_Click);
            resources.ApplyResources(this.checkedListBoxDateErrors, "checkedListBoxDateErrors");
            this.checkedListBoxDateErrors.CheckOnClick = true;
            this.checkedListBoxDateErrors.FormattingEnabled = true;
            this.checkedListBoxDateErrors.Name = "checkedListBoxDateErrors";
            this.checkedListBoxDateErrors.ItemCheck += new ItemCheckEventHandler(this.checkedListBoxDateErrors_ItemCheck);
            resources.ApplyResources(this.checkedListBoxNameErrors, "checkedListBoxNameErrors");
            this.checkedListBoxNameErrors.CheckOnClick = true;
            this.checkedListBoxNameErrors.FormattingEnabled = true;
            this.checkedListBoxNameErrors.Name = "checkedListBoxNameErrors";
            this.helpProvider.SetShowHelp(this.checkedListBoxNameErrors, (bool)resources.GetObject("checkedListBoxNameErrors.ShowHelp"));
            this.checkedListBoxNameErrors.ItemCheck += new ItemCheckEventHandler(this.checkedListBoxNameErrors_ItemCheck);
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new EventHandler(this.buttonHelp_Click);
            base.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.buttonCancel;
            base.Controls.Add(this.buttonHelp);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.checkedListBoxDateErrors);
            base.Controls.Add(this.checkedListBoxNameErrors);
            base.Controls.Add(this.buttonExcludeAll);
            base.Controls.Add(this.buttonIncludeAll);
            base.Controls.Add(this.buttonCancel);
            base.Controls.Add(this.buttonOK);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, (HelpNavigator)resources.GetObject("$this.HelpNavigator"));
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "ErrorsToIncludeDialog";
            this.helpProvider.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
