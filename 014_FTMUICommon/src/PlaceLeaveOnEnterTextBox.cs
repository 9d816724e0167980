/*
 * A place-name autocomplete text box where Enter sends a Tab keystroke to move focus onward and
 * Escape restores an earlier text. The restored text is the value last assigned through Text, or,
 * if none was, the text present at the first other key press while reset is on. F7 passes the
 * current text to Utils.OpenBingMapsInBrowser, but only in the starter edition.
 */
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared;
using TaldaTor.Shared;
using InstallerLib;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    public class PlaceLeaveOnEnterTextBox : AutoCompleteTextBox<PlaceName>
    {
        /// <summary>
        /// Null means no Escape target has been captured yet.
        /// </summary>
        private string _origText=null;
        private bool _leaveOnEnter = true;
        private bool _resetOnEscape = true;

        public PlaceLeaveOnEnterTextBox()
        {
        }

        public PlaceLeaveOnEnterTextBox(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>
        /// Determines whether the Enter key sends the tab that will move the cursor to the next control
        /// </summary>
        public bool LeaveOnEnter
        {
            get { return _leaveOnEnter; }
            set { _leaveOnEnter = value; }
        }

        /// <summary>
        /// Determines whether the Escape key sends the text back to its original contents
        /// </summary>
        public bool ResetTextOnEscape
        {
            get { return _resetOnEscape; }
            set { _resetOnEscape = value; }
        }

        [Browsable(true)]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                // Every assignment becomes the new Escape target, including the one Escape itself
                // makes.
                _origText = value;
                base.Text = value;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && _leaveOnEnter && this.ContainsFocus)
            {
                e.SuppressKeyPress = true;
                e.Handled = true;

                SendKeys.Send("{TAB}");
                return;
            }
            else if (e.KeyCode == Keys.Escape && _resetOnEscape && this.ContainsFocus)
            {
                this.Text = _origText;
                e.SuppressKeyPress = true;
                e.Handled = true;
                return;
            }
            else if (e.KeyCode == Keys.F7)
            {
                if (RegistryManager.IsStarterEdition)
                {
                    Utils.OpenBingMapsInBrowser(this.Text);
                }
                // F7 is marked handled in every edition, so the base class never processes it.
                e.Handled = true;
                return;
            }
            else if (_resetOnEscape && _origText == null)
            {
               // KeyDown fires before the key changes the text, so this stores the text as it was
               // before the first edit.
               _origText = this.Text;
            }
            // Only keys not consumed above reach the base autocomplete handling.
            base.OnKeyDown(e);
        }

    }
}
