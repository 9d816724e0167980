namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// The frame an image gadget draws round its picture (ImageGadget.DrawBorder).
    /// </summary>
    public enum ImageGadgetBorder
    {
        NONE,
        SINGLE,
        DOUBLE,
        SINGLE_3D,
        DOUBLE_3D
    }
}
