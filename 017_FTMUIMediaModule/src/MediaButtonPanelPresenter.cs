/*
 * Presents the media button panel by tracking the current media selection, album and category from
 * event-broker subscriptions and refreshing the view's button state when they change. Each button
 * action turns into either a work item command or a globally published report event, and each
 * action first checks that the owning work item is active. Commands that need the selection read
 * it from the work item's shared State under "SelectedMedia", which is written just before
 * Execute. Usage reports fall back to every media item in the selected category when there is no
 * usable selection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using FTM.Connectivity;
using FTM.Shared;
using static FTM.Shared.Utils;
using FTM.Shared.Utils.Instrumentation;
using FTM.UI.ContentModules.MediaModule.MediaButtonPanel;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using Sync.JALTALOR;
using TaldaTor.Shared.Interfaces;
using FTM.Data;
using TaldaTor.Shared;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.MediaModule
{
    /// <summary>
    /// A presenter for the media button panel
    /// </summary>
    public class MediaButtonPanelPresenter : Presenter<IMediaButtonPanel>
    {
        /// <summary>
        /// Report events are published globally; the item report carries only the first selected
        /// media item.
        /// </summary>
        [EventPublication("Publish_MediaItemReport", PublicationScope.Global)]
        public event EventHandler<EventArgs<IMedia>> Publish_MediaItemReport;

        [EventPublication("Publish_MediaUsageReport", PublicationScope.Global)]
        public event EventHandler<EventArgs<IList<IMedia>>> Publish_MediaUsageReport;

        [EventPublication("Publish_MediaErrorReport", PublicationScope.Global)]
        public event EventHandler<EventArgs> Publish_MediaErrorReport;

        /// <summary>
        /// The share variants pair the same payload with the caller's send flag.
        /// </summary>
        [EventPublication("Publish_Share_MediaItemReport", PublicationScope.Global)]
        public event EventHandler<EventArgs<System.Tuple<IMedia, bool>>> Publish_Share_MediaItemReport;

        [EventPublication("Publish_Share_MediaUsageReport", PublicationScope.Global)]
        public event EventHandler<EventArgs<System.Tuple<IList<IMedia>, bool>>> Publish_Share_MediaUsageReport;

        [EventPublication("Publish_Share_MediaErrorReport", PublicationScope.Global)]
        public event EventHandler<EventArgs<bool>> Publish_Share_MediaErrorReport;
     
        [ServiceDependency]
        public IDataService DataService { get; set; }   
    
        /// <summary>
        /// Replaced wholesale by MediaSelected and MediaAdded events; it may be null or empty, so
        /// callers check HasSelectedMedia before indexing.
        /// </summary>
        internal IList<IMedia> SelectedMedia { get; private set; }

        /// <summary>
        /// Set only by the MediaFilterAlbumSelected subscription.
        /// </summary>
        [State("SelectedAlbum")]
        internal IMedia SelectedAlbum { get; private set; }

        /// <summary>
        /// True only when the list exists, is non-empty and its first entry is not null; for
        /// example, a list holding one null entry gives false, which keeps the [0] lookups in the
        /// item report methods from returning null.
        /// </summary>
        internal bool HasSelectedMedia { get { return ((SelectedMedia != null) && (SelectedMedia.Count > 0) && (SelectedMedia[0] != null)); } }

        internal bool HasMedia
        {
            get
            {
                if (this.HasSelectedMedia)
                {
                    return true;
                }

                else
                {
                    // With no selection, asks the media collection whether the current category
                    // has any media; if the collection is not an IFtmMediaManager the
                    // null-conditional yields null and the result is false.
                    return (this.DataService.Media as IFtmMediaManager)?.HasMediaOfCategory(this._selectedCategory) ?? false;
                }
            }
        }

        /// <summary>
        /// Last category from MediaFilterCategorySelected; null until that event arrives.
        /// </summary>
        private string _selectedCategory;


        /// <summary>
        /// View ready method
        /// </summary>
        public override void OnViewReady()
        {
            // Buttons are refreshed before the base presenter's ready handling runs.
            this.View.UpdateButtonState();

            base.OnViewReady();
        }

        [EventSubscription("MediaSelected", ThreadOption.Caller)]
        [EventSubscription("MediaAdded", ThreadOption.Caller)]
        public void OnMediaSelected(object sender, MediaEventArgs args)
        {
            // The selection is stored even while the work item is inactive, so it is current when
            // the work item becomes active again; only the view refresh is skipped.
            this.SelectedMedia = args.Media;
            if (WorkItemStatus.Active == this.WorkItem.Status)
                this.View.UpdateButtonState();
        }

        [EventSubscription("MediaFilterAlbumSelected", ThreadOption.Caller)]
        public void OnMediaFilterAlbumSelected(object sender, EventArgs<IMedia> args)
        {
            this.SelectedAlbum = args.Data;
            if (WorkItemStatus.Active == this.WorkItem.Status)
                this.View.UpdateButtonState();

        }

        /// <summary>
        /// The stored selection is not cleared here; only the button state is recalculated.
        /// </summary>
        [EventSubscription("MediaDeleted", ThreadOption.Caller)]
        public void OnMediaDeleted(object sender, MediaEventArgs args)
        {
            if (WorkItemStatus.Active == this.WorkItem.Status)
                this.View.UpdateButtonState();
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.Caller)]
        public void OnProgramSettingsChanged(object sender, EventArgs<SettingsChanged> args)
        {
            // Settings changes reach the view regardless of work item status.
            this.View.PreferencesChanged(args.Data);
        }

        [EventSubscription("MediaFilterCategorySelected", ThreadOption.Caller)]
        public void OnMediaFilterCategorySelected(object sender, EventArgs<string> args)
        {
            // No button refresh follows; HasMedia reads this field again the next time it is
            // evaluated.
            this._selectedCategory = args.Data;
        }


        internal void PlayMedia()
        {
            if (this.WorkItem.Status == WorkItemStatus.Active)
                this.WorkItem.Commands["MediaPlayMedia"].Execute();
        }

        internal void DeleteMediaObject()
        {
            // Deletion needs a usable selection as well as an active work item.
            if(this.WorkItem.Status == WorkItemStatus.Active && this.HasSelectedMedia)
            {
                InstrumentationTracer.TraceEvent(TraceEventType.Information, (int)eInternalEventTraceId.UIActivity, "Media.Delete");
                // The delete command reads the selection from this State key, so it must be
                // written before Execute.
                this.WorkItem.State["SelectedMedia"] = this.SelectedMedia;
                this.WorkItem.Commands["MediaDeleteMedia"].Execute();
            }
        }

        internal void PrintMediaItem()
        {
            if (this.WorkItem.Status == WorkItemStatus.Active)
            {
                InstrumentationTracer.TraceEvent(TraceEventType.Information, (int)eInternalEventTraceId.UIActivity, "Media.Print");
                using (new VolatileState(this.WorkItem.State))
                {
                    this.WorkItem.State["SelectedMedia"] = this.SelectedMedia;
                    this.WorkItem.Commands["MediaPrintMedia"].Execute();
                }
            }
        }

        internal void PrintMediaItemReport()
        {
            if (this.WorkItem.Status == WorkItemStatus.Active && this.HasSelectedMedia)
            {
                // Only the first selected item is reported, even when several are selected.
                this.Publish_MediaItemReport.Raise(this, new EventArgs<IMedia>(this.SelectedMedia[0]));
            }
        }

        internal void PrintMediaUsageReport()
        {
            if (this.WorkItem.Status == WorkItemStatus.Active)
            {
                // Category fallback: with no usable selection and a non-empty category, every
                // media item matching the category filter is copied into a new list; otherwise
                // SelectedMedia is published as it stands, which can be null or empty when neither
                // applies.
                if (!this.HasSelectedMedia && !string.IsNullOrEmpty(this._selectedCategory))
                {
                    IList<IMedia> media = new List<IMedia>();
                    media.AddRange(this.DataService.Media.FindAll(this.DataService.FilterMedia_ByCategory(this._selectedCategory)));
                    this.Publish_MediaUsageReport.Raise(this, new EventArgs<IList<IMedia>>(media));
                }
                else
                {
                    this.Publish_MediaUsageReport.Raise(this, new EventArgs<IList<IMedia>>(this.SelectedMedia));
                }
            }
        }

        internal void ShareMediaItemReport(bool send)
        {
            if (this.WorkItem.Status == WorkItemStatus.Active && this.HasSelectedMedia)
            {
                // The payload is a tuple of the first selected item and the send flag.
                this.Publish_Share_MediaItemReport.Raise(this, new EventArgs<System.Tuple<IMedia, bool>>(System.Tuple.Create(this.SelectedMedia[0], send)));
            }
        }

        internal void ShareMediaUsageReport(bool send)
        {
            if (this.WorkItem.Status == WorkItemStatus.Active)
            {
                // Same category fallback as PrintMediaUsageReport, with the send flag added to the
                // published tuple.
                if (!this.HasSelectedMedia && !string.IsNullOrEmpty(this._selectedCategory))
                {
                    IList<IMedia> media = new List<IMedia>();
                    media.AddRange(this.DataService.Media.FindAll(this.DataService.FilterMedia_ByCategory(this._selectedCategory)));
                    this.Publish_Share_MediaUsageReport.Raise(this, new EventArgs<System.Tuple<IList<IMedia>, bool>>(System.Tuple.Create(media, send)));
                }
                else
                {
                    this.Publish_Share_MediaUsageReport.Raise(this, new EventArgs<System.Tuple<IList<IMedia>, bool>>(System.Tuple.Create(this.SelectedMedia, send)));
                }
            }
        }

        internal void UploadToFenbera()
        {
            if(this.WorkItem.Status == WorkItemStatus.Active)
            {
                using (new VolatileState(this.WorkItem.State))
                {
                    // The upload command reads the selection from this State key.
                    this.WorkItem.State["SelectedMedia"] = this.SelectedMedia;
                    this.WorkItem.Commands["UploadToFenbera"].Execute();
                }
            }
        }

        internal void ShowAddMediaDialog()
        {
            if(this.WorkItem.Status == WorkItemStatus.Active)
            {
                InstrumentationTracer.TraceEvent(TraceEventType.Information, (int)eInternalEventTraceId.UIActivity, "Media.Add");
                using (new VolatileState(this.WorkItem.State))
                {
                    // Both keys are reset to null before the command runs, so it sees no file or
                    // container values left from earlier actions.
                    this.WorkItem.State["SelectedMediaFiles"] = null;
                    this.WorkItem.State["SelectedMediaContainer"] = null;
                    this.WorkItem.Commands["MediaNewMedia"].Execute();
                }
            }
        }

        internal void ImportAlbumWALKFromTV()
        {
            if (this.WorkItem.Status == WorkItemStatus.Active)
            {
                // The gallery opens only when CanDownloadAWALKFromTV passes its read-only,
                // connectivity and login checks.
                if (this.CanDownloadAWALKFromTV())
                {
                    using (new VolatileState(this.WorkItem.State))
                    {
                        var command = this.WorkItem.Commands["OpenAlbumWalkGallery"];
                        // The command lookup is null-checked, and its status is set to Enabled
                        // before Execute.
                        if (command != null)
                        {
                            command.Status = CommandStatus.Enabled;
                            command.Execute();
                        }
                    }
                }
            }
        }

        internal void ShowScanImageDialog()
        {
            if (this.WorkItem.Status == WorkItemStatus.Active)
            {
                InstrumentationTracer.TraceEvent(TraceEventType.Information, (int)eInternalEventTraceId.UIActivity, "Media.Scan");
                using (new VolatileState(this.WorkItem.State))
                {
                    // Only the container key is cleared here; the scan command is given no file
                    // key.
                    this.WorkItem.State["SelectedMediaContainer"] = null;
                    this.WorkItem.Commands["MediaScanImage"].Execute();
                }
            }
        }

        internal void LaunchStoryDialog()
        {
            if (this.WorkItem.Status == WorkItemStatus.Active)
            {
                InstrumentationTracer.TraceEvent(TraceEventType.Information, (int)eInternalEventTraceId.UIActivity, "Media.NewSmartStory");
                using (new VolatileState(this.WorkItem.State))
                {
                    // The container key is reset so the story dialog starts without a container
                    // from an earlier action.
                    this.WorkItem.State["SelectedMediaContainer"] = null;
                    this.WorkItem.Commands["LaunchStoryDialog"].Execute();
                }
            }
        }

        internal bool CanDownloadAWALKFromTV()
        {
            // Checks run in order: a read-only data service returns false, while a missing
            // IDataService passes this step, because a null IsReadOnly does not equal true.
            if (this.WorkItem.Services.Get<IDataService>()?.IsReadOnly == true)
                return false;

            IConnectionManager connectivityService = this.WorkItem.Services.Get<IConnectionManager>();
            // A missing connection manager counts the same as being offline.
            if (connectivityService == null || connectivityService.ConnectionState != ConnectionState.Online)
                return false;

            // The cloud sync service comes from the root work item rather than this work item.
            ICloudSyncService cloudService = this.WorkItem.RootWorkItem.Services.Get<ICloudSyncService>();
            if (!cloudService.IsLoggedIn)
                return false;

            return true;
        }

        internal void PrintMediaErrorReport()
        {
            if (this.WorkItem.Status == WorkItemStatus.Active)
            {
                // The error report event carries no data; EventArgs.Empty is sent.
                this.Publish_MediaErrorReport.Raise(this, EventArgs.Empty);
            }
        }

        internal void ShareMediaErrorReport(bool send)
        {
            if (this.WorkItem.Status == WorkItemStatus.Active)
            {
                // Only the send flag travels with this event.
                this.Publish_Share_MediaErrorReport.Raise(this, new EventArgs<bool>(send));
            }
        }
    }
}
