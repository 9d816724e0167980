using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;
using FTM.Data;
using FTM.Data.Commands.Media;
using FTM.Data.Commands.CommandCreators;
using FTM.Shared;
using FTM.Shared.Constants;
using TaldaTor;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Controllers
{
	/// <summary>
	/// Unlinks media from a container. This happens either directly or through the usage view,
	/// where the user confirms.
	/// </summary>
	public class UnlinkMediaController : DeleteMediaController
	{
		[EventPublication(EventTopicNames.ContainerMediaChanged, PublicationScope.Global)]
		public event EventHandler<MediaEventArgs> ContainerMediaChanged;

		[EventPublication(EventTopicNames.MediaLinkDeleted, PublicationScope.Global)]
		public event EventHandler<MediaEventArgs> MediaLinkDeleted;

		[State(StateMemberNames.MediaLinksCollection)]
		public MediaLinkCollection LinkCollection { get; set; }

		public UnlinkMediaController()
		{

		}
		
		public override void Run()
		{
			//  this group comes from a context menu selection on a single media item
			//  or from a ctrl-delete key so the media container is the item selected.
			if (MediaList != null && MediaList.Count > 0)
			{
				//  this group comes from key-delete of an IMedia from the Media Object Control
				if (SupressWarnings)
				{
					// Key-delete path: unlinks at once, without showing the usage view.
					UnlinkItems(MediaContainer, MediaList);
				}
				else
				{
					// Casts to the concrete WorkItemActivationService. Any other registered
					// implementation throws InvalidCastException.
					WorkItem callingWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
					// The three state entries are written inside this scope, and the command runs
					// inside it too. The usage view therefore reads them during Execute.
					using (new VolatileState(callingWorkItem.State))
					{
						//  on activation of the usage tab items will be unlinked.
						callingWorkItem.State[StateMemberNames.SelectedMedia] = MediaList;
						callingWorkItem.State[StateMemberNames.SelectedMediaContainer] = MediaContainer;
						callingWorkItem.State[StateMemberNames.MediaAllowLinking] = true;
						callingWorkItem.Commands[CommandNames.MediaViewUsage].Execute();
					}
				}

			}
		}

		protected void UnlinkItems(IMediaContainer mediaContainer, IList<IMedia> mediaList)
		{
			// Both events are raised inside the command scope, after Unlink returns.
			using (MediaCommandCreator.Create<CommandUnlinkMedia>(mediaList, mediaContainer))
			{
				BusinessRules.Media.Unlink(mediaContainer, mediaList);
				// Both events carry the same container and list. Each is checked for subscribers
				// before it is raised.
				ContainerMediaChanged?.Invoke(this, new MediaEventArgs(mediaContainer, mediaList));
				if (MediaLinkDeleted != null)
					MediaLinkDeleted(this, new MediaEventArgs(mediaContainer, mediaList));
			}
		}

		/// <summary>
		/// Wraps one item in a list with capacity 1. A null item still gives a list with Count 1.
		/// </summary>
		protected IList<IMedia> MediaToList(IMedia mediaItem)
		{
			List<IMedia> list = new List<IMedia>(1);
			list.Add(mediaItem);
			return list;
		}

	}
}
