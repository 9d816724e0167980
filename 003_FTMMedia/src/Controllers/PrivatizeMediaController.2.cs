/*
 * Toggles the privacy flag on the selected media as one group and announces the change through the
 * global MediaPrivatized event.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;

using FTM.Data.Commands.Media;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

using System.Linq;

namespace FTM.Media.Controllers
{
    /// <summary>
    /// Provides logic for privatizing media.
    /// </summary>
    public class PrivatizeMediaController : WorkItemController
    {
        #region Events

        [EventPublication("MediaPrivatized", PublicationScope.Global)]
        public event EventHandler<MediaEventArgs> MediaPrivatized;
        #endregion

        #region Services

        [ServiceDependency]
        public IDataService DataService { get; set; }
        #endregion

        #region Properties

        [State("SelectedMediaContainer")]
        public IMediaContainer MediaContainer { get; set; }

        [State("SelectedMedia")]
        public IList<IMedia> MediaList { get; set; }

        [State("MediaSupressWarnings")]
        public bool SupressWarnings { get; set; }

        #endregion

        #region Public Methods

        public override void Run()
        {
            // A null or empty selection changes nothing and raises no event.
            if (this.MediaList != null && this.MediaList.Count > 0)
            {
                var itemList = new List<IMedia>(this.MediaList);
                // If every item is already private, all of them become public; otherwise all
                // become private. For three items with two private, allPrivate is false, so all
                // three end up private.
                var allPrivate = itemList.All(media => media.IsPrivate);

                foreach (IMedia media in itemList)
                {
                    // Each item's change runs in its own CommandEditMedia scope.
                    using (new CommandEditMedia())
                    {
                        media.IsPrivate = !allPrivate;
                    }
                }

                // The event carries the copied list and no container.
                EventExtensions.Raise<MediaEventArgs>(this.MediaPrivatized, this, new MediaEventArgs(itemList));
            }
        }
        #endregion
    }
}
