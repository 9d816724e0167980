using System.Windows.Forms;
using System.ComponentModel;

namespace FTM.UI.Common
{
    [System.ComponentModel.ToolboxItem(false)]
    public class SplitContainerEx : SplitContainer
    {
        #region Constructors

        public SplitContainerEx()
        {
        }

        #endregion

        #region Variables

        private int m_iPanel1MinSize = 5;
        private int m_iPanel2MinSize = 25;
        #endregion

        #region properties

        [Description("Gets / sets the minimum size allowed for panel1."), Category("Appearance")]
        public int Panel1MinSize
        {
            // These values are only stored here and are pushed to the base split container on each
            // layout.
            get { return m_iPanel1MinSize; }
            set { m_iPanel1MinSize = value; }
        }

        [Description("Gets / sets the minimum size allowed for panel2."), Category("Appearance")]
        public int Panel2MinSize
        {
            get { return m_iPanel2MinSize; }
            set { m_iPanel2MinSize = value; }
        }

        #endregion

        protected override void OnLayout(LayoutEventArgs e)
        {
            // The base setter throws when the minimum does not fit the current size, so failures
            // are swallowed and retried on the next layout.
            base.OnLayout(e);

            // sometimes, this is "ignored"
            try { base.Panel1MinSize = m_iPanel1MinSize; }
            catch { }

            // sometimes, this is "ignored"
            try { base.Panel2MinSize = m_iPanel2MinSize; }
            catch { }
        }

        private int _txtSelectStart;
        private int _txtSelectLength;
        private Control m_clsFocusedControl;

        /// <summary>
        /// Searches depth first and returns the first focused control, or a focus-holding container
        /// that has no children; null when nothing on the form has focus.
        /// </summary>
        public static Control GetFocusedControl(ControlCollection Controls)
        {
            foreach (Control tmpControl in Controls)
            {
                // contained control has focus
                if (tmpControl.Focused)
                    return tmpControl;

                // no contained control has focus, check for a focused parent control
                if (tmpControl.ContainsFocus)
                {
                    // found a focused parent control with no children, so return the parent
                    if (tmpControl.Controls.Count == 0)
                        return tmpControl;

                    // found a focused parent control, recurse into children to find focused child
                    return GetFocusedControl(tmpControl.Controls);
                }
            }

            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The selection is captured before the base handler runs, because dragging the
            // splitter moves focus and can reset the text selection.
            if (e.Button == MouseButtons.Left)
            {
                // store off the focused control, store select length/start of it
                m_clsFocusedControl = GetFocusedControl(this.FindForm().Controls);

                if (m_clsFocusedControl != null)
                {
                    // add more "types" here as necessary
                    RichTextBox rtb = m_clsFocusedControl as RichTextBox;
                    TextBox tb = m_clsFocusedControl as TextBox;

                    if (rtb != null)
                    {
                        _txtSelectStart = rtb.SelectionStart;
                        _txtSelectLength = rtb.SelectionLength;
                    }
                    else if (tb != null)
                    {
                        _txtSelectStart = tb.SelectionStart;
                        _txtSelectLength = tb.SelectionLength;
                    }
                    else // other controls don't offer info on start/length chars selected
                    {
                        // Zeros are kept for other control types but are never restored, since
                        // restoring only handles text boxes.
                        _txtSelectLength = _txtSelectStart = 0;
                    }
                }
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Runs after the base handler so the restored selection replaces whatever the splitter
            // drag changed.
            base.OnMouseUp(e);
            // restore focus if we have it 
            if (m_clsFocusedControl == null)
            {
                // With no stored control, focus stays on the split container itself.
                base.Select();
                return;
            }

            RichTextBox rtb = m_clsFocusedControl as RichTextBox;
            TextBox tb = m_clsFocusedControl as TextBox;

            m_clsFocusedControl.Focus();

            // restore the select length/start based on type
            if (rtb != null)
            {
                rtb.SelectionStart = _txtSelectStart;
                rtb.SelectionLength = _txtSelectLength;
            }
            else if (tb != null)
            {
                tb.SelectionStart = _txtSelectStart;
                tb.SelectionLength = _txtSelectLength;
            }

            // Cleared so a later mouse-up without a matching left-button press does not restore
            // stale state.
            m_clsFocusedControl = null;
        }
    }
}
