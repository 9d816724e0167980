using System;

namespace FTM.Charting.Shared.Gadgets
{
    /// <summary>
    /// Names the gadget a chart command is about (a picture to reset or move in the z-order).
    /// </summary>
    public class GadgetEventArgs : EventArgs
    {
        public GadgetEventArgs(IGadget gadget)
        {
            Gadget = gadget;
        }

        public IGadget Gadget { get; }
    }
}
