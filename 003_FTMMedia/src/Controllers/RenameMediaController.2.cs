/*
 * Renames the file of the first selected media item, looking in the work item's selection first
 * and the root work item's second. It needs a filename that exists on disk, asks for the new name
 * in a dialog, and runs BusinessRules.Media.Rename inside a CommandRenameMedia scope. It publishes
 * MediaChanged on success and shows an error box on failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.Shared.Constants;
using FTM.Data;
using FTM.Data.Commands.Media;

namespace FTM.Media.Controllers
{
    public class RenameMediaController : WorkItemController
    {
        [EventPublication(EventTopicNames.MediaChanged, PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<MediaEventArgs, bool>>> MediaChanged;

        [ServiceDependency]
        public IDataService DataService { get; set; }

        public override void Run()
        {
            IList<IMedia> mediaList = WorkItem.State[StateMemberNames.SelectedMedia] as IList<IMedia>;

            // An empty local selection also falls back to the root selection, not only a missing
            // one.
            if (mediaList == null || mediaList.Count == 0)
            {
                mediaList = WorkItem.RootWorkItem.State[StateMemberNames.SelectedMedia] as IList<IMedia>;
            }

            if (mediaList != null && mediaList.Count > 0 && !string.IsNullOrEmpty(mediaList[0].Filename))
            {
                if (!File.Exists(mediaList[0].Filename))
                {
                    MessageBox.Show(GlobalStrings.RenamingMissingMediaFile, GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Only the first item is renamed, even when several are selected.
                RenameFileDialog dlg = new RenameFileDialog(mediaList[0].Filename, false);

                using (dlg)
                {
                    if (dlg.ShowDialog(FTMApplicationContext.Instance.MainForm) == DialogResult.OK)
                    {
                        IMedia mediaItem = mediaList[0];
                        string newName = dlg.FileName;

                        using (new CommandRenameMedia())
                        {
                            if (BusinessRules.Media.Rename(mediaItem, newName))
                            {
                                // The second tuple value is false here, whereas linking new media
                                // raises true.
                                MediaChanged.Raise(this, new EventArgs<Tuple<MediaEventArgs, bool>>(Tuple.Create(new MediaEventArgs(MediaEventArgs.MediaToList(mediaItem)), false)));
                            }
                            else
                            {
                                // The message uses the item's Filename as it stands after the
                                // failed attempt, next to the requested name.
                                MessageBox.Show(string.Format(GlobalStrings.RenameMediaFileErrorFormat, mediaItem.Filename, newName), GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                }
            }
        }
    }
}
