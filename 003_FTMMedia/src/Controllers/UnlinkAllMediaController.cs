/*
 * Unlinks one media item from every link in the state-held link collection, and may then delete
 * it. Only the first link's media is used, wrapped in a one-item list. Inside one unlink command
 * it is unlinked from each link's fact when one is present, or else from the link's owner.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data.Commands.Media;
using FTM.Data.Commands.CommandCreators;
using FTM.Shared;
using FTM.Shared.Constants;


namespace FTM.Media.Controllers
{
	public class UnlinkAllMediaController : UnlinkMediaController
	{
		[State(StateMemberNames.MediaDeleteItems)]
		public bool DeleteMedia { get; set; }
		
		public UnlinkAllMediaController()
		{

		}

		public override void Run()
		{
			if (LinkCollection != null && LinkCollection.Count > 0)
			{
				IList<IMedia> deleteMedia = MediaToList(LinkCollection[0].Media);
				using (IMediaCommand cmd = MediaCommandCreator.Create<CommandUnlinkMedia>(deleteMedia, 
					LinkCollection.Count > 1 ? null : LinkCollection.First().Owner))
				{
					foreach (MediaLink link in LinkCollection)
					{
						if (link.Fact != null)
							UnlinkItems(link.Fact, deleteMedia);
						else
							UnlinkItems(link.Owner, deleteMedia);
					}
				}

				// Deletion runs only when the MediaDeleteItems state flag is true.
				if(DeleteMedia)
				using (IMediaCommand cmd = MediaCommandCreator.Create<CommandDeleteMedia>(deleteMedia))
				{
					DeleteItems(DataService, deleteMedia, true);
				}
			}

		}
	}
}
