namespace FTM.Charting.Shared.Gadgets
{
    /// <summary>
    /// The edge or centre selected pictures are lined up on.
    /// </summary>
    public enum ImageGadgetAlignment
    {
        Top,
        Bottom,
        Left,
        Right,
        Center
    }
}
