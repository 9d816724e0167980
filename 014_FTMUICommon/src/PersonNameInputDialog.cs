/*
 * Lets the user enter or correct a person's name as given name, surname and suffix, and shows
 * whether a NameAuthority parse found a possible title or nickname. Callers pass optional error
 * text, then call ParseName with a full name string or LoadName with an already parsed name and
 * error; either fills the boxes and status area and decides whether OK starts enabled. OK rebuilds
 * the name from the boxes and re-parses it, Auto-fix strips the detected title and nickname into
 * Fixes and re-parses, and Ignore or Cancel just close. Callers then read Result, PersonName,
 * ParseError and Fixes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text;
using FTM.Shared.Controls;
using System.Drawing;
using System.Text.RegularExpressions;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using NameParseErrorReason = TaldaTor.Shared.NameParseErrorType;


namespace FTM.UI.Common {
    [ToolboxItem(false)]
    public partial class PersonNameInputDialog : Form {
        /// <summary>
        /// Box that symbols are pasted into; the Enter handlers keep it on the last focused name
        /// box, starting with the given-name box.
        /// </summary>
        private TextBox _activeTextbox;
        private SymbolsDialog2 _symbolsDialog;
        /// <summary>
        /// Starts as Cancel, so closing the form without a button reports Cancel.
        /// </summary>
        private DialogResult _result = DialogResult.Cancel;
        /// <summary>
        /// _name is the name shown and returned; _authName holds the last ParseName result.
        /// </summary>
        private IPersonName _name, _authName;
        private NameAuthority _auth;
        /// <summary>
        /// _parseError is the error shown by LoadName; _authError is set by the ParseFailure event
        /// and returned by ParseError.
        /// </summary>
        private NameParseError _parseError, _authError;
        private Dictionary<TaldaTor.Shared.Interfaces.FactTypeID, string> _fixes;
        /// <summary>
        /// ParseName clears this, so the caller's text is shown only when LoadName is called
        /// without ParseName.
        /// </summary>
        private string _errorText;
        private bool _allowEmptyName;

        public bool AllowEmptyName {
            get {
                return _allowEmptyName;
            }
            set {
                _allowEmptyName = value;
            }
        }
        public IPersonName PersonName {
            get { return _name; }
        }
        public NameParseError ParseError {
            get {
                return _authError;
            }
        }
        public DialogResult Result {
            get { return _result; }
        }
        public Dictionary<FactTypeID, string> Fixes {
            get { return _fixes; }
        }

        private PersonNameInputDialog() {
            helpProvider.HelpNamespace = FTM.Shared.Utils.GetHelpFilePath();
        }
        /// <summary>
        /// ParseFailure is hooked before any parse so errors reach _authError; InitializeComponent
        /// must run before helpProvider and txtGiven are used, as it creates them.
        /// </summary>
        public PersonNameInputDialog(string errorText)
        {
            _errorText = errorText;

            _auth = new NameAuthority();
            _auth.ParseFailure += new EventHandler<TaldaTor.Shared.NameParseEventArgs>(NameAuth_ParseFailure);

            InitializeComponent();

            helpProvider.HelpNamespace = FTM.Shared.Utils.GetHelpFilePath();
            _activeTextbox = txtGiven;
        }
        /// <summary>
        /// F1 opens the same help as the Help button and is always reported as handled.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            bool ret = base.ProcessCmdKey(ref msg, keyData);
            if(keyData == Keys.F1) {
                btnHelp_Click(null, null);
                ret = true;
            }
            return ret;
        }
        void NameAuth_ParseFailure(object sender, NameParseEventArgs e)
        {
            _authError = e.Error;
        }
        public void ParseName(string name)
        {
            // Resetting first keeps an error or name from an earlier parse from carrying over; a
            // null or empty name skips the parser, so LoadName gets no name and no error, shows
            // the no-errors status and leaves OK disabled.
            _authError = null;
            _authName = null;
            _errorText = null;

            if (!string.IsNullOrEmpty(name))
                _authName = _auth.ParseName(name);

            LoadName(_authName, _authError);
        }
        public void LoadName(IPersonName name, NameParseError errors) {
            _name = name; _parseError = errors;

            bool showErrors = false;
            statusText.Text = string.Empty;
            if(_parseError != null) {
                statusIcon.BackgroundImage = SystemIcons.Warning.ToBitmap();
                StringBuilder sb = new StringBuilder();
                sb.Append(FTM.Shared.GlobalStrings.ThereArePossibleErrorsInTheName);
                // Reason is a flag set, so title and nickname warnings can both be listed.
                if((_parseError.Reason & NameParseErrorReason.Title) == NameParseErrorReason.Title) {
                    sb.AppendFormat("\n  - {0}", FTM.Shared.GlobalStrings.TheNameMayContainATitle);
                }
                if((_parseError.Reason & NameParseErrorReason.Nicknames) == NameParseErrorReason.Nicknames) {
                    sb.AppendFormat("\n  - {0}", FTM.Shared.GlobalStrings.TheNameMayContainANickname);
                }
                if(sb.Length > 0) {
                    statusText.Text = sb.ToString();
                    showErrors = true;
                }
            }
            else if(!string.IsNullOrEmpty(_errorText)) {
                // Caller-supplied error text: Auto-fix has nothing to fix here, so it is hidden
                // and Ignore takes its place.
                statusIcon.BackgroundImage = SystemIcons.Warning.ToBitmap();
                statusText.Text = _errorText;
                buttonAutoFix.Visible = false;
                buttonIgnore.Location = buttonAutoFix.Location;
                showErrors = true;
            }
            // Nothing to report: show the information icon and hide both Auto-fix and Ignore.
            if(statusText.Text == string.Empty) {
                statusIcon.BackgroundImage = SystemIcons.Information.ToBitmap();
                statusText.Text = FTM.Shared.GlobalStrings.NameHasNoErrorsLabel;
                buttonAutoFix.Visible = false;
                buttonIgnore.Visible = false;
            }

            if(_name != null) {
                txtGiven.Text = _name.GivenName;
                txtSurname.Text = _name.FamilyName;
                txtSuffix.Text = _name.NameSuffix;
            }

            txtGiven.SelectionLength = 0;
            txtGiven.SelectionStart = txtGiven.Text.Length;
            // Set after the boxes are filled so their TextChanged handlers cannot leave OK
            // enabled; while a warning shows, the user must edit a box, Auto-fix or Ignore.
            btnOk.Enabled = _name != null && !showErrors;
            Refresh();
        }

        /// <summary>
        /// Builds the fact values for a detected title and nickname and removes them from txt in
        /// place; parseError must not be null.
        /// </summary>
        public static Dictionary<FactTypeID, string> GenerateNameFixes(ref string txt, NameParseError parseError, bool doTitle, bool doNickname) {
            Dictionary<FactTypeID, string> fixes = new Dictionary<FactTypeID, string>();

            // The nickname goes into the pattern unescaped, so one containing a backslash is
            // skipped entirely.
            if (doNickname && !string.IsNullOrEmpty(parseError.Nickname) && !parseError.Nickname.Contains(@"\")) {
                fixes.Add(FactTypeID.NodeName_Nickname, parseError.Nickname);
                // If the pattern still fails to build, the error is swallowed: txt is left as is
                // but the nickname stays in fixes.
                try {
                    // Removes the nickname with its quote or bracket and one space on each side,
                    // leaving one space: "John (Jack) Smith" becomes "John Smith".
                    Regex nicknameEraser = new Regex(@"\s?[\('""]" + parseError.Nickname + "[\"'\\)]\\s?");
                    txt = nicknameEraser.Replace(txt, " ");
                }
                catch { }
            }

            if (doTitle && !string.IsNullOrEmpty(parseError.Title)) {
                // The title is escaped and its surrounding spaces are kept: with title "Dr", "Dr
                // John Smith" becomes " John Smith".
                fixes.Add(FactTypeID.NodeName_Title, parseError.Title);
                // This removes every case-sensitive occurrence of the title that stands as a whole
                // word, not just the first.
                txt = Regex.Replace(txt, @"(?<!\w)" + Regex.Escape(parseError.Title) + @"(?!\w)", string.Empty);
            }

            return fixes;
        }
        /// <summary>
        /// Returns -1 when there is no name or error to fix, 0 when nothing was fixed or the fix
        /// would empty the name, and 1 after re-parsing the cleaned text; any non-zero result
        /// enables OK.
        /// </summary>
        private int FixNameErrors() {
            int ret = -1;
            if (_name == null || _parseError == null)
                ret = -1;
            else {
                string txt = _parseError.OriginalNameParsed;
                _fixes = GenerateNameFixes(ref txt, _parseError, true, true);
                bool nameWouldBeEmpty = false;

                //If AllowEmptyName == true and there is nothing but title or nickname
                //  this will delete the name
                if (!_allowEmptyName) {
                    // Blank text, or text that trims to "/ /", counts as an empty name; the
                    // original text is re-parsed so the dialog shows the unfixed name again, and
                    // Fixes is cleared.
                    if (string.IsNullOrEmpty(txt.Trim()) || txt.Trim().Equals("/ /")) {
                        ret = 0;
                        _fixes = null;
                        ParseName(_parseError.OriginalNameParsed);
                        MessageBox.Show(FTM.Shared.GlobalStrings.NameWillBeEmptyIfAutoFix,
                            FTM.Shared.GlobalStrings.ErrorCaption,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
                        nameWouldBeEmpty = true;
                    }
                }
                if (!nameWouldBeEmpty) {
                    // No title or nickname was extracted, so Auto-fix is disabled.
                    if ((_fixes == null) || (_fixes.Count == 0)) {
                        ret = 0;
                        buttonAutoFix.Enabled = false;
                    }
                    else {
                        // Re-parsing reloads the boxes and status from the cleaned text, replacing
                        // _name and _parseError.
                        ParseName(txt);
                        ret = 1;
                    }
                }
            }
            if (ret != 0) {
                if (!btnOk.Enabled) {
                    btnOk.Enabled = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// OK follows the boxes: typing into any box enables it, and when empty names are not
        /// allowed, clearing all three (whitespace counts as empty) disables it. The surname and
        /// suffix handlers apply the same rule.
        /// </summary>
        private void txtGiven_TextChanged(object sender, EventArgs e) {
            if(!btnOk.Enabled) {
                if(!string.IsNullOrEmpty(txtGiven.Text.Trim())) {
                    btnOk.Enabled = true;
                }
            }
            else {
                if(!_allowEmptyName) {
                    if(string.IsNullOrEmpty(txtGiven.Text.Trim()) && string.IsNullOrEmpty(txtSurname.Text.Trim()) && string.IsNullOrEmpty(txtSuffix.Text.Trim()))
                        btnOk.Enabled = false;
                }
            }
        }
        private void txtSurname_TextChanged(object sender, EventArgs e) {
            if(!btnOk.Enabled) {
                if(!string.IsNullOrEmpty(txtSurname.Text.Trim()))
                    btnOk.Enabled = true;
            }
            else {
                if(!_allowEmptyName) {
                    if(string.IsNullOrEmpty(txtSurname.Text.Trim()) && string.IsNullOrEmpty(txtGiven.Text.Trim()) && string.IsNullOrEmpty(txtSuffix.Text.Trim()))
                        btnOk.Enabled = false;
                }
            }
        }
        private void txtSuffix_TextChanged(object sender, EventArgs e) {
            if(!btnOk.Enabled) {
                if(!string.IsNullOrEmpty(txtSuffix.Text.Trim()))
                    btnOk.Enabled = true;
            }
            else if(btnOk.Enabled) {
                if(!_allowEmptyName) {
                    if(string.IsNullOrEmpty(txtSuffix.Text.Trim()) && string.IsNullOrEmpty(txtGiven.Text.Trim()) && string.IsNullOrEmpty(txtSurname.Text.Trim()))
                        btnOk.Enabled = false;
                }
            }
        }

        /// <summary>
        /// The edited parts are re-parsed so PersonName and ParseError match what the user typed
        /// rather than what was loaded.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e) {
            PersonName newname = new PersonName(txtGiven.Text, txtSurname.Text, txtSuffix.Text);
            ParseName(newname.Text);
            _result = DialogResult.OK;
            Close();
        }
        private void btnCancel_Click(object sender, EventArgs e) {
            _result = DialogResult.Cancel;
            Close();
        }
        private void btnHelp_Click(object sender, EventArgs e) {
            FTM.Shared.HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }
        private void btnInsertSymbol_Click(object sender, EventArgs e) {
            if(_activeTextbox == null)
                return;
            // The symbols dialog is created once, hooked once and reused on later clicks.
            if(_symbolsDialog == null) {
                _symbolsDialog = new SymbolsDialog2();
                _symbolsDialog.StartPosition = FormStartPosition.CenterParent;
                _symbolsDialog.SymbolSelected += new EventHandler<FTM.Shared.EventArgs<string>>(_symbolsDialog_SymbolSelected);
            }
            _symbolsDialog.ShowDialog();
        }
        void _symbolsDialog_SymbolSelected(object sender, FTM.Shared.EventArgs<string> e) {
            // The symbol is pasted through the clipboard so it replaces the selection at the caret
            // of the last focused box; the user's clipboard contents are saved first and put back
            // afterwards.
            IDataObject oldClipboard = Clipboard.GetDataObject();
            Clipboard.Clear();
            Clipboard.SetText(e.Data);
            _activeTextbox.Paste();
            _activeTextbox.Focus();
            Clipboard.Clear();
            Clipboard.SetDataObject(oldClipboard);
        }
        /// <summary>
        /// Clicking Insert Symbol moves focus to that button, so the last focused name box is
        /// tracked here.
        /// </summary>
        private void txtGiven_Enter(object sender, EventArgs e) {
            _activeTextbox = txtGiven;
        }
        private void txtSurname_Enter(object sender, EventArgs e) {
            _activeTextbox = txtSurname;
        }
        private void txtSuffix_Enter(object sender, EventArgs e) {
            _activeTextbox = txtSuffix;
        }
        private void buttonAutoFix_Click(object sender, EventArgs e) {
            FixNameErrors();
        }
        private void buttonIgnore_Click(object sender, EventArgs e) {
            // Ignore closes with the name and error as last loaded.
            _result = DialogResult.Ignore;
            Close();
        }

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                // The symbols dialog is owned by this form and disposed with it.
                if(_symbolsDialog != null) {
                    _symbolsDialog.Dispose();
                    _symbolsDialog = null;
                }
                components.Dispose();
            }
            base.Dispose(disposing);
        }//end Dispose()
    }//end class PersonNameInputDialog
}//end namespace
