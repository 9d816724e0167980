/*
 * Imports files as media records into a container and tells the rest of the application about
 * them. CopyFiles runs a child copy-and-categorize work item and keeps the categories it returns
 * in categoryList. The later AddItems call passes those categories to the business rules, so
 * CopyFiles must run first for them to apply. AddItems sorts each path into a new record to create
 * or an existing duplicate to link, and fills captions, descriptions and dates from file metadata.
 * It then raises the global MediaAdded or MediaLinkAdded event and stores the result as the shared
 * SelectedMedia.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;

using FTM.Data;
using static FTM.Data.BusinessRules;
using FTM.Data.Commands.Media;
using FTM.Media.Properties;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Controllers
{
    /// <summary>
    /// Provides logic for adding media.
    /// </summary>
    public class AddMediaController : WorkItemController
    {
        #region Events

        /// <summary>
        /// Published through the CompositeUI event broker under this topic name, so subscribers
        /// anywhere in the application receive the new media together with their container.
        /// </summary>
        [EventPublication("MediaAdded", PublicationScope.Global)]
        public event EventHandler<MediaEventArgs> MediaAdded;

        [EventPublication("MediaLinkAdded", PublicationScope.Global)]
        public event EventHandler<MediaEventArgs> MediaLinkAdded;
        #endregion

        #region Services

        /// <summary>
        /// Injected by CompositeUI; it is also the fallback container when the work item state
        /// holds no selected container.
        /// </summary>
        [ServiceDependency]
        public IDataService DataService { get; set; }

        #endregion

        #region Protected Members

        /// <summary>
        /// List of categories to assign to the new media.
        /// </summary>
        protected IList<string> categoryList;

        /// <summary>
        /// Gets the selected media.
        /// </summary>
        protected IList<IMedia> SelectedMedia
        {
            get
            {
                // Reads only the root work item's state, so a value placed in this work item's own
                // state alone is not seen here.
                return this.WorkItem.RootWorkItem.State["SelectedMedia"] as IList<IMedia>;
            }
            set
            {
                // The setter writes the local and root state together so both scopes hold the same
                // selection; assigning null clears both.
                this.WorkItem.State["SelectedMedia"] = value;
                this.WorkItem.RootWorkItem.State["SelectedMedia"] = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AddMediaController"/> class.
        /// </summary>
        public AddMediaController()
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Copies the files.
        /// </summary>
        /// <param name="fileList">The file list to copy to media directory.</param>
        /// <param name="allowLink">If set to <c>true</c> allow linking of files; otherwise, <c>false</c>.</param>
        /// <returns>
        /// List of file names not copied due to storage options.
        /// </returns>
        protected IList<string> CopyFiles(IList<string> fileList, bool allowLink)
        {
            // The child work item hosts the copy and categorize step, and its inputs and outputs
            // travel only through its State dictionary.
            ControlledWorkItem<Views.CopyAndCategorizeViewController> workItem = this.WorkItem.WorkItems.AddNew<ControlledWorkItem<Views.CopyAndCategorizeViewController>>();
            workItem.State["SelectedMediaFiles"] = fileList;
            workItem.State["MediaAllowLinking"] = allowLink;

            workItem.Run();

            ///Store until added to collection.
            this.categoryList = workItem.State["SelectedCategories"] as IList<string>;

            IList<string> resultList = workItem.State["SelectedMediaFiles"] as IList<string>;

            // Both results are taken out of the child's State before Terminate ends the child work
            // item.
            workItem.Terminate();

            return resultList;
        }

        /// <summary>
        /// Adds the items.
        /// </summary>
        /// <param name="fileList">The file list.</param>
        protected void AddItems(IList<string> fileList)
        {
            // get the favorite, the default is the main data file container
            IMediaContainer mediaContainer =
                this.WorkItem.State["SelectedMediaContainer"] as IMediaContainer;
            if (mediaContainer == null)
            {
                // No selected container means the media go into the data service itself.
                mediaContainer = this.DataService;
            }

            AddItems(fileList, mediaContainer);
        }

        /// <summary>
        /// Adds the items.
        /// </summary>
        /// <param name="fileList">The file list to add.</param>
        /// <param name="mediaContainer">The container for the added media.</param>
        protected void AddItems(IList<string> fileList, IMediaContainer mediaContainer)
        {
            // Each path ends up in exactly one place: created, linked, or reported to the user and
            // dropped.
            IList<string> filesToCreate = new List<string>();
            IList<IMedia> filesToLink = new List<IMedia>();
            for (int i = 0; i < fileList.Count; i++)
            {
                IMedia dupFile = FindMediaHelper.IsFileInDatabase(this.WorkItem, fileList[i]);
                if (dupFile != null)
                {
                    // When the target is the DataManager itself, the duplicate already belongs
                    // there, so the user is told and the file is skipped. For any other container,
                    // the existing record is linked rather than a second record being created.
                    if (mediaContainer is DataManager)
                    {
                        MessageBox.Show(
                                    string.Format(Resources.AddMediaDuplicateText,
                                    Path.GetFileName(dupFile.Filename)),
                                    Resources.AddMediaDuplicateTitle);
                    }
                    else
                    {
                        filesToLink.Add(dupFile);
                    }
                }
                else
                {
                    filesToCreate.Add(fileList[i]);
                }
            }

            if (filesToCreate.Count > 0)
            {
                using (new CommandAddMedia())
                {
                    // Creates records for the non-duplicate paths and applies the categories
                    // stored by CopyFiles.
                    var mediaList = FTM.Data.BusinessRules.Media.Add(mediaContainer, filesToCreate, this.categoryList);

                    if (mediaList.Count > 0)
                    {
                        foreach (var m in mediaList)
                        {
                            MediaMetadata metadata = new MediaMetadata();
                            // When ReadData returns false, the record keeps the values Media.Add
                            // gave it.
                            if (metadata.ReadData(m.Filename))
                            {
                                // A caption of "  Family picnic\r\n" becomes "Family picnic". A
                                // null or empty metadata field yields an empty string and leaves
                                // the record's current value untouched.
                                var caption = !string.IsNullOrEmpty(metadata.Caption)
                                    ? metadata.Caption.Trim()
                                    : string.Empty;
                                var description = !string.IsNullOrEmpty(metadata.Description)
                                    ? metadata.Description.Trim()
                                    : string.Empty;
                                var date = !string.IsNullOrEmpty(metadata.Date)
                                    ? metadata.Date.Trim()
                                    : string.Empty;

                                if (!String.IsNullOrEmpty(caption))
                                    m.Caption = caption.TrimEnd(Environment.NewLine.ToCharArray());

                                if (!String.IsNullOrEmpty(description))
                                    m.Description = description.TrimEnd(Environment.NewLine.ToCharArray());

                                if (!String.IsNullOrEmpty(date))
                                    m.Date = date;
                            }
                        }

                        // Subscribers are told before the selection changes.
                        this.OnMediaAdded(mediaContainer, mediaList);
                        this.SelectedMedia = mediaList;
                    }
                }
            }

            if (filesToLink.Count > 0)
            {
                using (new CommandLinkMedia())
                {
                    FTM.Data.BusinessRules.Media.Link(mediaContainer, filesToLink);

                    this.OnMediaLinkAdded(mediaContainer, filesToLink);
                    // If both new and linked media exist, this assignment runs last, so the
                    // selection holds only the linked records.
                    this.SelectedMedia = filesToLink;
                }
            }

            // Reached when every path was a duplicate reported in the DataManager case, or when
            // the list was empty. If the setting to copy media files by default is on, each listed
            // path is deleted with FileUtils.Delete, and the selection is cleared either way.
            if (filesToCreate.Count == 0 && filesToLink.Count == 0)
            {
                if( FTM.Shared.Settings.Default.CopyMediaFilesDefault )
                {
                    foreach( string s in fileList )
                    {
                        FileUtils.Delete( s );
                    }
                }
                this.SelectedMedia = null;
            }
        }
        #endregion

        #region Private Methods

        private void OnMediaAdded(IMediaContainer mediaContainer, IList<IMedia> mediaList)
        {
            // With no subscribers the delegate is null, and this check keeps the raise from
            // throwing.
            if (this.MediaAdded != null)
            {
                this.MediaAdded(this, new MediaEventArgs(mediaContainer, mediaList));
            }
        }


        private void OnMediaLinkAdded(IMediaContainer mediaContainer, IList<IMedia> mediaList)
        {
            if (this.MediaLinkAdded != null)
            {
                // Same pattern as OnMediaAdded, but on the link topic.
                this.MediaLinkAdded(this, new MediaEventArgs(mediaContainer, mediaList));
            }
        }

        #endregion
    }
}
