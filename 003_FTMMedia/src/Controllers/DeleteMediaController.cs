/*
 * Removes the selected media from a container and asks the user first when a record's file still
 * exists on disk. CompositeUI fills MediaContainer, MediaList and SupressWarnings from the work
 * item's state. Run splits the list into records with an existing file and the rest. The rest are
 * deleted at once without touching disk. Records with files go through DeleteFileDialog unless
 * warnings are suppressed, and DeleteItems performs each deletion and raises the global
 * MediaRemove event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using static FTM.Data.BusinessRules;
using FTM.Data.Commands.Media;
using FTM.Shared;
using FTM.Shared.Controls;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Controllers
{
    /// <summary>
    /// Provides logic for deleting media.
    /// </summary>
    public class DeleteMediaController : WorkItemController
    {
        #region Events

        /// <summary>
        /// Subscribers bind to the topic string "MediaRemove", not to the event's member name.
        /// </summary>
        [EventPublication("MediaRemove", PublicationScope.Global)]
        public event EventHandler<MediaEventArgs> MediaRemoved;
        #endregion

        #region Services

        [ServiceDependency]
        public IDataService DataService { get; set; }
        #endregion

        #region Properties

        /// <summary>
        /// Filled from the work item state key named in the attribute; a null container later falls
        /// back to DataService.
        /// </summary>
        [State("SelectedMediaContainer")]
        public IMediaContainer MediaContainer { get; set; }

        [State("SelectedMedia")]
        public IList<IMedia> MediaList { get; set; }

        /// <summary>
        /// When true, file-backed records are removed from the container without a prompt, and
        /// their files stay on disk.
        /// </summary>
        [State("MediaSupressWarnings")]
        public bool SupressWarnings { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteMediaController"/> class.
        /// </summary>
        public DeleteMediaController() { }
        #endregion

        #region Public Methods

        public override void Run()
        {
            // Create new lists
            IList<IMedia> linkedItems = new List<IMedia>();
            IList<IMedia> fileItems = new List<IMedia>();

            // Split children from each other, also the file items without filenames are placed in the linked items collection
            foreach (IMedia media in this.MediaList)
            {
                // A record goes into fileItems only when it names a file that exists right now; an
                // empty filename or a missing file sends it to linkedItems.
                if (!String.IsNullOrEmpty(media.Filename) && File.Exists(media.Filename))
                {
                    fileItems.Add(media);
                }
                else
                {
                    linkedItems.Add(media);
                }
            }


            IMediaContainer container = this.MediaContainer;
            if (container == null)
                container = this.DataService;

            if (linkedItems.Count > 0)
            {
                // These are removed first, so they are gone even if the user later answers No in
                // the dialog.
                this.DeleteItems(container, linkedItems, false);
            }

            if (fileItems.Count > 0)
            {
                if (!this.SupressWarnings)
                {
                    // delete the media, or do not delete the media
                    DeleteFileDialog dialog = new DeleteFileDialog();
                    using (dialog)
                    {
                        dialog.MediaDirectory = this.DataService.MediaDirectory;
                        dialog.MediaFiles = fileItems;

                        // Only Yes deletes anything. Both the list and the file-deletion flag are
                        // read back from the dialog, so the user's choices there decide what is
                        // removed and whether files go too.
                        if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.Yes)
                        {
                            this.DeleteItems(container, dialog.MediaFiles, dialog.DeleteFiles);
                        }
                    }
                }
                else
                {
                    // Suppressed warnings pass false, so the files remain on disk.
                    this.DeleteItems(container, fileItems, false);
                }
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Deletes the items.
        /// </summary>
        /// <param name="mediaContainer">The media container.</param>
        /// <param name="mediaList">The media list.</param>
        /// <param name="recycleItems">if set to <c>true</c> delete files.</param>
        protected void DeleteItems(IMediaContainer mediaContainer, IList<IMedia> mediaList, bool recycleItems)
        {
            // A null or empty list does nothing and raises no event.
            if (mediaList != null && mediaList.Count > 0)
            {
                // release the images
                foreach (IMedia media in mediaList)
                {
                    media.Thumbnail = null;

                }

                using (new CommandDeleteMedia())
                {
                    FTM.Data.BusinessRules.Media.Delete(this.DataService, mediaContainer, mediaList, recycleItems);
                    // Raised inside the same CommandDeleteMedia scope, after Media.Delete has
                    // returned.
                    this.OnMediaRemoved(mediaContainer, mediaList);
                }
            }
        }
        #endregion

        #region Private Methods
        private void OnMediaRemoved(IMediaContainer mediaContainer, IList<IMedia> mediaList)
        {
            if (this.MediaRemoved != null)
            {
                this.MediaRemoved(this, new MediaEventArgs(mediaContainer, mediaList));
            }
        }
        #endregion
    }
}
