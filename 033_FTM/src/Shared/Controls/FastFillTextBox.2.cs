/*
 * Watches typing and, once the text holds a finished first word (or, in NumberOfLetters mode,
 * enough letters), packages the word being typed into a FastFillInfo and raises ReadyForFastFill
 * so a subscriber can offer a completion. Each keystroke passes through three handlers in order.
 * OnKeyDown clears the pending request. OnKeyPress updates the shared readiness flags and builds a
 * request for the text as it will look after the character. OnKeyUp raises the event and clears
 * the request. A completion shown as a selected tail is accepted with Return and dropped with
 * Escape, and RecalcReadyForFill rebuilds the flags from the current text when other keys may have
 * changed the words.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using FTM.Shared;

namespace FTM.Shared.Controls
{

    [ToolboxItem(false)]
    public class FastFillTextBox : LeaveOnEnterTextBox
    {
        /// <summary>
        /// True while each valid keystroke should produce a fill request; set by RecalcReadyForFill
        /// or by the first valid character after a space.
        /// </summary>
        private bool _readyForFill = false;
        /// <summary>
        /// Index just past the last space, where the word being completed starts; 0 when the text
        /// has no space.
        /// </summary>
        private int _fillBeginPos = 0;
        /// <summary>
        /// Characters of the current word typed so far; reset to empty when a space is typed.
        /// </summary>
        private string _fillBegin = null;
        private FastFillMode _fillMode = FastFillMode.AfterFirstWord;
        /// <summary>
        /// Set when a space is typed or found, so the next valid character turns _readyForFill on.
        /// </summary>
        private bool _hasSpace = false;
        private Keys _keyData = Keys.None;
        /// <summary>
        /// Whether the last key produced a fill character; OnKeyUp recalculates the state for keys
        /// that did not.
        /// </summary>
        private bool _charValid = false;
        /// <summary>
        /// While set, OnKeyDown keeps _charValid, OnKeyPress skips fill handling and OnKeyUp only
        /// clears the flag instead of raising the event.
        /// </summary>
        private bool _eventRefired = false;
        private bool _suggestionDisplayed = false; //used because return is catched by KeyDown event and will let appear the label if no check is done

        /// <summary>
        /// Pending request built in OnKeyPress and consumed by OnKeyUp; OnKeyDown clears it for
        /// every key except Return and Escape.
        /// </summary>
        private FastFillInfo _info = null;
        private IContainer components;

        /// <summary>
        /// In NumberOfLetters mode the text before a trailing selection must be longer than this:
        /// with 4, "Smith" qualifies and "Smit" does not.
        /// </summary>
        private int _fillLetterMinimum = 4;
        public event EventHandler<EventArgs<FastFillInfo>> ReadyForFastFill;

        [Category("Misc")]
        public FastFillMode FastFillMode
        {
            get
            {
                return _fillMode;
            }
            set
            {
                _fillMode = value;
                // Recalculating here lets a mode change take effect on text already in the box.
                RecalcReadyForFill();
            }
        }

        [DefaultValue("0")]
        [Category("Misc")]
        public int FastFillLetterMinimum
        {
            get
            {
                return _fillLetterMinimum;
            }
            set
            {
                _fillLetterMinimum = value;
            }
        }

        public FastFillTextBox()
        {
            InitializeComponent();
            Init();
        }


        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
        
            // PreviewKeyDown comes before KeyDown, so this flag tells OnKeyDown whether Return
            // should accept a suggestion. That is the case when the caret is inside the text and
            // a suggested tail is selected.
            if (e.KeyCode == Keys.Return)
            {
                if (SelectionStart > 0 && SelectionStart < Text.Length && SelectionLength > 0)
                    _suggestionDisplayed = true;
                else
                    _suggestionDisplayed = false;
            }
            else
                _suggestionDisplayed = false;
            base.OnPreviewKeyDown(e);

        }



        private void FastFillTextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
        }

        public FastFillTextBox(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            Init();
        }

        void Init()
        {
            LeaveOnEnter = false;
        }

        /// <summary>
        /// Non-empty text is set and the fill state rebuilt from it; null or empty only clears the
        /// box and leaves the flags as they were.
        /// </summary>
        public void ResetText(string text)
        {
            if ((text != null) && (text.Length > 0))
            {
                Text = text;
                RecalcReadyForFill();
            }
            else
                Text = string.Empty;
        }

        /// <summary>
        /// Clears both flags, then rebuilds them from the text up to a trailing selection and
        /// returns that text. Example: "John Smith" with "ith" selected gives "John Sm", a space
        /// past index 0, _fillBeginPos 5 and _fillBegin "Sm".
        /// </summary>
        private string RecalcReadyForFill()
        {
            _readyForFill = false;
            _hasSpace = false;

            //don't count selected text
            string txt = Text;
            // The selection is cut only when it ends the text, where a suggested tail sits;
            // otherwise the whole text counts.
            if ((SelectedText != null) && (SelectedText.Length> 0) && (txt.LastIndexOf(SelectedText) == (txt.Length - SelectedText.Length)))
                txt = txt.Substring(0, txt.LastIndexOf(SelectedText));

            if ((txt.Length > 0) && (_fillMode != FastFillMode.None))
            {
                // Readiness here comes from length alone, so a single word qualifies; with no
                // space LastIndexOf gives -1 and the word starts at 0.
                if ((_fillMode == FastFillMode.NumberOfLetters) && (txt.Length > _fillLetterMinimum))
                {
                    _readyForFill = true;
                    _hasSpace = true;
                    _fillBeginPos = txt.LastIndexOf(' ') + 1;
                    _fillBegin = txt.Substring(_fillBeginPos);
                }
                
                // Only when the first space is past index 0, so text that begins with a space
                // never qualifies on this path.
                if ((_readyForFill == false) && (txt.IndexOf(" ") > 0))
                {
                    _readyForFill = true;
                    _hasSpace = true;
                    _fillBeginPos = txt.LastIndexOf(' ') + 1;
                    _fillBegin = txt.Substring(_fillBeginPos);
                }
            }
            // While not ready, the autocomplete list is emptied so earlier suggestions are no
            // longer offered.
            if ((_readyForFill == false) && (AutoCompleteCustomSource != null))
            {
                AutoCompleteCustomSource.Clear();
            }
            return txt;
        }



        protected override void OnKeyDown(KeyEventArgs e)
        {
                        if (e.KeyCode == Keys.Return)
            {
                if (_suggestionDisplayed)
                {
                    // Collapsing the selection at the end keeps the suggested tail as typed text;
                    // marking the key handled keeps the base class from acting on Return.
                    SelectionLength = 0;
                    SelectionStart = Text.Length;
                    e.Handled = true;
                }
                else
                    base.OnKeyDown(e);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                if (SelectionLength > 0)
                {
                    // Cuts the text at the selection start, dropping the suggested tail together
                    // with anything after it.
                    Text = Text.Substring(0, SelectionStart);
                    SelectionLength = 0;
                    SelectionStart = Text.Length;
                    e.Handled = true;
                }
                else
                    base.OnKeyDown(e);
            }
            else
            {
                // Any other key starts a new keystroke, recording _keyData and clearing _info
                // before the character arrives in OnKeyPress.
                if (_eventRefired == false)
                    _charValid = false;
                _keyData = e.KeyData;
                _info = null;
                base.OnKeyDown(e);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            int refire = 0; 

            if ((_eventRefired == false) && (ReadyForFastFill != null))
            {
                // Letters, digits, space, hyphen, apostrophe and period count as name characters;
                // any other character leaves _charValid false.
                if (char.IsLetterOrDigit(e.KeyChar) || (e.KeyChar == ' ') || (e.KeyChar == '-') || (e.KeyChar == '\'') || (e.KeyChar == '.'))
                {
                    _charValid = true;
				    //do we have space, too
                    if (e.KeyChar == ' ')
                    {
                        _hasSpace = true;
                        _readyForFill = false;
                        //reset all
                        _fillBegin = string.Empty;
                    }
                    else if ((_hasSpace) && (_readyForFill == false))
                        _readyForFill = true;

				    //a space was there and we have a fill string so we build up the support and try to find names fitting
                    if (_readyForFill)
                    {
                        //create new string exchanging selection with current char
                        string txt = Text;
                        // KeyPress comes before the character is inserted, so the expected text is
                        // built by replacing a trailing selection with the typed character.
                        // Example: "John S" plus "m" gives "John Sm", _fillBeginPos 5 and, with
                        // _fillBegin "S", a request for "Sm".
                        if ((SelectedText != null) && (SelectedText.Length > 0) && (txt.LastIndexOf(SelectedText) == (txt.Length - SelectedText.Length)))
                            txt = txt.Substring(0, txt.LastIndexOf(SelectedText));
                        txt += e.KeyChar;
                        
                            _fillBeginPos = txt.LastIndexOf(' ') + 1;
                        string tmp = _fillBegin + e.KeyChar;
					    //we had a space before
                        if ((tmp != null) && (tmp != String.Empty) && (tmp != _fillBegin))
                        {
                            _fillBegin = tmp;
                            _info = new FastFillInfo(_fillBeginPos, _fillBegin, txt);
                        }
                    }
                }
            }
            if (refire != 0)
            {
                e.Handled = true;
                _eventRefired = true;
                this.OnKeyDown(new KeyEventArgs(_keyData));
            }
            else
                base.OnKeyPress(e);
        }

        /// <summary>
        /// By key-up the character is in the box, so the subscriber handles the request against the
        /// updated text.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (_eventRefired)
                _eventRefired = false;
            else if ((_info != null) && (ReadyForFastFill != null))
            {
                ReadyForFastFill(this, new EventArgs<FastFillInfo>(_info));
                _info = null;
            }
            else
            {
                base.OnKeyUp(e);
                // Keys that produced no fill character (Backspace, Delete, arrows) may have
                // changed the words, so the state is recalculated. In NumberOfLetters mode the
                // state is also recalculated while the box is not yet ready.
                if (((_readyForFill) && (_charValid == false) && (e.KeyCode != Keys.Return)) || ((_readyForFill == false) && (_fillMode == FastFillMode.NumberOfLetters)))
                    RecalcReadyForFill();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }


    /// <summary>
    /// Snapshot of one fill request: the predicted full text, the partial word and the index where
    /// it starts.
    /// </summary>
    public class FastFillInfo
    {
        public string Text;
        public string FillPart;
        public int FillStartPos;

        private FastFillInfo(){}

        public FastFillInfo(int fillStartPos, string fillPart, string text)
        {
            this.FillPart = fillPart;
            this.FillStartPos = fillStartPos;
            this.Text = text;
        }

        public string CreateFillSuggestion(string suggestion)
        {
            // Keeps the text before the word and appends the suggestion, dropping the partial
            // word. Example: Text "John Sm", FillStartPos 5, suggestion "Smith" gives "John
            // Smith".
            string retval = this.Text.Substring(0, this.FillStartPos) + suggestion;
            return retval;
        }
    }
}
