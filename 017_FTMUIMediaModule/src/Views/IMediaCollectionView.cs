namespace FTM.UI.MediaModule.Views
{
    /// <summary>
    /// The media workspace's collection view: the one its presenter drives.
    /// </summary>
    public interface IMediaCollectionView
    {
    }
}
