/*
 * Unlinks the media of the first link in LinkCollection from the fact of every link, or from its
 * owner when it has no fact, all inside one CommandUnlinkMedia scope. When DeleteMedia is set,
 * that media is deleted afterwards.
 */
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.Shared.Constants;
using Microsoft.Practices.SmartClient.Library;
using FTM.Data;
using FTM.Data.Commands.Media;

namespace FTM.Media.Controllers
{
    public class UnlinkAllMediaController : UnlinkMediaController
    {
        [State(StateMemberNames.MediaDeleteItems)]
        public bool DeleteMedia { get; set; }

        public override void Run()
        {
            if (LinkCollection != null && LinkCollection.Count > 0)
            {
                using (new CommandUnlinkMedia())
                {
                    // first, build a master list of all media items to be deleted later if necessary
                    IList<IMedia> deleteList = MediaToList(LinkCollection[0].Media);

                    // Every link is given the same one-item list, built from the first link's
                    // media only, and UnlinkItems opens its own nested command scope for each
                    // link.
                    foreach (MediaLink link in LinkCollection)
                    {
                        if (link.Fact != null)
                        {
                            UnlinkItems(link.Fact, deleteList);
                        }
                        else
                        {
                            UnlinkItems(link.Owner, deleteList);
                        }
                    }

                    if (DeleteMedia)
                    {
                        DeleteItems(DataService, deleteList, true);
                    }
                }
            }
        }
    }
}
