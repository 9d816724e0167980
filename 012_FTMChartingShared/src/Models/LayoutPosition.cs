namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// How an image gadget places its picture in its bounds (ImageGadget.DrawMidground): stretched
    /// to fill, centred at its own size, tiled, zoomed to cover keeping its aspect, or at the top.
    /// </summary>
    public enum LayoutPosition
    {
        STRETCH,
        CENTER,
        TILE,
        ZOOM,
        TOP,
        // Where a person box's picture sits in the box.
        UpperLeft,
        UpperRight,
        LowerLeft,
        LowerRight,
        LowerCenter
    }
}
