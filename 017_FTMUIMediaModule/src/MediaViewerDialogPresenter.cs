/*
 * Drives the media viewer dialog: it holds the item being shown, answers link and note queries,
 * and routes user actions through work item state and named commands. Edits are applied inside an
 * edit-media command and then announced through the global MediaChanged event. The presenter also
 * listens to MediaChanged and tag events to refresh its view, ignoring events it raised itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using FTM.Data;
using FTM.Data.Commands;
using FTM.Data.Commands.CommandCreators;
using FTM.Media;
using FTM.Shared;
using static FTM.Shared.Utils;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data.Commands.Media;
using FTM.Shared.Commands;
using FTM.UI.Common;

namespace FTM.UI.MediaModule
{
    public class MediaViewerDialogPresenter : Presenter<MediaViewerDialog>
    {
        #region EVENTS
        [EventPublication("MediaChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<MediaEventArgs, bool>>> MediaChanged;
        #endregion

        #region DEPENDENCIES
        [ServiceDependency]
        public IDataService DataService { get; set; }
        #endregion

        #region MEMBERS

        internal IMedia Media { get; set; }

        internal bool HasLinks
        {
            // Queries the data service on every read, so the result follows the current reference
            // list.
            get { return 0 < DataService.Media.GetReferences(Media).Count; }
        }

        internal bool HasNotes
        {
            get
            {
                // Assumes Media implements INoteContainer and looks only at the first note: one
                // note with empty text counts as no notes.
                var container = Media as INoteContainer;
                return 0 < container.Notes.Count && !string.IsNullOrEmpty(container.Notes.GetAll()[0].Text);
            }
        }

        #endregion

        #region EVENTBROKER HANDLERS
        [EventSubscription("MediaChanged", ThreadOption.UserInterface)]
        public void OnMediaChanged(object sender, EventArgs<Tuple<MediaEventArgs, bool>> args)
        {
            // Reacts only to events from other senders that contain an item with the same ID.
            // SingleOrDefault throws if two items in the event share that ID.
            if (!ReferenceEquals(sender, this) &&
                Media != null &&
                args.Data != null &&
                args.Data.Item1.Media.SingleOrDefault(m => m.ID == Media.ID) != null)
            {
                // update internal reference
                Media = args.Data.Item1.Media.SingleOrDefault(m => m.ID == Media.ID);
                View.UpdateView();
            }
        }

        [EventSubscription("TagAdded", ThreadOption.UserInterface)]
        [EventSubscription("TagDeleted", ThreadOption.UserInterface)]
        [EventSubscription("TagChanged", ThreadOption.UserInterface)]
        public void HandleTagChanged(object sender, EventArgs args)
        {
            View.UpdateView();
        }
        #endregion
        #region METHODS

        internal void ShowCategoriesDialog()
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Categorize", null);

            using (new VolatileState(WorkItem.State))
            {
                WorkItem.State["SelectedCategories"] = Media.Categories;
                WorkItem.State["CategoryType"] = CategoryType.Media;
                // The selection goes into the root work item's state, while the category settings
                // go into this work item's state.
                WorkItem.RootWorkItem.State["SelectedMedia"] = MediaToList(Media);
                WorkItem.Commands["CategoyEditCategories"].Execute();
            }
        }

        internal void OpenMediaFile()
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Open", null);

            using (new VolatileState(WorkItem.State))
            {
                WorkItem.State["SelectedMedia"] = MediaToList(Media);
                WorkItem.Commands["MediaOpenMedia"].Execute();
            }
        }

        internal void ShowMediaUsage(bool allowMediaUnlink = true)
        {
            // Writes state onto whichever work item is active, not this presenter's own, so the
            // usage command reads it from there.
            var workItem = (WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>();
            var currentWorkItem = workItem.ActiveWorkItem;

            using (new VolatileState(currentWorkItem.State))
            {
                currentWorkItem.State["MediaAllowLinking"] = allowMediaUnlink;
                currentWorkItem.State["SelectedMedia"] = MediaToList(Media);
                currentWorkItem.Commands["MediaViewUsage"].Execute();
            }
        }

        internal void ShowMediaNotes()
        {
            if (Media != null)
            {
                var workItem = WorkItem.Services.Get<IWorkItemActivationService>() as WorkItemActivationService;
                var currentWorkItem = workItem.ActiveWorkItem;

                var controlledWorkItem = WorkItem.WorkItems.AddNew<ControlledWorkItem<NotesDialogController>>();
                controlledWorkItem.Controller.Title = GlobalStrings.MediaNote;
                controlledWorkItem.Controller.NoteContainer = Media as INoteContainer;
                controlledWorkItem.Controller.NoteType = NoteType.Media;
                controlledWorkItem.Run();

                // Re-activates the work item that was active before the notes dialog was run,
                // since adding and running the dialog work item can change the active one.
                currentWorkItem.Activate();
            }
        }

        internal void BrowseMediaFile(string filepath)
        {
            try
            {
                // Launches the path through the shell; any failure, such as a missing file or no
                // associated program, is swallowed with no feedback.
                Process.Start(filepath);
            }
            catch (Exception) { }
        }

        internal bool FindMissingMedia()
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.FindMissing", null);

            // On success the item is republished with the content-changed flag, so its file
            // content is refreshed, and the view is redrawn.
            if (FindMediaHelper.FindMedia(WorkItem.RootWorkItem, Media))
            {
                OnMediaChanged(Media, true);
                View.UpdateView();
                return true;
            }

            return false;
        }

        internal void PrintMediaItemReport()
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Print", null);

            // Stores a single IMedia here, unlike the other actions, which store a one-item list.
            WorkItem.RootWorkItem.State["SelectedMedia"] = Media;
            WorkItem.RootWorkItem.Commands["MediaPrintMediaItemReport"].Execute();
        }

        internal void UpdateMedia(string caption, string description, string date, 
            bool isPrivate, string watermarkName, bool refresh, IEnumerable<FTMCommand> mediaChanges)
        {
            IMediaContainer dataService = DataService;
            // An item owned by a media container is looked up in that owner; otherwise the data
            // service is used.
            if (Media is IOwned owned && owned.Owner is IMediaContainer)
            {
                dataService = (IMediaContainer)owned.Owner;
            }

            if (dataService == null || dataService.Media == null)
            {
                return;
            }

            // Re-fetches by ID so the edit applies to the container's instance; an ID not found
            // there ends the method with no change.
            var media = dataService.Media.Get(Media.ID);
            if (media == null)
            {
                return;
            }

            // we need to call BeginEdit() of media to make rename work
            var mediaList = new List<IMedia>();
            mediaList.Add(media);
            // Extra commands are added to the command boundary before the properties are set, so
            // all of them fall inside this one edit command.
            using (var mediaEdit = MediaCommandCreator.Create<Data.Commands.Media.CommandEditMedia>(mediaList, null, true, true)) 
            {     
                if (mediaChanges != null)
                {
                    foreach(var change in mediaChanges)
                    {
                        ((CommandBoundary)mediaEdit).Add(change);
                    }
                }
                media.Caption = caption;
                media.Date = date;
                media.Description = description;
                media.IsPrivate = isPrivate;

                // Published inside the using block, before the edit command is disposed.
                OnMediaChanged(media, refresh); 
             }
        }

        #endregion
        #region HELPER METHODS
        /// <summary>
        /// When content changed, the item recomputes its file content data before the event goes
        /// out; the event is raised only if someone subscribes.
        /// </summary>
        private void OnMediaChanged(IMedia mediaItem, bool mediaContentChanged)
        {
            // check if the media content has changed if yes notify about new media content 
            if (mediaContentChanged && mediaItem != null)
            {
                // calculates file hash content for the media; if the media file exists
                mediaItem.MediaFileContentChanged();
            }

            if (MediaChanged != null)
            {
                InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Edit", null);

                MediaChanged(this, new EventArgs<Tuple<MediaEventArgs, bool>>(Tuple.Create(new MediaEventArgs(MediaEventArgs.MediaToList(mediaItem)), mediaContentChanged)));
            }
        }

        /// <summary>
        /// Unlike MediaCollection.MediaToList, a null item gives a one-element list holding null
        /// instead of an empty list.
        /// </summary>
        private IList<IMedia> MediaToList(IMedia media)
        {
            var list = new List<IMedia>(1);
            list.Add(media);
            return list;
        }

        #endregion
    }
}
