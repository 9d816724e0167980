/*
 * Presenter for the publish collection view. It adds nothing of its own and keeps only the view
 * link that the base Presenter holds.
 */
namespace FTM.UI.PublishModule.Views
{
    using Microsoft.Practices.SmartClient.Library;
    using Microsoft.Practices.ObjectBuilder;
    using Microsoft.Practices.CompositeUI.UIElements;

    using FTM.UI.Common;

    /// <summary>
    /// Presenter for publish collection view.
    /// </summary>
    internal class PublishCollectionViewPresenter : Presenter<IPublishCollectionView>
    {
        public PublishCollectionViewPresenter()
        {
        }
    }
}
