/*
 * Swallows mouse and keyboard window messages in a WinForms message loop and reports a few of them
 * through an event. Each message code is looked up in two HashSet tables. A match makes
 * PreFilterMessage return true, which keeps the message from being dispatched to any control. Only
 * key-down and left or right button-down codes raise MessageFiltered, with the raw message code as
 * the argument. Every other message returns false and is handled normally.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace FTM.Shared
{
    public class UserInputMessageFilter : IMessageFilter
    {
        /// <summary>
        /// Raised on the message-loop thread, before the message is discarded; handlers receive the
        /// code, for example 0x0201 for a left button press.
        /// </summary>
        public event System.Action<int> MessageFiltered;

        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_LBUTTONDBLCLK = 0x0203;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_RBUTTONUP = 0x0205;
        private const int WM_RBUTTONDBLCLK = 0x0206;
        private const int WM_MBUTTONDOWN = 0x0207;
        private const int WM_MBUTTONUP = 0x0208;
        private const int WM_MBUTTONDBLCLK = 0x0209;
        private const int WM_MOUSEWHEEL = 0x020A;

        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_CHAR = 0x0102;
        private const int WM_DEADCHAR = 0x103;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_SYSKEYUP = 0x0105;


        private HashSet<int> _mouseInputMessages = new HashSet<int>()
        {
            WM_LBUTTONDOWN,
            WM_LBUTTONUP,
            WM_LBUTTONDBLCLK,
            WM_RBUTTONDOWN,
            WM_RBUTTONUP,
            WM_RBUTTONDBLCLK,
            WM_MBUTTONDOWN,
            WM_MBUTTONUP,
            WM_MBUTTONDBLCLK,
            WM_MOUSEWHEEL,

            WM_MOUSEMOVE,
        };

        private HashSet<int> _keyboardInputMessages = new HashSet<int>()
        {
            WM_KEYDOWN,
            WM_KEYUP,
            WM_CHAR,
            WM_DEADCHAR, 
            WM_SYSKEYDOWN,
            WM_SYSKEYUP,
        };

        /// <summary>
        /// A subset of the two tables above, so moves, releases, double-clicks, wheel, character
        /// and system-key messages are swallowed silently.
        /// </summary>
        private HashSet<int> _invokeEventMessages =new HashSet<int>()
        {
            WM_KEYDOWN,
            WM_LBUTTONDOWN,
            WM_RBUTTONDOWN,
        };

        public bool PreFilterMessage(ref Message m)
        {
            if (_mouseInputMessages.Contains(m.Msg))
            {
                var pt = PointFromLParam(m.LParam);
                if (_invokeEventMessages.Contains(m.Msg))
                {
                    MessageFiltered?.Invoke(m.Msg);
                }
                // Returning true discards the message, so no control receives this input; the
                // keyboard branch below does the same.
                return true;
            }

            if (_keyboardInputMessages.Contains(m.Msg))
            {
                if (_invokeEventMessages.Contains(m.Msg))
                {
                    MessageFiltered?.Invoke(m.Msg);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// x comes from the low 16 bits and y from the high 16 bits, so 0x00640032 gives x 50 and y
        /// 100. Both are masked to 0..65535, so a half of 0xFFFF yields 65535 rather than -1.
        /// </summary>
        private static Point PointFromLParam(System.IntPtr lParam)
        {
            var x = (int)lParam & 0xffff;
            var y = ((int)lParam >> 0x10) & 0xffff;
            var pt = new Point(x, y);

            return pt;
        }
    }
}
