/*
 * Turns user actions in a media list view into application commands and keeps the view in step
 * with media changes made elsewhere. Each action finds the active work item, writes its arguments
 * into that work item's State under keys such as "SelectedMedia" and "SelectedMediaContainer",
 * then executes a named command that reads them. Global event subscriptions update or refresh the
 * view, and the presenter publishes its own events for selection, thumbnail size, command state,
 * resync, profile images and folder changes. The root work item's State is shared between
 * presenters: it holds the current folder ID, the selected person and the drag-drop items that
 * SetupRelink stores and RelinkMedia or PasteMedia later use. OnBuiltUp hooks activation and
 * sync-download handlers, and OnTearingDown unhooks them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FTM.Connectivity;
using FTM.Data;
using FTM.Data.Sort;
using FTM.Shared;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.Controls.ImageProcessing;
using FTM.Shared.Services;
using static FTM.Shared.Utils;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using FTM.UI.Common;
using FTM.Media.Views.Internal;
using FTM.Media.Views.Slideshow;
using FTM.Sync.Composite;
using EventArgs = System.EventArgs;
using SyncManager = FTM.Sync.Composite.SyncManager;
using static FTM.Shared.ImageUtils;
using global::Sync.SMK;

namespace FTM.Media.Views
{
    /// <summary>
    /// The MediaListViewPresenter will handle user interactions from the MediaBin to the data store.
    /// </summary>
    /// <example> e.g. if the user wants to delete, drag, drop, move media this is the class which will handle it. </example>
    public class MediaListViewPresenter : Presenter<IMediaListView>
    {
        /// <summary>
        /// Gets the data service.
        /// </summary>
        /// <value>The data service.</value>
        [ServiceDependency]
        public IDataService DataService { get; set; }

        /// <summary>
        /// Backing field for the cached folders-only list. It is written only through
        /// FoldersOnlySortedList, so the list it replaces is disposed first.
        /// </summary>
        private IFtmMediaSortedList _foldersOnlySortedList;

        /// <summary>
        /// Every topic below is published globally through the event broker, so any subscriber can
        /// receive it. This presenter also subscribes to "MediaChanged" and "MediaSizeChanged"
        /// itself, so its own publications come back to its handlers.
        /// </summary>
        [EventPublication("MediaSelected", PublicationScope.Global)]
        public event EventHandler<MediaEventArgs> MediaSelected;
        [EventPublication("MediaSizeChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<MediaSize>> MediaSizeChanged;
        [EventPublication("MediaChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<MediaEventArgs, bool>>> MediaChanged;
        [EventPublication("Publish_MediaItemReport", PublicationScope.Global)]
        public event EventHandler<EventArgs<IMedia>> PublishMediaReport;
        [EventPublication("MediaCommandStateChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<MediaCommandStateEventArgs>> MediaCommandStateChanged;
        [EventPublication("ResyncMedia", PublicationScope.Global)]
        public event EventHandler<EventArgs<IList<IMedia>>> ResyncMediaEvent;
        [EventPublication("CurrentMediaFolderIdChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<int>> CurrentMediaFolderIdChanged;
        [EventPublication("MediaProfileImageSet", PublicationScope.Global)]
        public event EventHandler<EventArgs> MediaProfileImageSetEvent;  // Profile Image is set

        /// <summary>
        /// Set by OnBuiltUp and OnTearingDown. WorkItem_Activated does nothing while it is true, so
        /// an activation during teardown does not touch the view or raise events.
        /// </summary>
        private bool _tearingDown;

        /// <summary>
        /// The container whose media this list shows. Most actions pass it to commands as
        /// "SelectedMediaContainer". It can be null, and PasteMedia handles that case separately.
        /// </summary>
        internal IMediaContainer MediaContainer { get; set; }

        internal bool AllowPublishOverride
        {
            get
            {
                // A missing key reads as false. Any stored value goes through Convert.ToBoolean,
                // so both true and the string "True" count as set.
                return WorkItem.RootWorkItem.State["MediaAllowPublishOverride"] != null && Convert.ToBoolean(WorkItem.RootWorkItem.State["MediaAllowPublishOverride"]);
            }
        }

        internal bool PublishOverride
        {
            get
            {
                // Same pattern as AllowPublishOverride: false when the key is absent, otherwise
                // the converted stored value.
                return WorkItem.RootWorkItem.State["MediaPublishOverride"] != null && Convert.ToBoolean(WorkItem.RootWorkItem.State["MediaPublishOverride"]);
            }
        }

        internal bool IsOnline
        {
            get
            {
                // Counts as online only when the connection manager reports exactly
                // ConnectionState.Online.
                return WorkItem.Services.Get<IConnectionManager>().ConnectionState == ConnectionState.Online;
            }
        }

        internal int CurrentFolderId
        {
            // Falls back to 0 when the key is unset or holds something other than an int.
            // OpenFolder treats 0 and below as having no parent to look up.
            get { return (WorkItem.RootWorkItem.State["CurrentMediaFolderID"] as int?) ?? 0; }
        }

        internal bool IsTreeSynced
        {
            get
            {
                // All three conditions must hold: a current sync state exists, its TreeId is
                // positive, and the saved validation state is HasTreeID.
                var state = WorkItem.RootWorkItem.Services.Get<ISyncService>(true).GetCurrentState();
                return state != null && state.TreeId > 0 && Shared.Settings.Default.SyncValidateState == SyncValidateState.HasTreeID;
            }
        }

        private IFtmMediaSortedList FoldersOnlySortedList
        {
            get => _foldersOnlySortedList;
            // Disposes the previous list before storing the new value, so assigning null also
            // releases the cached list.
            set
            {
                _foldersOnlySortedList?.Dispose();
                _foldersOnlySortedList = value;
            }
        }

        /// <summary>
        /// Starts at -1 so that it cannot match the first folder ID read, which is never negative
        /// when unset because CurrentFolderId defaults to 0.
        /// </summary>
        private int _previousFolderId = -1;

        /// <summary>
        /// Returns the cached folders-only list for the current folder and loads a new one only
        /// when nothing is cached or the folder has changed since the last load. For example, after
        /// loading folder 5, opening folder 7 forces a reload, and a second call for folder 7
        /// reuses the cached list.
        /// </summary>
        internal async Task<IFtmMediaSortedList> GetAllFolders()
        {
            string all = Shared.GlobalStrings.All;
            var ftmMediaManager = DataService.Media as IFtmMediaManager;
            if (FoldersOnlySortedList == null || _previousFolderId != CurrentFolderId)
            {
                // Records the folder before the await, so another call made while the load is
                // running sees no change and does not start a second load.
                _previousFolderId = CurrentFolderId;
                FoldersOnlySortedList = (await ftmMediaManager?.GetSortedAssociatedMediaFilteredByCategory(
                        all, MediaSortedListOptions.MediaType | MediaSortedListOptions.FoldersOnly, CurrentFolderId))
                    ?? null;
            }

            return FoldersOnlySortedList;
        }

        /// <summary>
        /// Reloads the folders-only list on every folder creation or deletion, even when the folder
        /// is unchanged, because the set of subfolders may differ. _previousFolderId is left as it
        /// is.
        /// </summary>
        [EventSubscription("MediaFolderCreated", ThreadOption = ThreadOption.UserInterface)]
        [EventSubscription("MediaFolderDeleted", ThreadOption = ThreadOption.UserInterface)]
        public async void UpdateFolders(object sender, EventArgs e)
        {
            string all = Shared.GlobalStrings.All;
            var ftmMediaManager = DataService.Media as IFtmMediaManager;
            var folderId = (WorkItem.RootWorkItem.State["CurrentMediaFolderID"] as int?) ?? 0;
            FoldersOnlySortedList = (await ftmMediaManager?.GetSortedAssociatedMediaFilteredByCategory(
                 all, MediaSortedListOptions.MediaType | MediaSortedListOptions.FoldersOnly, folderId))
             ?? null;
        }

        public MediaListViewPresenter()
        {
        }

        #region Overrides

        /// <summary>
        /// Resets the teardown flag and hooks activation. The sync-download handler is attached
        /// only when the sync service is the concrete SyncManager, and OnTearingDown detaches it
        /// under the same test.
        /// </summary>
        public override void OnBuiltUp(string id)
        {
            _tearingDown = false;
            WorkItem.Activated += WorkItem_Activated;
            if (WorkItem.RootWorkItem.Services.Get<ISyncService>(true) is SyncManager manager)
            {
                manager.SyncMediaItemDownloaded += MediaManager_SyncMediaItemDownloaded;
            }
            base.OnBuiltUp(id);
        }

        /// <summary>
        /// Sets the flag before unhooking so that an activation arriving in between is ignored.
        /// </summary>
        public override void OnTearingDown()
        {
            _tearingDown = true;
            WorkItem.Activated -= WorkItem_Activated;
            if (WorkItem.RootWorkItem.Services.Get<ISyncService>(true) is SyncManager manager)
            {
                manager.SyncMediaItemDownloaded -= MediaManager_SyncMediaItemDownloaded;
            }
            base.OnTearingDown();
        }

        /// <summary>
        /// Item2 is a nullable long that is parsed as an int through its string form. A null value
        /// turns into an empty string and a value outside the int range fails to parse; in both
        /// cases the view is not updated.
        /// </summary>
        void MediaManager_SyncMediaItemDownloaded(object sender, EventArgs<Tuple<string, long?, string>> e)
        {
            int mediaID = 0;
            if (int.TryParse(e.Data.Item2.ToString(), out mediaID))
            {
                View.UpdateMediaView(mediaID);
            }
        }

        /// <summary>
        /// On activation, restores the saved thumbnail size unless the view opts out, recomputes
        /// command state, and republishes the current folder ID so subscribers follow the folder of
        /// the work item that is now active.
        /// </summary>
        private void WorkItem_Activated(object sender, EventArgs args)
        {
            if (_tearingDown)
            {
                return;
            }
            if (!View.IgnoreSavedMediaSize)
            {
                // The saved setting is stored as a number and cast to the MediaSize enum.
                View.ImageSize = (MediaSize)Shared.Settings.Default.MediaSizeInTabPanel;
            }
            EnableCommands();
            int folderId = (WorkItem.RootWorkItem.State["CurrentMediaFolderID"] as int?) ?? 0;
            CurrentMediaFolderIdChanged?.Raise(this, new EventArgs<int>(folderId));
        }

        #endregion

        #region Event Handlers

        [EventSubscription("GlobalRefresh", ThreadOption = ThreadOption.UserInterface)]
        public void HandleGlobalRefresh(object sender, EventArgs e)
        {
            View.RefreshView();
        }

        /// <summary>
        /// Item2 asks for thumbnails to be regenerated. SetAsThumbnail publishes this topic with
        /// true, so setting a person's photo also refreshes that photo's thumbnail here.
        /// </summary>
        [EventSubscription("MediaChanged", ThreadOption = ThreadOption.UserInterface)]
        public void OnMediaChanged(object sender, EventArgs<Tuple<MediaEventArgs, bool>> args)
        {
            if (args.Data.Item1 != null)
            {
                IList<IMedia> media = args.Data.Item1.Media;
                View.UpdateMedia(media);
                if (args.Data.Item2)
                {
                    //Refresh Thumbnail!!!
                    foreach (IMedia item in media)
                    {
                        // RefreshThumbnail skips items that are not images, PDFs or tap files, and
                        // items whose file cannot be found.
                        RefreshThumbnail(item);
                    }
                }
            }
        }

        [EventSubscription("MediaPrivatized", ThreadOption = ThreadOption.UserInterface)]
        public void OnMediaPrivatized(object sender, MediaEventArgs args)
        {
            // Only updates the view when the event carries media.
            if (args.HasMedia)
            {
                View.UpdateMedia(args.Media);
            }
        }

        /// <summary>
        /// A deletion can change whether anything is selected or present, so command state is
        /// published again.
        /// </summary>
        [EventSubscription("MediaDeleted", ThreadOption = ThreadOption.UserInterface)]
        public void OnMediaDeleted(object sender, MediaEventArgs args)
        {
            EnableCommands();
        }

        /// <summary>
        /// No ThreadOption is given, so the handler runs on the publisher's thread rather than
        /// being moved to the UI thread.
        /// </summary>
        [EventSubscription("ProgramSettingsChanged")]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> args)
        {
            // The payload is a flags value, and each branch tests its own bits. For example,
            // WalkAlbumChanged together with TimeChanged both updates the commands and refreshes
            // the view.
            if ((args.Data & ProgramSettingsInfoChanged.SettingsChanged.WalkAlbumChanged) > 0)
            {
                EnableCommands();
            }

            if ((args.Data & (ProgramSettingsInfoChanged.SettingsChanged.EnergyChanged | ProgramSettingsInfoChanged.SettingsChanged.TimeChanged)) > 0)
            {
                View.RefreshView();
            }
        }

        [EventSubscription("MediaSizeChanged", ThreadOption = ThreadOption.UserInterface)]
        public void OnHandleMediaSizeChanged(object sender, EventArgs<MediaSize> args)
        {
            // Ignores sizes this presenter published itself, so its own size change is not applied
            // a second time.
            if (ReferenceEquals(this, sender))
            {
                return;
            }
            using (new PublishBehavior(this, WorkItem))
            {
                View.ChangeThumbSize(args.Data);
            }
        }

        #endregion

        #region Media Size Commands

        /// <summary>
        /// The five size commands differ only in the MediaSize they pass to the view.
        /// </summary>
        [CommandHandler("MediaThumbnailIcon")]
        public void CommandThumbnailIcon(object sender, EventArgs args)
        {
            View.ChangeThumbSize(MediaSize.Icon);
        }

        [CommandHandler("MediaThumbnailSmall")]
        public void CommandThumbnailSmall(object sender, EventArgs args)
        {
            View.ChangeThumbSize(MediaSize.Small);
        }

        [CommandHandler("MediaThumbnailMedium")]
        public void CommandThumbnailMedium(object sender, EventArgs args)
        {
            View.ChangeThumbSize(MediaSize.Medium);
        }

        [CommandHandler("MediaThumbnailLarge")]
        public void CommandThumbnailLarge(object sender, EventArgs args)
        {
            View.ChangeThumbSize(MediaSize.Large);
        }

        [CommandHandler("MediaThumbnailExtraLarge")]
        public void CommandThumbnailExtraLarge(object sender, EventArgs args)
        {
            View.ChangeThumbSize(MediaSize.ExtraLarge);
        }

        #endregion

        #region Event Publish

        /// <summary>
        /// Selection is published only while this presenter's work item is active, so a list in the
        /// background does not overwrite the global selection.
        /// </summary>
        internal void OnMediaSelected(IList<IMedia> media)
        {
            if (WorkItem.Status == WorkItemStatus.Active)
                MediaSelected?.Raise(this, new MediaEventArgs(View.MediaContainer, media));
        }

        internal void OnMediaSizeChanged(MediaSize size)
        {
            MediaSizeChanged?.Raise(this, new EventArgs<MediaSize>(size));
        }

        /// <summary>
        /// Builds a snapshot of what the current data and selection allow and publishes it for
        /// command handlers. Nothing is published while the view has PublishEvents turned off.
        /// </summary>
        internal void OnMediaCommandStateChanged()
        {
            if (View.PublishEvents)
            {
                var args = new MediaCommandStateEventArgs
                {
                    IsReadOnly = DataService.IsReadOnly,
                    HasMedia = DataService.Media.Count > 0,
                    HasSelected = View.SelectedItems.Count > 0,
                    HasMultipleSelected = View.SelectedItems.Count > 1,
                    HasImages = View.MediaCollection.HasImages,
                    HasTaps = View.MediaCollection.HasTaps,
                };
                // Checks selected files on disk only when the tree has media, and skips null
                // items. For example, with two items selected and one file missing, both
                // HasMultipleSelected and HasMissingMedia are true.
                args.HasMissingMedia = args.HasMedia && View.SelectedItems.Any(media => media != null && !File.Exists(media.Filename));
                MediaCommandStateChanged?.Raise(this, new EventArgs<MediaCommandStateEventArgs>(args));
            }
        }

        #endregion

        internal void EnableCommands()
        {
            OnMediaCommandStateChanged();
        }

        #region Handle Actions

        /// <summary>
        /// Adds the media.
        /// </summary>
        internal void AddMedia()
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Add", null);
            // Commands run on the active work item, found by casting the activation service to its
            // concrete class, and not on this presenter's own WorkItem.
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                // Clearing the root file list makes the new-media command start without
                // preselected files. The overload that takes files stores them here instead.
                workItem.RootWorkItem.State["SelectedMediaFiles"] = null;
                workItem.State["SelectedMediaContainer"] = MediaContainer;
                // Only this overload sets the command status, from the read-only check, before
                // executing it.
                workItem.Commands["MediaNewMedia"].Status = CheckCommandStatus();
                workItem.Commands["MediaNewMedia"].Execute();
            }
        }

        /// <summary>
        /// Adds the media.
        /// </summary>
        internal void AddMedia(IList<string> files)
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Add", null);
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                workItem.RootWorkItem.State["SelectedMediaFiles"] = files;
                workItem.State["SelectedMediaContainer"] = MediaContainer;
                workItem.Commands["MediaNewMedia"].Execute();
            }
        }

        internal void ImportFromAlbumWALKfromTV()
        {
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                // The gallery command receives only the target container.
                workItem.State["SelectedMediaContainer"] = MediaContainer;
                workItem.Commands["OpenAlbumWalkGallery"].Execute();
            }
        }

        internal void PlayAlbum()
        {
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            // Runs the play command without writing any selection state.
            workItem.Commands["MediaPlayMedia"].Execute();
        }

        /// <summary>
        /// Handles the deleting of media.
        /// </summary>
        internal void DeleteMedia()
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Delete", null);
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            // Slideshow wrappers are replaced by their underlying media before deleting. These
            // writes are not inside a VolatileState scope.
            workItem.State["SelectedMedia"] = FixMedia(View.SelectedItems);
            workItem.State["SelectedMediaContainer"] = View.MediaContainer;
            workItem.Commands["MediaDeleteMedia"].Execute();
        }

        /// <summary>
        /// Runs in two steps: a find dialog that allows multiple choices, then linking. Linking
        /// happens only if the find command leaves a non-null "SelectedMedia" in State.
        /// </summary>
        internal void LinkMedia()
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.LinkToPerson", null);
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                // Clearing the key first means a stale selection from an earlier action cannot
                // trigger linking when the dialog returns nothing.
                workItem.State["SelectedMedia"] = null;
                workItem.State["MediaAllowMultiple"] = true;
                workItem.State["FindMediaDialogHideTapFiles"] = false;
                workItem.Commands["MediaFindMedia"].Status = CommandStatus.Enabled;
                workItem.Commands["MediaFindMedia"].Execute();

                if (workItem.State["SelectedMedia"] != null)
                {
                    workItem.State["SelectedMediaContainer"] = MediaContainer;
                    workItem.Commands["MediaLinkMedia"].Execute();
                }
            }
        }

        /// <summary>
        /// Links a list the caller already has, with no find dialog.
        /// </summary>
        internal void LinkMedia(IList<IMedia> media)
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.LinkToPerson", null);
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                workItem.State["SelectedMedia"] = media;
                workItem.State["SelectedMediaContainer"] = MediaContainer;
                workItem.Commands["MediaLinkMedia"].Execute();
            }
        }

        internal void UnlinkMedia()
        {
            // When the view asks for it, the usage view replaces unlinking.
            if (View.ShowUsageInsteadOfUnlink)
            {
                ViewUsage();
                return;
            }

            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                workItem.State["SelectedMedia"] = View.SelectedItems;
                workItem.State["SelectedMediaContainer"] = MediaContainer;
                workItem.Commands["MediaUnlinkMedia"].Execute();
            }
        }

        internal void PrivatizeMedia()
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.MarkPrivate", null);
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                workItem.State["SelectedMedia"] = View.SelectedItems;
                workItem.State["SelectedMediaContainer"] = MediaContainer;
                workItem.Commands["MediaPrivatizeMedia"].Execute();
            }
        }

        internal void ScanMedia()
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Scan", null);
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                workItem.State["SelectedMediaContainer"] = MediaContainer;
                workItem.Commands["MediaScanImage"].Execute();
            }
        }

        internal void RenameMedia()
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Rename", null);
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                workItem.State["SelectedMedia"] = View.SelectedItems;
                workItem.Commands["MediaRenameFile"].Execute();
            }
        }

        /// <summary>
        /// The extra "MediaLinkToPerson" flag is written alongside the selection for the command to
        /// read.
        /// </summary>
        internal void LinkToPerson()
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.LinkToPerson", null);
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                workItem.State["MediaLinkToPerson"] = true;
                workItem.State["SelectedMedia"] = View.SelectedItems;
                workItem.Commands["MediaLinkToPerson"].Execute();
            }
        }

        internal void LinkToSource()
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.LinkToSource", null);
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                workItem.State["SelectedMedia"] = View.SelectedItems;
                workItem.Commands["MediaLinkToSource"].Execute();
            }
        }

        internal void OpenFile()
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Open", null);
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                workItem.State["SelectedMediaContainer"] = MediaContainer;
                workItem.State["SelectedMedia"] = View.SelectedItems;
                workItem.Commands["MediaOpenMedia"].Execute();
            }
        }

        /// <summary>
        /// Clears the view's collection when another publisher reports a change to this same
        /// container, presumably so it reloads. Events this presenter raised are ignored.
        /// </summary>
        [EventSubscription("ContainerMediaChanged", ThreadOption = ThreadOption.UserInterface)]
        public void HandleMediaCollectionChanged(object sender, MediaEventArgs args)
        {
            if (sender == this) { return; }
            if (args.Container == MediaContainer)
            {
                View.MediaCollection.Clear();
            }
        }

        internal void ViewUsage()
        {
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                workItem.State["SelectedMedia"] = View.SelectedItems;
                workItem.State["SelectedMediaContainer"] = MediaContainer;
                workItem.State["MediaAllowLinking"] = true;
                workItem.Commands["MediaViewUsage"].Execute();
            }
        }

        internal void ViewDetails()
        {
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                workItem.State["SelectedMedia"] = View.SelectedItems;
                workItem.State["MediaAllowLinking"] = true;
                InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.ViewDetails", null);
                // The view flag decides whether the selection opens in the editing command or the
                // read-only details command.
                if (View.ShowDetailsView)
                {
                    workItem.Commands["MediaEditMedia"].Execute();
                }
                else
                {
                    workItem.Commands["MediaViewDetails"].Execute();
                }
            }
        }

        internal void CategorizeMedia()
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Categorize", null);
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                workItem.State["CategoryType"] = CategoryType.Media;
                workItem.State["SelectedMedia"] = View.SelectedItems;
                workItem.Commands["CategoyEditCategories"].Execute();
            }
        }

        internal void PrintMedia()
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Print", null);
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                workItem.State["SelectedMedia"] = View.SelectedItems;
                workItem.Commands["MediaPrintMedia"].Execute();
            }
        }

        /// <summary>
        /// Raises the report event only when there are subscribers, and reports on the first
        /// selected item only.
        /// </summary>
        internal void PrintMediaReport()
        {
            if (PublishMediaReport != null)
            {
                InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Print", null);
                PublishMediaReport(this, new EventArgs<IMedia>(View.SelectedItems[0]));
            }
        }

        /// <summary>
        /// Sets up to pass media references from one container to another.
        /// </summary>
        internal void SetupRelink()
        {
            WorkItem.RootWorkItem.State["SelectedMediaContainer"] = MediaContainer;
            WorkItem.RootWorkItem.State["MediaDragDropItems"] = View.SelectedItems;
        }

        /// <summary>
        /// Moves media from the container stored by SetupRelink to this presenter's container. It
        /// links the items here first, then unlinks from the source whichever items remain in
        /// "SelectedMedia" after linking, with warnings turned off. Nothing happens unless both
        /// stored values are present and of the expected types.
        /// </summary>
        internal void RelinkMedia()
        {
            var container = WorkItem.RootWorkItem.State["SelectedMediaContainer"] as IMediaContainer;
            var items = WorkItem.RootWorkItem.State["MediaDragDropItems"] as IList<IMedia>;

            if (container != null && items != null)
            {
                // Clears the root copies of the container and selection before running the
                // commands on the active work item.
                WorkItem.RootWorkItem.State["SelectedMediaContainer"] = null;
                WorkItem.RootWorkItem.State["SelectedMedia"] = null;
                WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
                using (new VolatileState(workItem.State))
                {
                    workItem.State["SelectedMediaContainer"] = MediaContainer;
                    workItem.State["SelectedMedia"] = items;
                    workItem.Commands["MediaLinkMedia"].Execute();
                    // Reads the list back because the link command may change it. An empty or
                    // missing list skips the unlink step.
                    items = workItem.State["SelectedMedia"] as IList<IMedia>;
                    if (items is { Count: > 0 })
                    {
                        workItem.State["SelectedMediaContainer"] = container;
                        workItem.State["SelectedMedia"] = items;
                        workItem.State["MediaSupressWarnings"] = true;
                        workItem.Commands["MediaUnlinkMedia"].Execute();
                    }
                }
            }
        }

        internal void PasteMedia()
        {
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            // The drag-drop items are saved before the paste. When there is no container, they are
            // hidden from the paste command and put back afterwards, so a later paste still finds
            // them. Pasted onto a container, they are used up (the paste command clears them).
            object State = workItem.RootWorkItem.State["MediaDragDropItems"];
            using (new VolatileState(workItem.State))
            {
                if (MediaContainer == null)
                {
                    workItem.RootWorkItem.State["MediaDragDropItems"] = null;
                }
                workItem.State["SelectedMediaContainer"] = MediaContainer;
                workItem.Commands["MediaPasteMedia"].Execute();
            }
            // Items are restored only in the case where they were hidden, so a paste onto a
            // container leaves them consumed.
            if (State != null && MediaContainer == null)
            {
                workItem.RootWorkItem.State["MediaDragDropItems"] = State;
            }
        }
        /// <summary>
        /// Runs on this presenter's own WorkItem commands rather than the active work item, and
        /// passes no state.
        /// </summary>
        internal void CopyMedia()
        {
            ((MyCommand)WorkItem.Commands["MediaCopyMedia"]).Execute();
        }

        internal void CreateSlideshow()
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.CreateSlideShow", null);
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                workItem.State["SelectedMediaContainer"] = MediaContainer;
                workItem.Commands["MediaCreateSlideShow"].Execute();
            }
        }

        internal void FindMissingMedia()
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.FindMissing", null);
            ((MyCommand)WorkItem.Commands["MediaFindMissingMedia"]).Execute();
        }

        /// <summary>
        /// Passes the container and the story directly as the event argument instead of through
        /// State. The command status follows the read-only check.
        /// </summary>
        internal void LaunchStoryDialog(IMedia story)
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.NewSmartStory", null);
            MyCommand command = (MyCommand)WorkItem.Commands["LaunchStoryDialog"];
            command.Status = CheckCommandStatus();
            command.Execute(new
                EventArgs<Tuple<IMediaContainer, IMedia>>(
                    Tuple.Create(MediaContainer, story)));
        }

        /// <summary>
        /// Regenerates all thumbnails through the command, then redraws the view so the new images
        /// appear.
        /// </summary>
        internal void RefreshThumbnails()
        {
            ((MyCommand)WorkItem.Commands["MediaRefreshThumbnail"]).Execute();
            View.RefreshView();
        }

        /// <summary>
        /// Refreshes one thumbnail and updates the media cache. This runs only for images, PDFs and
        /// tap files, and only when FindMediaHelper reports that the media file was found.
        /// </summary>
        internal void RefreshThumbnail(IMedia media)
        {
            WorkItemActivationService workItemActivationService = (WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>();
            if (IsImage(media.Filename) || IsPdf(media.Filename) || IsTap(media.Filename))
            {
                if (FindMediaHelper.FindMedia(workItemActivationService.ActiveWorkItem, media))
                {
                    Shared.Controls.ImageProcessing.ImageUtils.RefreshThumbnail(media);
                    MediaCache.UpdateMedia(media);
                }
            }
        }

        /// <summary>
        /// Returns a new list of the same length in which each slideshow wrapper is replaced by its
        /// Original and every other item is kept as it is.
        /// </summary>
        private IList<IMedia> FixMedia(IList<IMedia> media)
        {
            var list = new List<IMedia>(media.Count);
            foreach (IMedia item in media)
            {
                if (item is SlideshowMedia slideshow)
                {
                    list.Add(slideshow.Original);
                }
                else
                {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Returns false for null media or when sync validation is not HasTreeID. Otherwise a media
        /// item has a mapping when the sync service returns a non-empty artifact ID for its FTM ID.
        /// </summary>
        internal bool MediaHasSyncMappingEntry(IMedia medium)
        {
            if (medium == null || Shared.Settings.Default.SyncValidateState != SyncValidateState.HasTreeID)
            {
                return false;
            }
            return !string.IsNullOrEmpty(WorkItem.Services.Get<ISyncService>().GetArtifactAmtIdByFtmId(medium.ID.ToString()));
        }

        internal void ResyncMedia(IList<IMedia> media)
        {
            //The SelectMedia dialog creates a temporary media for a file picked from the file system when the file is not yet in the tree.  For a single
            //file without a sync mapping entry, its date is set again so that the media gets its date/time property updated.
            if (media != null && media.Count == 1 && !MediaHasSyncMappingEntry(media[0]))
            {
                media[0].Date = media[0].Date;
            }
            // Raised for any input, including null or lists with more than one item.
            ResyncMediaEvent?.Raise(this, new EventArgs<IList<IMedia>>(media));
        }

        /// <summary>
        /// Sets the first media in the list as a person's photo. The person is the container when
        /// that is a person, and otherwise the root "SelectedPerson". A null first item creates a
        /// remove-photo command instead of a set-photo command, and the command object is disposed
        /// right after the assignment. Nothing happens for an empty list or when no person is
        /// found.
        /// </summary>
        internal void SetAsThumbnail(IList<IMedia> mediaList)
        {
            if (mediaList != null && mediaList.Count > 0)
            {
                var person = (IPerson)WorkItem.RootWorkItem.State["SelectedPerson"];
                if (MediaContainer is IPerson)
                {
                    person = MediaContainer as IPerson;
                }

                if (person != null)
                {
                    IMedia media = mediaList[0];
                    using (
                        (media != null
                            ? FTM.Data.Commands.CommandCreators.PersonCommandCreator.Create<FTM.Data.Commands.Person.CommandSetPhoto>(person.ToString(), (int)person.ID)
                            : FTM.Data.Commands.CommandCreators.PersonCommandCreator.Create<FTM.Data.Commands.Person.CommandRemovePhoto>(person.ToString(), (int)person.ID))
                        )
                    {
                        person.Photo = media;
                    }

                    // Publishes with the refresh flag set to true, so OnMediaChanged regenerates
                    // the thumbnail.
                    MediaChanged?.Raise(this, new EventArgs<Tuple<MediaEventArgs, bool>>
                            (
                                Tuple.Create(new MediaEventArgs(MediaEventArgs.MediaToList(mediaList[0])),
                                    true)));
                                }
                            }
        }

        /// <summary>
        /// Opens the crop viewer in the "LinkToExistingPicture" workflow for this person and media.
        /// The workflow key is cleared in a finally block, even if the command throws. In that case
        /// the profile-image event is not raised, and the selection and container keys stay in
        /// State.
        /// </summary>
        public void SeatAsProfilePicture(IPerson person, IMedia media)
        {
            if (person == null || media == null)
            {
                return;
            }

            WorkItem? workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            if (workItem == null)
            {
                return;
            }

            workItem.State["SelectedMedia"] = MediaEventArgs.MediaToList(media);
            workItem.State["SelectedMediaContainer"] = person;
            workItem.State["WorkFlow"] = "LinkToExistingPicture";

            try
            {
                workItem.Commands["MediaCropViewer"].Execute();
            }
            finally
            {
                workItem.State["WorkFlow"] = null;
            }

            MediaProfileImageSetEvent?.Raise(this, EventArgs.Empty);  // Profile Image is set
        }

        /// <summary>
        /// Check if the command is susceptible to be enabled.
        /// </summary>
        /// <returns></returns>
        private CommandStatus CheckCommandStatus()
        {
            // Commands are disabled while the data service is read-only.
            return DataService.IsReadOnly ? CommandStatus.Disabled : CommandStatus.Enabled;
        }

        /// <summary>
        /// All four conditions must pass, in this order: data is not read-only (a missing data
        /// service counts as writable), the connection is online (a missing connection manager
        /// fails), the cloud user is logged in, and the gallery command is enabled.
        /// </summary>
        internal bool CanDownloadAWALKFromTV()
        {
            if (WorkItem.Services.Get<IDataService>()?.IsReadOnly ?? false)
                return false;

            if (WorkItem.Services.Get<IConnectionManager>() is not { ConnectionState: ConnectionState.Online })
                return false;

            if (WorkItem.RootWorkItem.Services.Get<ICloudSyncService>().IsLoggedIn == false)
                return false;

            if (WorkItem.RootWorkItem.Commands["OpenAlbumWalkGallery"].Status != CommandStatus.Enabled)
                return false;

            return true;
        }

        /// <summary>
        /// Returns the number of spots in a media item's tap file. The result is 0 unless the file
        /// name is a tap file and the pool holds a valid entry whose tap data has spots.
        /// </summary>
        public int GetAWSpotsCount(IMedia media)
        {
			if (!IsTap(media?.Filename))
			{
			    return 0;
			}
			IAlbumWalkTapFile? tf = WorkItem.RootWorkItem.Services.Get<IAlbumWalkTapFilePool>(true)?[media];
			return tf is { IsValid: true } ? tf.TapData?.TapFile?.Spots?.Count() ?? 0 : 0;
        }

        internal void CreateFolder()
        {
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                workItem.Commands["MediaCreateFolder"].Execute();
            }
        }

        internal void OpenParentFolder()
        {
            // Looks up the current folder's record and opens its ParentId.
            int folderId = (WorkItem.RootWorkItem.State["CurrentMediaFolderID"] as int?) ?? 0;
            int parentId = DataService.Media.Get((MediaID)folderId).ParentId;
            OpenFolder(parentId);
        }

        /// <summary>
        /// -1 means "go up one level". For example, if the current folder is 12 and its parent is
        /// 4, folder 4 opens, while a current folder of 0 stays at 0. A null argument opens folder
        /// 0.
        /// </summary>
        internal void OpenFolder(int? folderId = null)
        {
            if (folderId == -1)
            {
                int currentFolderId = (WorkItem.RootWorkItem.State["CurrentMediaFolderID"] as int?) ?? 0;
                folderId = currentFolderId > 0 ? DataService.Media.Get((MediaID)currentFolderId).ParentId : currentFolderId;
            }
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Open", null);
            WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                int folderId2 = folderId.GetValueOrDefault();
                // The root State is updated before the event and the command, so handlers that
                // read "CurrentMediaFolderID" see the new folder.
                workItem.RootWorkItem.State["CurrentMediaFolderID"] = folderId2;
                CurrentMediaFolderIdChanged?.Raise(this, new EventArgs<int>(folderId2));
                workItem.Commands["MediaOpenFolder"].Execute();
            }
        }

        /// <summary>
        /// Passes the payload straight to OpenFolder, so a payload of -1 moves to the parent
        /// folder.
        /// </summary>
        [EventSubscription("MediaFolderOpen", ThreadOption = ThreadOption.UserInterface)]
        public void OnMediaFolderOpen(object sender, EventArgs<int> args)
        {
            OpenFolder(args.Data);
        }
        #endregion

    }
}
