namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// The publish workspace's collection view (the chart, report and book lists), as its presenter sees it.
    /// </summary>
    public interface IPublishCollectionView
    {
    }
}
