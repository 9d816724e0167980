/*
 * Routes the media commands of the application to their handlers, and most handlers follow one
 * pattern: create a fresh controlled child work item under the active work item, copy the state
 * keys it needs into the child, run it, copy any results back, then terminate it. The constructor
 * fills a name-to-handler table, OnBuiltUp hooks the work item's start and termination, and those
 * hooks attach the table's handlers to the root work item's commands and later detach them.
 * Selection is shared through root state keys, and a copy and a later paste hand media to each
 * other through the root key MediaDragDropItems. A lazily created watch manager tracks media
 * opened in external programs and publishes MediaChanged when one of them changes.
 */
using Microsoft.Practices.CompositeUI.EventBroker;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Windows.Interop;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using WIALib;
using FTM.Media.Controllers;
using FTM.Media.Views;
using FTM.Media.Views.Helpers;
using TaldaTor.Shared;
using FTM.Media.Properties;
using Sync.Composite;
using FTM.Shared.Services;


namespace FTM.Media
{
    public class ModuleController : WorkItemController
    {
        /// <summary>
        /// Maps each root command name to the handler attached at run start; the same delegate
        /// instances are removed at termination, which is why they are kept here rather than
        /// created again each time.
        /// </summary>
        private Dictionary<string, EventHandler> globalCommands = new Dictionary<string, EventHandler>();
        /// <summary>
        /// Created on first need by InitializeWatchManager and set back to null by
        /// CleanupWatchManager, so it exists between a run start or media open and the next
        /// database close or termination.
        /// </summary>
        private MediaWatchManager watchManager;

        /// <summary>
        /// Every raise in this class passes a single-item MediaEventArgs together with the flag
        /// true.
        /// </summary>
        [EventPublication("MediaChanged")]
        public event EventHandler<EventArgs<Tuple<MediaEventArgs, bool>>> MediaChanged;
        /// <summary>
        /// Raised with only the first selected media item when a media report is requested.
        /// </summary>
        [EventPublication("Publish_MediaItemReport")]
        public event EventHandler<EventArgs<IMedia>> PublishMediaReport;

        #region Global parameters

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each command name may appear only once in
        /// this table.
        /// </summary>
        public ModuleController()
        {
            // Global commands that need to be available to all workspaces
            globalCommands.Add("MediaNewMedia", new EventHandler(CommandNewMedia));
            globalCommands.Add("LaunchStoryDialog", new EventHandler(CommandLaunchStoryDialog));
            globalCommands.Add("MediaScanImage", new EventHandler(CommandScanImage));
            globalCommands.Add("MediaCreateSlideShow", new EventHandler(CommandShowSlideshow));
            globalCommands.Add("MediaCopyFiles", new EventHandler(CommandCopyFiles));
            globalCommands.Add("MediaDeleteMedia", new EventHandler(CommandDeleteMedia));
            globalCommands.Add("MediaFindMedia", new EventHandler(CommandFindMedia));
            globalCommands.Add("MediaLinkMedia", new EventHandler(CommandLinkMedia));
            globalCommands.Add("MediaUnlinkMedia", new EventHandler(CommandUnlinkMedia));
            globalCommands.Add("MediaUnlinkAllMedia", new EventHandler(CommandUnlinkAllMedia));
            globalCommands.Add("MediaRenameFile", new EventHandler(CommandRenameMedia));
            globalCommands.Add("MediaOpenMedia", new EventHandler(CommandOpenMedia));
            globalCommands.Add("MediaPickMedia", new EventHandler(CommandPickMedia));
            globalCommands.Add("MediaPrintMedia", new EventHandler(CommandPrintMedia));
            globalCommands.Add("MediaPrintMediaReport", new EventHandler(CommandPrintMediaReport));
            globalCommands.Add("MediaViewUsage", new EventHandler(CommandViewUsage));
            globalCommands.Add("MediaViewDetails", new EventHandler(CommandViewDetails));
            globalCommands.Add("MediaCategorizeMedia", new EventHandler(CommandCategorizeMedia));
            globalCommands.Add("MediaFindMissingMedia", new EventHandler(CommandFindMissingMedia));
            globalCommands.Add("MediaRefreshThumbnail", new EventHandler(CommandRefreshThumbnail));
            globalCommands.Add("MediaCopyMedia", new EventHandler(CommandCopyMedia));
            globalCommands.Add("MediaPasteMedia", new EventHandler(CommandPasteMedia));
            globalCommands.Add("MediaPrivatizeMedia", new EventHandler(CommandPrivatizeMedia));
        }

        /// <summary>
        /// The setter writes both the local and the root state, but the getter reads only the root
        /// state, so a value put only in the local state is never seen through this property.
        /// </summary>
        private IList<IMedia> SelectedMedia
        {
            set { WorkItem.State["SelectedMedia"] = WorkItem.RootWorkItem.State["SelectedMedia"] = value; }
            get { return WorkItem.RootWorkItem.State["SelectedMedia"] as IList<IMedia>; }
        }

        /// <summary>
        /// Same split as SelectedMedia: the write goes to both states and the read comes from the
        /// root, which lets CommandPasteMedia fill the root key directly and have CommandNewMedia
        /// pick it up.
        /// </summary>
        private IList<string> SelectedMediaFiles
        {
            set { WorkItem.State["SelectedMediaFiles"] = WorkItem.RootWorkItem.State["SelectedMediaFiles"] = value; }
            get { return WorkItem.RootWorkItem.State["SelectedMediaFiles"] as IList<string>; }
        }
        #endregion

        #region Overrides (WorkItemController)

        /// <summary>
        /// Main function that gets executed once the module controller is initialized.
        /// </summary>
        public override void Run()
        {
        }

        /// <summary>
        /// Registration of the global commands is deferred to RunStarted and undone on Terminated,
        /// so the handlers are attached only while this work item is running.
        /// </summary>
        protected override void OnBuiltUp()
        {
            WorkItem.RunStarted += WorkItem_RunStarted;
            WorkItem.Terminated += WorkItem_Terminated;

        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Handler for the closing of an FTM database to perform cleanup operations.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription("FtmDatabaseClosed")]
        public void OnFtmDatabaseClosed(object sender, EventArgs e)
        {
            // Drops the watched items and the manager itself; the next media open or run start
            // creates a new one.
            CleanupWatchManager();
        }

        /// <summary>
        /// Handler for the event MediaSelected raised by the MediaView object
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription("MediaSelected")]
        public void OnMediaSelected(object sender, MediaEventArgs e)
        {
            // Stores the raised selection in both the local and root state through the property
            // setter.
            SelectedMedia = e.Media;
        }

        [EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
        public void OnMediaDeleted(object sender, MediaEventArgs e)
        {
            // LastMediaLinked is cleared when any deleted item has the same ID, so the root state
            // never keeps pointing at deleted media; nothing happens when it is already null or
            // the event carries no media.
            IMedia LastMediaLinked = WorkItem.RootWorkItem.State["LastMediaLinked"] as IMedia;
            if (LastMediaLinked != null && e.HasMedia)
            {
                foreach (IMedia media in e.Media)
                {
                    if (media.ID == LastMediaLinked.ID)
                    {
                        WorkItem.RootWorkItem.State["LastMediaLinked"] = null;
                    }
                }
            }
        }
        /// <summary>
        /// Handler for the MediaCommantStateChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription("MediaCommandStateChanged")]
        public void OnMediaCommandStateChanged(object sender, EventArgs<MediaCommandStateEventArgs> e)
        {
            // Forwards the view's flags to MediaCommands so the enabled state of the media
            // commands follows the current selection; the last two arguments are always false
            // here.
            MediaCommands.ChangeStatus(WorkItem, e.Data.IsReadOnly, e.Data.HasMedia, e.Data.HasSelected,
                                       e.Data.HasMultipleSelected, e.Data.HasMissingMedia, false, false);
        }
        #endregion

        #region Media Command Event Handlers

        /// <summary>
        /// Opens the story dialog in the active work item; the story itself is set only when the
        /// caller supplies one, as LaunchStoryEditor does.
        /// </summary>
        [CommandHandler("LaunchStoryDialog")]
        public void CommandLaunchStoryDialog(object sender, EventArgs e)
        {
            // Get refrence To active workItem
            WorkItemActivationService ws = (WorkItemActivationService)
                                            this.WorkItem.Services.Get<IWorkItemActivationService>();
            // Get refrence to the IDataService
            IDataService dataService = this.WorkItem.Services.Get<IDataService>();
            // Establish reference to current openworkspace

            WorkItem wi = ws.ActiveWorkItem;        // Get current work item reference
            // In a read-only database the command does nothing, and no child work item is created.
            if (!dataService.IsReadOnly)                // Only when the database can be edited
            {
                // Add a new WorkItemController for the added story dialog
                ControlledWorkItem<StoryDialogController> storyDialogController = wi.WorkItems.AddNew<ControlledWorkItem<StoryDialogController>>();

                // When called from LaunchStoryEditor the tuple holds a null container and the
                // story item, so the controller receives the story with no container.
                if (e is EventArgs<Tuple<IMediaContainer, IMedia>>)              // If event holds a container and story
                {
                    EventArgs<Tuple<IMediaContainer, IMedia>> args = e as EventArgs<Tuple<IMediaContainer, IMedia>>;
                    storyDialogController.Controller.MediaContainer = args.Data.Item1;        // Set the controllers container
                    storyDialogController.Controller.Story = args.Data.Item2;                 // And the story
                }
                else
                {
                    // The direct cast throws InvalidCastException if the state key holds something
                    // that is not an IMediaContainer; a missing key gives a null container.
                    storyDialogController.Controller.MediaContainer = (IMediaContainer)wi.State["SelectedMediaContainer"];  // Else get current container from state
                }

                // Run the workitem controller

                storyDialogController.Run();
                // Terminating right after Run removes the dialog's work item from the active work
                // item, so each launch starts from a new controller.
                storyDialogController.Terminate();
            }
        }

        /// <summary>
        /// Adds new media through a NewMediaController, seeding it with the container, the current
        /// selection, any pending file paths and the images-only flag.
        /// </summary>
        [CommandHandler("MediaNewMedia")]
        public void CommandNewMedia(object sender, EventArgs e)
        {
            // Recreate controller each time, otherwise the view does not come to the top (to forground).
            WorkItem wi = ((WorkItemActivationService)(this.WorkItem.Services.Get<IWorkItemActivationService>())).ActiveWorkItem;

            // A new child work item is added on every call, matching the existing note about
            // bringing the view to the front.
            var ctrl = wi.WorkItems.AddNew<ControlledWorkItem<NewMediaController>>();

            ctrl.State["SelectedMediaContainer"] = wi.State["SelectedMediaContainer"];
            ctrl.State["SelectedMedia"] = SelectedMedia;
            // Read through the property, so paths placed in the root state by CommandPasteMedia
            // reach the controller here.
            ctrl.State["SelectedMediaFiles"] = SelectedMediaFiles;
            ctrl.State["MediaImagesOnly"] = wi.State["MediaImagesOnly"];
            ctrl.Run();

            // The controller's selection and cancel flag are copied back into the active work
            // item, where the caller that executed this command can read them.
            wi.State["SelectedMedia"] = ctrl.State["SelectedMedia"];
            wi.State["MediaAddCancelled"] = ctrl.State["MediaAddCancelled"];
            // Clears the pending paths in both states so a later New Media does not reuse files
            // from an earlier paste.
            SelectedMediaFiles = null;

            ctrl.Terminate();

        }

        /// <summary>
        /// Copy media files (not database items) from source folder to 
        /// target destinaton folder for the specified database (media root)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandler("MediaCopyFiles")]
        public void CommandCopyFiles(object sender, EventArgs e)
        {
            WorkItem wi = ((WorkItemActivationService)(this.WorkItem.Services.Get<IWorkItemActivationService>())).ActiveWorkItem;
            var ctrl = wi.WorkItems.AddNew<ControlledWorkItem<CopyMediaController>>();

            // The file list goes in from the active work item's state and comes back out of the
            // controller's state after Run, so it may be replaced by the controller.
            ctrl.State["SelectedMediaFiles"] = wi.State["SelectedMediaFiles"];

            ctrl.Run();

            wi.State["SelectedMediaFiles"] = ctrl.State["SelectedMediaFiles"];

            ctrl.Terminate();
        }

        [CommandHandler("MediaDeleteMedia")]
        public void CommandDeleteMedia(object sender, EventArgs e)
        {
            // The sync check runs only when a sync service is found; with no service, deletion
            // goes ahead.
            ISyncService service = this.WorkItem.Services.Get<ISyncService>(true);
            if (service != null)
            {
                SyncStatus status = service.GetCurrentState();
                // A null status counts as not syncing, so the message box and early return happen
                // only when IsSyncing is true.
                if (status?.IsSyncing ?? false == true)
                {
                    MessageBox.Show("Media cannot be deleted while syncing.\n" +
                        "Wait for syncing completion or cancel it.",
                        GlobalStrings.DeleteMedia,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }
            WorkItem wi = ((WorkItemActivationService)(this.WorkItem.Services.Get<IWorkItemActivationService>())).ActiveWorkItem;
            var ctrl = wi.WorkItems.AddNew<ControlledWorkItem<DeleteMediaController>>();
            ctrl.State["SelectedMedia"] = wi.State["SelectedMedia"];
            ctrl.State["SelectedMediaContainer"] = wi.State["SelectedMediaContainer"];
            ctrl.Run();
            // The delete controller reports back through MediaLinkToPerson; the selection itself
            // is not copied back.
            wi.State["MediaLinkToPerson"] = ctrl.State["MediaLinkToPerson"];

            ctrl.Terminate();
        }

        [CommandHandler("MediaFindMedia")]
        public void CommandFindMedia(object sender, EventArgs e)
        {
            WorkItem wi = ((WorkItemActivationService)(this.WorkItem.Services.Get<IWorkItemActivationService>())).ActiveWorkItem;

            var ctrl = wi.WorkItems.AddNew<ControlledWorkItem<FindMediaDialogController>>();

            // Six values are passed in, but only four come back after Run; SelectedPerson and
            // MediaImagesOnly are inputs only.
            ctrl.State["MediaViewByObject"] = wi.State["MediaViewByObject"];
            ctrl.State["SelectedCategories"] = wi.State["SelectedCategories"];
            ctrl.State["SelectedPerson"] = wi.State["SelectedPerson"];
            ctrl.State["MediaImagesOnly"] = wi.State["MediaImagesOnly"];
            ctrl.State["SelectedMedia"] = wi.State["SelectedMedia"];
            ctrl.State["SelectedMediaDirectory"] = wi.State["SelectedMediaDirectory"];

            ctrl.Run();

            wi.State["SelectedMedia"] = ctrl.State["SelectedMedia"];
            wi.State["MediaViewByObject"] = ctrl.State["MediaViewByObject"];
            wi.State["SelectedCategories"] = ctrl.State["SelectedCategories"];
            wi.State["SelectedMediaDirectory"] = ctrl.State["SelectedMediaDirectory"];

            ctrl.Terminate();
        }

        [CommandHandler("MediaPickMedia")]
        public void CommandPickMedia(object sender, EventArgs e)
        {
            WorkItem wi = ((WorkItemActivationService)(this.WorkItem.Services.Get<IWorkItemActivationService>())).ActiveWorkItem;

            // The picker's title, folder, file name and flags come from state keys, and a missing
            // key leaves the helper's default for that setting.
            SelectMediaHelper helper = new SelectMediaHelper();

            // Read state values
            if (wi.State["MediaText"] != null)
            {
                helper.Title = wi.State["MediaText"].ToString();
            }
            if (wi.State["SelectedMediaDirectory"] != null)
            {
                helper.Directory = wi.State["SelectedMediaDirectory"].ToString();
            }
            if (wi.State["SelectedMediaFiles"] != null)
            {
                helper.Filename = wi.State["SelectedMediaFiles"].ToString();
            }
            if (wi.State["MediaImagesOnly"] != null)
            {
                // Convert.ToBoolean accepts a stored bool or a convertible value such as the
                // string "true"; an unconvertible value throws.
                helper.ImagesOnly = Convert.ToBoolean(wi.State["MediaImagesOnly"]);
            }
            if (wi.State["MediaAllowMultiple"] != null)
            {
                helper.Multiselect = Convert.ToBoolean(wi.State["MediaAllowMultiple"]);
            }
            // The picked files overwrite SelectedMediaFiles in the active work item, whatever the
            // helper returns.
            wi.State["SelectedMediaFiles"] = helper.SelectFiles();
        }

        [CommandHandler("MediaLinkMedia")]
        public void CommandLinkMedia(object sender, EventArgs e)
        {
            WorkItem wi = ((WorkItemActivationService)(this.WorkItem.Services.Get<IWorkItemActivationService>())).ActiveWorkItem;

            var ctrl = wi.WorkItems.AddNew<ControlledWorkItem<LinkMediaController>>();
            ctrl.State["SelectedMediaContainer"] = wi.State["SelectedMediaContainer"];
            ctrl.State["SelectedMedia"] = wi.State["SelectedMedia"];

            ctrl.Run();

            // Linking copies the selection back so callers see the controller's result; the unlink
            // commands below do not copy anything back.
            wi.State["SelectedMedia"] = ctrl.State["SelectedMedia"];

            ctrl.Terminate();
        }

        [CommandHandler("MediaUnlinkMedia")]
        public void CommandUnlinkMedia(object sender, EventArgs e)
        {
            WorkItem wi = ((WorkItemActivationService)(this.WorkItem.Services.Get<IWorkItemActivationService>())).ActiveWorkItem;

            var ctrl = wi.WorkItems.AddNew<ControlledWorkItem<UnlinkMediaController>>();

            ctrl.State["SelectedMediaContainer"] = wi.State["SelectedMediaContainer"];
            ctrl.State["SelectedMedia"] = wi.State["SelectedMedia"];

            ctrl.Run();

            ctrl.Terminate();
        }

        /// <summary>
        /// Unlink all media from a person, relationship, event, or source.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandler("MediaUnlinkAllMedia")]
        public void CommandUnlinkAllMedia(object sender, EventArgs e)
        {
            WorkItem wi = ((WorkItemActivationService)(this.WorkItem.Services.Get<IWorkItemActivationService>())).ActiveWorkItem;

            // Besides the container and selection, this controller also gets the container's link
            // collection from MediaLinksCollection.
            var ctrl = wi.WorkItems.AddNew<ControlledWorkItem<UnlinkAllMediaController>>();

            ctrl.State["SelectedMediaContainer"] = wi.State["SelectedMediaContainer"];
            ctrl.State["MediaLinksCollection"] = wi.State["MediaLinksCollection"];
            ctrl.State["SelectedMedia"] = wi.State["SelectedMedia"];

            ctrl.Run();

            ctrl.Terminate();
        }

        /// <summary>
        /// Make a selected medai item private.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandler("MediaPrivatizeMedia")]
        public void CommandPrivatizeMedia(object sender, EventArgs e)
        {
            WorkItem wi = ((WorkItemActivationService)(this.WorkItem.Services.Get<IWorkItemActivationService>())).ActiveWorkItem;
            var ctrl = wi.WorkItems.AddNew<ControlledWorkItem<PrivatizeMediaController>>();

            ctrl.State["SelectedMediaContainer"] = wi.State["SelectedMediaContainer"];
            ctrl.State["SelectedMedia"] = wi.State["SelectedMedia"];

            ctrl.Run();

            ctrl.Terminate();
        }


        //------------------------------------------------------------------
        // CommandScanImage
        //
        // Runs the scanner controller unless a scan is already in progress
        //------------------------------------------------------------------
        [CommandHandler("MediaScanImage")]
        public void CommandScanImage(object sender, EventArgs e)
        {
            // IsScanning is static on ScannerController, so a second scan request is ignored while
            // any scan is running.
            if (ScannerController.IsScanning == false)
            {
                WorkItem wi = ((WorkItemActivationService)(this.WorkItem.Services.Get<IWorkItemActivationService>())).ActiveWorkItem;
                var ctrl = wi.WorkItems.AddNew<ControlledWorkItem<ScannerController>>();

                ctrl.State["SelectedMediaContainer"] = wi.State["SelectedMediaContainer"];  // pass container to controller
                ctrl.Run();                                                                         // run controller

                ctrl.Terminate();
            }
        }

        [CommandHandler("MediaCreateSlideShow")]
        public void CommandShowSlideshow(object sender, EventArgs e)
        {
            // The slide show receives no state from the active work item.
            var ctrl = ((WorkItemActivationService)(this.WorkItem.Services.Get<IWorkItemActivationService>()))
                                    .ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<SlideShowController>>();
            ctrl.Run();

            ctrl.Terminate();
        }

        [CommandHandler("MediaRenameFile")]
        public void CommandRenameMedia(object sender, EventArgs e)
        {
            WorkItem wi = ((WorkItemActivationService)(this.WorkItem.Services.Get<IWorkItemActivationService>())).ActiveWorkItem;

            var ctrl = wi.WorkItems.AddNew<ControlledWorkItem<RenameMediaController>>();

            ctrl.State["SelectedMedia"] = wi.State["SelectedMedia"];

            ctrl.Run();

            ctrl.Terminate();
        }

        [CommandHandler("MediaPrintMedia")]
        public void CommandPrintMedia(object sender, EventArgs e)
        {
            WorkItem wi = ((WorkItemActivationService)(this.WorkItem.Services.Get<IWorkItemActivationService>())).ActiveWorkItem;

            var ctrl = wi.WorkItems.AddNew<ControlledWorkItem<PrintMediaController>>();
            ctrl.State["SelectedMedia"] = wi.State["SelectedMedia"];

            ctrl.Run();

            ctrl.Terminate();
        }

        [CommandHandler("MediaPrintMediaReport")]
        public void CommandPrintMediaReport(object sender, EventArgs e)
        {
            IList<IMedia> mm = SelectedMedia;

            // Only the first item is reported: with three items selected, the event carries mm[0]
            // alone, and nothing is raised when no one subscribes or nothing is selected.
            if (PublishMediaReport != null && mm != null && mm.Count > 0)
            {
                PublishMediaReport(this, new EventArgs<IMedia>(mm[0]));
            }

        }


        [CommandHandler("MediaViewUsage")]
        public void CommandViewUsage(object sender, EventArgs e)
        {
            WorkItem wi = ((WorkItemActivationService)(this.WorkItem.Services.Get<IWorkItemActivationService>())).ActiveWorkItem;
            var ctrl = wi.WorkItems.AddNew<ControlledWorkItem<MediaUsageViewController>>();

            ctrl.State["SelectedMediaContainer"] = wi.State["SelectedMediaContainer"];
            ctrl.State["MediaAllowLinking"] = wi.State["MediaAllowLinking"];
            ctrl.State["SelectedMedia"] = wi.State["SelectedMedia"];

            ctrl.Run();

            ctrl.Terminate();
        }

        [CommandHandler("MediaViewDetails")]
        public void CommandViewDetails(object sender, EventArgs e)
        {
            WorkItem wi = ((WorkItemActivationService)(this.WorkItem.Services.Get<IWorkItemActivationService>())).ActiveWorkItem;

            var ctrl = wi.WorkItems.AddNew<ControlledWorkItem<MediaViewerDialogController>>();
            ctrl.State["SelectedMedia"] = wi.State["SelectedMedia"];

            ctrl.Run();

            ctrl.Terminate();
        }

        [CommandHandler("MediaCategorizeMedia")]
        public void CommandCategorizeMedia(object sender, EventArgs e)
        {
            WorkItem wi = ((WorkItemActivationService)(this.WorkItem.Services.Get<IWorkItemActivationService>())).ActiveWorkItem;

            // CategoryType is set inside a VolatileState scope over the active work item's state
            // while the category editor command runs.
            using (new VolatileState(wi.State))
            {
                wi.State["CategoryType"] = CategoryType.Media;
                // The command is looked up under the name CategoyEditCategories as written; the
                // category editor reads CategoryType from the state set just above.
                wi.Commands["CategoyEditCategories"].Execute();
            }
        }

        [CommandHandler("MediaFindMissingMedia")]
        public void CommandFindMissingMedia(object sender, EventArgs e)
        {
            WorkItem wi = ((WorkItemActivationService)(this.WorkItem.Services.Get<IWorkItemActivationService>())).ActiveWorkItem;

            var ctrl = wi.WorkItems.AddNew<ControlledWorkItem<RestoreMediaDialogController>>();

            ctrl.Run();

            ctrl.Terminate();
        }

        /// <summary>
        ///  Launch external application to view the image
        /// 
        /// Modify 2.3.1343 Add fuctionality to launch the story editor if a story is being edited
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandler("MediaOpenMedia")]
        public void CommandOpenMedia(object sender, EventArgs e)
        {
            // Any exception in this block, including one from opening a single item, ends in the
            // same error box, and items opened before the failure stay open.
            try
            {
                WorkItem wi = ((WorkItemActivationService)(this.WorkItem.Services.Get<IWorkItemActivationService>())).ActiveWorkItem;

                InitializeWatchManager();

                // The active work item's selection is preferred; if it is null or empty the root
                // selection is used instead.
                IList<IMedia> mms = wi.State["SelectedMedia"] as IList<IMedia>;

                if (mms == null || mms.Count == 0)
                {
                    mms = wi.RootWorkItem.State["SelectedMedia"] as IList<IMedia>;
                }
                if (mms != null && mms.Count > 0 && mms[0] != null)
                {
                    // Only the first item decides the path, and EndsWith is case-sensitive:
                    // [a.ftms, b.jpg] opens only a in the story editor, while [b.jpg, a.ftms]
                    // passes both to the watch manager.
                    if (mms[0].Filename.EndsWith(".ftms"))   // Lauch StoryEditor  
                    {
                        LaunchStoryEditor(mms[0]);
                    }
                    else                                //  Standard Media
                    {
                        for (int i = 0; i < mms.Count; i++)
                        {
                            // Each item is handed to the watch manager, which reports later edits
                            // through watchManager_MediaItemChanged.
                            watchManager.OpenItem(mms[i]);
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                MessageBox.Show(GlobalStrings.EditMediaFileErrorText, GlobalStrings.EditMediaFileErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        [CommandHandler("MediaRefreshThumbnail")]
        public void CommandRefreshThumbnail(object sender, EventArgs e)
        {
            WorkItem wi = ((WorkItemActivationService)(this.WorkItem.Services.Get<IWorkItemActivationService>())).ActiveWorkItem;

            // The selection is read through the property, that is from root state, even though the
            // active work item is used to locate files.
            IList<IMedia> mms = SelectedMedia;

            if (mms != null && mms.Count > 0)
            {
                Cursor.Current = Cursors.WaitCursor;

                for (int i = 0; i < mms.Count; i++)
                {
                    // Items whose file FindMediaHelper cannot locate are skipped; for each located
                    // item the thumbnail is rebuilt and one MediaChanged event is raised.
                    if (FindMediaHelper.FindMedia(wi, mms[i]))
                    {
                        ImageUtils.RefreshThumbnail(mms[i]);
                        MediaChanged.Raise(this, new EventArgs<Tuple<MediaEventArgs, bool>>(Tuple.Create(new MediaEventArgs(MediaEventArgs.MediaToList(mms[i])), true)));
                    }
                }
                Cursor.Current = Cursors.Default;
            }
        }

        [CommandHandler("MediaCopyMedia")]
        public void CommandCopyMedia(object sender, EventArgs e)
        {
            IList<IMedia> mms = SelectedMedia;

            if (mms != null && mms.Count > 0)
            {
                // This will convert this in to a text datatype representing file paths and place it in to the clipboard.
                ClipboardHelper.AddData(mms);

                // A new list is stored so later changes to the selection do not alter what a paste
                // will link; CommandPasteMedia removes entries from this copy.
                WorkItem.RootWorkItem.State["MediaDragDropItems"] = new List<IMedia>(mms);
            }
        }

        [CommandHandler("MediaPasteMedia")]
        public void CommandPasteMedia(object sender, EventArgs e)
        {
            WorkItem wi = ((WorkItemActivationService)(this.WorkItem.Services.Get<IWorkItemActivationService>())).ActiveWorkItem;

            // If the MediaDragDropItems exist in the state then a copy operation happened, otherwise we get the data from the clipboard.
            IList<IMedia> mms = WorkItem.RootWorkItem.State["MediaDragDropItems"] as IList<IMedia>;

            // A non-empty MediaDragDropItems list takes priority over the clipboard, so after a
            // media copy the paste links the copied items instead of importing files.
            if (mms != null && mms.Count > 0)  // Object Paste
            {
                IDataService dataService = this.WorkItem.Services.Get<IDataService>(true);

                // Walking backwards keeps the unvisited indices valid while entries are removed.
                for (int i = mms.Count - 1; i >= 0; i--)
                {
                    IMedia media = mms[i];

                    // Items deleted from the database since the copy are dropped, with one message
                    // each; with two of three items gone, only the remaining one is linked.
                    if (dataService.Media.Get(media.ID) == null)
                    {
                        mms.RemoveAt(i);
                        MessageBox.Show(string.Format(Resources.LinkMediaNotFound, media.ToString()), Resources.NewMediaNotFoundTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                // If every item was dropped nothing is linked, but the clipboard and stored list
                // are still cleared below.
                if (mms.Count > 0)
                {
                    using (new VolatileState(wi.State))
                    {
                        // The link command reads SelectedMedia from the active work item, so the
                        // pasted list must be placed there before Execute.
                        wi.State["SelectedMedia"] = mms;
                        wi.Commands["MediaLinkMedia"].Execute();
                    }
                }
                // The clipboard and MediaDragDropItems are both cleared after an object paste, so
                // the next paste reads the clipboard again.
                Clipboard.Clear();
                // Setting the root key to null sends the next paste down the clipboard branch.
                WorkItem.RootWorkItem.State["MediaDragDropItems"] = null;
            }
            else  // Clipboard Paste
            {
                // Clipboard paste: each path is checked on disk before it is imported as new
                // media.
                IList<string> items = ClipboardHelper.GetData();

                if (items.Count > 0)
                {
                    List<string> files = new List<string>(items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        // A missing file is reported by name and skipped: of three paths with one
                        // missing, one message is shown and New Media runs with the other two.
                        FileInfo fi = new FileInfo(items[i]);
                        if (!fi.Exists)
                        {
                            MessageBox.Show(string.Format(Resources.NewMediaNotFound, fi.Name), Resources.NewMediaNotFoundTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            files.Add(fi.FullName);
                        }
                    }
                    if (files.Count > 0)
                    {
                        // The paths go to the root state because the SelectedMediaFiles getter
                        // used by CommandNewMedia reads only from there.
                        WorkItem.RootWorkItem.State["SelectedMediaFiles"] = files;
                        this.WorkItem.Commands["MediaNewMedia"].Execute();
                    }
                }
            }
        }
        #endregion

        #region Story Editor
        /// <summary>
        /// Launch the story editor for the given story media item.
        /// </summary>
        /// <param name="story"></param>

        internal void LaunchStoryEditor(IMedia story)
        {
            ((MyCommand)WorkItem.Commands["LaunchStoryDialog"]).Execute(new EventArgs<Tuple<IMediaContainer, IMedia>>(Tuple.Create <IMediaContainer, IMedia>(null, story)));
        }
        #endregion

        #region Watch Manager

        /// <summary>
        /// Monitors the opened media items to refresh the media item view once the edits are saved
        /// </summary>
        private void InitializeWatchManager()
        {
            // The manager and its event subscription are created once and kept until
            // CleanupWatchManager sets the field back to null.
            if (watchManager == null)
            {
                watchManager = new MediaWatchManager();
                watchManager.MediaItemChanged += watchManager_MediaItemChanged;
            }
        }

        private void CleanupWatchManager()
        {
            if (watchManager != null)
            {
                // ClearItems runs before the field is dropped, so items from this manager are
                // cleared before a new one can be created.
                watchManager.ClearItems();
                watchManager = null;
            }
        }

        /// <summary>
        /// Invoked by the watch manager when an opened item changes; per the existing note below it
        /// can run on a background thread, which is why every exception is swallowed.
        /// </summary>
        void watchManager_MediaItemChanged(object sender, EventArgs<IMedia> e)
        {
            try
            {
                if (MediaChanged != null)
                {
                    // Only fire the media changed event if it's an item that exists in the database.
                    if (WorkItem.Services.Get<IDataService>(true).Media.Get(e.Data.ID) != null)
                    {
                        // The event carries only the changed item, with the same flag true that
                        // CommandRefreshThumbnail uses.
                        MediaChanged(this, new EventArgs<Tuple<MediaEventArgs, bool>>(Tuple.Create(new MediaEventArgs(MediaEventArgs.MediaToList(e.Data)), true)));
                    }
                }
            }
            catch
            {
                // Do nothing, just suppressing unhandled exceptions in background thread.
            }

        }

        #endregion
        #region Global Commands

        /// <summary>
        /// Attaching the stored handlers to the root work item's commands lets a command executed
        /// from any workspace reach this controller.
        /// </summary>
        private void WorkItem_RunStarted(object sender, EventArgs e)
        {
            foreach (string s in globalCommands.Keys)
            {
                // The indexer of the root command collection supplies each named command; += adds
                // the handler without replacing other subscribers.
                WorkItem.RootWorkItem.Commands[s].ExecuteAction += globalCommands[s];
            }

            // Disable all commands for the initial state.  Other modules will enable the commands they support.
            MediaCommands.UpdateStatus(WorkItem, CommandStatus.Disabled);

            // The watch manager exists from run start, so opening media does not wait for it to be
            // created.
            InitializeWatchManager();
        }

        private void WorkItem_Terminated(object sender, EventArgs e)
        {
            foreach (string s in globalCommands.Keys)
            {
                // Removing the same stored delegates undoes exactly what WorkItem_RunStarted
                // attached, which leaves other subscribers on those commands in place.
                WorkItem.RootWorkItem.Commands[s].ExecuteAction -= globalCommands[s];
            }

            // Termination also releases the watched items, just as closing the database does.
            CleanupWatchManager();
        }

        #endregion
    }
}
