namespace FTM.Shared.Controls.WPFControls.ImageViewer2.Enums
{
    /// <summary>
    /// How the image viewer fits its picture when zoomed (the zoom mode of a zoom change). The crop
    /// dialog's zoom event arguments carry it but no member is used, so it has none.
    /// </summary>
    public enum Stretch
    {
    }
}
