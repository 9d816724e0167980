/*
 * Edits a person's name in a text box with a side icon button, parsing the text through a
 * NameAuthority whenever the user presses Enter or the control is validated. Parse problems
 * reported by the authority's ParseFailure event are stored in shared fields (_parseFailed,
 * _parseError), which drive the icon image, the tooltip and the choice in HandleParseError between
 * automatic fixes, silent saving and opening PersonNameInputDialog. Accepted names go through
 * OnNameChanged, which updates _name and _origValue and raises NameChanged. Automatic fixes become
 * new facts on the assigned person, or are kept in FixesToMake when no person is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.UI;
using InstallerLib;
using TaldaTor.Shared;
using static TaldaTor.Shared.DataChecker;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;


namespace FTM.UI.Common
{
    [ToolboxItem(false), SmartPart]
    public class PersonNameWithIconControl : UserControl
    {
        /// <summary>
        /// Owns the tooltip and text box created in InitializeComponent; disposing it in Dispose
        /// disposes them too.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private FTM.Shared.Controls.FastFillTextBox textBox;
        private System.Windows.Forms.Button btnIcon;
        private System.Windows.Forms.ToolTip tip;

        /// <summary>
        /// Published through the CompositeUI event broker under a global topic, so subscribers
        /// anywhere in the application receive it, not only the parent form.
        /// </summary>
        [EventPublication("CreateNameSource", PublicationScope.Global)]
        public event EventHandler<EventArgs> CreateNameSource;
        [EventPublication("LinkToNameSource", PublicationScope.Global)]
        public event EventHandler<EventArgs> LinkToNameSource;
        [EventPublication("PersonFactAdded", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<IFact>> PersonFactAdded;

        /// <summary>
        /// Raised when an edited name is accepted; while a parse error is pending, it is held back
        /// unless PublishNameChangedOnError is true.
        /// </summary>
        public event EventHandler NameChanged;
        /// <summary>
        /// Raised only when Enter or validation finds both the text and the last accepted value
        /// empty; in that case no reparse happens.
        /// </summary>
        public event EventHandler NameIsEmpty;

        /// <summary>
        /// When true, HandleParseError skips the branch that opens the name dialog for errors whose
        /// settings are set to Ask.
        /// </summary>
        public bool IgnorePromptMeSettings { set; get; }
        /// <summary>
        /// Set by TextChangedHandler and read by the Enter key handlers to decide whether focus
        /// moves on with a Tab.
        /// </summary>
        private bool _shiftFocus = true;
        private bool _publishNameChangedOnError = true;

        /// <summary>
        /// Fixes keyed by fact type, produced by automatic fixing or by the dialog; these are kept
        /// here instead of applied when no person is assigned.
        /// </summary>
        private Dictionary<FactTypeID, string> _fixesToMake;
        private bool _autoFixesCreated;
        private IFact _lastFactCreated;
        private IPersonName _origName;

        private IPersonName _name;
        /// <summary>
        /// Text of the last accepted or assigned name; TextChangedHandler reparses only when the
        /// text box differs from it, unless forced.
        /// </summary>
        private string _origValue;
        private NameAuthority _auth;
        private bool _alwaysShowIcon;
        private bool _allowEmptyName;
        /// <summary>
        /// True only when the authority reports an empty name while empty names are not allowed;
        /// TextChangedHandler then reverts the text.
        /// </summary>
        private bool _parseFailed;
        private NameParseError _parseError;
        private IPerson _person;
        private ImprobableName? _improbableName;
        private string _improbableDesc;

        /// <summary>
        /// When set, Control_Validated skips reparsing, so a closing parent does not trigger
        /// prompts.
        /// </summary>
        private bool _parentDisposed;
        private bool _autoShowErrorDialog;
        /// <summary>
        /// Set when NameChanged was held back because of a parse error; the dialog's Ignore path
        /// raises the held-back event later.
        /// </summary>
        private bool _nameHasChanged;
        /// <summary>
        /// Set only for the Ask branch of HandleParseError, so cancelling that automatically opened
        /// dialog clears the error just as Ignore does.
        /// </summary>
        private bool _treatCancelDialogResultAsIgnore;
        /// <summary>
        /// True while the text box is narrowed to leave room for the icon; DisplayIcon and HideIcon
        /// use it so the width is changed once per state.
        /// </summary>
        private bool _wideText;

        /// <summary>
        /// Clears the name and text before disposing components, which resets _origValue to an
        /// empty string; both steps run only when components exist.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                PersonName = null;
                PersonNameString = String.Empty;
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PersonNameWithIconControl));
            this.btnIcon = new System.Windows.Forms.Button();
            this.tip = new System.Windows.Forms.ToolTip(this.components);
            this.textBox = new FTM.Shared.Controls.FastFillTextBox(this.components);
            this.SuspendLayout();
            // 
            // btnIcon
            // 
            resources.ApplyResources(this.btnIcon, "btnIcon");
            this.btnIcon.BackColor = System.Drawing.SystemColors.Window;
            this.btnIcon.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnIcon.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnIcon.ForeColor = System.Drawing.SystemColors.GrayText;
            this.btnIcon.Name = "btnIcon";
            this.btnIcon.TabStop = false;
            this.btnIcon.Tag = "";
            this.btnIcon.UseVisualStyleBackColor = false;
            this.btnIcon.Click += new System.EventHandler(this.btnIcon_Click);
            this.btnIcon.MouseEnter += new System.EventHandler(this.btnIcon_MouseEnter);
            this.btnIcon.MouseLeave += new System.EventHandler(this.btnIcon_MouseLeave);
            this.btnIcon.MouseHover += new System.EventHandler(this.btnIcon_MouseHover);
            // 
            // tip
            // 
            this.tip.AutoPopDelay = 5000;
            this.tip.InitialDelay = 0;
            this.tip.ReshowDelay = 0;
            this.tip.ShowAlways = true;
            this.tip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
            this.tip.ToolTipTitle = "Name Error";
            this.tip.UseAnimation = false;
            this.tip.UseFading = false;
            // 
            // textBox
            // 
            resources.ApplyResources(this.textBox, "textBox");
            this.textBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.textBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.textBox.FastFillLetterMinimum = 4;
            this.textBox.FastFillMode = FTM.Shared.Controls.FastFillMode.NamesFacts;
            this.textBox.LeaveOnEnter = false;
            this.textBox.Name = "textBox";
            this.textBox.ResetTextOnEscape = true;
            this.textBox.Enter += new System.EventHandler(this.textBox_Enter);
            this.textBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyUp);
            // 
            // PersonNameWithIconControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.btnIcon);
            this.Name = "PersonNameWithIconControl";
            resources.ApplyResources(this, "$this");
            this.Validated += new System.EventHandler(this.Control_Validated);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Properties

        /// <summary>
        /// Showing the icon narrows the text box; hiding it can be refused by HideIcon while a
        /// parse or improbable-name error is still stored.
        /// </summary>
        public bool AlwaysShowIcon
        {
            get { return _alwaysShowIcon; }
            set
            {
                _alwaysShowIcon = value;
                if (value)
                    DisplayIcon();
                else
                    HideIcon(false);
            }
        }

        /// <summary>
        /// Also sets LeaveOnEnter on the text box; the Enter key handlers only parse when
        /// LeaveOnEnter is false, so with empty names allowed the parse waits for validation.
        /// </summary>
        public bool AllowEmptyName
        {
            get { return _allowEmptyName; }
            set
            {
                _allowEmptyName = value;
                textBox.LeaveOnEnter = value;
            }
        }

        public bool AutoShowErrorDialog
        {
            get { return _autoShowErrorDialog; }
            set
            {
                _autoShowErrorDialog = value;
            }
        }

        public bool PublishNameChangedOnError
        {
            get { return _publishNameChangedOnError; }
            set { _publishNameChangedOnError = value; }
        }

        public static bool IsSourceIDCopied { get; set; }

        public NameParseError ParseError
        {
            get { return _parseError; }
        }

        public IPerson Person
        {
            set
            {
                _person = value;
            }
        }

        /// <summary>
        /// Replaces the text and the comparison baseline together without touching _name, so the
        /// next Enter or validation does not treat this text as an edit.
        /// </summary>
        public string PersonNameString
        {
            get { return textBox.Text; }
            set
            {
                textBox.ResetText(value);
                _origValue = value;
            }
        }

        /// <summary>
        /// Setting stores the name as both current and original and shows its formatted text, so
        /// the text matches _origValue and no reparse happens until the user edits it. Null gives
        /// an empty box.
        /// </summary>
        public IPersonName PersonName
        {
            get { return _name; }
            set
            {
                _origName = _name = value;
                _origValue = (value == null) ? string.Empty : ((IFormattableEx)value).ToString();
                textBox.ResetText(_origValue);
            }
        }

        public FastFillTextBox FastFillBox
        {
            get { return textBox; }
        }

        public bool ParentDisposed
        {
            set { _parentDisposed = value; }
        }

        public bool AutoFixesCreated
        {
            get { return _autoFixesCreated; }
        }

        public IFact LastFactCreated
        {
            get { return _lastFactCreated; }
        }

        /// <summary>
        /// Holds fixes only when they were not applied to a person; it is null after ResetValues.
        /// </summary>
        public Dictionary<FactTypeID, string> FixesToMake
        {
            get { return _fixesToMake; }
        }

        private bool ShowNonCritcalErrors
        {
            get { return FTM.Shared.Settings.Default.DisplayNonCriticalWarnings; }
        }

        private bool ShowImprobableErrors
        {
            get { return FTM.Shared.Settings.Default.DisplayImprobableDataWarnings; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// HideIcon(true) forces the text box to its full width at start, because neither
        /// _alwaysShowIcon nor _wideText is set yet. Parse failures from the authority are routed
        /// to ParseFailureHandler.
        /// </summary>
        public PersonNameWithIconControl()
        {
            InitializeComponent();
            textBox.LeaveOnEnter = false;
            HideIcon(true);
            _auth = new NameAuthority();
            _auth.ParseFailure += new EventHandler<NameParseEventArgs>(ParseFailureHandler);
        }

        /// <summary>
        /// Clears the name fields before PersonNameString, which also resets _origValue to empty.
        /// </summary>
        public void Clear()
        {
            _origName = _name = null;
            PersonNameString = "";
            ResetValues();
        }

        /// <summary>
        /// Person must not be null, since its Name is read at once; assigning PersonName resets the
        /// text and baseline before the error state is cleared.
        /// </summary>
        public void ShowNewPerson(IPerson person)
        {
            _person = person;
            PersonName = _person.Name;
            ResetValues();
        }

        #region For picking matches between people
        /// <summary>
        /// Forces a parse of the current text even if it equals _origValue, and does not publish
        /// NameChanged, so HandleParseError runs with publishing off.
        /// </summary>
        public void ReparseName()
        {
            TextChangedHandler(true, false);
        }

        /// <summary>
        /// Keeps the error only when the improbable-data warning setting is on; otherwise both
        /// fields are cleared and the pencil icon is shown. The icon stays visible exactly while an
        /// error is kept.
        /// </summary>
        public void SetImprobableNameError(ImprobableName? error, string errorDescription)
        {
            _improbableName = error;
            _improbableDesc = errorDescription;
            if ((_improbableName != null) && ShowImprobableErrors)
            {
                btnIcon.Image = GlobalResources.EditFactErrorIcon;
            }
            else
            {
                _improbableName = null;
                _improbableDesc = null;
                btnIcon.Image = GlobalResources.EditFactPencilIcon;
            }
            AlwaysShowIcon = (_improbableName != null);
        }
        #endregion

        /// <summary>
        /// Clears every per-parse field before setting AlwaysShowIcon to false; this order matters
        /// because HideIcon refuses to widen the text box while _parseError or _improbableName is
        /// set.
        /// </summary>
        private void ResetValues()
        {
            _autoFixesCreated = false;
            _lastFactCreated = null;
            _fixesToMake = null;
            _improbableDesc = null;
            _improbableName = null;
            _parseFailed = false;
            _parseError = null;

            AlwaysShowIcon = false;
            btnIcon.Image = GlobalResources.EditFactPencilIcon;

            SetTooltip();
        }

        /// <summary>
        /// Chooses tooltip text by priority: a parse error first (empty-name or general text), then
        /// an improbable-name description if it is not empty, otherwise the plain edit hint.
        /// </summary>
        private void SetTooltip()
        {
            tip.RemoveAll();

            if (_parseError != null)
            {
                string tooltipText;

                if (_parseError.Reason == NameParseErrorType.EmptyName)
                    tooltipText = GlobalStrings.NameIsEmptyError;
                else
                    tooltipText = GlobalStrings.NameHasErrorsToolTip;

                tip.SetToolTip(btnIcon, tooltipText);
                tip.Active = true;
            }
            else if (_improbableName != null && !string.IsNullOrEmpty(_improbableDesc))
            {
                tip.SetToolTip(btnIcon, _improbableDesc);
                tip.Active = true;
            }
            else
            {
                // Only the plain hint drops the warning icon and title from the tooltip; the other
                // branches keep whatever icon and title the tooltip already has.
                tip.ToolTipIcon = ToolTipIcon.None;
                tip.ToolTipTitle = "";

                tip.SetToolTip(btnIcon, GlobalStrings.EditNameParts);
                tip.Active = true;
            }
        }

        /// <summary>
        /// Handles failures raised by _auth; TextChangedHandler reads the flags set here right
        /// after ParseName returns.
        /// </summary>
        private void ParseFailureHandler(object sender, NameParseEventArgs e)
        {
            if (!_allowEmptyName && e.Error.Reason == NameParseErrorType.EmptyName)
                _parseFailed = true;
            // When non-critical warnings are turned off and the failure is not a blocking empty
            // name, the error is dropped and _parseError stays null, so the text is saved as if it
            // parsed cleanly.
            if (ShowNonCritcalErrors || _parseFailed)
            {
                _parseError = e.Error;
                btnIcon.Image = GlobalResources.EditFactErrorIcon;
                AlwaysShowIcon = true;
            }
            SetTooltip();
        }

        /// <summary>
        /// Clears the previous parse state before parsing, so the flags afterwards describe only
        /// this text. Empty text with empty names allowed yields null without asking the authority,
        /// so no failure is reported.
        /// </summary>
        private IPersonName ParseName()
        {
            _parseFailed = false;
            _parseError = null;
            IPersonName name = null;
            if (_allowEmptyName && string.IsNullOrEmpty(textBox.Text))
                name = null;
            else
                name = _auth.ParseName(textBox.Text);
            return name;
        }

        private void TextChangedHandler()
        {
            TextChangedHandler(false, true);
        }

        /// <summary>
        /// force reparses unchanged text; publishChange controls whether accepted names are passed
        /// to OnNameChanged.
        /// </summary>
        private void TextChangedHandler(bool force, bool publishChange)
        {
            // Do not compare the underlying names here.  We actually want to reparse, even if it is the same.
            if (force || textBox.Text != _origValue)
            {
                // Assumes focus may move on after a real edit; the unchanged branch below
                // recomputes it from the selection.
                _shiftFocus = true;
                ResetValues();
                IPersonName name = ParseName();

                // A blocking empty name restores the previous text, warns, clears the error state
                // and returns the caret to the end of the restored text.
                if (_parseFailed)
                {
                    textBox.Text = _origValue;
                    textBox.SelectionLength = 0;
                    textBox.SelectionStart = textBox.Text.Length;
                    MessageBox.Show(GlobalStrings.NameIsEmptyError, GlobalStrings.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    ResetValues();
                    textBox.Focus();
                    textBox.SelectionStart = _origValue.Length;
                }
                else if (_parseError != null)
                {
                    // Publishes directly only when HandleParseError did not take charge of the
                    // error.
                    if (!HandleParseError(name, publishChange, 1) && publishChange)
                        OnNameChanged(name);
                }
                else // save the name normally
                {
                    if (publishChange)
                        OnNameChanged(name);
                }
            }
            // Handle when they are the same but fixes are needed for double space etc.)
            else
            {
                // Both empty means nothing to parse; subscribers to NameIsEmpty are told and the
                // rest is skipped.
                if (string.IsNullOrEmpty(textBox.Text) && string.IsNullOrEmpty(_origValue) && NameIsEmpty != null)
                {
                    NameIsEmpty(this, null);
                    return;
                }
                // With the caret at the start or no selection, Enter moves focus on; with a
                // selection inside the text, focus stays.
                if (textBox.SelectionStart == 0 || textBox.SelectionLength == 0)
                    _shiftFocus = true;
                else
                    _shiftFocus = false;

                if (_parseFailed) //return focus back to them.
                {
                    ResetValues();
                }
            }
        }

        /// <summary>
        /// Tries the error branches in order: automatic fix, save with a warning icon, prompt, then
        /// empty name. It returns true when a branch took charge, and the caller then skips its own
        /// publish. Recursion after a fix increments cycles, so one call from TextChangedHandler
        /// (cycles 1) evaluates at most ten times before cycles 11 returns false.
        /// </summary>
        private bool HandleParseError(IPersonName newName, bool publishChange, int cycles)
        {
            bool handled = false;

            // Prevent infinite loop.
            if (cycles > 10)
                return handled;

            // Handle automatic autofixes
            if (_parseError != null)
            {
                // Reason is tested as a bit flag, so a name with both quotes and titles matches if
                // either problem is set to automatic fixing.
                if (((_parseError.Reason & NameParseErrorType.SurroundingQuotes) == NameParseErrorType.SurroundingQuotes &&
                     FTM.Shared.Settings.Default.TextInQuotes == TextInQuotesWarning.AutomaticFix) ||
                    ((_parseError.Reason & NameParseErrorType.Titles) == NameParseErrorType.Titles &&
                     FTM.Shared.Settings.Default.TitleInNameFact == TitleInNameFactWarning.AutomaticFix))
                {
                    handled = true;
                    string fixName = _parseError.OriginalNameParsed;
                    // Rewrites fixName in place to the corrected text and returns the removed
                    // parts keyed by fact type, honouring the two settings independently.
                    _fixesToMake = PersonNameInputDialog.GenerateNameFixes(ref fixName, _parseError,
                        (FTM.Shared.Settings.Default.TitleInNameFact == TitleInNameFactWarning.AutomaticFix),
                        (FTM.Shared.Settings.Default.TextInQuotes == TextInQuotesWarning.AutomaticFix));

                    // Give notice if name will be empty
                    if (!_allowEmptyName && string.IsNullOrEmpty(fixName.Trim()))
                    {
                        // If fixing would remove the whole name, the user is warned and the
                        // previous text is restored instead of saving.
                        MessageBox.Show(GlobalStrings.NameWillBeEmptyIfAutoFix, GlobalStrings.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        textBox.Text = _origValue;
                    }
                    else
                    {
                        if (_person != null)
                        {
                            // Applies the removed parts as facts on the person; only if at least
                            // one fact was created is the cleaned text reparsed and, with no
                            // remaining errors, published.
                            _autoFixesCreated = CreateAutoFixes(_person, _fixesToMake);
                            if (_autoFixesCreated)
                            {
                                _parseError = null;
                                _parseFailed = false;

                                textBox.Text = fixName;
                                newName = ParseName();
                                if (_parseFailed || _parseError != null) // we have more work to do.
                                    HandleParseError(newName, publishChange, ++cycles);

                                else if (publishChange)
                                    OnNameChanged(newName);
                            }
                            else //Could not create fact, so open window.
                            {
                                // No fact was created, which includes an empty fix set, so the
                                // user resolves the name in the dialog.
                                OpenNameInputDialog();
                            }
                        }
                        else // Should only happen when creating people or the window is closed.  Set the fix and call setter.
                        {
                            // Without a person the fixes remain in _fixesToMake for the owner, and
                            // the name parsed before fixing is published.
                            if (publishChange)
                                OnNameChanged(newName);
                        }
                    }
                    return handled;
                }
            }

            // Normal notification, always publish change.
            if (_parseError != null)
            {
                if (((_parseError.Reason & NameParseErrorType.SurroundingQuotes) == NameParseErrorType.SurroundingQuotes &&
                     FTM.Shared.Settings.Default.TextInQuotes == TextInQuotesWarning.Normal) ||
                    ((_parseError.Reason & NameParseErrorType.Titles) == NameParseErrorType.Titles &&
                    FTM.Shared.Settings.Default.TitleInNameFact == TitleInNameFactWarning.Normal))
                {
                    handled = true;

                    // Save name when normal
                    bool temp = _publishNameChangedOnError;
                    _publishNameChangedOnError = true;
                    OnNameChanged(newName);
                    _publishNameChangedOnError = temp;
                    return handled;
                }
            }

            // Display dialog box immediatly if nothing changed (they can open it later by clicking on the pencil)
            if (_parseError != null && !IgnorePromptMeSettings)
            {
                if (((_parseError.Reason & NameParseErrorType.SurroundingQuotes) == NameParseErrorType.SurroundingQuotes &&
                     FTM.Shared.Settings.Default.TextInQuotes == TextInQuotesWarning.Ask) ||
                    ((_parseError.Reason & NameParseErrorType.Titles) == NameParseErrorType.Titles &&
                     FTM.Shared.Settings.Default.TitleInNameFact == TitleInNameFactWarning.Ask))
                {
                    handled = true;
                    // Makes Cancel in the automatically opened dialog behave like Ignore;
                    // OpenNameInputDialog clears the flag when it closes.
                    _treatCancelDialogResultAsIgnore = true;

                    bool nameChanged = false;
                    // OnNameChanged can itself open the dialog through btnIcon_Click when
                    // AutoShowErrorDialog is set; its result prevents a second dialog here.
                    if (publishChange)
                        nameChanged = OnNameChanged(newName);

                    if (!nameChanged)
                        OpenNameInputDialog();
                    return handled;
                }
            }

            // Handle the remaining low level error
            if (_parseError != null)
            {
                if ((_parseError.Reason & NameParseErrorType.EmptyName) == NameParseErrorType.EmptyName)
                {
                    handled = true;

                    // Save now that we have seen them, don't open popup twice!
                    if (publishChange && cycles > 1)
                    {
                        _parseFailed = false;
                        _parseError = null;
                        OnNameChanged(newName);
                    }
                }
            }

            return handled;
        }

        /// <summary>
        /// Stores the name, shows its text and makes it the new baseline, so an unchanged follow-up
        /// Enter does not reparse it. Returns true only when the held-back error path opened the
        /// dialog.
        /// </summary>
        private bool OnNameChanged(IPersonName newName)
        {
            _name = newName;
            this.textBox.Text = (_name == null) ? "" : _name.ToString();
            _origName = _name;
            _origValue = this.textBox.Text;

            bool optionDialogOpened = false;
            if (NameChanged != null)
            {
                // With a pending error and publishing on error off, NameChanged is held back and
                // _nameHasChanged remembers it for the dialog's Ignore path.
                if ((_parseError == null) || _publishNameChangedOnError)
                {
                    NameChanged(this, null);
                }
                else
                {
                    _nameHasChanged = true;
                    if (_autoShowErrorDialog)
                    {
                        optionDialogOpened = true;
                        btnIcon_Click(null, null);
                    }
                }
            }

            return optionDialogOpened;
        }

        /// <summary>
        /// Creates one fact per fix and sets its text; only the last fact created is announced
        /// through PersonFactAdded, or stored in LastFactCreated when nobody subscribes. Returns
        /// false for a null or empty fix set. For example, two fixes create two facts and announce
        /// the second.
        /// </summary>
        public bool CreateAutoFixes(IPerson person, Dictionary<FactTypeID, string> fixes)
        {
            bool anyCreated = false;

            if (fixes == null || person == null)
                return anyCreated;

            IFact fact = null;
            foreach (FactTypeID id in fixes.Keys)
            {
                var typeData = new FactTypeData(id);
                fact = person.Facts.Create(new FactData(typeData));
                fact.Text = fixes[id];
                anyCreated = true;
            }

            if (anyCreated && fact != null)
            {
                if (PersonFactAdded != null)
                    PersonFactAdded(this, new FTM.Shared.EventArgs<IFact>(fact));
                else
                    _lastFactCreated = fact;
            }

            return anyCreated;
        }

        /// <summary>
        /// Shows the name dialog modally. Ignore clears all errors and may release a held-back
        /// NameChanged; OK applies any fixes and either saves or reparses the returned name. Focus
        /// then moves on with a Tab.
        /// </summary>
        private void OpenNameInputDialog()
        {
            using (var f = new PersonNameInputDialog(_improbableDesc))
            {
                f.AllowEmptyName = _allowEmptyName;
                // Only an unchanged, cleanly parsed name without a real improbability warning is
                // passed as its stored text; otherwise the dialog parses what is typed.
                if ((_improbableName == null || _improbableName == ImprobableName.NameIsOTH)
                    && _parseError == null && _name != null && _name.ToString() == this.textBox.Text) // name parsed and is unchanged
                {
                    f.ParseName(_name.Text);
                }
                else
                {
                    f.ParseName(textBox.Text);
                }

                f.ShowDialog(ParentForm);

                // Ignore, or Cancel when the dialog was opened automatically, accepts the name as
                // it is and clears the error and improbable state.
                if ((f.Result == DialogResult.Ignore)
                    || ((_treatCancelDialogResultAsIgnore) && (f.Result == DialogResult.Cancel)))
                {
                    _parseFailed = false;
                    _parseError = null;

                    AlwaysShowIcon = false;
                    SetImprobableNameError(null, null);

                    // Releases a NameChanged that OnNameChanged held back, so the owner still sees
                    // the change.
                    if (this.NameChanged != null && _publishNameChangedOnError == false && _nameHasChanged)
                    {
                        // Let another control handle changes if ignored.
                        _nameHasChanged = false;
                        NameChanged(this, null);
                    }
                }
                else if (f.Result == DialogResult.OK)
                {
                    // Fill fixes if not filled already
                    if (f.Fixes != null)
                    {
                        if (_person != null)
                            _autoFixesCreated = CreateAutoFixes(_person, f.Fixes);
                        else
                            _fixesToMake = f.Fixes;
                    }

                    _parseFailed = false;
                    _parseError = null;
                    SetImprobableNameError(null, null);

                    // Reason is compared for equality here, so only a result whose sole remaining
                    // problem is titles or quotes is saved directly; any other error is reparsed
                    // through TextChangedHandler.
                    if (f.PersonName != null
                        && (f.ParseError == null // name exists and no errors
                        || f.ParseError.Reason == NameParseErrorType.Titles
                        || f.ParseError.Reason == NameParseErrorType.SurroundingQuotes))
                    {
                        OnNameChanged(f.PersonName); // save it if it came back clean
                    }
                    else // those weren't fixed ... reparse it
                    {
                        textBox.Text = (f.PersonName == null) ? "" : f.PersonName.ToString();
                        TextChangedHandler();
                    }
                }

                f.Dispose();
                //This didn't matter before, now makes sure to repare name.
                SendKeys.Send("{TAB}");
            }
            _treatCancelDialogResultAsIgnore = false;
        }

        /// <summary>
        /// Chooses the error or pencil image, then narrows the text box by the button width. For
        /// example, a 200-wide box beside a 20-wide button becomes 180. The _wideText guard
        /// prevents narrowing twice.
        /// </summary>
        private void DisplayIcon()
        {
            if (_wideText)
                return;

            if (_parseFailed ||
                (_parseError != null && ShowNonCritcalErrors) ||
                (_improbableName != null && ShowImprobableErrors))
                btnIcon.Image = GlobalResources.EditFactErrorIcon;
            else
                btnIcon.Image = GlobalResources.EditFactPencilIcon;

            textBox.Size = new Size(textBox.Size.Width - btnIcon.Width, textBox.Size.Height);
            _wideText = true;
        }

        private void HideIcon(bool force)
        {
            // Keeps the icon while any parse or improbable error is stored; otherwise widens
            // unless neither forced nor currently narrowed nor set to always show.
            if (_parseError != null || _improbableName != null ||
                (!_alwaysShowIcon && !_wideText && !force))
                return;

            // Stretches the text box to the button's right edge, covering the button. For example,
            // box at X 0 and a 20-wide button at X 180 give width 200.
            textBox.Size = new Size(btnIcon.Location.X + btnIcon.Width - textBox.Location.X, textBox.Size.Height);
            _wideText = false;
        }

        #endregion

        #region Event Handlers

        private void textBox_Enter(object sender, EventArgs e)
        {
            DisplayIcon();
        }

        /// <summary>
        /// Handles Enter on key press; KeyUp repeats the same work, and when the first pass made
        /// the text the new baseline, the second pass takes the unchanged branch.
        /// </summary>
        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != '\r')
                return;

            if (!textBox.LeaveOnEnter)
            {
                TextChangedHandler();
                // After a successful parse the Enter key is consumed and replaced by a Tab so
                // focus leaves the name.
                if (!_parseFailed && _shiftFocus)
                {
                    e.Handled = true;
                    SendKeys.Send("{TAB}");
                }
            }
        }

        private void textBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Key codes here are compared as raw values; the first pair of shortcuts applies only
            // when both of these conditions hold.
            if (RegistryManager.IsStarterEdition && FTM.Shared.Utils.CurrentLangIsEnglish("de"))
            {
                if (e.Control && !e.Alt && e.KeyValue == 81)
                {
                    if (e.Shift)
                        OnLinkToNameSource(null);
                    else
                        OnCreateNameSource(null);
                }
            }

            // The same modifier combination with Shift links to a name source and without Shift
            // creates one.
            if (e.Control && !e.Alt && e.KeyValue == 83)
            {
                if (e.Shift)
                    OnLinkToNameSource(null);
                else
                   OnCreateNameSource(null);
            }
            if (e.Control && !e.Alt && !e.Shift && e.KeyValue == 78)
                OpenNameInputDialog();

            if (e.KeyData != Keys.Return)
                return;

            // Mirrors the KeyPress handling, and also suppresses the key press so the Enter does
            // not reach the text box.
            if (!textBox.LeaveOnEnter)
            {
                TextChangedHandler();
                if (!_parseFailed && _shiftFocus)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    SendKeys.Send("{TAB}");
                }
            }
        }

        protected virtual void OnCreateNameSource(EventArgs eventArgs)
        {
            if (CreateNameSource != null)
                CreateNameSource(this, eventArgs);
        }

        protected virtual void OnLinkToNameSource(EventArgs eventArgs)
        {
            if (LinkToNameSource != null)
                LinkToNameSource(this, eventArgs);
        }

        /// <summary>
        /// Clearing the selection first makes TextChangedHandler's unchanged branch set _shiftFocus
        /// to true. Parsing is skipped once the control or its parent is being disposed, but the
        /// icon is still hidden.
        /// </summary>
        private void Control_Validated(object sender, EventArgs e)
        {
            if (!this.IsDisposed && !_parentDisposed)
            {
                textBox.SelectionStart = 0;
                textBox.SelectionLength = 0;
                TextChangedHandler();
            }
            HideIcon(false);
        }

        /// <summary>
        /// An edit not yet saved is parsed and saved first, skipping the automatic fixes of
        /// HandleParseError. The dialog opens only when OnNameChanged did not open it already.
        /// </summary>
        private void btnIcon_Click(object sender, EventArgs e)
        {
            //special case here, if name has changed from original and we have prompts off, we want to go
            //ahead and save without the prompt.
            if (!_nameHasChanged && _origValue != textBox.Text && !string.IsNullOrEmpty(textBox.Text))
            {
                var newName = ParseName();
                if (!OnNameChanged(newName)) //if false, we didn't handle the issue above, need to fix it here.  If true, it was handled.
                    OpenNameInputDialog();
            }
            else
                OpenNameInputDialog();
        }

        private void btnIcon_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void btnIcon_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Rebuilds the tooltip on hover so it reflects the current error state.
        /// </summary>
        private void btnIcon_MouseHover(object sender, EventArgs e)
        {
            SetTooltip();
        }
        #endregion
    }
}
