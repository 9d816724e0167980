/*
 * Adds media files to a media container (the container stored in work item state, or the data
 * service as a fallback) and links media to people. A derived controller first runs the Copy and
 * Categorize child work item through one of the copy methods, which stores the chosen categories
 * in categoryList, and then calls one of the add overloads, which read that field. Files already
 * in the database are skipped, or linked to the target container when it is not the data manager.
 * New media are added inside a command scope, announced through global events and written into the
 * "SelectedMedia" state. Tap media are then linked to every person their spots reference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.Commands;
using CommandCreators = FTM.Data.Commands.CommandCreators;
using FTM.Data.Commands.Media;
using FTM.Data.DB;
using FTM.Data.NextDB.Managers;
using FTM.Media;
using FTM.Media.Views;
using FTM.Shared;
using FTM.Shared.AlbumWalk;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.Controls;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Controllers
{
    /// <summary>
    /// Reads and writes state on its own WorkItem and on the root work item, and stores each add
    /// through BusinessRules.Media inside a command created by MediaCommandCreator.
    /// </summary>
    public class AddMediaController : WorkItemController
    {
        #region Events
        /// <summary>
        /// Published globally with the target container and the list of newly created media. It is
        /// raised once per add batch, and only when that batch is not empty.
        /// </summary>
        [EventPublication("MediaAdded", PublicationScope.Global)]
        public event EventHandler<MediaEventArgs> MediaAdded;

        /// <summary>
        /// Published globally once for each container that existing media were linked to, with that
        /// container and the linked media.
        /// </summary>
        [EventPublication("MediaLinkAdded", PublicationScope.Global)]
        public event EventHandler<MediaEventArgs> MediaLinkAdded;
        #endregion

        #region Fields
        /// <summary>
        /// Holds the categories picked in the most recent Copy and Categorize run. It is null when
        /// that run stored no string list. Every add overload passes it to BusinessRules.Media.Add,
        /// so it keeps the previous run's value until a copy method runs again.
        /// </summary>
        protected IList<String> categoryList;
        #endregion

        #region Properties
        [ServiceDependency]
        public IDataService DataService { get; set; }

        /// <summary>
        /// The getter reads only the root work item's state. The setter writes both the local and
        /// the root state, and it does nothing when the local WorkItem.State is null.
        /// </summary>
        protected IList<IMedia> SelectedMedia
        {
            get
            {
                return WorkItem.RootWorkItem.State["SelectedMedia"] as IList<IMedia>;
            }

            set
            {
                if (WorkItem.State != null)
                {
                    WorkItem.State["SelectedMedia"] = value;
                    WorkItem.RootWorkItem.State["SelectedMedia"] = value;
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Runs a child Copy and Categorize work item with the files and the linking flag, then
        /// reads back the results. The returned file list and tuple list can differ from the input,
        /// and either can be null because they are read with "as" casts.
        /// </summary>
        protected Tuple<IList<string>, IList<(string FileName, string CapText, string DescText, string ExtraCaption)>> CopyFiles(IList<string> fileList, bool allowLink)
        {
            var copyAndCategorize = WorkItem.WorkItems.AddNew<ControlledWorkItem<CopyAndCategorizeViewController>>();
            copyAndCategorize.State["SelectedMediaFiles"] = fileList;
            copyAndCategorize.State["MediaAllowLinking"] = allowLink;
            copyAndCategorize.Run();

            // Overwritten on every call, and becomes null if the child left no string list under
            // "SelectedCategories".
            categoryList = copyAndCategorize.State["SelectedCategories"] as IList<string>;

            IList<string> copyFile = copyAndCategorize.State["SelectedMediaFiles"] as IList<string>;
            IList<(string FileName, string CapText, string DescText, string ExtraCaption)> files = copyAndCategorize.State["SelectedMediaFromTV"] as IList<(string FileName, string CapText, string DescText, string ExtraCaption)>;

            // Terminated only after every result has been read from its state, because the values
            // come from that child's State.
            copyAndCategorize.Terminate();

            return Tuple.Create(copyFile, files);
        }

        /// <summary>
        /// Works like CopyFiles, but for album walk tree items. "SelectedMediaFiles" is set to
        /// null, so the child works only from the AwTvItem list.
        /// </summary>
        protected Tuple<IList<string>, IList<AwTvItem>> CopyAwTvFiles(IList<AwTvItem> awTvItems)
        {
            var copyAndCategorize = WorkItem.WorkItems.AddNew<ControlledWorkItem<CopyAndCategorizeViewController>>();

            // Hack: make sure we're not keeping old references ... eg for subsequent Copy&Categorize calls
            copyAndCategorize.State["SelectedMedia"] = null;
            // The root entry is cleared as well, because the SelectedMedia getter reads from the
            // root state.
            copyAndCategorize.RootWorkItem.State["SelectedMedia"] = null;

            copyAndCategorize.State["SelectedMediaFiles"] = null;
            copyAndCategorize.State["SelectedMediaFromTV"] = awTvItems;

            copyAndCategorize.State["MediaAllowLinking"] = false; //HACK: we disable linking for totally unknown reason. Albumwalk won't be written, if media is linked to someone
            copyAndCategorize.Run();

            categoryList = copyAndCategorize.State["SelectedCategories"] as IList<string>;

            IList<string> copyFile = copyAndCategorize.State["SelectedMediaFiles"] as IList<string>;
            IList<AwTvItem> files = copyAndCategorize.State["SelectedMediaFromTV"] as IList<AwTvItem>;

            copyAndCategorize.Terminate();

            return Tuple.Create(copyFile, files);
        }

        /// <summary>
        /// Adds the target container to the call: the "SelectedMediaContainer" state entry if it is
        /// present, otherwise the data service. Nothing is added when WorkItem.State is null.
        /// </summary>
        protected void AddDownloadedItems(IList<(string MediaId, string Filename, string Caption, string Description)> fileList)
        {
            if (WorkItem.State != null)
            {
                IMediaContainer mediaContainer = WorkItem.State["SelectedMediaContainer"] as IMediaContainer;
                if (mediaContainer == null)
                {
                    mediaContainer = this.DataService;
                }

                this.AddDownloadedItems(fileList, mediaContainer);
            }
        }

        /// <summary>
        /// Chooses the container the same way as the tuple overload, then runs the AwTvItem import.
        /// </summary>
        protected void AddDownloadedItems(IList<AwTvItem> awTvItems)
        {
            if (WorkItem.State != null)
            {
                IMediaContainer mediaContainer = WorkItem.State["SelectedMediaContainer"] as IMediaContainer;
                if (mediaContainer == null)
                {
                    mediaContainer = this.DataService;
                }

                this.AddDownloadedItems(awTvItems, mediaContainer);
            }
        }

        /// <summary>
        /// Reads the "MediaLinkToPerson" flag. A missing or unparsable value counts as true, and
        /// only a parsable "False" gives false. For example, a value of "False" parses successfully
        /// to false, so false is passed and the media are not linked to the person.
        /// </summary>
        protected void AddItems(IList<string> fileList)
        {
            if (WorkItem.State != null)
            {
                IMediaContainer mediaContainer = WorkItem.State["SelectedMediaContainer"] as IMediaContainer;

                if (mediaContainer == null)
                {
                    mediaContainer = this.DataService;
                }

                this.AddItems(fileList, mediaContainer,
                    (!bool.TryParse(WorkItem.State["MediaLinkToPerson"]?.ToString(), out var isLinkToPersonNull))
                    || isLinkToPersonNull);
            }
        }

        /// <summary>
        /// Imports downloaded items in a single batch. An item whose filename is already in the
        /// database is skipped, and the duplicate message appears only when the target is the data
        /// manager. An item with a null filename skips the lookup and is added. The MediaId field
        /// is not read here, and the date is set to the current local time as a string.
        /// </summary>
        protected void AddDownloadedItems(IList<(string MediaId, string Filename, string Caption, string Description)> fileList, IMediaContainer mediaContainer)
        {
            #region download

            List<MediaData> mediaItemsToAdd = new List<MediaData>();

            foreach (var mediaItem in fileList)
            {
                IMedia existingMedia = mediaItem.Filename == null ? null : FindMediaHelper.IsFileInDatabase(this.WorkItem, mediaItem.Filename);
                if (existingMedia != null)
                {
                    if (mediaContainer is DataManager)
                    {
                        MessageBox.Show(string.Format(FTM.Media.Properties.Resources.AddMediaDuplicateText, Path.GetFileName(existingMedia.Filename))
                            , FTM.Media.Properties.Resources.AddMediaDuplicateTitle);
                    }
                    continue;
                }

                mediaItemsToAdd.Add(new MediaData
                {
                    Filename = mediaItem.Filename,
                    Date = DateTime.Now.ToString(),
                    Caption = mediaItem.Caption,
                    Description = mediaItem.Description
                });

            }

            // The else branch below runs only when every item was a duplicate, so its count test
            // always holds.
            if (mediaItemsToAdd.Count > 0)
            {
                IList<IMedia> addedMedia;
                // The add runs inside a command scope. UpdateCommand, the event and the selection
                // follow only when at least one media was created.
                using (var disposable = CommandCreators.MediaCommandCreator.Create<CommandAddMedia>())
                {
                    addedMedia =
                        BusinessRules.Media.Add(mediaContainer, mediaItemsToAdd, this.categoryList);
                    if (addedMedia.Any())
                    {
                        disposable.UpdateCommand(addedMedia);
                        this.OnMediaAdded(mediaContainer, addedMedia);
                        this.SelectedMedia = addedMedia;
                    }
                }

                // Runs after the command scope has closed, and runs even when addedMedia is empty.
                LinkMediaToAWLinkedPeople(addedMedia);
            }
            #endregion
            #region nothing to download, but file could have been copied etc.
            else if (mediaItemsToAdd.Count == 0)
            {
                // When nothing new was added and copying is the default, every listed filename is
                // deleted before the selection is cleared.
                if (FTM.Shared.Settings.Default.CopyMediaFilesDefault)
                {
                    foreach (var mediaItem in fileList)
                    {
                        FTM.Shared.FileUtils.Delete(mediaItem.Filename);
                    }
                }

                this.SelectedMedia = null;
            }
            #endregion
        }
        /// <summary>
        /// Makes the caption unique. A blank caption becomes the Untitled string. If any media
        /// already uses the caption, the first free numeric suffix is appended. For example, if
        /// "Trip" and "Trip_1" both exist, the caption becomes "Trip_2". When the data service is
        /// not a DataManager, mediaDb is null and the caption is left as it is.
        /// </summary>
        private void ValidateItemMediaCaption(AwTvItem awTvItem)
        {
            var mediaDb = (DataService as DataManager)?.NextDB.DbMediaFileManager;

            if (string.IsNullOrWhiteSpace(awTvItem.MediaCaption))
            {
                awTvItem.MediaCaption = GlobalStrings.Untitled;
            }

            // is it a duplicate caption? if yes normalize to filename
            var duplicateMedia = mediaDb?.GetMediaByFileCaption(awTvItem.MediaCaption, false);
            if (duplicateMedia == null || !duplicateMedia.Any())
            {
                return;
            }

            // If this list comes back null, Contains yields null, which is not true, so "_1" is
            // chosen without further checks.
            var captionList = mediaDb?.GetMediaByFileCaption(awTvItem.MediaCaption, true)?.Select(b => b.Caption)?.ToList();

            for (int i = 1; i <= int.MaxValue; i++)
            {
                var fname = $"{awTvItem.MediaCaption}_{i}";
                if (captionList?.Contains(fname) != true)
                {
                    awTvItem.MediaCaption = fname;
                    break;
                }
            }
        }

        /// <summary>
        /// Builds one entry per item: an album header with its child photos, or a null header with
        /// a single photo for an item that has tap data. Items with neither an album nor tap data
        /// add nothing. The duplicate-file check applies only to non-album items.
        /// </summary>
        protected void AddDownloadedItems(IList<AwTvItem> awTvItems, IMediaContainer mediaContainer)
        {
            #region download

            List<(MediaData MediaData, List<MediaData> AlbumItems)> mediaToAdd = new List<(MediaData MediaData, List<MediaData> AlbumItems)>();

            foreach (var awTvItem in awTvItems)
            {
                //prevent duplicate caption in DF

                this.ValidateItemMediaCaption(awTvItem);

                IMedia existingMedia = null;

                #region SET existing Media (file?)
                // Albums are never looked up as files, so an album is always imported even if its
                // children's files already exist.
                if (awTvItem?.AWAlbum == null)
                {
                    existingMedia = awTvItem.MediaFilename == null ? null : FindMediaHelper.IsFileInDatabase(this.WorkItem, awTvItem.MediaFilename);
                }
                #endregion

                #region existing (file)Media => message
                if (existingMedia != null)
                {
                    if (mediaContainer is DataManager)
                    {
                        MessageBox.Show(string.Format(FTM.Media.Properties.Resources.AddMediaDuplicateText, Path.GetFileName(existingMedia.Filename))
                            , FTM.Media.Properties.Resources.AddMediaDuplicateTitle);
                    }
                    continue;
                }
                #endregion

                #region Represents a Media Album
                else if (awTvItem?.AWAlbum != null)
                {
                    var mediaData = new MediaData
                    {
                        Filename = string.Empty,
                        ID = (MediaID)awTvItem.Id,
                        Date = DateTime.Now.ToString(),
                        Caption = awTvItem.MediaCaption,
                        Description = awTvItem.MediaDescription,
                        FileType = FileTypeEnum.Album,
                        ParentID = 0
                    };

                    // Each child becomes a Photo under its own MediaParent. The parent is replaced
                    // later with the new album's ID.
                    var subItemsMediaData = awTvItem.ChildrenItems.Select(b => new MediaData
                    {
                        ID = (MediaID)b.Id,
                        Filename = b.MediaFilename,
                        Date = DateTime.Now.ToString(),
                        Caption = b.MediaCaption,
                        Description = b.MediaDescription,
                        FileType = FileTypeEnum.Photo,
                        ParentID = b.MediaParent
                    }).ToList();

                    mediaToAdd.Add((mediaData, subItemsMediaData));
                }
                #endregion
                #region Only Represents File

                else if (awTvItem.AWTapData != null)
                    mediaToAdd.Add((null, new List<MediaData>
                    {
                        new MediaData
                        {
                            ID = (MediaID)awTvItem.Id,
                            Filename = awTvItem.MediaFilename,
                            Date = DateTime.Now.ToString(),
                            Caption = awTvItem.MediaCaption,
                            Description = awTvItem.MediaDescription,
                            FileType = FileTypeEnum.Photo,
                            ParentID = awTvItem.MediaParent
                        }
                    }));
                #endregion
            }

            // Drops entries with no items, so an album without children loses its header as well.
            mediaToAdd = mediaToAdd.Where(b => b.AlbumItems?.Any() == true).ToList();

            // Deletes each item's file if it exists, then recurses into its children. It is used
            // only when nothing is left to add.
            void DeleteRecursive(IEnumerable<AwTvItem> awTvItemsToDelete)
            {
                foreach (var awTvItem in awTvItemsToDelete)
                {
                    if (awTvItem.MediaFilename.Exists())
                    {
                        awTvItem.MediaFilename.Delete();
                    }
                    if (awTvItem.ChildrenItems != null)
                    {
                        DeleteRecursive(awTvItem.ChildrenItems);
                    }
                }
            }

            // Albums and files share one command scope, and each album is stored before its
            // children.
            if (mediaToAdd.Count > 0)
            {
                using (var disposable = CommandCreators.MediaCommandCreator.Create<CommandAddMedia>())
                {

                    var dbAwNodeManager = (DataService as DataManager)?.NextDB.DbAwNodeManager;
                    var awNodeMedia = (this.DataService as DataManager)?.NextDB.DbAwNodeMediaManager;


                    var addedMedia = new List<IMedia>();
                    foreach ((MediaData albumData, List<MediaData> mediaData) in mediaToAdd)
                    {
                        #region new album from AW (if linked AND unlinked) + Thumb
                        if (albumData != null)
                        {
                            // The album header is added by itself with no categories. Its children
                            // then take its new ID as their parent, or 0 if none was returned.
                            var addedAlbum = BusinessRules.Media.Add(mediaContainer, albumData, new List<string>());
                            

                            foreach (var x in mediaData)
                            {
                                x.ParentID = (int)(addedAlbum?.ID ?? default);
                            }

                            var payload = awTvItems.FirstOrDefault(b => (MediaID)b.Id == albumData.ID)?.Payload;
                            // Creates an album walk node for the new album. It records the child
                            // count and the Payload of the tree item whose Id matches the album.
                            var dbAwNode = dbAwNodeManager?.CreateAWNode(null, (int)addedAlbum.ID, AlbumWalkNodeType.Album, mediaData.Count, payload);

                            var mediaFilenames = awTvItems.FirstOrDefault(b => (MediaID)b.Id == albumData.ID)?.AWAlbum?.MediaIdList ?? new List<string>();
                            // Lists every file in the "Albums" folder under the media directory.
                            // Each media id is matched to the first path that contains it as a
                            // substring, and only the bare file name is recorded on the node.
                            var allFilesFromAutosave = Directory.GetFiles(Path.Combine(WorkItem.Services.Get<IDataService>().MediaDirectory, "Albums"));

                            foreach (var mediaId in mediaFilenames)
                            {
                                var filename = allFilesFromAutosave.FirstOrDefault(b => b.Contains(mediaId));
                                filename = filename.GetFileName();

                                awNodeMedia?.CreateAWNodeMedia((long?)dbAwNode?.ID, filename);
                            }

                            addedMedia.Add(addedAlbum);
                        }

                        #endregion

                        // Adds the photos, either the album's children or the single tap file,
                        // with the chosen categories. Their results are collected together with
                        // the album.
                        var media = BusinessRules.Media.Add(mediaContainer, mediaData, this.categoryList);
                        addedMedia.AddRange(media);
                    }

                    if (addedMedia.Any())
                    {
                        disposable.UpdateCommand(addedMedia);
                        this.OnMediaAdded(mediaContainer, addedMedia);
                        // Only the first Photo among the added media becomes the selection, not
                        // the whole batch.
                        this.SelectedMedia = new[] { addedMedia.First(b => b.FileType == FileTypeEnum.Photo) };
                    }

                    // Linking walks the full input list, including items that were skipped as
                    // duplicates.
                    LinkMediaToAWLinkedPeople(awTvItems);
                }
            }

            else if (mediaToAdd.Count == 0)
            {
                //cleanup media pool?
                if (FTM.Shared.Settings.Default.CopyMediaFilesDefault)
                {
                    // When nothing was added and copying is the default, the files of every item
                    // and its descendants are removed.
                    DeleteRecursive(awTvItems);
                }

                this.SelectedMedia = null;
            }
            #endregion
        }

        /// <summary>
        /// find all AwTap Photos in AwTvItem list with non-zero list of persons
        /// and link the Medias in them to corresponding persons
        /// </summary>
        /// <param name="awTvItems"></param>
        private void LinkMediaToAWLinkedPeople(IEnumerable<AwTvItem> awTvItems)
        {
            // No linking happens unless the data service is a DataManager whose journal provider
            // exposes a sync id.
            var syncId = (DataService as DataManager)?.NextDB?.TreeVaultJournalJournalProvider?.SyncId;
            if (syncId == null) return;

            foreach (var item in awTvItems)
            {
                if (item.ChildrenItems != null)
                {
                    // Children are handled before their parent item, so album photos are linked
                    // first.
                    LinkMediaToAWLinkedPeople(item.ChildrenItems);
                }

                var filename = item.MediaFilename;
                var media = FindMediaHelper.IsFileInDatabase(WorkItem, filename);

                // Only tap files that already exist as media in the database can carry person
                // references.
                if (!ImageUtils.IsTap(filename) || media == null) continue;


                // Collects the people referenced by the tap file's spots, drops null persons and
                // keeps one entry per person ID.
                var personList = WorkItem.Services.Get<IAlbumWalkTapFilePool>()?[media]?.TapData?.TapFile?.SpotReferencedPersons?.Select(b => b.FTMPerson)?.Where(b => b != null)?.DistinctBy(du => du.ID)?.ToArray();
                if (personList == null || personList.Length == 0)
                {
                    continue;
                }

                foreach (var person in personList)
                {
                    // The loop stops at the first person that is not a media container, so the
                    // people after it are not linked.
                    if (!(person is IMediaContainer mediaContainer)) break;

                    var mediaList = new List<IMedia>() { media };
                    // Each person gets its own link command and its own MediaLinkAdded event.
                    using (CommandCreators.MediaCommandCreator.Create<CommandLinkMedia>(mediaList, mediaContainer, true, true))
                    {
                        BusinessRules.Media.Link(mediaContainer, mediaList);
                        OnMediaLinkAdded(mediaContainer, mediaList);
                    }

                }
            }
        }

        /// <summary>
        /// Links media that were just added from plain files. Unlike the AwTvItem overload, it does
        /// not check for a sync id and does not recurse.
        /// </summary>
        private void LinkMediaToAWLinkedPeople(IEnumerable<IMedia> mediaList)
        {
            foreach (var media in mediaList)
            {
                if (media != null && ImageUtils.IsTap(media.Filename))
                {
                    var personList = WorkItem.Services.Get<IAlbumWalkTapFilePool>()?[media]?.TapData?.TapFile?.SpotReferencedPersons?.Select(b => b.FTMPerson)?.Where(b => b != null)?.DistinctBy(du => du.ID)?.ToArray();
                    if (personList == null || personList.Length == 0)
                    {
                        continue;
                    }

                    foreach (var person in personList)
                    {
                        if (!(person is IMediaContainer mediaContainer)) break;

                        var mediaListIn = new List<IMedia>() { media };
                        using (CommandCreators.MediaCommandCreator.Create<CommandLinkMedia>(mediaListIn, mediaContainer, true,
                                   true))
                        {
                            BusinessRules.Media.Link(mediaContainer, mediaListIn);
                            OnMediaLinkAdded(mediaContainer, mediaListIn);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits the input into new files and existing media. Duplicates trigger a message when
        /// the target is the data manager, and are otherwise gathered for linking. New files are
        /// then added and their embedded metadata is applied, while existing media are linked or
        /// simply selected.
        /// </summary>
        protected void AddItems(IList<String> fileList, IMediaContainer mediaContainer, bool isLinkedToPerson = true)
        {
            IList<string> mediaFiles = new List<string>();
            IList<IMedia> medias = new List<IMedia>();

            // A missing or non-integer "CurrentMediaFolderID" gives 0.
            int currentMediaFolderId = (WorkItem.RootWorkItem.State["CurrentMediaFolderID"] as int?).GetValueOrDefault();

            for (int i = 0; i < fileList.Count; i++)
            {
                IMedia existingMedia = FindMediaHelper.IsFileInDatabase(this.WorkItem, fileList[i]);
                if (existingMedia != null)
                {
                    if (mediaContainer is DataManager)
                    {
                        MessageBox.Show(string.Format(FTM.Media.Properties.Resources.AddMediaDuplicateText, Path.GetFileName(existingMedia.Filename))
                            , FTM.Media.Properties.Resources.AddMediaDuplicateTitle);
                    }
                    else
                    {
                        medias.Add(existingMedia);
                    }
                }
                else
                {
                    mediaFiles.Add(fileList[i]);
                }
            }

            // When the flag is false, the data service becomes the target. The duplicate handling
            // above still used the original container.
            mediaContainer = isLinkedToPerson ? mediaContainer : (IMediaContainer)this.DataService;

            if (mediaFiles.Count > 0)
            {
                IList<IMedia> addedMedia;
                using (var disposable = CommandCreators.MediaCommandCreator.Create<CommandAddMedia>())
                {
                    // The folder ID applies only when adding to the data service with the flag
                    // set. For example, adding to a person, or with the flag cleared, passes 0.
                    addedMedia = BusinessRules.Media.Add(mediaContainer, mediaFiles, this.categoryList,
                    (mediaContainer is IDataService) && isLinkedToPerson ? currentMediaFolderId : 0);
                    if (addedMedia.Any())
                    {
                        disposable.UpdateCommand(addedMedia);

                        foreach (var media in addedMedia)
                        {
                            var mediaMetadata = new MediaMetadata();
                            // Non-empty trimmed caption, description and date values from the file
                            // overwrite what Add set. Empty values, or a failed read, leave the
                            // existing fields unchanged.
                            if (mediaMetadata.ReadData(media.Filename))
                            {
                                var caption = !string.IsNullOrEmpty(mediaMetadata.Caption) ? mediaMetadata.Caption.Trim() : string.Empty;
                                var description = !string.IsNullOrEmpty(mediaMetadata.Description) ? mediaMetadata.Description.Trim() : string.Empty;
                                var date = !string.IsNullOrEmpty(mediaMetadata.Date) ? mediaMetadata.Date.Trim() : string.Empty;
                                if (!string.IsNullOrEmpty(caption))
                                {
                                    media.Caption = caption;
                                }
                                if (!string.IsNullOrEmpty(description))
                                {
                                    media.Description = description;
                                }
                                if (!string.IsNullOrEmpty(date))
                                {
                                    media.Date = date;
                                }

                            }
                        }

                        // Raised after the metadata has been applied, so subscribers see the final
                        // captions and dates.
                        this.OnMediaAdded(mediaContainer, addedMedia);
                        this.SelectedMedia = addedMedia;
                    }
                }
                // Runs after the command scope has closed, and runs even when no media was
                // created.
                this.LinkMediaToAWLinkedPeople(addedMedia);
            }

            if (medias.Count > 0)
            {
                if (isLinkedToPerson)
                {
                    // Existing media are linked to the container in their own command. That
                    // container can be the data service only when the original target was already
                    // the data service.
                    using (var disposable = CommandCreators.MediaCommandCreator.Create<CommandLinkMedia>(medias, mediaContainer, true, true))
                    {
                        BusinessRules.Media.Link(mediaContainer, medias);
                        this.OnMediaLinkAdded(mediaContainer, medias);
                        this.SelectedMedia = medias;
                    }
                }
                else
                {
                    // no media containers but existing media files
                    this.SelectedMedia = medias;
                }

            }

            // Reached only when every file was a duplicate at data manager level. Only files
            // inside the media directory are deleted, and only when copying is both the default
            // and not set to DontCopy.
            if (mediaFiles.Count == 0 && medias.Count == 0)
            {
                if (FTM.Shared.Settings.Default.CopyMediaFilesDefault && FTM.Shared.Settings.Default.CopyMediaFiles != CopyMediaFilesWarning.DontCopy)
                {
                    foreach (var file in fileList)
                    {
                        if (file.IsMediaInMediaFolder(this.DataService?.MediaDirectory))
                        {
                            file.Delete();
                        }
                    }
                }

                this.SelectedMedia = null;
            }
        }

        /// <summary>
        /// Raises MediaAdded only when it has subscribers.
        /// </summary>
        private void OnMediaAdded(IMediaContainer mediaContainer, IList<IMedia> mediaList)
        {
            if (MediaAdded != null)
            {
                this.MediaAdded(this, new MediaEventArgs(mediaContainer, mediaList));
            }
        }

        /// <summary>
        /// Raises MediaLinkAdded only when it has subscribers.
        /// </summary>
        private void OnMediaLinkAdded(IMediaContainer mediaContainer, IList<IMedia> mediaList)
        {
            if (MediaLinkAdded != null)
            {
                this.MediaLinkAdded(this, new MediaEventArgs(mediaContainer, mediaList));
            }
        }
        #endregion
    }
}
