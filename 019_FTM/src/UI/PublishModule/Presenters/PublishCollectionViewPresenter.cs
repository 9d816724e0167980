/*
 * Presenter for the publish collection view, with no behaviour of its own; the view holds it and
 * runs commands through its WorkItem.
 */
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Views;

using DX = DevExpress.XtraPrinting;
using FTM.Shared;

namespace FTM.UI.PublishModule.Presenters
{
    class PublishCollectionViewPresenter : Presenter<IPublishCollectionView>
    {
        #region constructors

        public PublishCollectionViewPresenter()
        {
        }

        #endregion
    }

}
