using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

using FTM.Data.Commands.Media;
using FTM.Shared;
using FTM.Shared.Commands;
using static FTM.Shared.Utils;
using FTM.UI.Common;

namespace FTM.Media.Views {
  /// <summary>
  /// Presenter class for MediaViewerDialog.
  /// </summary>
  public class MediaViewerDialogPresenter : Presenter<MediaViewerDialog> {

    //============================================================
    // Properties.
    //============================================================

    /// <summary>
    /// Exposes the Data Service to the view's presenter.
    /// </summary>
    [ServiceDependency]
    public IDataService DataService { get; set; }

    /// <summary>
    /// Get/set the IMedia object displayed in the dialog.
    /// </summary>
    internal IMedia Media { get; set; }

    /// <summary>
    /// Boolean test whether the media is linked to anything.
    /// </summary>
    internal bool HasLinks {
      // Queries the data service on every read; callers should not read it in a tight loop.
      get { return 0 < this.DataService.Media.GetReferences(this.Media).Count; }
    }

    /// <summary>
    /// Boolean test whether the media has any notes with content.
    /// </summary>
    internal bool HasNotes {
      get {
        // Assumes every media item is an INoteContainer; a media type that is not would throw
        // here.
        INoteContainer notes = this.Media as INoteContainer;
        // Only the first note's text is checked, so later notes with text do not count when the
        // first is empty.
        return 0 < notes.Notes.Count && !String.IsNullOrEmpty(
          notes.Notes.GetAll()[0].Text);
      }
    }


    //============================================================
    // Events.
    //============================================================

    /// <summary>
    /// Event published when the media is changed.
    /// </summary>
    [EventPublication("MediaChanged", PublicationScope.Global)]
    public event EventHandler<EventArgs<Tuple<MediaEventArgs, bool>>> MediaChanged;


    //============================================================
    // Event Handlers.
    //============================================================

    /// <summary>
    /// Instrument change to the media by updating the view if
    /// it is the same object being modified.
    /// </summary>
    [EventSubscription("MediaChanged", ThreadOption.UserInterface)]
    public void OnMediaChanged(object sender, EventArgs<Tuple<MediaEventArgs, bool>> args) {
      // Ignores its own publications and updates that do not include this item, so the view is not
      // reloaded twice for its own edits.
      if (sender != this && this.Media != null && args.Data != null && args.Data.Item1.Media.SingleOrDefault(m => m.ID == this.Media.ID) != null) {
        // Takes the object from the event so the view shows the updated instance; SingleOrDefault
        // throws if the list holds the same ID twice.
        this.Media = args.Data.Item1.Media.SingleOrDefault(m => m.ID == this.Media.ID);
        View.UpdateView();
      }
    }

    /// <summary>
    /// Update view in case media tags change.
    /// </summary>
    [EventSubscription("TagAdded", ThreadOption.UserInterface)]
    [EventSubscription("TagDeleted", ThreadOption.UserInterface)]
    [EventSubscription("TagChanged", ThreadOption.UserInterface)]
    public void HandleTagChanged(object sender, EventArgs args) {
      // Tags can change from any work item, so every tag event redraws regardless of which media
      // it touched.
      View.UpdateView();
    }


    //============================================================
    // Methods.
    //============================================================

    /// <summary>
    /// Open the category dialog.
    /// </summary>
    internal void ShowCategoriesDialog() {
      InstrumentationTracer.TraceEvent(
        TraceEventType.Information, (int)EventTypes.Media, "Media.Categorize");
      // Disposing the VolatileState removes the keys set inside the block, so they do not leak
      // into later commands.
      using (VolatileState vs = new VolatileState(this.WorkItem.State)) {
        this.WorkItem.State["SelectedCategories"] = this.Media.Categories;
        this.WorkItem.State["CategoryType"] = CategoryType.Media;

        // Used for setting the appropriate text on the buttons.
        this.WorkItem.RootWorkItem.State["SelectedMedia"] = MediaToList(this.Media);

        // The command name must match its registration exactly, spelling included.
        this.WorkItem.Commands["CategoyEditCategories"].Execute();
      }
    }

    /// <summary>
    /// Open the media file using the external viewer.
    /// </summary>
    internal void OpenMediaFile() {
      InstrumentationTracer.TraceEvent(
        TraceEventType.Information, (int)EventTypes.Media, "Media.Open");
      using (VolatileState vs = new VolatileState(this.WorkItem.State)) {
        this.WorkItem.State["SelectedMedia"] = MediaToList(this.Media);
        this.WorkItem.Commands["MediaOpenMedia"].Execute();
      }
    }

    /// <summary>
    /// Send the command to pop up the media usage dialog.
    /// </summary>
    internal void ShowMediaUsage() {
      // The usage command is run on the active work item rather than this one, so the usage dialog
      // opens in the context that is currently active.
      WorkItem activeWorkItem =
        ((WorkItemActivationService)this.WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
      using (VolatileState volatileState = new VolatileState(activeWorkItem.State)) {
        // Linking is disabled so the usage dialog opened from here is view-only.
        activeWorkItem.State["MediaAllowLinking"] = false;
        activeWorkItem.State["SelectedMedia"] = MediaToList(this.Media);
        activeWorkItem.Commands["MediaViewUsage"].Execute();
      }
    }

    /// <summary>
    /// Show the notes for the media.
    /// </summary>
    internal void ShowMediaNotes() {
      if (this.Media != null) {
        WorkItem activeWorkItem =
          (this.WorkItem.Services.Get<IWorkItemActivationService>() as WorkItemActivationService
          ).ActiveWorkItem;
        ControlledWorkItem<NotesDialogController> nWorkItem =
          this.WorkItem.WorkItems.AddNew<ControlledWorkItem<NotesDialogController>>();
        nWorkItem.Controller.Title = GlobalStrings.MediaNote;
        nWorkItem.Controller.NoteContainer = this.Media as INoteContainer;
        nWorkItem.Controller.NoteType = NoteType.General;
        nWorkItem.Run();
        // Focus goes back to the work item that was active before the notes dialog ran.
        activeWorkItem.Activate();
      }
    }

    /// <summary>
    /// Open the file browser window to the directory/file of the media file.
    /// </summary>
    /// <param name="filepath">Path of the media.</param>
    internal void BrowseMediaFile(string filepath) {
      try {
        // Failures from the shell, such as a missing file, are ignored, so this never throws.
        Process.Start(filepath);
      }
      catch (Exception) {}
    }

    /// <summary>
    ///  Locate the missing media on disk.
    /// </summary>
    internal bool FindMissingMedia() {
      InstrumentationTracer.TraceEvent(
        TraceEventType.Information, (int)EventTypes.Media, "Media.FindMissing");

      return FindMediaHelper.FindMedia(WorkItem.RootWorkItem, this.Media);
    }

    /// <summary>
    /// Open the Media Item Report for the current media.
    /// </summary>
    internal void PrintMediaItemReport() {
      InstrumentationTracer.TraceEvent(
        TraceEventType.Information, (int)EventTypes.Media, "Media.Print");

      // Here a single IMedia is stored, not a list as elsewhere; the report command reads it in
      // that form.
      this.WorkItem.RootWorkItem.State["SelectedMedia"] = this.Media;
      this.WorkItem.RootWorkItem.Commands["MediaPrintMediaItemReport"].Execute();
    }

    /// <summary>
    /// Update the media item from the view and refresh the other media views.
    /// </summary>
    internal void UpdateMedia(string caption, string description, string date,
                              bool isPrivate, bool refresh,
                              IEnumerable<FTMCommand> mediaChanges) {
      // Media owned by another object lives in that owner's container, so the owner is searched
      // before the global data service.
      IMediaContainer dataService = DataService;
      IOwned owned = this.Media as IOwned;
      if (owned != null) {
        IMediaContainer tempMediaContainer = owned.Owner as IMediaContainer;
        if (tempMediaContainer != null) {
          dataService = tempMediaContainer;
        }
      }

      if (dataService == null || dataService.Media == null) {
        return;
      }

      // Edits go to the stored instance found by ID, which may differ from the one displayed.
      IMedia originalMedia = dataService.Media.Get(this.Media.ID);
      if (originalMedia == null) {
        return;
      }

      // The collected commands are grouped into one edit command so they undo together; disposing
      // it ends the group.
      using (CommandEditMedia cmdEditMedia = new CommandEditMedia()) {
        if (mediaChanges != null) {
          foreach (FTMCommand cmd in mediaChanges) {
            cmdEditMedia.Add(cmd);
          }
        }

        // These assignments happen inside the edit scope so they become part of the same undoable
        // edit.
        originalMedia.Caption = caption;
        originalMedia.Date = date;
        originalMedia.Description = description;
        originalMedia.IsPrivate = isPrivate;

        OnMediaChanged(originalMedia, refresh);
      }
    }

    /// <summary>
    /// Notify that the media has been changed.
    /// </summary>
    /// <param name="mediaItem">Altered media item.</param>
    /// <param name="mediaContentChanged">Whether the content was changed.</param>
    private void OnMediaChanged(IMedia mediaItem, bool mediaContentChanged) {
      if (mediaContentChanged && mediaItem != null) {
        // Content changes are flagged before the event so listeners see the new file state.
        mediaItem.MediaFileContentChanged();
      }

      if (MediaChanged != null) {
        InstrumentationTracer.TraceEvent(
          TraceEventType.Information, (int)EventTypes.Media, "Media.Edit");
        MediaChanged(this, new EventArgs<Tuple<MediaEventArgs, bool>>(
          Tuple.Create<MediaEventArgs, bool>(
          new MediaEventArgs(MediaEventArgs.MediaToList(mediaItem)), mediaContentChanged)));
      }

      if (mediaContentChanged) {
        // The thumbnail is rebuilt after listeners are told, only when content changed.
        FTM.Shared.Controls.ImageProcessing.ImageUtils.RefreshThumbnail(mediaItem);
      }
    }

    /// <summary>
    /// Convert a media object to a list containing that one object.
    /// </summary>
    private IList<IMedia> MediaToList(IMedia media) {
      List<IMedia> mediaList = new List<IMedia>(1);
      mediaList.Add(media);
      return mediaList;
    }
  }
}
