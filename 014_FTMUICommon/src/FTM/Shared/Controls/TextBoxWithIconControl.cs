/*
 * Base control that pairs a text box with an icon button. The text box is narrowed to reveal the
 * icon on focus and widened back over it when focus leaves, unless AlwaysShowIcon holds it
 * narrowed. The sizing methods and focus handlers are virtual so that subclasses can change them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM.Shared.Controls
{
    [ToolboxItem(false)]
    public partial class TextBoxWithIconControl : UserControl
    {
        #region Properties
        private bool _alwaysShowIcon;
        private bool _wideText;

        public TextBoxWithIconControl()
        {
            InitializeComponent();

            // Forced so the box starts at full width, covering the icon.
            HideIcon(true);
        }
        
        public bool AlwaysShowIcon
        {
            get { return _alwaysShowIcon; }
            set
            {
                _alwaysShowIcon = value;
                if (value) DisplayIcon();
                else HideIcon(false);
            }
        }
        #endregion

        protected virtual void DisplayIcon()
        {
            if (_wideText) return;

            textBox.Size = new Size(textBox.Size.Width - btnIcon.Width, textBox.Size.Height);
            // Marks the box as narrowed so that a second enter does not shrink it again.
            _wideText = true;
        }

        protected virtual void HideIcon(bool force)
        {
            // Proceeds when forced, or when narrowed and AlwaysShowIcon is not set.
            if (!force && (_alwaysShowIcon || !_wideText)) return;

            // The width runs to the button's right edge; for example, with the button at X=180 and
            // width 20, and the box at X=0, the width is 200.
            textBox.Size = new Size((btnIcon.Location.X + btnIcon.Width) - textBox.Location.X, textBox.Size.Height);
            // Puts the widened box on top of the button so the icon stays covered.
            textBox.BringToFront();
            _wideText = false;
        }

        protected virtual void textBox_Enter(object sender, EventArgs e)
        {
            DisplayIcon();
        }

        protected virtual void TextBoxWithIconControl_Leave(object sender, EventArgs e)
        {
            HideIcon(false);
        }

        /// <summary>
        /// Empty handler wired to the text box's Leave event, for subclasses to override.
        /// </summary>
        protected virtual void textBox_Leave(object sender, EventArgs e)
        {
        }
    }
}
