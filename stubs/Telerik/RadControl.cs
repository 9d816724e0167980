// Stand-in for the Telerik WinForms control base (Telerik.WinControls.RadControl) with its touch
// gestures: a scrollable control that calls OnLoad once it is created. No touch device reaches the
// stand-in, so its gesture events are declared and never raised.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public class RadControl : ScrollableControl
    {
        private bool _loaded;

        public event PanGestureEventHandler PanGesture;
        public event ZoomGestureEventHandler ZoomGesture;
        public event PressAndTapGestureEventHandler PressAndTapGesture;

        public GestureType EnabledGestures { get; private set; }

        public void EnableGesture(GestureType gestures)
        {
            EnabledGestures |= gestures;
        }

        /// <summary>
        /// Called once, when the control is first created.
        /// </summary>
        protected virtual void OnLoad(Size desiredSize)
        {
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (!_loaded)
            {
                _loaded = true;
                OnLoad(Size);
            }
        }
    }
}
