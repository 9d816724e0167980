/*
 * Presenter for the publish details view. It adds no behaviour beyond the view link held by the
 * base Presenter.
 */
namespace FTM.UI.PublishModule.Views
{
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.SmartClient.Library;
    using Microsoft.Practices.ObjectBuilder;

    using FTM.UI.Common;

    internal class PublishDetailsViewPresenter : Presenter<IPublishDetailsView>
    {
        public PublishDetailsViewPresenter()
        {
        }
    }
}
