using System.Windows.Forms;

namespace FTM.UI.Common
{
    /// <summary>
    /// A NumericUpDown whose value the mouse wheel can be kept from changing (a wheel turned while
    /// scrolling an options panel would otherwise change the number under the pointer).
    /// </summary>
    public class NumericUpDownEx : NumericUpDown
    {
        public bool MouseWheelEnabled { get; set; } = true;

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (MouseWheelEnabled)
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
