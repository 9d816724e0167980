namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// The publish workspace's details view (preview, editor and footer), as its presenter sees it.
    /// </summary>
    public interface IPublishDetailsView
    {
    }
}
