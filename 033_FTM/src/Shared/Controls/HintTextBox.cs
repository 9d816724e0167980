/*
 * Adds hint behaviour to FastFillTextBox: a grey hint in an empty, unfocused box and a wrapped
 * tooltip with the hint while it has focus. The Text override hides the hint from reads and swaps
 * it in on writes while unfocused. The focus handlers flip _hasFocus so the setter knows which
 * case applies. On first focus the box also subscribes to its form's LocationChanged so the
 * tooltip follows moves. For data binding, blank input is parsed to null, and BeginInit/EndInit
 * silence TextChanged during designer setup.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using FTM.Shared;

namespace FTM.Shared.Controls
{
   [ToolboxItem(true)]
   public class HintTextBox : FastFillTextBox, ISupportInitialize
   {
      /// <summary>
      /// Shared by all instances: the last HintTextBox that took focus.
      /// </summary>
      private static HintTextBox HintBoxWithFocus;
      private Color _textColor;
      private Color _hintColor = SystemColors.GrayText;
      private string _hintText = string.Empty;
      /// <summary>
      /// Text seen when focus first arrived; filled in later if it was empty then.
      /// </summary>
      private string _origText;
      private bool _hasFocus = false;
      private bool _showHint;
      private ConvertEventHandler _convertEventHandler;
      private bool _initializing;
      private bool _foundParent = false;
      private IContainer components;
      private ToolTip toolTip1;

        /// <summary>
        /// Gates showing the tooltip and hiding it on focus loss; HidePopupHint ignores it.
        /// </summary>
        private bool _popupEnabled = true;
        public bool PopupEnabled
        {
            get { return _popupEnabled; }
            set { _popupEnabled = value; }
        }
        /// <summary>
        /// Hides the tooltip and shows it again at the new position if the box is focused.
        /// </summary>
        void f_LocationChanged(object sender, EventArgs e)
        {
            HidePopupHint();
            if (this.Focused)
            {
                ShowPopupHint();
            }

        }

      public override string Text
      {
         get
         {
            // A hint in the box reads as empty, so callers and bindings never see it as content.
            if (_showHint && base.Text == _hintText)
               return string.Empty;

            return base.Text;
         }
         set
         {
            // While a hint is set and the box is unfocused, null, empty or the hint itself display
            // the hint in _hintColor and return; every other case restores _textColor and stores
            // the value.
            if (_showHint && !_hasFocus)
               if (value == null || value.Length == 0 || value == _hintText)
               {
                  ForeColor = _hintColor;
                  base.Text = _hintText;

                  return;
               }

                ForeColor = _textColor;
                base.Text = value;
            }
      }

        [Category("Appearance")]
        [Description("Hint for the TextBox")]
        [Browsable(true)]
        [DefaultValue("HINT")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string HintText
      {
         get { return _hintText; }
         set
         {
            if (value == null)
               value = string.Empty;

            _hintText = value;
            // Null counts as empty, and an empty hint turns hint handling off.
            _showHint = !string.IsNullOrEmpty(_hintText);

            DisplayHint();

            if (DesignMode && Parent != null)
               Parent.Invalidate(true);
         }
      }

        [Category("Appearance")]
        [Description("Color of the hint text")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color HintColor
      {
         get { return _hintColor; }
         set
         {
            _hintColor = value;

            if (DesignMode && Parent != null)
               Parent.Invalidate(true);
         }
      }

      private Color TextColor
      {
         get { return _textColor; }
      }

      public override Color ForeColor
      {
         get { return base.ForeColor; }
         set { base.ForeColor = value; }
      }

      public HintTextBox()
      {
         InitializeComponent();
         InitializeCode();
      }

      public HintTextBox(IContainer container)
      {
         container.Add(this);

         InitializeComponent();
         InitializeCode();
      }

      protected override void OnTextChanged(EventArgs e)
      {
         if (!_initializing) base.OnTextChanged(e);
      }

      protected override void OnBindingContextChanged(EventArgs e)
      {
         // Parse is hooked only when Text is bound; the stored handler keeps it from being
         // subscribed twice.
         if (DataBindings["Text"] != null && _convertEventHandler == null)
         {
            _convertEventHandler = new ConvertEventHandler(ParseNullable);
            DataBindings["Text"].Parse += _convertEventHandler;
         }

         base.OnBindingContextChanged(e);
      }

      private void ParseNullable(object sender, ConvertEventArgs e)
      {
         // Whitespace-only input, e.g. "   ", becomes null for the bound source.
         if (e.Value.ToString().Trim() == string.Empty)
            e.Value = null;
      }

      private void InitializeCode()
      {
         Text = string.Empty;
         // Read after the first Text assignment, this is the color the setter restores for real
         // text.
         _textColor = this.ForeColor;
      }

      private void AttachLocationChangedEventToParentForm()
      {
            //_foundParent means: only one form for each HintTextBox
          if (!_foundParent)
          {
              object parent = Parent;
              // Walks up parents until a Form; the weak subscription does not keep this box alive
              // through the form's event.
              while (parent is Control && parent as Form == null)
              {
                  parent = (parent as Control).Parent;
              }
              if (parent is Form)
              {
                  System.Windows.WeakEventManager<Form, EventArgs>.AddHandler(parent as Form, "LocationChanged", f_LocationChanged);
                  _foundParent = true;
              }
          }

      }
        public void DisplayHint()
        {
            // Whitespace-only text counts as empty; _hasFocus is cleared first so the setter takes
            // the hint path.
            if (_showHint && string.IsNullOrEmpty(this.Text.Trim()))
            {
                _hasFocus = false;
                Text = _hintText;
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {


            if (!_hasFocus)
            {

                if ((HintBoxWithFocus != null) && (HintBoxWithFocus != this))
                {
                    this.Focus();
                }
                HintBoxWithFocus = this;

                _hasFocus = true;

                if (_showHint && Text.Length == 0)
                {
                    if (_origText == null)
                        _origText = String.Empty;
                    Text = ' '.ToString();   //to make hint disappear with one character only, because OnTextChanged was not called here for backward compatibility
                    // The previous write ran with _hasFocus set, so it restored _textColor;
                    // writing base.Text then empties the box without going through the override.
                    base.Text = string.Empty;
                }
                else
                {
                    if (_origText == null)
                        _origText = Text;
                }
            }
            else
            {
                // Already focused, e.g. when OnKeyDown calls in: _origText picks up the text if it
                // was recorded as empty.
                if ((_origText == String.Empty) && (Text != String.Empty))
                    _origText = Text;
            }
            ShowPopupHint();

            AttachLocationChangedEventToParentForm();
            base.OnGotFocus(e);

        }

        public void ShowPopupHint()
        {
            if (_popupEnabled)
            {
                string outStr = "";
                // Width divided by five is used as characters per line: a 200-pixel box allows 40.
                int numOfCharsPerLine = Convert.ToInt32(Width / 5);
                if (_hintText.Length > numOfCharsPerLine)
                {
                    string[] words = _hintText.Split(new char[] { ' ' });
                    if (words.Length > 1)
                    {
                        int lineCharCount = 0;
                        outStr = "";

                        for (int i = 0; i < words.Length; i++)
                        {
                            // outStr.Length minus lineCharCount is the current line's length; a
                            // word that would pass the limit starts a new line. Example: with 10
                            // per line, "Enter the family name" becomes "Enter the \nfamily \nname
                            // ".
                            if ((outStr.Length - lineCharCount + words[i].Length) <= numOfCharsPerLine)
                                outStr = outStr + words[i] + " ";
                            else
                            {
                                outStr = outStr + "\n";
                                lineCharCount = outStr.Length;
                                outStr = outStr + words[i] + " ";
                            }
                        }


                    }
                }
                else
                {
                    outStr = _hintText;
                }


                // One second per space-separated piece, at least two seconds; the wrapped example
                // above splits into five pieces, counting the empty one after the trailing space,
                // giving 5000 ms.
                int milliseconds = outStr.Split(new char[] { ' ' }).Length * 1000 >= 2000 ? outStr.Split(new char[] { ' ' }).Length * 1000 : 2000;

                // Anchored 13 pixels from the left and 3 pixels above the bottom edge of the box.
                toolTip1.Show(outStr, this, new Point(13, this.Height - 3), milliseconds);
            }
        }

        public void HidePopupHint() 
        {
            toolTip1.RemoveAll();
            toolTip1.Hide(this);
        }

        protected override void OnLostFocus(EventArgs e)
      {
         // Cleared before DisplayHint so the setter takes the hint path.
         _hasFocus = false;
         DisplayHint();

            if (_popupEnabled)
            {
                toolTip1.RemoveAll();
                toolTip1.Hide(this);
            }
            base.OnLostFocus(e);
      }
      protected override void OnKeyDown(KeyEventArgs e)
      {
          // A key arriving while _hasFocus is false runs the focus logic first, so the hint is
          // cleared before the character goes in.
          if (!_hasFocus)
          OnGotFocus(null);
            base.OnKeyDown(e);
        }

      #region ISupportInitialize Members

      public void BeginInit()
      {
         _initializing = true;
      }

      public void EndInit()
      {
         _initializing = false;
      }

      #endregion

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
         toolTip1 = new ToolTip(components);
         SuspendLayout();
         ResumeLayout(false);
      }
       
   }

}
