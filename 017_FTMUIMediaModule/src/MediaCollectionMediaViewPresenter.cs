/*
 * Presents the media list of a media collection and keeps it in step with media events that other
 * parts of the application publish through the event broker. Load, add, delete and select events
 * rebuild or reselect items in the shared list view, then push item and selected counts to the
 * view. Reloads run as tasks whose follow-up work is posted back to the UI synchronization
 * context. Internal methods serve the view's commands: finding and re-downloading citation media,
 * going to the parent folder, creating a folder and opening a media info page.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using FTM.Connectivity;
using FTM.Data;
using FTM.Media.Views;
using FTM.Services;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.UI.CustomMessageBoxes;
using FTM.UI.MediaModule.Views;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.SmartClient.Library;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

using WebServiceProxies;
using Settings = FTM.Shared.Settings;


namespace FTM.UI.MediaModule
{
	public class MediaCollectionMediaViewPresenter : Presenter<IMediaCollectionMediaView>
	{
		/// <summary>
		/// Set only through the MediaView setter; the handlers below use it without null checks, so
		/// the setter must run before any event arrives.
		/// </summary>
		FTM.Media.Views.MediaListView mediaView;
		/// <summary>
		/// Belongs to the latest collection load; cancelling it skips a count-update continuation
		/// from an earlier load that has not started yet.
		/// </summary>
		private CancellationTokenSource _cts;
		[ServiceDependency]
		public TaldaTor.Shared.Interfaces.IDataService DataService { get; set; }

		[EventPublication("GlobalRefresh")]
		public event EventHandler<System.EventArgs> GlobalRefresh;

		[EventPublication("MediaFoldersSelected")]
		public event EventHandler<FTM.Shared.EventArgs<IList<IMedia>>> MediaFoldersSelected;

		[EventPublication("MediaFolderOpen")]
		public event EventHandler<FTM.Shared.EventArgs<int>> MediaFolderOpen;

		public FTM.Media.Views.MediaListView MediaView
		{
			set
			{
				mediaView = value;
				// DataService must already be injected when this setter runs; the cast throws if
				// the service does not implement IMediaContainer.
				mediaView.MediaContainer = (TaldaTor.Shared.Interfaces.IMediaContainer)DataService;
				base.WorkItem.Items.Add(mediaView);
			}
		}

        public override void OnBuiltUp(string id)
        {
			// Paired with the removal in OnTearingDown so the torn-down presenter is not kept
			// alive by the work item's Activated event.
			base.WorkItem.Activated += WorkItem_Activated;
            base.OnBuiltUp(id);
        }

        public override void OnTearingDown()
        {
			base.WorkItem.Activated -= WorkItem_Activated;
            base.OnTearingDown();
        }
		
		[EventSubscription("MediaCollectionLoad", ThreadOption.UserInterface)]
        public void MediaCollectionLoad(object sender, FTM.Shared.EventArgs<Tuple<FTM.Data.Sort.IFtmMediaSortedList, IList<IMedia>, bool>> args)
        {
            if (args.Data == null)
            {
                return;
            }

            // Loads that arrive while the work item is inactive are dropped, not queued.
            if (base.WorkItem.Status == WorkItemStatus.Active)
            {
				FTM.Data.Sort.IFtmMediaSortedList mediaList = args.Data.Item1;
				IList<IMedia> selectedMedia = args.Data.Item2;
				if (mediaList != null)
				{
                    // Example: two loads arrive in quick succession; the first token is cancelled,
                    // so only the second load's counts reach the view if the first continuation
                    // had not begun.
                    _cts?.Cancel();
                    _cts?.Dispose();
                    _cts = new CancellationTokenSource();
                    // The continuation is scheduled on the context captured here, the UI thread
                    // for this subscription, so view updates happen on that thread.
                    mediaView.InitializeView(mediaList, selectedMedia).ContinueWith(_ =>
                    {
                        base.View.UpdateItemCount(mediaView.MediaCollection.Count);
                        base.View.UpdateSelectedItemCount(selectedMedia.Count);
                    }, _cts.Token, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
                }
				else
				{
					// A null list empties the view and resets both counts to zero rather than
					// keeping stale items.
					mediaView.MediaCollection.Clear();
					mediaView.InitializeMediaControl();
					base.View.UpdateItemCount(0);
					base.View.UpdateSelectedItemCount(0);
				}
			}
		}

		[EventSubscription("MediaSelected", ThreadOption.UserInterface)]
		public void HandleMediaSelected(object sender, MediaEventArgs args)
		{
			// prevent a recursive loop
			if (sender == this)
				return;
			mediaView.SelectedItems = args.Media;
			if (args.Media?.Any() == true)
			{
				// Event publishing is switched off while selecting so the view does not publish
				// the selection again; the finally block restores the previous flag even if
				// selection throws.
				bool publishEvents = mediaView.PublishEvents;
				mediaView.PublishEvents = false;
                try
                {
                    mediaView.SelectMediaItems(args.Media);
                }
                finally
                {
                    mediaView.PublishEvents = publishEvents;
                }
            }
			base.View.UpdateItemCount(mediaView.MediaCollection.Count);
			base.View.UpdateSelectedItemCount(mediaView.SelectedItems.Count);
			// Only folder items go out, and null entries drop out because m?.IsFolder == true is
			// false for null; nothing is published for a null or empty selection.
			if (args.Media?.Any() == true)
				MediaFoldersSelected?.Invoke(this, new FTM.Shared.EventArgs<IList<IMedia>>(args.Media.Where(m => m?.IsFolder == true).ToList()));
		}

		[EventSubscription("MediaCollectionBusy", ThreadOption.UserInterface)]
		public void HandleMediaCollectionBusy(object sender, FTM.Shared.EventArgs<bool> args)
		{
			mediaView.ShowBusy(args.Data);
		}
		
		[EventSubscription("MediaAdded", ThreadOption.UserInterface)]
		public void HandleMediaAdded(object sender, MediaEventArgs args)
		{
			// return if the event was triggered by this presenter -- no need to refresh twice
			if (sender == this)
				return;
			mediaView.ShowBusy(true);
			// The view shows busy until the reloaded collection's continuation finishes on the UI
			// thread.
			mediaView.MediaCollection.UpdateCollection(true).ContinueWith(t =>
			{
				mediaView.InitializeMediaControl();
				mediaView.SelectedItems = args.Media;
				// The new items become the selection; with no items nothing is selected in the
				// control.
				if (args.Media.Count > 0)
					mediaView.SelectMediaItems(args.Media);
				mediaView.Focus();
				base.View.UpdateItemCount(mediaView.MediaCollection.Count);
				base.View.UpdateSelectedItemCount(mediaView.SelectedItems.Count);
				mediaView.ShowBusy(false);
			}, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
		}

		[EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
		public void HandleMediaDeleted(object sender, MediaEventArgs args)
		{
			// return if the event was triggered by this presenter -- no need to refresh twice
			if (sender == this)
				return;
            // The first selected item's ID is taken before the selection is cleared; with nothing
            // selected it falls back to 0, which is then passed to RestoreSelection.
            MediaID selectedId = mediaView.SelectedItems.FirstOrDefault()?.ID ?? (MediaID)0;

			mediaView.ShowBusy(true);
            mediaView.SelectedItems = null;
			mediaView.MediaCollection.UpdateCollection(false).ContinueWith(t =>
			{
				mediaView.InitializeMediaControl();
				mediaView.RestoreSelection((int)selectedId);
				mediaView.Focus();
                base.View.UpdateItemCount(mediaView.MediaCollection.Count);
                base.View.UpdateSelectedItemCount(mediaView.SelectedItems.Count);
				mediaView.ShowBusy(false);
			}, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
		}

		[EventSubscription("MediaSizeChanged", ThreadOption.UserInterface)]
		public void MediaSizeChanged(object sender, FTM.Shared.EventArgs<MediaSize> args)
		{
			base.View.ChangeThumbsize(args.Data);
		}
		
		[EventSubscription("FocusMediaCollectionMediaView", ThreadOption.UserInterface)]
		public void FocusMediaCollectionMediaView(object sender, System.EventArgs args)
		{
			mediaView.Focus();
		}

		[EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
		public void ProgramSettingsChanged(object sender, FTM.Shared.EventArgs<FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged> args)
		{
			base.View.PreferencesChanged(args.Data);
		}

		[EventSubscription("SyncUIComplete", ThreadOption.UserInterface)]
		public void HandleSyncComplete(object sender, FTM.Shared.EventArgs<FtmSyncState> args)
		{
			// Only tree refreshes and user downloads of media and data refresh the view's sync
			// state; other completed sync types are ignored.
			if (args.Data.TaskType == FTM.Shared.SyncType.TreeRefresh ||
				args.Data.TaskType == FTM.Shared.SyncType.UserDownloadedMediaAndData)
			{
				base.View.SyncStateChanged();
			}
		}

        [EventSubscription("SyncOnlineChanged", ThreadOption.UserInterface)]
        public void HandleSyncOnlineChanged(object sender, EventArgs e)
        {
            // Unlike sync completion, online changes are passed to the view only while the work
            // item is active.
            if (base.WorkItem.Status == WorkItemStatus.Active)
            {
                base.View.SyncStateChanged();
            }
        }

        [EventSubscription("CurrentMediaFolderIdChanged", ThreadOption.UserInterface)]
        public void HandleCurrentMediaFolderIdChanged(object sender, FTM.Shared.EventArgs<int> args)
        {
            base.View.CurrentMediaFolderIdChanged(args.Data);
        }

        /// <summary>
        /// Checks run in order: a running media transfer, login (one login attempt is made if not
        /// logged in), the citation download setting, then the options dialog; each failure or
        /// cancel returns before the fix dialog opens.
        /// </summary>
        internal void OnFixMedia()
        {
            if (GlobalVars.MediaTransferInProgress)
            {
                MessageBox.Show(GlobalStrings.MediaIsCurrentlyBeingDownloadedAsResultOfTreeSyncProcess, GlobalStrings.MediaIsDownloading, MessageBoxButtons.OK);
                return;
            }
            bool downloadAll = false;
			if (!FTMSecurity.IsLoggedIn && !FTMSecurity.Login(false))
			{
                MessageBox.Show(GlobalStrings.OnlineConnectionRequired, GlobalStrings.DownloadFenberaCitationMedia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (!Settings.Default.SyncCanDownloadVeldaniaCitationMedia)
            {
                MessageBox.Show(GlobalStrings.SyncDownloadVeldaniaCitationMediaNoSupported, GlobalStrings.DownloadFenberaCitationMedia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            using (var msg = new MediaCollectionMediaView.MediaDownloadOptionsMessageBox())
            {
                if (msg.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }

                // Any chosen option other than All keeps only citations with missing or no media,
                // filtered below.
                downloadAll = msg.OptionChosen == MediaCollectionMediaView.MediaDownloadOptionsMessageBox.DownloadOption.All;
            }
			using (var fixMediaDialog = base.WorkItem.Items.AddNew<FixMediaDialog>())
			{
				// Only citations whose PID is valid are offered.
				var citations = DataService.Citations.GetAll().Where(c => c.PID.IsValid).ToList();
                if (!downloadAll)
                {
                    // The loop runs backwards so RemoveAt does not shift entries not yet visited.
                    for (var idx = citations.Count - 1; idx >= 0; idx--)
                    {
                        var c = citations[idx] as TaldaTor.Shared.Interfaces.IMediaContainer;
                        bool mediaFilesExist = false;
                        // The flag is true only when a citation has media and every file exists.
                        // Example: two files both present removes the citation; one file missing,
                        // or no media at all, keeps it.
                        if (c.Media.Count > 0)
                        {
                            foreach (var m in c.Media.GetAll())
                            {
                                if (!File.Exists(m.Filename))
                                {
                                    mediaFilesExist = false;
                                    break;
                                }

                                mediaFilesExist = true;
                            }
                        }
                        if (mediaFilesExist)
                        {
                            citations.RemoveAt(idx);
                        }
                    }
                }
				fixMediaDialog.Citations = new List<ICitation>(citations);
                fixMediaDialog.ShowDialog();
                // Raised after the dialog closes, whatever was done in it, so other modules reload
                // media.
                GlobalRefresh?.Invoke(this, new FTM.Shared.EventArgs<RefreshType>(RefreshType.Media));
            }
        }

        private void WorkItem_Activated(object sender, System.EventArgs args)
        {
            // Each activation refreshes the sync display and thumbnail size, which may have
            // changed while another work item was active.
            base.View.SyncStateChanged();
			base.View.UpdateThumbsize();
		}

        internal FtmSyncState GetSyncState()
        {
            // Passing true makes the lookup throw when no ISyncService is registered instead of
            // returning null.
            return base.WorkItem.RootWorkItem.Services.Get<ISyncService>(true).GetCurrentState();
        }

		internal void GoToParentFolder()
		{
			// Handlers of MediaFolderOpen receive -1 from here instead of a folder ID.
			MediaFolderOpen?.Invoke(this, new FTM.Shared.EventArgs<int>(-1));
		}

		internal void CreateNewFolder()
		{
			var activeWorkItem =
				((WorkItemActivationService)WorkItem.Services
				.Get<IWorkItemActivationService>())
				.ActiveWorkItem;
			// The folder command runs on the active work item, not this presenter's, inside the
			// scope of a VolatileState built on that work item's state.
			using (var vs = new VolatileState(activeWorkItem.State))
			{
				activeWorkItem.Commands["MediaCreateFolder"].Execute();
			}
		}
		internal void ShowMediaInfoPanel()
		{
			ConnectionState state = base.WorkItem.Services.Get<IConnectionManager>().ConnectionState;
			// Without an online connection only a no-network alert is shown.
			if (state != ConnectionState.Online)
			{
				FenberaCustomMessageBoxHelper.ShowNoNetworkAlert(base.WorkItem.Services.Get<UI.Common.Services.IFTMMessageBoxService>());
				return;
			}

            var syncService = base.WorkItem.RootWorkItem.Services.Get<ISyncService>();
            // With no service or no current state, the view's sync display is refreshed instead of
            // opening the panel.
            if (syncService?.GetCurrentState() == null)
            {
                base.View.SyncStateChanged();
                return;
            }

            var vectorService = base.WorkItem.RootWorkItem.Services.Get<ILocatorService>(true);
            // The endpoint is looked up with the tree ID's bytes from BitConverter, whose byte
            // order follows the machine's endianness.
            Endpoint endPoint = vectorService.GetEndpoint(Location.SYNCMEDIAINFO, BitConverter.GetBytes(syncService.GetCurrentState().TreeId));
			// The browser dialog opens only when an endpoint with a non-empty location is found;
			// otherwise nothing happens.
			if (endPoint != null && !string.IsNullOrEmpty(endPoint.Location))
			{
				FTM.UI.PlanModule.Views.ModalBrowserDialog dlg = new FTM.UI.PlanModule.Views.ModalBrowserDialog();
				dlg.Location = endPoint.Location;
				dlg.Width = 600;
				dlg.Height = 500;
				dlg.ShowDialog();
			}
		}
    }
}
