/*
 * Tracks the word being typed after the last space (or, in NumberOfLetters mode, once the text is
 * long enough) and raises ReadyForFastFill with a FastFillInfo so a handler can offer a
 * completion. OnKeyDown records the key and resets per-key state, OnKeyPress decides whether the
 * character extends the word and builds the info, and OnKeyUp raises the event or recalculates
 * readiness. Return and Escape are handled specially when an offered completion is selected after
 * the caret.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace FTM.Shared.Controls
{
    [ToolboxItem(false)]
    public partial class FastFillTextBox : TextBoxEx
    {
        bool _readyForFill;
        int _fillBeginPos;
        string _fillBegin;
        FastFillMode _fillMode;
        bool _hasSpace;
        Keys _keyData;
        bool _charValid;
        bool _eventRefired;
        private bool _suggestionDisplayed;
        
        /// <summary>
        /// Built in OnKeyPress and consumed in OnKeyUp; non-null means an event is pending for this
        /// keystroke.
        /// </summary>
        FastFillInfo  _info;
        /// <summary>
        /// Set once the event has been raised, so a following Return can be treated as accepting
        /// the displayed completion.
        /// </summary>
        bool _fillOffered;

        public event EventHandler<EventArgs<FastFillInfo>> ReadyForFastFill;

        [Category("Misc")]
        public FastFillMode FastFillMode
        {
            get { return _fillMode; }
            set { _fillMode = value; RecalcReadyForFill(); }
        }


        [Category("Misc")]
        [DefaultValue("0")]
        public int FastFillLetterMinimum
        {
            get { return _fillLetterMinimum; }
            set { _fillLetterMinimum = value; }
        }

        int _fillLetterMinimum = 4;

        public FastFillTextBox()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Return counts as accepting a completion only when the caret sits inside the text after
        /// an offer; OnKeyDown reads the flag this sets.
        /// </summary>
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Return) {
                if (SelectionStart > 0 && SelectionStart < Text.Length && _fillOffered) {
                    _suggestionDisplayed = true;
                }
                else {
                    _suggestionDisplayed = false;
                }
            }
            else {
                _suggestionDisplayed = false;
            }

            base.OnPreviewKeyDown(e);
        }

        private void FastFillTextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            
        }

        public FastFillTextBox(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            LeaveOnEnter = false;
        }

        public void ResetText(string text)
        {
            if(text != null && text.Length > 0)
            {
                Text = text;
                RecalcReadyForFill();
            }
            else
            {
                Text = string.Empty;
            }
        }

        /// <summary>
        /// Recomputes the word start from the current text, ignoring a selected completion tail.
        /// Example: Text "John Smith" with "ith" selected gives text "John Sm", _fillBeginPos 5,
        /// _fillBegin "Sm".
        /// </summary>
        private string RecalcReadyForFill()
        {
            _readyForFill = false;
            _hasSpace = false;
            
            string text = Text;
            if (SelectedText != null && SelectedText.Length > 0 && text.LastIndexOf(SelectedText) == text.Length - SelectedText.Length)
                text = text.Substring(0, text.LastIndexOf(SelectedText));

            if (text.Length > 0)
            {
                if (_fillMode == FastFillMode.NumberOfLetters && text.Length > _fillLetterMinimum)
                {
                    _readyForFill = true;
                    _hasSpace = true;
                    _fillBeginPos = text.LastIndexOf(' ') + 1;
                    _fillBegin = text.Substring(_fillBeginPos);
                }

                // IndexOf(" ") > 0 means a space only at index 0 does not make the box ready.
                if (!_readyForFill && text.IndexOf(" ") > 0)
                {
                    _readyForFill = true;
                    _hasSpace = true;
                    _fillBeginPos = text.LastIndexOf(' ') + 1;
                    _fillBegin = text.Substring(_fillBeginPos);
                }
            }

            // When not ready, stale completion entries are cleared.
            if (!_readyForFill && AutoCompleteCustomSource != null)
                AutoCompleteCustomSource.Clear();
            return text;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) {
                if (_suggestionDisplayed) {
                    // Accepts the completion by keeping the text and moving the caret to its end.
                    SelectionLength = 0;
                    SelectionStart = Text.Length;
                    e.Handled = true;
                }
                else {
                    base.OnKeyDown(e);
                }
            }
            else if (e.KeyCode == Keys.Escape) {
                if (SelectionLength > 0) {
                    // Escape drops the selected completion tail, keeping only the typed part.
                    Text = Text.Substring(0, SelectionStart);
                    SelectionLength = 0;
                    SelectionStart = Text.Length;
                    e.Handled = true;
                }
                else {
                    base.OnKeyDown(e);    
                }
            }
            else {

                if (!_eventRefired)
                    _charValid = false;

                _keyData = e.KeyData;
                _info = null;
                _fillOffered = false;
                base.OnKeyDown(e);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!_eventRefired && ReadyForFastFill != null)
            {
                if (char.IsLetterOrDigit(e.KeyChar) || e.KeyChar == ' ' || e.KeyChar == '-' || e.KeyChar == '\'' || e.KeyChar=='.')
                {
                    _charValid = true;
                    // A space starts a new word that becomes ready on the next accepted character.
                    if (e.KeyChar == ' ')
                    {
                        _hasSpace = true;
                        _readyForFill = false;
                        _fillBegin = string.Empty;
                    }
                    else if (_hasSpace && !_readyForFill)
                    {
                        _readyForFill = true;
                    }

                    if (_readyForFill)
                    {
                        // At KeyPress time Text does not yet contain the new character, so it is
                        // rebuilt here: selected suffix removed, character appended.
                        string text = Text;
                        if (SelectedText != null && SelectedText.Length > 0 && text.LastIndexOf(SelectedText) == text.Length - SelectedText.Length)
                            text = text.Substring(0, text.LastIndexOf(SelectedText));
                        text += e.KeyChar.ToString();

                        _fillBeginPos = text.LastIndexOf(' ') + 1;

                        // A null _fillBegin concatenates as empty, so the first character alone
                        // becomes the fill part. Example: "S" plus 'm' gives "Sm".
                        string newFillText = _fillBegin + e.KeyChar.ToString();
                        if (newFillText != null && newFillText != string.Empty && newFillText != _fillBegin)
                        {
                            _fillBegin = newFillText;
                            _info = new FastFillInfo(_fillBeginPos, _fillBegin, text);
                        }
                    }
                }
            }

            base.OnKeyPress(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (_eventRefired)
            {
                _eventRefired = false;
            }
            else if (_info != null && ReadyForFastFill != null)
            {
                // Raised on key up, when Text already contains the character.
                ReadyForFastFill(this, new EventArgs<FastFillInfo>(_info));
                _info = null;
                _fillOffered = true;
            }
            else
            {
                base.OnKeyUp(e);
                // Keys that change text without an accepted character, such as Backspace,
                // recompute readiness from the current text, as does every key in NumberOfLetters
                // mode while the box is not yet ready.
                if ((_readyForFill && !_charValid && e.KeyCode != Keys.Return) || (!_readyForFill && _fillMode == FastFillMode.NumberOfLetters))
                {
                    RecalcReadyForFill();
                }
            }
        }
    }


    public class FastFillInfo
    {
        private FastFillInfo()
        { }

        public FastFillInfo(int fillStartPos, string fillPart, string text)
        {
            FillPart = fillPart;
            FillStartPos = fillStartPos;
            Text = text;
        }

        public string Text;
        public string FillPart;
        public int FillStartPos;

        /// <summary>
        /// Replaces the word being typed with the suggestion. Example: Text "John Sm", FillStartPos
        /// 5, suggestion "Smith" gives "John Smith".
        /// </summary>
        public string CreateFillSuggestion(string suggestion)
        {
            return Text.Substring(0, FillStartPos) + suggestion;
        }
    }
}
