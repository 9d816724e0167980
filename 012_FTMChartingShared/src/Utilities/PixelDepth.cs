namespace FTM.Charting.Shared.Utilities
{
    /// <summary>
    /// Colour depth of a rendered chart page bitmap.
    /// </summary>
    public enum PixelDepth
    {
        MONO,
        BPP_16,
        BPP_24,
        BPP_32
    }
}
