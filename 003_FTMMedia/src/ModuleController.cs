/*
 * Runs the media module's commands: it attaches its handlers to the root work item's commands when
 * its work item starts and detaches them when the work item terminates. It keeps the current
 * media, album and file selection in both its own and the root work item's State, fed by
 * subscribed selection events. Most handlers follow one pattern: create a child ControlledWorkItem
 * under the currently active work item, copy selection keys into its State, Run it, copy result
 * keys back, then Terminate it. A MediaWatchManager is created lazily, registered as a root
 * service, and turns changes to opened files into global MediaChanged events; it is dropped when
 * the database closes or the work item terminates. Copy and paste move media either as
 * already-known media, which get linked, or as clipboard file paths, which go through the
 * new-media workflow.
 */
using FTM.Media.Controllers;
using FTM.Media.Views;
using FTM.Media.Views.CropMediaDialog;
using FTM.Media.Views.Helpers;
using FTM.Shared;
using FTM.Shared.Controls.ImageProcessing;
using FTM.Shared.Services;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace FTM.Media
{
    public class ModuleController : WorkItemController
    {
        /// <summary>
        /// The bool in the tuple marks where the change came from: CommandRefreshThumbnail raises
        /// it with false, and watchManager_MediaItemChanged raises it with true.
        /// </summary>
        [EventPublication("MediaChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<MediaEventArgs, bool>>> MediaChanged;

        /// <summary>
        /// Maps root command names to this controller's handler delegates. The same delegate
        /// instances are added to ExecuteAction at run start and removed at termination, so removal
        /// matches exactly what was attached.
        /// </summary>
        Dictionary<string, EventHandler> globalCommands = new Dictionary<string, EventHandler>();
        /// <summary>
        /// Null until InitializeWatchManager runs and again after CleanupWatchManager. While it is
        /// non-null, the same instance is registered as IMediaWatchManager in the root services.
        /// </summary>
        MediaWatchManager watchManager;

        [EventPublication("Publish_MediaItemReport", PublicationScope.Global)]
        public event EventHandler<EventArgs<IMedia>> PublishMediaReport;
        /// <summary>
        /// Reads only the root state but writes both the local and the root state. A value stored
        /// only under the local key is therefore invisible to the getter, and the as-cast yields
        /// null when the key is absent or holds another type.
        /// </summary>
        private IList<IMedia> SelectedMedia
        {
            get { return WorkItem.RootWorkItem.State["SelectedMedia"] as IList<IMedia>; }
            set { WorkItem.State["SelectedMedia"] = value;  WorkItem.RootWorkItem.State["SelectedMedia"] = value; }
        }

		/// <summary>
		/// Same local-plus-root pattern as SelectedMedia. It is set by OnMediaFilterAlbumSelected,
		/// and a null value makes CommandPlayMedia do nothing.
		/// </summary>
		public IMedia SelectedAlbum
		{
			get { return WorkItem.RootWorkItem.State["SelectedAlbum"] as IMedia; }
			set { WorkItem.State["SelectedAlbum"] = value; WorkItem.RootWorkItem.State["SelectedAlbum"] = value; }
		}

		/// <summary>
		/// CommandPasteMedia writes the root key directly, CommandNewMedia reads it through this
		/// getter, and CommandNewMedia's use of the setter with null clears both copies.
		/// </summary>
		private IList<string> SelectedMediaFiles
        {
            get { return WorkItem.RootWorkItem.State["SelectedMediaFiles"] as IList<string>; }
            set { WorkItem.State["SelectedMediaFiles"] = value; WorkItem.RootWorkItem.State["SelectedMediaFiles"] = value; }
        }

		/// <summary>
		/// Unlike the other selection properties, this one touches only the root state, under the
		/// key "SelectedMediaFromTV".
		/// </summary>
		private IList<(string filepath, string blobpath, string hash, string name)> SelectedTVMedias
		{
			get { return WorkItem.RootWorkItem.State["SelectedMediaFromTV"] as IList<(string filepath, string blobpath, string hash, string name)>; }
			set { WorkItem.RootWorkItem.State["SelectedMediaFromTV"] = value; }
		}

		/// <summary>
		/// Only fills the command map, with 25 entries. Dictionary.Add throws on a repeated name,
		/// so each command name may appear once. The handlers are attached to commands later, in
		/// WorkItem_RunStarted.
		/// </summary>
		public ModuleController()
        {
            globalCommands.Add("MediaNewMedia", new EventHandler(CommandNewMedia));
            globalCommands.Add("LaunchStoryDialog", new EventHandler(CommandLaunchStoryDialog));
            globalCommands.Add("MediaScanImage", new EventHandler(CommandScanImage));
            globalCommands.Add("MediaCreateSlideShow", new EventHandler(CommandShowSlideshow));
            globalCommands.Add("MediaCreateFolder", new EventHandler(CommandCreateFolder));
            globalCommands.Add("MediaCopyFiles", new EventHandler(CommandCopyFiles));
            globalCommands.Add("MediaDeleteMedia", new EventHandler(CommandDeleteMedia));
            globalCommands.Add("MediaLinkMedia", new EventHandler(CommandLinkMedia));
            globalCommands.Add("MediaUnlinkMedia", new EventHandler(CommandUnlinkMedia));
            globalCommands.Add("MediaUnlinkAllMedia", new EventHandler(CommandUnlinkAllMedia));
            globalCommands.Add("MediaRenameFile", new EventHandler(CommandRenameMedia));
            globalCommands.Add("MediaOpenMedia", new EventHandler(CommandOpenMedia));
            globalCommands.Add("MediaPickMedia", new EventHandler(CommandPickMedia));
            globalCommands.Add("MediaPrintMedia", new EventHandler(CommandPrintMedia));
            globalCommands.Add("MediaPrintMediaReport", new EventHandler(CommandPrintMediaReport));
            globalCommands.Add("MediaViewUsage", new EventHandler(CommandViewUsage));
            globalCommands.Add("MediaCropViewer", new EventHandler(CommandMediaCropViewer));
            globalCommands.Add("MediaCategorizeMedia", new EventHandler(CommandCategorizeMedia));
            globalCommands.Add("MediaFindMissingMedia", new EventHandler(CommandFindMissingMedia));
            globalCommands.Add("MediaRefreshThumbnail", new EventHandler(CommandRefreshThumbnail));
            globalCommands.Add("MediaCopyMedia", new EventHandler(CommandCopyMedia));
            globalCommands.Add("MediaPasteMedia", new EventHandler(CommandPasteMedia));
            globalCommands.Add("MediaPrivatizeMedia", new EventHandler(CommandPrivatizeMedia));
            globalCommands.Add("MediaCategorizeAWGMedia", new EventHandler(CommandCategorizeAlbumWalkGalleryMedia));
            globalCommands.Add("MediaPlayMedia", new EventHandler(CommandPlayMedia));
        }

        /// <summary>
        /// Intentionally empty; setup is driven by the RunStarted and Terminated handlers
        /// subscribed in OnBuiltUp.
        /// </summary>
        public override void Run()
        {
        }

        /// <summary>
        /// Ties command wiring and the watch manager's lifetime to the work item's run: RunStarted
        /// attaches, and Terminated detaches and cleans up.
        /// </summary>
        protected override void OnBuiltUp()
        {
            WorkItem.RunStarted += new EventHandler(WorkItem_RunStarted);
            WorkItem.Terminated += new EventHandler(WorkItem_Terminated);
        }

        /// <summary>
        /// Closing the database discards the watch manager and its tracked items; the next
        /// CommandOpenMedia creates a fresh one through InitializeWatchManager.
        /// </summary>
        [EventSubscription("FtmDatabaseClosed")]
        public void OnFtmDatabaseClosed(object sender, EventArgs e)
        {
            CleanupWatchManager();
        }		
		
		[EventSubscription("MediaSelected")]
        public void OnMediaSelected(object sender, MediaEventArgs e)
        {
            SelectedMedia = e.Media;
        }
		
		[EventSubscription("MediaFilterAlbumSelected")]
		public void OnMediaFilterAlbumSelected(object sender, EventArgs<IMedia> args)
		{
			SelectedAlbum = args.Data;
		}

		/// <summary>
		/// Clears the root LastMediaLinked entry when any deleted media shares its ID. The
		/// comparison uses ID, not reference, so a different instance of the same media still
		/// matches. The handler runs on the UI thread.
		/// </summary>
		[EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
        public void OnMediaDeleted(object sender, MediaEventArgs e)
        {
            IMedia lastMediaLinked = WorkItem.RootWorkItem.State["LastMediaLinked"] as IMedia;
            if (lastMediaLinked != null && e.HasMedia)
                foreach (IMedia media in e.Media)
                    if (media.ID == lastMediaLinked.ID)
                        WorkItem.RootWorkItem.State["LastMediaLinked"] = null;
        }

        /// <summary>
        /// Passes the event's flags straight to MediaCommands.ChangeStatus, except the seventh and
        /// eighth arguments, which are always false and true whatever the event carries.
        /// </summary>
        [EventSubscription("MediaCommandStateChanged")]
        public void OnMediaCommandStateChanged(object sender, EventArgs<MediaCommandStateEventArgs> e)
        {
            MediaCommands.ChangeStatus(WorkItem, e.Data.IsReadOnly, e.Data.HasMedia, e.Data.HasSelected, e.Data.HasMultipleSelected, e.Data.HasMissingMedia, e.Data.HasImages, false, true, e.Data.HasTaps, e.Data.HasFolderSelected);
        }

		/// <summary>
		/// Does nothing when the data service is read-only. With tuple arguments (as
		/// LaunchStoryEditor sends), the container and story come from the tuple. Otherwise the
		/// container comes from the active work item's SelectedMediaContainer and Story is left
		/// unset.
		/// </summary>
		[CommandHandler("LaunchStoryDialog")]
		public void CommandLaunchStoryDialog(object sender, EventArgs e)
		{
			// The cast to the concrete WorkItemActivationService is what exposes ActiveWorkItem; a
			// differently typed registration would make this line throw InvalidCastException.
			WorkItemActivationService activationService = (WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>();
			var dataService = WorkItem.Services.Get<IDataService>();
			WorkItem activeWorkItem = activationService.ActiveWorkItem;
			if (!dataService.IsReadOnly)
			{
				ControlledWorkItem<StoryDialogController> storyDialog = activeWorkItem.WorkItems.AddNew<ControlledWorkItem<StoryDialogController>>();
				if (e is EventArgs<Tuple<IMediaContainer, IMedia>>)
                {
					EventArgs<Tuple<IMediaContainer, IMedia>> sargs = e as EventArgs<Tuple<IMediaContainer, IMedia>>;
					storyDialog.Controller.MediaContainer = sargs.Data.Item1;
					storyDialog.Controller.Story = sargs.Data.Item2;
				}
                else
                {
					storyDialog.Controller.MediaContainer = (IMediaContainer)activeWorkItem.State["SelectedMediaContainer"];
				}
				// Terminate follows Run directly, so the dialog's work item lives only for the
				// duration of Run.
				storyDialog.Run();
				storyDialog.Terminate();
			}
		}

		/// <summary>
		/// Any exception anywhere in this method is caught and discarded. State keys already copied
		/// back before the failure stay as written, and Terminate is skipped.
		/// </summary>
		[CommandHandler("MediaNewMedia")]
        public void CommandNewMedia(object sender, EventArgs e)
        {
			try
			{

				WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
				ControlledWorkItem<NewMediaController> newMedia = activeWorkItem.WorkItems.AddNew<ControlledWorkItem<NewMediaController>>();

				// The sources differ: the container, TV media and images-only flag come from the
				// active work item, while selected media and files come from the root state
				// through the properties. Example: CommandPasteMedia puts the existing file paths
				// in root SelectedMediaFiles, and this line hands them to the child.
				newMedia.State["SelectedMediaContainer"] = activeWorkItem.State["SelectedMediaContainer"];
				newMedia.State["SelectedMedia"] = SelectedMedia;
				newMedia.State["SelectedMediaFiles"] = SelectedMediaFiles;
				newMedia.State["SelectedMediaFromTV"] = activeWorkItem.State["SelectedMediaFromTV"];
				newMedia.State["MediaImagesOnly"] = activeWorkItem.State["MediaImagesOnly"];

				newMedia.Run();

				// Copies the child's results back to the active work item, including whether the
				// user cancelled the add, under MediaAddCancelled.
				activeWorkItem.State["SelectedMedia"] = newMedia.State["SelectedMedia"];
				activeWorkItem.State["SelectedMediaFromTV"] = newMedia.State["SelectedMediaFromTV"];
				activeWorkItem.State["MediaAddCancelled"] = newMedia.State["MediaAddCancelled"];
				// Setting null through the property clears both the local and root file lists, so
				// a later new-media command does not receive the same files again.
				SelectedMediaFiles = null;

				newMedia.Terminate();
			}
			catch (Exception)
			{ 
			}
        }

        /// <summary>
        /// Round-trips the active work item's SelectedMediaFiles through the copy workflow, so the
        /// caller afterwards sees whatever list the child left there.
        /// </summary>
        [CommandHandler("MediaCopyFiles")]
        public void CommandCopyFiles(object sender, EventArgs e)
        {
            WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            ControlledWorkItem<CopyMediaController> copyFiles = activeWorkItem.WorkItems.AddNew<ControlledWorkItem<CopyMediaController>>();

            copyFiles.State["SelectedMediaFiles"] = activeWorkItem.State["SelectedMediaFiles"];

            copyFiles.Run();

            activeWorkItem.State["SelectedMediaFiles"] = copyFiles.State["SelectedMediaFiles"];

            copyFiles.Terminate();
        }

		/// <summary>
		/// Requires an album selected via MediaFilterAlbumSelected. The player starts at the saved
		/// volume in album slideshow mode, inside a full-screen dialog, while the application's
		/// first open form is hidden.
		/// </summary>
		[CommandHandler("MediaPlayMedia")]
		public void CommandPlayMedia(object sender, EventArgs e)
		{
			if (SelectedAlbum != null)
			{
				AlphaMediaPlayerWpf amp = WorkItem.Items.AddNew<AlphaMediaPlayerWpf>();
				FullScreenPopup gp = new FullScreenPopup(amp);

				amp.VolumeCurrent = Shared.Settings.Default.AlphaPlayerVolume;
				amp.DisplayMedia(SelectedAlbum, false, AwPlayerMode.AlbumSlideShow);

				try
				{
					if (System.Windows.Forms.Application.OpenForms.Count > 0)
						System.Windows.Forms.Application.OpenForms[0].Hide();
					gp.ShowDialog();
				}
				finally
				{
					// Runs in finally, so the hidden form is shown again even if ShowDialog
					// throws.
					if (System.Windows.Forms.Application.OpenForms.Count > 0)
						System.Windows.Forms.Application.OpenForms[0].Show();
				}

				// Removes the player from the work item's items after the dialog closes normally.
				WorkItem.Items.Remove(amp);
			}
		}

        /// <summary>
        /// Refuses to delete while the sync service reports syncing. A null state from
        /// GetCurrentState counts as not syncing, because the null-conditional yields null, and
        /// null == true is false.
        /// </summary>
        [CommandHandler("MediaDeleteMedia")]
        public void CommandDeleteMedia(object sender, EventArgs e)
        {
            ISyncService syncService = WorkItem.Services.Get<ISyncService>(true);
            if (syncService != null)
            {
                var state = syncService.GetCurrentState();
                if (state?.IsSyncing == true)
                {
                    MessageBox.Show("Media cannot be deleted while syncing.\nWait for syncing completion or cancel it.",
                        GlobalStrings.DeleteMedia, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;

            ControlledWorkItem<DeleteMediaController> deleteMedia = activeWorkItem.WorkItems.AddNew<ControlledWorkItem<DeleteMediaController>>();
            deleteMedia.State["SelectedMedia"] = activeWorkItem.State["SelectedMedia"];
            deleteMedia.State["SelectedMediaContainer"] = activeWorkItem.State["SelectedMediaContainer"];
            deleteMedia.Run();

            // Only MediaLinkToPerson is copied back from the delete workflow; the selection keys
            // are left as they were before the delete.
            activeWorkItem.State["MediaLinkToPerson"] = deleteMedia.State["MediaLinkToPerson"];

            deleteMedia.Terminate();
        }

        /// <summary>
        /// Configures the file picker only from state keys that are present; absent keys leave the
        /// helper's defaults. MediaImagesOnly and MediaAllowMultiple go through Convert.ToBoolean,
        /// so a stored bool or a "True"/"False" string both work. The picked files replace
        /// SelectedMediaFiles on the active work item.
        /// </summary>
        [CommandHandler("MediaPickMedia")]
        public void CommandPickMedia(object sender, EventArgs e)
        {
            WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;

            SelectMediaHelper smh = new SelectMediaHelper(true);

            if (activeWorkItem.State["MediaText"] != null)
                smh.Title = activeWorkItem.State["MediaText"].ToString();
            if (activeWorkItem.State["SelectedMediaDirectory"] != null)
                smh.Directory = activeWorkItem.State["SelectedMediaDirectory"].ToString();
            if (activeWorkItem.State["SelectedMediaFiles"] != null)
                smh.Filename = activeWorkItem.State["SelectedMediaFiles"].ToString();
            if (activeWorkItem.State["MediaImagesOnly"] != null)
                smh.ImagesOnly = Convert.ToBoolean(activeWorkItem.State["MediaImagesOnly"]);
            if (activeWorkItem.State["MediaAllowMultiple"] != null)
                smh.Multiselect = Convert.ToBoolean(activeWorkItem.State["MediaAllowMultiple"]);

            activeWorkItem.State["SelectedMediaFiles"] = smh.SelectFiles();
        }

        /// <summary>
        /// Also reached indirectly from CommandPasteMedia, which sets SelectedMedia on the active
        /// work item and executes this command. The child's resulting SelectedMedia replaces the
        /// active work item's.
        /// </summary>
        [CommandHandler("MediaLinkMedia")]
        public void CommandLinkMedia(object sender, EventArgs e)
        {
            WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;

            ControlledWorkItem<LinkMediaController> linkMedia = activeWorkItem.WorkItems.AddNew<ControlledWorkItem<LinkMediaController>>();

            linkMedia.State["SelectedMediaContainer"] = activeWorkItem.State["SelectedMediaContainer"];
            linkMedia.State["SelectedMediaContainerList"] = activeWorkItem.State["SelectedMediaContainerList"];
            linkMedia.State["SelectedMedia"] = activeWorkItem.State["SelectedMedia"];

            linkMedia.Run();

            activeWorkItem.State["SelectedMedia"] = linkMedia.State["SelectedMedia"];

            linkMedia.Terminate();
        }

        /// <summary>
        /// Passes the container and selection to the unlink workflow; nothing is copied back
        /// afterwards.
        /// </summary>
        [CommandHandler("MediaUnlinkMedia")]
        public void CommandUnlinkMedia(object sender, EventArgs e)
        {
            WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;

            WorkItem unlinkMedia = activeWorkItem.WorkItems.AddNew<ControlledWorkItem<UnlinkMediaController>>();
            unlinkMedia.State["SelectedMediaContainer"] = activeWorkItem.State["SelectedMediaContainer"];
            unlinkMedia.State["SelectedMedia"] = activeWorkItem.State["SelectedMedia"];
            unlinkMedia.Run();

            unlinkMedia.Terminate();
        }

        /// <summary>
        /// Same as single unlink, but also passes the container's MediaLinksCollection so the
        /// workflow can act on every link.
        /// </summary>
        [CommandHandler("MediaUnlinkAllMedia")]
        public void CommandUnlinkAllMedia(object sender, EventArgs e)
        {
            WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;

            WorkItem unlinkAllMedia = activeWorkItem.WorkItems.AddNew<ControlledWorkItem<UnlinkAllMediaController>>();

            unlinkAllMedia.State["SelectedMediaContainer"] = activeWorkItem.State["SelectedMediaContainer"];
            unlinkAllMedia.State["MediaLinksCollection"] = activeWorkItem.State["MediaLinksCollection"];
            unlinkAllMedia.State["SelectedMedia"] = activeWorkItem.State["SelectedMedia"];
            unlinkAllMedia.Run();

            unlinkAllMedia.Terminate();
        }

        /// <summary>
        /// Passes the container and selection to the privatize workflow; no result keys are read
        /// back.
        /// </summary>
        [CommandHandler("MediaPrivatizeMedia")]
        public void CommandPrivatizeMedia(object sender, EventArgs e)
        {
            WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;

            WorkItem privatizeMedia = activeWorkItem.WorkItems.AddNew<ControlledWorkItem<PrivatizeMediaController>>();

            privatizeMedia.State["SelectedMediaContainer"] = activeWorkItem.State["SelectedMediaContainer"];
            privatizeMedia.State["SelectedMedia"] = activeWorkItem.State["SelectedMedia"];

            privatizeMedia.Run();
            privatizeMedia.Terminate();
        }

        /// <summary>
        /// The static ScannerController.IsScanning guard makes a scan command issued while another
        /// scan runs do nothing.
        /// </summary>
        [CommandHandler("MediaScanImage")]
        public void CommandScanImage(object sender, EventArgs e)
        {
            if (!ScannerController.IsScanning)
            {
                WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;

                WorkItem scanImage = activeWorkItem.WorkItems.AddNew<ControlledWorkItem<ScannerController>>();

                scanImage.State["SelectedMediaContainer"] = activeWorkItem.State["SelectedMediaContainer"];

                scanImage.Run();
                scanImage.Terminate();
            }
        }

		/// <summary>
		/// The slideshow workflow receives no state keys from the active work item.
		/// </summary>
		[CommandHandler("MediaCreateSlideShow")]
		public void CommandShowSlideshow(object sender, EventArgs e)
		{
			WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
			WorkItem showSlideShow = activeWorkItem.WorkItems.AddNew<ControlledWorkItem<FTM.Media.Views.SlideShowController>>();
			showSlideShow.Run();
			showSlideShow.Terminate();

		}

        /// <summary>
        /// Creates and runs the folder workflow with no state passed in or read back.
        /// </summary>
        [CommandHandler("MediaCreateFolder")]
        public void CommandCreateFolder(object sender, EventArgs e)
        {
            WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
        WorkItem createFolder = activeWorkItem.WorkItems.AddNew<ControlledWorkItem<CreateFolderController>>();
            createFolder.Run();
            createFolder.Terminate();
        }

        /// <summary>
        /// Only the selection is passed; the rename workflow gets no container.
        /// </summary>
        [CommandHandler("MediaRenameFile")]
        public void CommandRenameMedia(object sender, EventArgs e)
        {
            WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;

            WorkItem renameMedia = activeWorkItem.WorkItems.AddNew<ControlledWorkItem<RenameMediaController>>();
            renameMedia.State["SelectedMedia"] = activeWorkItem.State["SelectedMedia"];

            renameMedia.Run();
            renameMedia.Terminate();
        }

        /// <summary>
        /// Passes MediaAllowLinking along with the container and selection, so the caller decides
        /// whether linking is offered from the usage view.
        /// </summary>
        [CommandHandler("MediaViewUsage")]
        public void CommandViewUsage(object sender, EventArgs e)
        {
            
            WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;

            WorkItem mediaUsageView = activeWorkItem.WorkItems.AddNew<ControlledWorkItem<MediaUsageViewController>>();
            mediaUsageView.State["SelectedMediaContainer"] = activeWorkItem.State["SelectedMediaContainer"];
            mediaUsageView.State["MediaAllowLinking"] = activeWorkItem.State["MediaAllowLinking"];
            mediaUsageView.State["SelectedMedia"] = activeWorkItem.State["SelectedMedia"];
            
            mediaUsageView.Run();
            mediaUsageView.Terminate();
            
        }

        /// <summary>
        /// Passes only the active work item's selection to the print workflow.
        /// </summary>
        [CommandHandler("MediaPrintMedia")]
        public void CommandPrintMedia(object sender, EventArgs e)
        {
            WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;

            WorkItem printMedia = activeWorkItem.WorkItems.AddNew<ControlledWorkItem<PrintMediaController>>();
            printMedia.State["SelectedMedia"] = activeWorkItem.State["SelectedMedia"];

            printMedia.Run();
            printMedia.Terminate();
        }

        /// <summary>
        /// Publishes only the first selected item, taken from root SelectedMedia. With no
        /// subscribers, a null selection or an empty one, nothing is published.
        /// </summary>
        [CommandHandler("MediaPrintMediaReport")]
        public void CommandPrintMediaReport(object sender, EventArgs e)
        {
            IList<IMedia> selectedItems = SelectedMedia;
            if (PublishMediaReport != null && selectedItems != null && selectedItems.Count > 0)
                PublishMediaReport(this, new EventArgs<IMedia>(selectedItems[0]));
        }

        /// <summary>
        /// Unlike most handlers, this one checks for a null active work item and returns without
        /// creating anything. The workflow also receives the WorkFlow key.
        /// </summary>
        [CommandHandler("MediaCropViewer")]
        public void CommandMediaCropViewer(object sender, EventArgs e)
        {
            WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;

            if (activeWorkItem == null)
                return;

            WorkItem mediaCrop = activeWorkItem.WorkItems.AddNew<ControlledWorkItem<MediaCropDialogController>>();
            mediaCrop.State["WorkFlow"] = activeWorkItem.State["WorkFlow"];
            mediaCrop.State["SelectedMedia"] = activeWorkItem.State["SelectedMedia"];
            mediaCrop.State["SelectedMediaContainer"] = activeWorkItem.State["SelectedMediaContainer"];

            mediaCrop.Run();

            mediaCrop.Terminate();
        }

        /// <summary>
        /// Sets CategoryType to Media on the active work item and runs its CategoyEditCategories
        /// command while the VolatileState over that state is alive, so the category editor sees
        /// Media as the type.
        /// </summary>
        [CommandHandler("MediaCategorizeMedia")]
        public void CommandCategorizeMedia(object sender, EventArgs e)
        {
            WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;

            using (new VolatileState(activeWorkItem.State))
            {
                activeWorkItem.State["CategoryType"] = CategoryType.Media;
                activeWorkItem.Commands["CategoyEditCategories"].Execute();
            }
        }

        /// <summary>
        /// Starts the restore-media workflow with no state passed in.
        /// </summary>
        [CommandHandler("MediaFindMissingMedia")]
        public void CommandFindMissingMedia(object sender, EventArgs e)
        {
            WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            
            WorkItem restoreMedia = activeWorkItem.WorkItems.AddNew<ControlledWorkItem<RestoreMediaDialogController>>();
            
            restoreMedia.Run();
            restoreMedia.Terminate();
        }

        /// <summary>
        /// The watch manager is ensured first because a database close may have discarded it.
        /// Selection comes from the active work item, falling back to root when that is null or
        /// empty. Example: [a.ftms, b.jpg] opens only a.ftms in the story editor, while [b.jpg,
        /// a.ftms] sends both to the watch manager. Any exception shows the edit-error message.
        /// </summary>
        [CommandHandler("MediaOpenMedia")]
        public void CommandOpenMedia(object sender, EventArgs e)
        {
            try
			{
				WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
				InitializeWatchManager();

				IList<IMedia> selectedMedia = activeWorkItem.State["SelectedMedia"] as IList<IMedia>;
				if (selectedMedia == null || selectedMedia.Count == 0)
					selectedMedia = activeWorkItem.RootWorkItem.State["SelectedMedia"] as IList<IMedia>;
				if (selectedMedia != null && selectedMedia.Count > 0 && selectedMedia[0] != null)
				{
					// EndsWith here is case-sensitive and checks only the first item, so the whole
					// selection's path is decided by selectedMedia[0].
					if (selectedMedia[0].Filename.EndsWith(".ftms"))
					{
						LaunchStoryEditor(selectedMedia[0]);
					}
					else
					{
						for (int f = 0; f < selectedMedia.Count; f++)
							watchManager.OpenItem(selectedMedia[f]);
					}
				}
			}
			catch (Exception)
            {
                MessageBox.Show(GlobalStrings.EditMediaFileErrorText, GlobalStrings.EditMediaFileErrorTitle,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Works on root SelectedMedia. Each item is first located through
        /// FindMediaHelper.FindMedia; only items it reports as found get a refreshed thumbnail and
        /// their own MediaChanged event with false. Example: three selected, the second not found,
        /// gives two refreshes and two events.
        /// </summary>
        [CommandHandler("MediaRefreshThumbnail")]
        public void CommandRefreshThumbnail(object sender, EventArgs e)
        {
            WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;

            IList<IMedia> selectedItems = SelectedMedia;
            if (selectedItems != null && selectedItems.Count > 0)
            {
                Cursor.Current = Cursors.WaitCursor;

                for (int f = 0; f < selectedItems.Count; f++)
                {
                    if (FindMediaHelper.FindMedia(activeWorkItem, selectedItems[f]))
                    {
                        FTM.Shared.Controls.ImageProcessing.ImageUtils.RefreshThumbnail(selectedItems[f]);
                        MediaChanged.Raise(this, new EventArgs<Tuple<MediaEventArgs, bool>>(
                                Tuple.Create(new MediaEventArgs(MediaEventArgs.MediaToList(selectedItems[f])), false)));
                    }
                }

                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Puts the selection on the clipboard and stores a separate List copy in root
        /// MediaDragDropItems. CommandPasteMedia checks that key before reading clipboard file
        /// paths.
        /// </summary>
        [CommandHandler("MediaCopyMedia")]
        public void CommandCopyMedia(object sender, EventArgs e)
        {
            IList<IMedia> selectedItems = SelectedMedia;
            if (selectedItems != null && selectedItems.Count > 0)
            {
                ClipboardHelper.AddData(selectedItems);
                WorkItem.RootWorkItem.State["MediaDragDropItems"] = new List<IMedia>(selectedItems);
            }
        }

        /// <summary>
        /// Media copied with CommandCopyMedia take priority over clipboard files. Each item is
        /// re-read by ID from the data service, and items no longer stored are removed with an
        /// error message.
        /// </summary>
        [CommandHandler("MediaPasteMedia")]
        public void CommandPasteMedia(object sender, EventArgs e)
        {
            WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;

            IList<IMedia> selectedItems = WorkItem.RootWorkItem.State["MediaDragDropItems"] as IList<IMedia>;
            if (selectedItems != null && selectedItems.Count > 0)
            {
                IDataService dataService = WorkItem.Services.Get<IDataService>(true);

                for (int f = 0; f < selectedItems.Count; f ++)
                {
                    IMedia media = selectedItems[f];
                    IMedia dbMedia = dataService.Media.Get(media.ID);
                    if (dbMedia == null)
                    {
                        selectedItems.RemoveAt(f);
                        // Stepping the index back after RemoveAt keeps the next item from being
                        // skipped. Example: [A,B,C] with B missing: at f=1, B is removed and f
                        // becomes 0, then the loop increment makes f=1, which now holds C.
                        f--;
						MessageBox.Show(string.Format(Properties.Resources.LinkMediaNotFound, media.ToString()),
                        Properties.Resources.NewMediaNotFoundTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
                }

                // Surviving media are linked by putting them in the active work item's
                // SelectedMedia and executing MediaLinkMedia inside a VolatileState over that
                // state.
                if (selectedItems.Count > 0)
                {
                    using (new VolatileState(activeWorkItem.State))
                    {
                        activeWorkItem.State["SelectedMedia"] = selectedItems;
                        activeWorkItem.Commands["MediaLinkMedia"].Execute();
                    }
                }

                // The clipboard and MediaDragDropItems are both cleared here, so the next paste
                // reads the clipboard again.
                Clipboard.Clear();
                WorkItem.RootWorkItem.State["MediaDragDropItems"] = null;
                // Returning here keeps a media paste from also running the clipboard file branch
                // below.
                return;
            }

            // Clipboard data
            IList<string> filepaths = ClipboardHelper.GetData();
            // Each clipboard path is checked on disk: missing files are reported by name, and
            // existing ones are kept by full path.
            if (filepaths.Count > 0)
            {
                List<string> items = new List<string>(filepaths.Count);
                for (int f = 0; f < filepaths.Count; f++)
                {
                    FileInfo fileInfo = new FileInfo(filepaths[f]);
                    if (!fileInfo.Exists)
                        MessageBox.Show(string.Format(Properties.Resources.NewMediaNotFound, fileInfo.Name),
                        Properties.Resources.NewMediaNotFoundTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        items.Add(fileInfo.FullName);
                }

                // Example: clipboard [x.jpg exists, y.png missing] shows one error for y.png, then
                // puts [full path of x.jpg] in root SelectedMediaFiles, where CommandNewMedia
                // picks it up through the SelectedMediaFiles property.
                if (items.Count > 0)
                {
                    WorkItem.RootWorkItem.State["SelectedMediaFiles"] = items;
                    WorkItem.Commands["MediaNewMedia"].Execute();
                }
            }
        }

        /// <summary>
        /// The child is created under this controller's WorkItem rather than the active one, with
        /// linking turned off and the category dialog forced. Chosen categories and the updated TV
        /// media list are copied back to the active work item.
        /// </summary>
        [CommandHandler("MediaCategorizeAWGMedia")]
        public void CommandCategorizeAlbumWalkGalleryMedia(object sender, EventArgs e)
        {
            WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;

            ControlledWorkItem<CopyAndCategorizeViewController> copyAndCategorize = WorkItem.WorkItems.AddNew<ControlledWorkItem<CopyAndCategorizeViewController>>();
            copyAndCategorize.State["MediaAllowLinking"] = false;
            copyAndCategorize.State["MediaForceCategoryDialog"] = true;
            copyAndCategorize.State["SelectedMediaFromTV"] = activeWorkItem.State["SelectedMediaFromTV"];
            copyAndCategorize.Run();

            activeWorkItem.State["SelectedCategories"] = copyAndCategorize.State["SelectedCategories"];
            activeWorkItem.State["SelectedMediaFromTV"] = copyAndCategorize.State["SelectedMediaFromTV"];
        }

        /// <summary>
        /// Sends a tuple with a null container and the story through LaunchStoryDialog. The cast to
        /// MyCommand is what allows passing arguments; CommandLaunchStoryDialog recognises the
        /// tuple type, so on this path MediaContainer is null.
        /// </summary>
        internal void LaunchStoryEditor(IMedia story)
        {
			EventArgs<Tuple<IMediaContainer, IMedia>> eva = new EventArgs<Tuple<IMediaContainer, IMedia>>(Tuple.Create<IMediaContainer, IMedia>(null, story));
			((MyCommand)WorkItem.Commands["LaunchStoryDialog"]).Execute(eva);
        }

        /// <summary>
        /// Does nothing when a manager already exists, so calling it from both run start and
        /// CommandOpenMedia creates at most one instance between cleanups.
        /// </summary>
        private void InitializeWatchManager()
        {
            if (watchManager == null)
            {
                watchManager = new MediaWatchManager();
                watchManager.MediaItemChanged += new EventHandler<EventArgs<IMedia>>(watchManager_MediaItemChanged);
                WorkItem.RootWorkItem.Services.Add<IMediaWatchManager>(watchManager);
            }
        }

        /// <summary>
        /// Unregisters the root service before clearing tracked items. Nulling the field lets the
        /// next InitializeWatchManager build a new manager.
        /// </summary>
        private void CleanupWatchManager()
        {
            if (watchManager != null)
            {
                WorkItem.RootWorkItem.Services.Remove<IMediaWatchManager>();
                watchManager.ClearItems();
                watchManager = null;
            }
        }

        /// <summary>
        /// Attaches each mapped handler to the root command of the same name. All media commands
        /// start disabled here; OnMediaCommandStateChanged later sets their status from the event's
        /// flags.
        /// </summary>
        private void WorkItem_RunStarted(object sender, EventArgs e)
        {
            foreach (string command in globalCommands.Keys)
                WorkItem.RootWorkItem.Commands[command].ExecuteAction += globalCommands[command];
            
            MediaCommands.UpdateStatus(WorkItem, CommandStatus.Disabled);
            InitializeWatchManager();
        }

        /// <summary>
        /// Removes exactly the delegates added at run start, then drops the watch manager.
        /// </summary>
        private void WorkItem_Terminated(object sender, EventArgs e)
        {
            foreach (string command in globalCommands.Keys)
                WorkItem.RootWorkItem.Commands[command].ExecuteAction -= globalCommands[command];

            CleanupWatchManager();
        }

        /// <summary>
        /// Republishes a watched file's change as MediaChanged with true, only when there are
        /// subscribers. Any exception from the lookup or the subscribers is caught and discarded
        /// here.
        /// </summary>
        void watchManager_MediaItemChanged(object sender, EventArgs<IMedia> e)
        {
            try
            {
                if (MediaChanged != null)
                {
                    // only publish if item exists in datastore
                    if (WorkItem.Services.Get<IDataService>(true).Media.Get(e.Data.ID) != null)
                        MediaChanged(this, new EventArgs<Tuple<MediaEventArgs, bool>>(Tuple.Create(new MediaEventArgs(MediaEventArgs.MediaToList(e.Data)), true)));
                }
            }
            catch { }
        }
    }
}
