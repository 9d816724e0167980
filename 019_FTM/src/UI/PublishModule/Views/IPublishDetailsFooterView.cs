namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// The footer of the publish details view (zoom and page controls).
    /// </summary>
    public interface IPublishDetailsFooterView
    {
    }
}
