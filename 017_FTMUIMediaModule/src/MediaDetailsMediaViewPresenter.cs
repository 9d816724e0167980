/*
 * Presenter for the media view that reacts to three broker topics delivered on the UI thread, and
 * does nothing with any of them while its work item is inactive. A media change shows the caption
 * of the first photo among the changed items. A collection load shows the first item of the loaded
 * list. A focus request passes focus to the view. It keeps no state of its own between events.
 */
using FTM.Shared;
using FTM.UI.AddMediaLinkView;
using FTM.UI.Common;
using FTM.UI.Common.PlM;
using FTM.UI.MediaObjectsView;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using FTM.Data.Sort;
using System.Linq;

namespace FTM.UI.MediaModule
{
    public class MediaDetailsMediaViewPresenter : Presenter<IMediaDetailsMediaView>
    {
        #region EventSubscriptions
        [EventSubscription("MediaChanged", ThreadOption.UserInterface)]
        public void OnMediaChanged(object sender, EventArgs<Tuple<MediaEventArgs, bool>> args)
        {
            if (WorkItem.Status != WorkItemStatus.Active)
                return;

            // Only photos count here; if the changed items hold no photo, the caption shown before
            // stays unchanged.
            var mediaObject = args.Data.Item1.Media.FirstOrDefault(b => b.FileType == FileTypeEnum.Photo);
            if (mediaObject != null)
            {
                View.DisplayImageCaption( mediaObject );
            }
        }

        [EventSubscription("MediaCollectionLoad", ThreadOption.UserInterface)]
        public void OnMediaCollectionLoad(object sender, EventArgs<Tuple<IFtmMediaSortedList, IList<IMedia>, bool>> args)
        {
            if (args.Data == null)
            {
                return;
            }

            if (WorkItem.Status == WorkItemStatus.Active)
            {
                var selectedMediaCollection = args.Data.Item1;
                var mediaCollection = args.Data.Item2;
                // Both lists must be non-null and non-empty, yet only the second list supplies the
                // item. For example, one selected entry and a list of three items shows the list's
                // first item, while an empty selection shows nothing.
                if (selectedMediaCollection != null && selectedMediaCollection.Count > 0 && mediaCollection != null && mediaCollection.Count > 0)
                {
                    View.DisplayMediaObject(mediaCollection[0]);
                }
            }
        }

        [EventSubscription("FocusMediaDetailsMediaView", ThreadOption.UserInterface)]
        public void OnFocusMediaDetailsMediaView(object sender, EventArgs eventArgs)
        {
            if (WorkItem.Status == WorkItemStatus.Active)
            {
                View.ReceiveFocus();
            }
        }
        #endregion
    }
}
