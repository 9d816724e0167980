/*
 * Unlinks selected media from a container and publishes ContainerMediaChanged and
 * MediaLinkDeleted. With warnings suppressed, Run unlinks at once. Otherwise it places the media,
 * the container and a linking flag in the active work item's state and runs the view usage command
 * instead. UnlinkItems and MediaToList are shared with UnlinkAllMediaController.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.Constants;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.Data.Commands.Person;
using FTM.Data.Commands.Media;

namespace FTM.Media.Controllers
{
    public class UnlinkMediaController : DeleteMediaController
    {
        [EventPublication(EventTopicNames.ContainerMediaChanged, PublicationScope.Global)]
        public event EventHandler<MediaEventArgs> ContainerMediaChanged;

        [EventPublication(EventTopicNames.MediaLinkDeleted, PublicationScope.Global)]
        public event EventHandler<MediaEventArgs> MediaLinkDeleted;

        [State("MediaLinksCollection")]
        public MediaLinkCollection LinkCollection { get; set; }

        public override void Run()
        {
            if (MediaList != null && MediaList.Count > 0)
            {
                if (SupressWarnings)
                {
                    UnlinkItems(MediaContainer, MediaList);
                }
                else
                {
                    // bug #3411 fix by substituting temporarily the active MediaContainer and
                    // the selected media this way when the View Usage window shows it displays correctly
                    WorkItemActivationService wias = (WorkItemActivationService) WorkItem.Services.Get<IWorkItemActivationService>();
                    // The cast above requires the registered activation service to be the concrete
                    // WorkItemActivationService; any other implementation throws
                    // InvalidCastException.
                    WorkItem wi = wias.ActiveWorkItem;
                    // State written inside this block goes to the active work item, not to this
                    // controller's own work item.
                    using (new VolatileState(wi.State))
                    {
                        wi.State[StateMemberNames.SelectedMedia] = MediaList;
                        wi.State[StateMemberNames.SelectedMediaContainer] = MediaContainer;
                        wi.State[StateMemberNames.MediaAllowLinking] = true;
                        wi.Commands[CommandNames.MediaViewUsage].Execute();
                    }
                }
            }
        }

        protected void UnlinkItems(IMediaContainer mediaContainer, IList<IMedia> mediaList)
        {
            using (new CommandUnlinkMedia())
            {
                BusinessRules.Media.Unlink(mediaContainer, mediaList);

                // Each event gets its own MediaEventArgs for the same container and list; with no
                // subscribers, the null-conditional call skips raising it.
                ContainerMediaChanged?.Invoke(this, new MediaEventArgs(mediaContainer, mediaList));
                MediaLinkDeleted?.Invoke(this, new MediaEventArgs(mediaContainer, mediaList));
            }
        }

        /// <summary>
        /// Wraps one item in a new one-element list; a null item gives a list holding null.
        /// </summary>
        protected IList<IMedia> MediaToList(IMedia mediaItem)
        {
            List<IMedia> mediaList = new List<IMedia>(1);

            mediaList.Add(mediaItem);

            return mediaList;
        }
    }
}
