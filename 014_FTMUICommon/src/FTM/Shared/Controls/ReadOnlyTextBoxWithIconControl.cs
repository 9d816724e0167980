/*
 * Shows a text box with a pencil icon button at its right edge. The icon is revealed by narrowing
 * the text box when it gains focus, and covered again by widening it when the control loses focus.
 * _wideText records whether the box is narrowed, so repeated enter and leave events never resize
 * it twice. AlwaysShowIcon keeps the box narrowed, IconEnabled removes the icon altogether, and
 * clicks on the icon are passed on through IconClicked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM.Shared.Controls
{
    [ToolboxItem(false)]
    public partial class ReadOnlyTextBoxWithIconControl : UserControl
    {
        private string _origValue;
        private bool _alwaysShowIcon;
        /// <summary>
        /// True while the text box is narrowed to expose the icon; DisplayIcon and HideIcon test it
        /// so each resize happens at most once per state.
        /// </summary>
        private bool _wideText;

        public event EventHandler IconClicked;

        public bool IsReadOnly
        {
            get { return textBox.ReadOnly; }
            // Read-only boxes get a light gray background and editable ones white, so the state is
            // visible.
            set { textBox.ReadOnly = value; textBox.BackColor = value ? Color.LightGray : Color.White; }
        }

        public bool IconEnabled
        {
            get { return btnIcon.Enabled; }
            set
            {
                btnIcon.Visible = value;
                btnIcon.Enabled = value;
                // Disabling also hides the button and force-widens the text box over its space,
                // even when AlwaysShowIcon is set.
                if (!value)
                    HideIcon(true);
            }
        }

        public bool AlwaysShowIcon
        {
            get { return _alwaysShowIcon; }
            set
            {
                _alwaysShowIcon = value;
                // Setting true narrows at once; setting false widens only if the box was narrowed.
                if (value) DisplayIcon();
                else HideIcon(false);
            }
        }

        public string TextString
        {
            get { return textBox.Text; }
            set
            {
                textBox.Text = value;
                _origValue = value;
                // When the new text is empty, the hint is shown in its place.
                if (string.IsNullOrEmpty(textBox.Text))
                    textBox.DisplayHint();
            }
        }

        public TaldaTor.Shared.Interfaces.FactTypeID FactTypeID
        {
            get {   return _factTypeId;        }
            set { _factTypeId = value;          }
        }
        private TaldaTor.Shared.Interfaces.FactTypeID _factTypeId = 0;

        public ReadOnlyTextBoxWithIconControl()
        {
            InitializeComponent();
            textBox.HintText = string.Empty;
            textBox.Text = string.Empty;
            btnIcon.Image = GlobalResources.EditFactPencilIcon;
            // Forced so the control starts with the text box covering the icon's area.
            HideIcon(true);
        }

        public void Clear()
        {
            // The flag is cleared first so that HideIcon is not blocked by it.
            _alwaysShowIcon = false;
            HideIcon(false);
        }

        private void btnIcon_Click(object sender, EventArgs e)
        {
            if (IconClicked != null)
                IconClicked(this, EventArgs.Empty);
        }

        private void DisplayIcon()
        {
            // Does nothing if the box is already narrowed or the icon is disabled, so a disabled
            // icon is never revealed.
            if (_wideText || !btnIcon.Enabled) return;

            // For example, a width of 200 with a 20-wide button becomes 180.
            textBox.Size = new Size(textBox.Size.Width - btnIcon.Width, textBox.Size.Height);
            _wideText = true;
        }

        private void HideIcon(bool force)
        {
            // Without force, returns when the icon must stay shown or the box is already wide;
            // force skips both checks.
            if (_alwaysShowIcon || !_wideText)
                if (!force)
                    return;

            // The width runs to the button's right edge: with the button at X=180 and width 20,
            // and the box at X=0, the width is 200.
            textBox.Size = new Size((btnIcon.Location.X + btnIcon.Width) - textBox.Location.X, textBox.Size.Height);
            _wideText = false;
        }
        
        private void SetTooltip()
        {
            // Clears the warning icon and title set at design time, so hovering shows only the
            // edit text.
            tip.RemoveAll();
            tip.ToolTipIcon = ToolTipIcon.None;
            tip.ToolTipTitle = "";
            tip.SetToolTip(btnIcon, GlobalStrings.EditReferenceNumber);
            tip.Active = true;
        }

        private void textBox_Enter(object sender, EventArgs e)
        {
            DisplayIcon();
        }

        private void IconControl_Leave(object sender, EventArgs e)
        {
            HideIcon(false);
        }

        private void btnIcon_MouseEnter(object sender, EventArgs e)
        {
            SetTooltip();
        }        
    }
}
