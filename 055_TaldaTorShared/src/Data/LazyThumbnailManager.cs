namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// The record's thumbnail manager, built on first use (see Record.ThumbnailManager).
    /// </summary>
    public class LazyThumbnailManager
    {
    }
}
