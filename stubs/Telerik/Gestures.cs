// Stand-in for the Telerik WinForms controls' touch gesture kinds, arguments and handlers
// (Telerik.WinControls.GestureType, Pan/Zoom/PressAndTap gesture events).
using System;
using System.Drawing;

namespace Telerik.WinControls
{
    [Flags]
    public enum GestureType
    {
        None = 0,
        Zoom = 1,
        Pan = 2,
        Rotate = 4,
        TwoFingerTap = 8,
        PressAndTap = 16,
        All = Zoom | Pan | Rotate | TwoFingerTap | PressAndTap
    }

    public class GestureEventArgs : EventArgs
    {
        public bool IsBegin { get; set; }
        public bool IsEnd { get; set; }
        public Point Location { get; set; }
    }

    public class PanGestureEventArgs : GestureEventArgs
    {
        public Size Offset { get; set; }
    }

    public class ZoomGestureEventArgs : GestureEventArgs
    {
        public double ZoomFactor { get; set; }
    }

    public class PressAndTapGestureEventArgs : GestureEventArgs
    {
    }

    public delegate void PanGestureEventHandler(object sender, PanGestureEventArgs e);
    public delegate void ZoomGestureEventHandler(object sender, ZoomGestureEventArgs e);
    public delegate void PressAndTapGestureEventHandler(object sender, PressAndTapGestureEventArgs e);
}
