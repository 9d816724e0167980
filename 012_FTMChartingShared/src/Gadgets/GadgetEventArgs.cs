using FTM.Charting.Shared.Containers.EventArgs;

namespace FTM.Charting.Shared.Gadgets
{
    /// <summary>
    /// Names the gadget a chart command is about (a picture to reset or move in the z-order), with
    /// the command's values (a picture's layout position or border) by name.
    /// </summary>
    public class GadgetEventArgs : StringDictionaryEventArgs
    {
        public GadgetEventArgs(IGadget gadget)
        {
            Gadget = gadget;
        }

        public IGadget Gadget { get; }
    }
}
