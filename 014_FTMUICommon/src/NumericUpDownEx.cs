using System.Windows.Forms;

namespace FTM.UI.Common
{
    /// <summary>
    /// A NumericUpDown whose value the mouse wheel can be kept from changing (a wheel turned while
    /// scrolling an options panel would otherwise change the number under the pointer).
    /// </summary>
    public class NumericUpDownEx : NumericUpDown
    {
        private bool mouseWheelEnabled = true;

        public bool MouseWheelEnabled
        {
            get { return mouseWheelEnabled; }
            set { mouseWheelEnabled = value; }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (mouseWheelEnabled)
            {
                base.OnMouseWheel(e);
            }
            else if (e is HandledMouseEventArgs handled)
            {
                handled.Handled = true;
            }
        }
    }
}
