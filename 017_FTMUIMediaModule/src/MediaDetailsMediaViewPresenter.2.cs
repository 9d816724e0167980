/*
 * Drives the media details viewer from event-broker notifications, and acts only while its work
 * item is active. A media change shows the caption of the first media item. A collection load
 * shows the first media object when a selection exists. A focus request passes focus to the view.
 */
#region

using FTM.Shared;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;

#endregion

namespace FTM.UI.MediaModule
{
    public class MediaDetailsMediaViewPresenter : Presenter<IMediaDetailsMediaView>
    {
        #region EventSubscriptions (used by ContainerWorkItem to coordinate between views)

        [EventSubscription("MediaChanged", ThreadOption.UserInterface)]
        public void OnMediaChanged(object sender, Shared.EventArgs<System.Tuple<MediaEventArgs, bool>> args)
        {
            // While the work item is inactive the event is ignored entirely, and nothing is kept
            // for later.
            if (WorkItem.Status == Microsoft.Practices.CompositeUI.WorkItemStatus.Active)
            {
                // Only the first item of a multi-item change is shown; a null or empty list leaves
                // the view unchanged.
                if (args.Data.Item1.Media != null && 0 < args.Data.Item1.Media.Count)
                {
                    View.DisplayImageCaption(args.Data.Item1.Media[0]);
                }
            }
        }

        [EventSubscription("MediaCollectionLoad", ThreadOption.UserInterface)]
        public void OnMediaCollectionLoad(object sender, Shared.EventArgs<System.Tuple<FTM.Data.Sort.IFtmMediaSortedList, System.Collections.Generic.IList<TaldaTor.Shared.Interfaces.IMedia>, bool>> args)
        {
            if (args.Data == null) return;
            if (WorkItem.Status == Microsoft.Practices.CompositeUI.WorkItemStatus.Active)
            {
                FTM.Data.Sort.IFtmMediaSortedList selectedMedia = args.Data.Item1;
                System.Collections.Generic.IList<TaldaTor.Shared.Interfaces.IMedia> mediaCollection = args.Data.Item2;
                // Both lists must be non-empty. If items are selected but the collection is empty,
                // or the other way round, the view keeps what it already shows.
                if (selectedMedia != null && selectedMedia.Count > 0)
                {
                    if (mediaCollection != null && mediaCollection.Count > 0)
                    {
                        View.DisplayMediaObject(mediaCollection[0]);
                    }
                }
            }
        }

        [EventSubscription("FocusMediaDetailsMediaView", ThreadOption.UserInterface)]
        public void OnFocusMediaDetailsMediaView(object sender, System.EventArgs eventArgs)
        {
            if (WorkItem.Status == Microsoft.Practices.CompositeUI.WorkItemStatus.Active)
            {
                View.ReceiveFocus();
            }
        }

        #endregion
    }
}
