/*
 * Creates a new media folder under the folder that is currently open in the work item. It picks a
 * default name that does not clash with existing numbered defaults, then announces the folder
 * through the MediaAdded and MediaFolderCreated events.
 */
using System;
using System.Collections.Generic;

using FTM.Data.Commands.CommandCreators;

using FTM.Shared;

using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;

using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Controllers
{
    public class CreateFolderController : WorkItemController
    {
        [Microsoft.Practices.CompositeUI.ServiceDependency]
        public IDataService DataService { get; set; }

        [EventPublication("MediaAdded")]
        public event EventHandler<MediaEventArgs> MediaAdded;

        [EventPublication("MediaFolderCreated")]
        public event EventHandler<EventArgs> MediaFolderCreated;

        public override void Run()
        {
            string name = GlobalStrings.DefaultNewFolderName;

            HashSet<int> folders = DataService.Media.GetDefaultFoldersIdsFromDefaultName(name);
            if ((folders != null) && (folders.Count > 0))
            {
                // Appends the smallest number from 0 to Count that is not in the set. A set of
                // Count numbers cannot hold all Count+1 candidates, so one is always found; e.g.
                // {0, 1, 3} gives name + " 2".
                for (int id = 0; id < (folders.Count + 1); id++)
                {
                    if (!folders.Contains(id))
                    {
                        name += string.Format(" {0}", id);
                        break;
                    }
                }
            }

            // Parent folder ID from state, or 0 when the entry is absent or is not an int.
            int currentMediaFolder = WorkItem.State["CurrentMediaFolderID"] as int? ?? 0;

            IMedia folder;
            using (var cmd = MediaCommandCreator.Create(name))
            {
                folder = DataService.Media.CreateFolder(name, currentMediaFolder);

                cmd.UpdateCommand(MediaEventArgs.MediaToList(folder));
            }

            // Both events are raised only after the command scope has closed.
            MediaAdded?.Raise(this, new MediaEventArgs(MediaEventArgs.MediaToList(folder)));
            MediaFolderCreated?.Raise(this, EventArgs.Empty);
        }
    }
}
