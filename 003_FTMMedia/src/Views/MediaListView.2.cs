/*
 * Shows media thumbnails in a virtual-mode grid inside a user control and passes the user's
 * commands to a presenter. The grid (_mediaControl) draws items from _mediaCollection. When the
 * collection reports a change, or the thumbnail size changes, BindMediaCollection rebinds the grid
 * on the UI thread and cancels any bind still waiting. Selection moves from the grid or the
 * collection into OnSelectedItemsChanged, which tells the presenter when publishing is on and
 * raises SelectedItemsChanged. Keyboard shortcuts, double clicks, drag-and-drop and context-menu
 * items all end in presenter calls, gated by the Allow flags, the data service's read-only state
 * and the ContextMenuOptions flags, so the presenter must be injected before most commands run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FTM.Data;
using FTM.Data.NextDB.Citations;
using FTM.Data.Sort;
using FTM.Media.Views.Internal;
using FTM.Media.Views.Helpers;
using FTM.Media.UIContexts.Events;
using FTM.Shared;
using FTM.Shared.Properties;
using static FTM.Shared.Utils;
using InstallerLib;
using Media;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using MediaData = TaldaTor.Shared.Interfaces.MediaData;
using MediaID = TaldaTor.Shared.Interfaces.MediaID;
using Color = System.Drawing.Color;
using Cursors = System.Windows.Forms.Cursors;
using DragEventArgs = System.Windows.Forms.DragEventArgs;
using KeyEventArgs = System.Windows.Forms.KeyEventArgs;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace FTM.Media.Views {
  /// <summary>
  /// User control that keeps the grid, its selection and its context menu in step with a presenter.
  /// Its public members either write straight through to the grid or call the presenter.
  /// </summary>
  [SmartPart]
  [ToolboxItem(false)]
  public class MediaListView : UserControl, IMediaListView
  {
    /// <summary>
    /// The grid that draws the items, the presenter that carries out media commands, and the
    /// collection the grid is bound to. The keyboard commands read their selection from the
    /// collection.
    /// </summary>
    private MediaListViewControl _mediaControl;
    private MediaListViewPresenter _mediaPresenter;
    private MediaCollection _mediaCollection;


    private MediaSize _mediaSize;
    private bool _allowViewDetails,
      _allowDelete, _allowEdit;
    private bool _publishEvents;
    /// <summary>
    /// False until the collection first raises CollectionChanged. Until then BindMediaCollection
    /// returns without binding, and the size already stored in _mediaSize is used by the first bind
    /// after the collection is ready.
    /// </summary>
    private bool _mediaCollectionReady;
    private LimitedConcurrencyLevelTaskScheduler _taskScheduler;
    private TaskFactory _taskFactory;
    /// <summary>
    /// Belongs to the latest bind. Each BindMediaCollection call cancels and replaces it, so a bind
    /// still queued is skipped and a running one stops at its next token check.
    /// </summary>
    private CancellationTokenSource _lastCancellationTokenSource;
    private MenuOptions _menuOptions;
    private PictureBox pictLoading;
    private bool progressLoaded = false;
    private ContextMenuStrip contextMenuStrip;
    private ToolStripMenuItem addNewMediaMenuItem;
    private ToolStripMenuItem linkToExistingMediaMenuItem;
    private ToolStripMenuItem scanMediaMenuItem;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem viewMediaDetailsMenuItem;
    private ToolStripMenuItem openMediaFileMenuItem;
    private ToolStripMenuItem pasteMediaMenuItem;
    private ToolStripMenuItem copyMediaMenuItem;
    private ToolStripMenuItem deleteMediaMenuItem;
    private ToolStripMenuItem renameMediaFileMenuItem;
    private ToolStripMenuItem viewMediaUsageMenuItem;
    private ToolStripMenuItem categorizeMediaMenuItem;
    private ToolStripMenuItem unlinkMediaMenuItem;
    private IContainer components;
    private ToolStripMenuItem printMenuItem;
    private ToolStripMenuItem printMediaMenuItem;
    private ToolStripMenuItem printMediaReportMenuItem;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripMenuItem linkToPersonMenuItem;
    private ToolStripMenuItem linkToSouceCitationMenuItem;
    private ToolStripSeparator linkToSeparator;
    private ToolStripMenuItem refreshThumbnailMenuItem;
    private ToolStripMenuItem thumbnailSizeMenuItem;
    private ToolStripMenuItem thumbnailSizeSmallMenuItem;
    private ToolStripMenuItem thumbnailSizeMediumMenuItem;
    private ToolStripMenuItem thumbnailSizeLargeMenuItem;
    private ToolStripMenuItem thumbnailSizeIconlMenuItem;
    private ToolStripMenuItem thumbnailSizeXLargeMenuItem;
    private ToolStripMenuItem typeANewStoryToolStripMenuItem;
    private ToolStripMenuItem createSlideshowMenuItem;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripMenuItem findMissingMediaMenuItem;
    private ToolStripMenuItem markPrivateMenuItem;
    private ToolStripSeparator resyncSeparator;
    private ToolStripMenuItem resyncToFenberaToolStripMenuItem;

    private ToolStripMenuItem setAsProfilePictureMenuItem;
    public MediaListView()
    {
      // InitializeComponent must run first because it creates contextMenuStrip and pictLoading,
      // which the grid setup and the Hide call below use.
      InitializeComponent();

      // The grid is built in code rather than in the designer method. It is read-only, has no
      // headers, edits only programmatically and scrolls only vertically.
      this._mediaControl = new MediaListViewControl();
      _mediaControl.AllowUserToAddRows = false;
      _mediaControl.AllowUserToDeleteRows = false;
      _mediaControl.AllowUserToOrderColumns = true;
      _mediaControl.AllowUserToResizeColumns = false;
      _mediaControl.AllowUserToResizeRows = false;
      _mediaControl.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
      _mediaControl.BackgroundColor = SystemColors.Window;
      _mediaControl.BorderStyle = BorderStyle.None;
      _mediaControl.CellBorderStyle = DataGridViewCellBorderStyle.None;
      _mediaControl.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
      _mediaControl.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      _mediaControl.ColumnHeadersVisible = false;
      _mediaControl.ContextMenuStrip = this.contextMenuStrip;
      _mediaControl.Dock = DockStyle.Fill;
      _mediaControl.EditMode = DataGridViewEditMode.EditProgrammatically;
      _mediaControl.Location = new Point(0, 0);
      _mediaControl.Name = @"listViewControl";
      _mediaControl.ReadOnly = true;
      _mediaControl.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
      _mediaControl.RowHeadersVisible = false;
      _mediaControl.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      _mediaControl.ScrollBars = ScrollBars.Vertical;
      _mediaControl.SelectionMode = DataGridViewSelectionMode.CellSelect;
      _mediaControl.ShowCellErrors = false;
      _mediaControl.ShowEditingIcon = false;
      _mediaControl.ShowRowErrors = false;
      _mediaControl.Size = new Size(747, 463);
      _mediaControl.TabIndex = 1;
      _mediaControl.VirtualMode = true;
      // Each grid event is routed to a handler below that ends in a presenter call, a collection
      // change or a selection update.
      _mediaControl.KeysPressed += mediaControl_KeysPressed;
      _mediaControl.CellDoubleClick += mediaControl_CellDoubleClick;
      _mediaControl.MediaItemSelected += mediaControl_MediaItemSelected;
      _mediaControl.ItemsDragged += mediaControl_ItemsDragged;
      _mediaControl.ItemsDropped += mediaControl_ItemsDropped;
      _mediaControl.ItemsRelinking += mediaControl_ItemsRelinking;
      _mediaControl.ItemsRelinked += mediaControl_ItemsRelinked;
      _mediaControl.MouseEnter += mediaControl_MouseEnter;
      _mediaControl.KeyUp += mediaControl_KeyUp;
      // The grid is added after pictLoading, so the loading picture sits in front in z-order and
      // covers the grid whenever ShowBusy shows it.
      Controls.Add(_mediaControl);

      this.pictLoading.Hide();
      // These setters come after the grid exists because MultipleSelect writes straight through to
      // _mediaControl.
      this.AllowDelete = true;
      this.PublishEvents = true;
      this.MultipleSelect = true;
      this.ShowContextMenu = true;
      MediaCache.MissingFont = this.Font;
      MediaCache.MissingText = Properties.Resources.MediaMissing;

      // With these defaults the menu shows the add, edit, categorize, print and link-to groups.
      // Usage, Link, Unlink, Privatize, Find and Slideshow items stay hidden until a caller adds
      // their flags.
      this.ContextMenuOptions = MenuOptions.Add
        | MenuOptions.Edit
        | MenuOptions.Categorize
        | MenuOptions.Print
        | MenuOptions.LinkTo;

      // The collection starts not ready. The subscribed handler sets the ready flag and binds the
      // grid each time the collection fires.
      this._mediaCollection = new MediaCollection();
      this._mediaCollectionReady = false;
      this._mediaCollection.CollectionChanged += mediaCollection_CollectionChanged;

      _taskScheduler = new LimitedConcurrencyLevelTaskScheduler(1, true);
      _taskFactory = new TaskFactory(_taskScheduler);
    }

    #region IMediaListView Members
    /// <summary>
    /// The presenter is injected through this setter, which also points the presenter back at this
    /// view. Most commands below call _mediaPresenter directly and need this to have run.
    /// </summary>
    [CreateNew]
    public MediaListViewPresenter Presenter {
      set {
        this._mediaPresenter = value;
        this._mediaPresenter.View = this;
      }
    }

    /// <summary>
    /// <see cref="IMediaContainer" />
    /// Allows the view to access the underlying data for the object
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IMediaContainer MediaContainer {
      // Reads come from the presenter, and the getter returns null if no presenter is set. Writes
      // go to both the presenter and the grid so the two share one container.
      get { return (_mediaPresenter == null) ? null : _mediaPresenter.MediaContainer; }
      set {
        if (_mediaPresenter != null) {
          _mediaPresenter.MediaContainer = value;
        }
        if (_mediaControl != null) {
          _mediaControl.MediaContainer = value;
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IMediaCollection MediaCollection {
      get { return _mediaCollection; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IList<IMedia> SelectedItems {
      // In single-select mode the selection is the collection's Selected list. In multi-select
      // mode it is read live from the grid, so the two sources can differ until a handler copies
      // one into the other.
      get {
        if (!this.MultipleSelect) {
          return this._mediaCollection == null ? null : this._mediaCollection.Selected;
        } else {
          return this._mediaControl == null ? null : this._mediaControl.SelectedItems;
        }
      }
      // The value is copied into a new list, so the caller's list is not kept. A null value clears
      // the selection instead of storing null.
      set {
        List<IMedia> media = new List<IMedia>();
        if (value != null) {
          media.AddRange(value);
        }
        this._mediaCollection.Selected = media;
      }
    }

    public MediaSize ImageSize {
      get { return this._mediaSize; }
      // Rebinds only on a real change. Setting the same size again does nothing, which avoids a
      // needless cancel-and-rebind.
      set {
        if(this._mediaSize != value) {
          this._mediaSize = value;
          this.BindMediaCollection();
        }
      }
    }

    public bool MultipleSelect {
      // With no grid the getter reports false. The setter has no such guard and needs the grid.
      get { return _mediaControl == null ? false : _mediaControl.MultiSelect; }
      set { _mediaControl.MultiSelect = value; }
    }

    public bool SelectFirstItem {
      get { return this._mediaControl.SelectFirstItem; }
      set { this._mediaControl.SelectFirstItem = value; }
    }

    public bool ShowToolTips {
      get { return this._mediaControl.ShowTooltips; }
      set { this._mediaControl.ShowTooltips = value; }
    }

    public bool ShowDetailsView { get; set; }

    public bool ShowContextMenu { get; set; }

    public ContextMenuStrip ContextMenu {
      get { return this.contextMenuStrip; }
      // The previous strip is disposed before being replaced. The new strip gets the same Opening
      // and Opened handlers as the designer strip, and the menu is turned on again.
      set {
        if(this.contextMenuStrip != null)
        {
          this.contextMenuStrip.Dispose();
          this.contextMenuStrip = null;
        }
        this.contextMenuStrip = value;
        if(value != null)
        {
          value.Opening += contextMenuStrip_Opening;
          value.Opened += contextMenuStrip_Opened;
        }
        _mediaControl.ContextMenuStrip = value;
        ShowContextMenu = true;
      }
    }

    public MenuOptions ContextMenuOptions {
      get { return _menuOptions; }
      set { _menuOptions = value; }
    }

    public bool PublishEvents {
      // When the presenter allows an override, its PublishOverride value replaces the local flag.
      // For example, a view set to false still publishes if the presenter overrides it with true.
      get {
        if(_mediaPresenter != null && _mediaPresenter.AllowPublishOverride) {
          return _mediaPresenter.PublishOverride;
        } else {
          return this._publishEvents;
        }
      }
      set { this._publishEvents = value; }
    }

    public bool AllowDuplicates {
      get { return this._mediaCollection.AllowDuplicates; }
      set { this._mediaCollection.AllowDuplicates = value; }
    }

    public bool AllowDragIn {
      get { return this._mediaControl.AllowDragIn; }
      set { this._mediaControl.AllowDragIn = value; }
    }

    public bool AllowDragOut {
      get { return this._mediaControl.AllowDragOut; }
      set { this._mediaControl.AllowDragOut = value; }
    }

    public bool AllowDragMove {
      get { return this._mediaControl.AllowDragMove; }
      set { this._mediaControl.AllowDragMove = value; }
    }

    public bool AllowDragBetween {
      get { return this._mediaControl.AllowDragBetween; }
      set { this._mediaControl.AllowDragBetween = value; }
    }

    public bool AllowAdd {
      get { return this._mediaControl.AllowAdd; }
      set { this._mediaControl.AllowAdd = value; }
    }

    public bool AllowDelete {
      // The stored flag is combined with the data service's read-only state, so a read-only
      // service always disables delete. Without a presenter only the flag counts.
      get {
        return _mediaPresenter != null
          ? _allowDelete && !this._mediaPresenter.DataService.IsReadOnly
          : _allowDelete;
      }
      set { this._allowDelete = value; }
    }

    public bool AllowEdit {
      get {
        return _mediaPresenter != null
          ? _allowEdit && !this._mediaPresenter.DataService.IsReadOnly
          : _allowEdit;
      }
      set { this._allowEdit = value; }
    }

    public bool AllowViewDetails {
      // The read-only check here uses the DataManager's NextDB storage and applies only when the
      // data service is a DataManager. Any other service leaves just the flag.
      get {
        if(_mediaPresenter != null) {
          var manager = _mediaPresenter.DataService as DataManager;
          return manager != null ? _allowViewDetails && !manager.NextDB.Storage.IsReadOnly : _allowViewDetails;
        } else {
          return this._allowViewDetails;
        }
      }
      set { this._allowViewDetails = value; }
    }

    public bool IsCollectionView { get; set; }

    public bool ShowUsageInsteadOfUnlink { get; set; }

    public bool IgnoreSavedMediaSize { get; set; }

    #endregion

    public event EventHandler ItemsSelected;
    public event EventHandler<MediaEventArgs> SelectedItemsChanged;
    public event EventHandler<EventArgs<MediaSize>> ThumbnailSizeChanged;

    /// <summary>
    /// Each reorder acts on the collection, and the wait cursor covers only that synchronous call.
    /// </summary>
    public void MoveItemsUp()
    {
      this.Cursor = Cursors.WaitCursor;
      this._mediaCollection.MoveItemsUp();
      this.Cursor = Cursors.Default;
    }

    public void MoveItemsDown()
    {
      this.Cursor = Cursors.WaitCursor;
      this._mediaCollection.MoveItemsDown();
      this.Cursor = Cursors.Default;
    }

    public void MoveItemsFirst()
    {
      this.Cursor = Cursors.WaitCursor;
      this._mediaCollection.MoveItemsFirst();
      this.Cursor = Cursors.Default;
    }

    public void MoveItemsLast()
    {
      this.Cursor = Cursors.WaitCursor;
      this._mediaCollection.MoveItemsLast();
      this.Cursor = Cursors.Default;
    }

    /// <summary>
    /// The selection change is raised after removal, so listeners see the selection as it stands
    /// once the items are gone.
    /// </summary>
    public void RemoveItems()
    {
      this.Cursor = Cursors.WaitCursor;
      this._mediaCollection.RemoveItems();
      this.OnSelectedItemsChanged();
      this.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Order matters. Menu checks are updated first, then the presenter is told (only when
    /// publishing), then ThumbnailSizeChanged fires, and only then does ImageSize change and
    /// trigger the rebind. Handlers of the event still read the old ImageSize.
    /// </summary>
    public void ChangeThumbSize(MediaSize size)
    {
      if (ImageSize != size) {
        this.UpdateThumbnailSize(size);
        if (PublishEvents) {
          _mediaPresenter.OnMediaSizeChanged(size);
        }
        OnThumbnailSizeChanged(size);
        this.ImageSize = size;
      }
    }

    public void InitializeToolTips(int delay, int duration)
    {
      _mediaControl.ShowTooltips = true;
      _mediaControl.ToolTipDelay = delay;
      _mediaControl.ToolTipDuration = duration;
    }

    /// <summary>
    /// The busy picture is shown before loading starts. The continuation hides it on the caller's
    /// synchronization context whether loading succeeded, faulted or was cancelled, because
    /// TaskContinuationOptions.None runs it in every case. The returned task is that continuation.
    /// </summary>
    public Task InitializeView(IFtmMediaSortedList sorted, IList<IMedia> selected)
    {
      this.ShowBusy (true);
      return _mediaCollection.InitializeCollection(sorted, selected)
        .ContinueWith(t => { this.ShowBusy (false); }, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    /// Updates the item in the collection, optionally has the presenter rebuild its thumbnail, and
    /// then repaints the grid.
    /// </summary>
    public void UpdateMedia(IMedia media, bool refresh)
    {
      this._mediaCollection.UpdateItem(media);
      if(refresh)
      {
        _mediaPresenter.RefreshThumbnail(media);
      }
      this.RefreshView();
    }

    public void UpdateMediaView(int mediaId)
    {
      // Passes only the media ID to the grid. RefreshView repaints the whole grid instead.
      _mediaControl.UpdateCellWithMedia(mediaId);
    }

    /// <summary>
    /// Repaints the whole grid.
    /// </summary>
    public void UpdateMedia(IList<IMedia> mediaList)
    {
      this.RefreshView();
    }

    public void SortItems(SortOrder order)
    {
      this._mediaCollection.SortItems(order);
    }

    public void InitializeMediaControl()
    {
      this._mediaControl.InitializeView();
    }

    /// <summary>
    /// Method that allows the interface to force a listview to re-draw itself.
    /// </summary>
    public void RefreshView()
    {
      try {
        _mediaControl?.Refresh();
      } catch(Exception) {
      }
    }

    /// <summary>
    /// Invokes the collection's CollectionChanged delegate directly. That reaches
    /// mediaCollection_CollectionChanged, which marks the collection ready and rebinds the grid.
    /// </summary>
    public void InvokeMediaCollectionChanged()
    {
      if (this._mediaCollection != null) {
        this._mediaCollection.CollectionChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// AddMedia, LinkMedia and ScanMedia each do nothing unless AllowEdit holds, so they are
    /// ignored when the data service is read-only.
    /// </summary>
    public void AddMedia()
    {
      if (this.AllowEdit) {
        this._mediaPresenter.AddMedia();
      }
    }

    public void LinkMedia()
    {
      if (this.AllowEdit) {
        this._mediaPresenter.LinkMedia();
      }
    }

    public void ScanMedia()
    {
      if (this.AllowEdit) {
        InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Scan", null);
        _mediaPresenter.ScanMedia();
      }
    }

    public void ShowDetails()
    {
      _mediaPresenter.ViewDetails();
    }

    /// <summary>
    /// If any selected file is missing on disk, the presenter is asked to find missing media
    /// instead of opening the file.
    /// </summary>
    public void OpenMedia()
    {
      InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Open", null);

      if(this.HasMissingMedia()) {
        this._mediaPresenter.FindMissingMedia();
      } else {
        this._mediaPresenter.OpenFile();
      }
    }

    public void UnlinkMedia()
    {
      this._mediaPresenter.UnlinkMedia();
    }

    internal void PrivatizeMedia() {
      this._mediaPresenter.PrivatizeMedia();
    }

    public void ShowUsage()
    {
      this._mediaPresenter.ViewUsage();
    }

    public void SelectMediaItem(IMedia item)
    {
      this._mediaControl.SelectItem(item);
      this.OnSelectedItemsChanged();
    }

    public void SelectMediaItems(IList<IMedia> items)
    {
      this._mediaControl.ClearSelection();
      foreach (IMedia item in items) {
        this._mediaControl.SelectItem(item);
      }
      this.OnSelectedItemsChanged();
    }

    /// <summary>
    /// components owns contextMenuStrip, because the strip was created with it, so disposing
    /// components also disposes the designer menu. The collection handler is removed so the
    /// collection no longer calls back into this view, and MediaCache is cleared.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if(disposing) {
        if(components != null) {
          components.Dispose();
          components = null;
        }

        if(_mediaControl != null) {
          _mediaControl.Dispose();
          _mediaControl = null;
        }

        if(_mediaPresenter != null) {
          _mediaPresenter.Dispose();
          _mediaPresenter = null;
        }

        if(this._mediaCollection != null) {
          this._mediaCollection.CollectionChanged -= mediaCollection_CollectionChanged;
        }

        MediaCache.ClearCache();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Focus is taken first so the view is active before any presenter dialog opens. Every case
    /// reads the selection from the collection, not from the grid.
    /// </summary>
    internal void ProcessKeyCommand(Keys keys)
    {
      Focus();
      switch(keys) {
        // Ctrl+A only announces the current selection, and only when something is selected.
        case Keys.A | Keys.Control:
          if(this._mediaCollection.HasSelected) {
            this.OnSelectedItemsChanged();
          }
          break;
        // Cut copies first, then removes. If the first selected item is IOrdered it is unlinked
        // rather than deleted, so one item's type decides the action for the whole selection.
        case Keys.X | Keys.Control:
          if(this._mediaCollection.HasSelected && this.AllowDelete) {
            _mediaPresenter.CopyMedia();
            if(_mediaCollection.Selected[0] is IOrdered) {
              _mediaPresenter.UnlinkMedia();
            } else {
              _mediaPresenter.DeleteMedia();
            }
          }
          break;
        case Keys.C | Keys.Control:
          if(_mediaCollection.HasSelected) {
            _mediaPresenter.CopyMedia();
          }
          break;
        // Paste needs a writable data service and AllowAdd. The selection does not matter here,
        // unlike the context menu, where Paste is enabled only with nothing selected.
        case Keys.V | Keys.Control:
          if(!_mediaPresenter.DataService.IsReadOnly && this.AllowAdd) {
            _mediaPresenter.PasteMedia();
          }
          break;
        // Outside a collection view, if the container links the first selected item, Delete
        // unlinks instead of deleting, and the inner break leaves the switch before DeleteMedia.
        // In a collection view, or when the item is not in the container, the item is deleted.
        case Keys.Delete:
          if(this._mediaCollection.HasSelected && this.AllowDelete) {
            IMedia media = this._mediaCollection.Selected.FirstOrDefault ();
            if (!this.IsCollectionView) {
              if (MediaContainer?.Media != null && media != null && MediaContainer.Media.Get (media.ID) != null) {
                this._mediaPresenter.UnlinkMedia();
                break;
              }
            }
            _mediaPresenter.DeleteMedia();
          }
          break;
        // Return opens details only when this view's form is the active form, so a key reaching a
        // view in an inactive window does nothing.
        case Keys.Return:
          if(this._mediaCollection.HasSelected && this.ParentForm == Form.ActiveForm && this.AllowViewDetails) {
            _mediaPresenter.ViewDetails();
          }
          break;
      }
    }

    /// <summary>
    /// The four drag methods pass drag events from outside callers to the grid unchanged.
    /// </summary>
    public void ItemDragEnter(DragEventArgs args)
    {
      this._mediaControl.ItemDragEnter(args);
    }

    public void ItemDragLeave(EventArgs args)
    {
      this._mediaControl.ItemDragLeave(args);
    }

    public void ItemDragOver(DragEventArgs args)
    {
      this._mediaControl.ItemDragOver(args);
    }

    public void ItemDragDrop(DragEventArgs args)
    {
      this._mediaControl.ItemDragDrop(args);
    }

    /// <summary>
    /// The cursor is set on the calling thread. Showing or hiding the picture is posted with
    /// BeginInvoke when called off the UI thread, so it may happen after this method returns.
    /// </summary>
    public void ShowBusy(bool isShow)
    {
      if(isShow) {
        Cursor.Current = Cursors.WaitCursor;
        if (this.InvokeRequired) {
          this.BeginInvoke (new MethodInvoker (() => {
            this.pictLoading.Show ();
          })); 
          
        } else {
          this.pictLoading.Show ();
        }
      } else {
        Cursor.Current = Cursors.Default;
        if (this.InvokeRequired) {
          this.BeginInvoke (new MethodInvoker (() => {
            this.pictLoading.Hide ();
          })); 

        } else {
          this.pictLoading.Hide ();
        }
      }
    }

    /// <summary>
    /// Rebinds the grid to the collection at the current size. Any earlier bind is cancelled first,
    /// and that happens even when the collection is not ready yet.
    /// </summary>
    private void BindMediaCollection()
    {
      this._lastCancellationTokenSource?.Cancel();
      this._lastCancellationTokenSource?.Dispose();
      this._lastCancellationTokenSource = new CancellationTokenSource();

      // Before the collection has ever raised CollectionChanged there is nothing to bind, so only
      // the new token source is kept.
      if (!this._mediaCollectionReady) {
        return;
      }

      CancellationToken token = _lastCancellationTokenSource.Token;
      this.ShowBusy(true);
      // The explicit scheduler argument runs the body on the UI synchronization context, which the
      // grid calls inside need. The token also skips the body entirely if a newer bind cancels it
      // before it starts.
      _taskFactory.StartNew(
        () => {
          try {
            this._mediaControl.CellSize = MediaCache.GetMediaSize(_mediaSize);
            this._mediaControl.MediaSize = _mediaSize;
            this._mediaControl.BindDataCollection(_mediaCollection);
            // A newer bind may have cancelled this one while the grid was binding. The early
            // returns then skip scrolling and selection notices for stale data, and the finally
            // still hides the busy picture.
            if(token.IsCancellationRequested) return;
            if(this._mediaControl.SelectedCells.Count > 0)
            {
              // Scrolls so the first selected cell is visible after the rebind.
              this._mediaControl.FirstDisplayedCell = this._mediaControl.SelectedCells[0];
            }
            if(token.IsCancellationRequested) return;
            this.OnSelectedItemsChanged();
          } catch (InvalidOperationException) {
            // Swallow.  It is possible the cancel may get called after the changed complete.
          } finally {
            this.ShowBusy(false);
          }
        }, token, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    /// Each call records an instrumentation event. Exactly one size item ends up checked for a
    /// listed size. The method also runs on every menu open, which resets any check that
    /// CheckOnClick toggled.
    /// </summary>
    private void UpdateThumbnailSize(MediaSize size)
    {
      InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.ThumbSize", null);

      thumbnailSizeIconlMenuItem.Checked = size == MediaSize.Icon;
      thumbnailSizeSmallMenuItem.Checked = size == MediaSize.Small;
      thumbnailSizeMediumMenuItem.Checked = size == MediaSize.Medium;
      thumbnailSizeLargeMenuItem.Checked = size == MediaSize.Large;
      thumbnailSizeXLargeMenuItem.Checked = size == MediaSize.ExtraLarge;
    }

    private void OnItemsSelected()
    {
      if(this.ItemsSelected != null) {
        this.ItemsSelected(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// The selection is copied with ToList, so listeners get a snapshot. The presenter is told only
    /// when publishing is on, while SelectedItemsChanged is always raised.
    /// </summary>
    private void OnSelectedItemsChanged()
    {
      List<IMedia> media = this._mediaCollection.Selected.ToList();
      if(_mediaPresenter != null && this.PublishEvents) {
        this._mediaPresenter.OnMediaSelected(media);
      }
      if(this.SelectedItemsChanged != null) {
        this.SelectedItemsChanged(this, new MediaEventArgs(media));
      }
    }

    private void OnThumbnailSizeChanged(MediaSize size)
    {
      if(this.ThumbnailSizeChanged != null) {
        this.ThumbnailSizeChanged(this, new EventArgs<MediaSize>(size));
      }
    }

    /// <summary>
    /// Every collection change marks the collection ready and rebinds, cancelling any bind still
    /// queued.
    /// </summary>
    private void mediaCollection_CollectionChanged(object sender, EventArgs args)
    {
      this._mediaCollectionReady = true;
      this.BindMediaCollection();
    }

    private void mediaControl_MediaItemSelected(object sender, EventArgs<IMedia> args)
    {
      this.OnSelectedItemsChanged();
    }

    /// <summary>
    /// Reorders the collection using the items reported by the grid drag.
    /// </summary>
    private void mediaControl_ItemsDragged(object sender, EventArgs<IMedia> args)
    {
      this._mediaCollection.MoveItems(args.Data);
    }

    /// <summary>
    /// Focus is taken before the dropped strings go to the presenter's AddMedia overload, so any
    /// dialog it opens belongs to this view.
    /// </summary>
    private void mediaControl_ItemsDropped(object sender, EventArgs<IList<String>> args)
    {
      Focus();
      this._mediaPresenter.AddMedia(args.Data);
    }

    /// <summary>
    /// SetupRelink runs when the grid starts relinking items, and RelinkMedia runs when the grid
    /// reports the relink finished.
    /// </summary>
    private void mediaControl_ItemsRelinking(object sender, EventArgs args)
    {
      this._mediaPresenter.SetupRelink();
    }

    private void mediaControl_ItemsRelinked(object sender, EventArgs args)
    {
      this._mediaPresenter.RelinkMedia();
    }

    /// <summary>
    /// Re-raises the grid's MouseEnter as this control's own event, so subscribers to the view see
    /// it.
    /// </summary>
    private void mediaControl_MouseEnter(object sender, EventArgs args)
    {
      this.OnMouseEnter(args);
    }

    private void mediaControl_KeyUp(object sender, KeyEventArgs args)
    {
      // After navigation keys the grid's selection is copied into the collection, because the
      // keyboard commands and single-select mode read the collection's list.
      switch(args.KeyCode) {
        case Keys.PageDown:
        case Keys.PageUp:
        case Keys.End:
        case Keys.Home:
        case Keys.Down:
        case Keys.Up:
        case Keys.Right:
        case Keys.Left:
        case Keys.Shift | Keys.Down:
        case Keys.Shift | Keys.Up:
        case Keys.Shift | Keys.Right:
        case Keys.Shift | Keys.Left:
          this._mediaCollection.Selected = new List<IMedia>(this._mediaControl.SelectedItems);
          this.OnSelectedItemsChanged();
          break;
      }
    }

    private void mediaControl_KeysPressed(object sender, EventArgs<Keys> args)
    {
      // Every key is processed as a command. Keys other than Return are also raised as this
      // control's KeyDown.
      this.ProcessKeyCommand(args.Data);
      if(args.Data != Keys.Return) {
        this.OnKeyDown(new KeyEventArgs(args.Data));
      }
    }

    private void mediaControl_CellDoubleClick(object sender, DataGridViewCellEventArgs args)
    {
      // Nothing happens unless the data service is a DataManager. With writable storage and
      // details allowed, an image, PDF or file accepted by ImageUtils.IsAwalk opens details, and
      // any other file opens if it exists or starts a missing-media search. Otherwise
      // ItemsSelected is raised instead.
      if (this.SelectedItems.Count > 0) {
        var manager = _mediaPresenter.DataService as DataManager;
        if (manager == null) return;

        if (!manager.NextDB.Storage.IsReadOnly && this.AllowViewDetails) {
          if (ImageUtils.IsImage(this.SelectedItems[0].Filename) ||
            ImageUtils.IsPdf(this.SelectedItems[0].Filename) ||
              ImageUtils.IsAwalk(this.SelectedItems[0].Filename)) {
            _mediaPresenter.ViewDetails();
          } else {
            if (File.Exists(this.SelectedItems[0].Filename)) {
              _mediaPresenter.OpenFile();
            } else {
              _mediaPresenter.FindMissingMedia();
            }
          }
        } else {
          OnItemsSelected();
        }
      }
    }

    private void contextMenuStrip_Opening(object sender, CancelEventArgs args)
    {
       // Cancelling here keeps the menu closed when ShowContextMenu is false.
       args.Cancel = !this.ShowContextMenu;
    }

    private void contextMenuStrip_Opened(object sender, System.EventArgs args)
    {
      // All menu state is rebuilt on each open from the current selection, the read-only state,
      // the media and citation counts, and ContextMenuOptions.
      if (this.ShowContextMenu) {
        bool readOnly = this._mediaPresenter.DataService.IsReadOnly;
        bool hasMedia = this._mediaPresenter.DataService.Media.GetAll(true).Count > 0;
        bool hasCitations = this._mediaPresenter.DataService.Citations.Count > 0;
        bool hasSelection = this.SelectedItems.Count > 0;
        bool isMultipleSelect = this.SelectedItems.Count > 1;
        // The Any and All tests on an empty selection are avoided by hasSelection. The IsAwalk
        // test is guarded only by hasMedia.
        bool allSelectedItemsArePrivate = hasSelection && this.SelectedItems.All (media => media.IsPrivate);
        bool anySelectedItemsAreMissing = hasSelection && this.SelectedItems.Any (media => !File.Exists (media.Filename));
        bool hasAnyAwalkMediasIsSelected = hasMedia && this.SelectedItems.Any (c => ImageUtils.IsAwalk (c.Filename));

        // Visibility comes only from ContextMenuOptions flags. Each Enabled line below also
        // requires Visible, so a hidden item is always disabled too.
        pasteMediaMenuItem.Visible = (this.ContextMenuOptions & MenuOptions.Edit) == MenuOptions.Edit;
        copyMediaMenuItem.Visible = (this.ContextMenuOptions & MenuOptions.Edit) == MenuOptions.Edit;
        deleteMediaMenuItem.Visible = (this.ContextMenuOptions & MenuOptions.Edit) == MenuOptions.Edit;
        categorizeMediaMenuItem.Visible = (this.ContextMenuOptions & MenuOptions.Categorize) == MenuOptions.Categorize;
        viewMediaUsageMenuItem.Visible = (this.ContextMenuOptions & MenuOptions.Usage) == MenuOptions.Usage;
        linkToExistingMediaMenuItem.Visible = (this.ContextMenuOptions & MenuOptions.Link) == MenuOptions.Link;
        unlinkMediaMenuItem.Visible = (ContextMenuOptions & MenuOptions.Unlink) == MenuOptions.Unlink;
        markPrivateMenuItem.Visible = (ContextMenuOptions & MenuOptions.Privatize) == MenuOptions.Privatize;
        printMenuItem.Visible = (this.ContextMenuOptions & MenuOptions.Print) == MenuOptions.Print;
        linkToPersonMenuItem.Visible = (this.ContextMenuOptions & MenuOptions.LinkTo) == MenuOptions.LinkTo;
        linkToSouceCitationMenuItem.Visible = (this.ContextMenuOptions & MenuOptions.LinkTo) == MenuOptions.LinkTo;
        linkToSeparator.Visible = (this.ContextMenuOptions & MenuOptions.LinkTo) == MenuOptions.LinkTo;
        findMissingMediaMenuItem.Visible = (this.ContextMenuOptions & MenuOptions.Find) == MenuOptions.Find;

        // In the starter edition the slideshow and story items are always hidden, whatever the
        // options say.
        if (RegistryManager.IsStarterEdition) {
            createSlideshowMenuItem.Visible = false;
        } else {
            createSlideshowMenuItem.Visible = (this.ContextMenuOptions & MenuOptions.Slideshow) == MenuOptions.Slideshow;
        }

        addNewMediaMenuItem.Enabled = !readOnly;
        scanMediaMenuItem.Enabled = !readOnly;
        if (RegistryManager.IsStarterEdition) {
            typeANewStoryToolStripMenuItem.Visible = false;
        } else {
            typeANewStoryToolStripMenuItem.Enabled = !readOnly;
        }
        linkToExistingMediaMenuItem.Enabled = this.linkToExistingMediaMenuItem.Visible && !readOnly && hasMedia;
        unlinkMediaMenuItem.Enabled = this.unlinkMediaMenuItem.Visible && hasSelection && !readOnly;
        markPrivateMenuItem.Enabled = this.markPrivateMenuItem.Visible && hasSelection && !readOnly;
        markPrivateMenuItem.Checked = allSelectedItemsArePrivate;
        categorizeMediaMenuItem.Enabled = this.categorizeMediaMenuItem.Visible && hasSelection && !readOnly;
        linkToPersonMenuItem.Enabled = this.linkToPersonMenuItem.Visible && hasSelection && !readOnly;
        linkToSouceCitationMenuItem.Enabled = this.linkToSouceCitationMenuItem.Visible && hasSelection && hasCitations && !readOnly;
        printMenuItem.Enabled = this.printMenuItem.Visible && hasSelection && !readOnly;
        // Printing a single item is blocked for a multiple selection or when any selected file is
        // an IsAwalk file. The report needs only a single selection.
        printMediaMenuItem.Enabled = printMenuItem.Enabled && !isMultipleSelect && !hasAnyAwalkMediasIsSelected;
        printMediaReportMenuItem.Enabled = printMenuItem.Enabled && !isMultipleSelect;
        // Rename needs exactly one selected item whose file exists on disk.
        renameMediaFileMenuItem.Enabled = hasSelection && !isMultipleSelect && !readOnly && !anySelectedItemsAreMissing;
        viewMediaUsageMenuItem.Enabled = viewMediaUsageMenuItem.Visible && hasSelection && !isMultipleSelect && !readOnly;
        viewMediaDetailsMenuItem.Enabled = hasSelection && !isMultipleSelect && !readOnly;
        openMediaFileMenuItem.Enabled = hasSelection && !readOnly && !hasAnyAwalkMediasIsSelected;
        refreshThumbnailMenuItem.Enabled = hasSelection && !isMultipleSelect && !readOnly;
        deleteMediaMenuItem.Enabled = deleteMediaMenuItem.Visible && hasSelection && !readOnly;
        findMissingMediaMenuItem.Enabled = findMissingMediaMenuItem.Visible && hasMedia && !readOnly;

        thumbnailSizeMenuItem.Enabled = !readOnly;

        if (RegistryManager.IsStarterEdition) {
            createSlideshowMenuItem.Enabled = false;
        } else {
            createSlideshowMenuItem.Enabled = createSlideshowMenuItem.Visible && hasMedia && !readOnly;
        }

        // Paste is offered only when the clipboard helper reports data and nothing is selected.
        pasteMediaMenuItem.Enabled = pasteMediaMenuItem.Visible && ClipboardHelper.HasData && !readOnly && !hasSelection;
        copyMediaMenuItem.Enabled = copyMediaMenuItem.Visible && hasSelection && !readOnly;
        // The resync items and the profile-picture item are always hidden first. Only the
        // profile-picture item can be shown again below.
        resyncToFenberaToolStripMenuItem.Visible = false;
        resyncSeparator.Visible = false;
        setAsProfilePictureMenuItem.Visible = false;

        // The profile-picture item appears only for a person container with one selected image
        // that the person links and that is not already the person's photo, on a writable service.
        if (this.MediaContainer is IPerson && this.SelectedItems.Count == 1) {
          IMedia matchedMedia = this.MediaContainer.Media.Get (this.SelectedItems[0].ID);
          bool isAnImage = ImageUtils.IsImage (this.SelectedItems[0].Filename);
          IPerson person = this.MediaContainer as IPerson;
          bool isProfilePictureAlready = person.Photo != null && person.Photo.ID == this.SelectedItems[0].ID;
          this.setAsProfilePictureMenuItem.Visible = isAnImage && matchedMedia != null && !isProfilePictureAlready && !readOnly;
        }
      }

      // These run even when ShowContextMenu is false: the size checks are re-synced from ImageSize
      // and the presenter updates its commands.
      this.UpdateThumbnailSize(this.ImageSize);
      this._mediaPresenter.EnableCommands ();
    }

    private void addNewMediaMenuItem_Click(object sender, System.EventArgs args)
    {
      this._mediaPresenter.AddMedia();
    }

    private void linkToExistingMediaMenuItem_Click(object sender, System.EventArgs args)
    {
      // The read-only and media checks are repeated here because the item can be clicked while its
      // menu state is stale. The check uses Media.Count, not GetAll(true), as the menu does.
      var readOnly = this._mediaPresenter.DataService.IsReadOnly;
      var hasMedia = this._mediaPresenter.DataService.Media.Count > 0;

      if (!readOnly && hasMedia) {
        this._mediaPresenter.LinkMedia();
      }
    }

    private void scanMediaMenuItem_Click(object sender, EventArgs args)
    {
      this._mediaPresenter.ScanMedia();
    }

    private void printMediaMenuItem_Click(object sender, System.EventArgs args)
    {
      this._mediaPresenter.PrintMedia();
    }

    private void printMediaReportMenuItem_Click(object sender, System.EventArgs args)
    {
      this._mediaPresenter.PrintMediaReport();
    }

    private void viewMediaDetailsMenuItem_Click(object sender, System.EventArgs args)
    {
      this._mediaPresenter.ViewDetails();
    }

    private void openMediaFileMenuItem_Click(object sender, System.EventArgs args)
    {
      // Same rule as OpenMedia: any missing selected file leads to the missing-media search.
      if(this.HasMissingMedia()) {
        this._mediaPresenter.FindMissingMedia();
      } else {
        this._mediaPresenter.OpenFile();
      }
    }

    /// <summary>
    /// True as soon as one selected file is absent on disk. An empty selection returns false.
    /// </summary>
    private bool HasMissingMedia()
    {
      foreach(IMedia media in this.SelectedItems) {
        if(!File.Exists(media.Filename)) {
          return true;
        }
      }
      return false;
    }

    private void pasteMediaMenuItem_Click(object sender, EventArgs args)
    {
      this._mediaPresenter.PasteMedia();
    }

    private void copyMediaMenuItem_Click(object sender, EventArgs args)
    {
      this._mediaPresenter.CopyMedia();
    }

    private void deleteMediaMenuItem_Click(object sender, EventArgs args)
    {
      this._mediaPresenter.DeleteMedia();
    }

    private void renameMediaFileMenuItem_Click(object sender, EventArgs args)
    {
      this._mediaPresenter.RenameMedia();
    }

    private void viewMediaUsageMenuItem_Click(object sender, EventArgs args)
    {
      this._mediaPresenter.ViewUsage();
    }

    private void categorizeMediaMenuItem_Click(object sender, EventArgs args)
    {
      this._mediaPresenter.CategorizeMedia();
    }

    private void unlinkMediaMenuItem_Click(object sender, EventArgs args)
    {
      this._mediaPresenter.UnlinkMedia();
    }

    private void markPrivateMenuItem_Click(object sender, EventArgs e) {
      this._mediaPresenter.PrivatizeMedia();
    }

    private void linkToPersonMenuItem_Click(object sender, EventArgs args)
    {
      this._mediaPresenter.LinkToPerson();
    }

    private void linkToSouceCitationMenuItem_Click(object sender, EventArgs args)
    {
      this._mediaPresenter.LinkToSource();
    }

    private void refreshThumbnailMenuItem_Click(object sender, EventArgs args)
    {
      this._mediaPresenter.RefreshThumbnails();
    }

    private void typeANewStoryToolStripMenuItem_Click(object sender, EventArgs args)
    {
        _mediaPresenter.LaunchStoryDialog(null);
    }

    private void createSlideshowMenuItem_Click(object sender, EventArgs args)
    {
      _mediaPresenter.CreateSlideshow();
    }

    private void findMissingMediaMenuItem_Click(object sender, EventArgs args)
    {
      this._mediaPresenter.FindMissingMedia();
    }

    /// <summary>
    /// Each size item passes its size to ChangeThumbSize, which does nothing if that size is
    /// already current.
    /// </summary>
    private void thumbnailSizeIconMenuItem_Click(object sender, EventArgs args)
    {
      this.ChangeThumbSize(MediaSize.Icon);
    }

    private void thumbnailSizeSmallMenuItem_Click(object sender, EventArgs args)
    {
      this.ChangeThumbSize(MediaSize.Small);
    }

    private void thumbnailSizeMediumMenuItem_Click(object sender, EventArgs args)
    {
      this.ChangeThumbSize(MediaSize.Medium);
    }

    private void thumbnailSizeLargeMenuItem_Click(object sender, EventArgs args)
    {
      this.ChangeThumbSize(MediaSize.Large);
    }

    private void thumbnailSizeXLargelMenuItem_Click(object sender, EventArgs args)
    {
        this.ChangeThumbSize(MediaSize.ExtraLarge);
    }
    /// <summary>
    /// Only the vertical part of the offset is used. The grid scrolls by offset.Height and
    /// offset.Width is ignored.
    /// </summary>
    public void Pan(Size offset) {
      this._mediaControl.ScrollVertically(offset.Height);
    }

    private void resyncToFenberaToolStripMenuItem_Click ( object sender, EventArgs e ) {
      this._mediaPresenter.ResyncMedia(this.SelectedItems);
    }

    private void tsmiThumbnail_Click(object sender, EventArgs e)
    {
      this._mediaPresenter.SetAsThumbnail(this.SelectedItems);
    }

    private void setAsProfilePictureMenuItem_Click (object sender, EventArgs e) {
      // The person and single-selection test from the menu-open check is repeated before calling
      // the presenter.
      if (this.MediaContainer is IPerson && this.SelectedItems.Count == 1) {
        this._mediaPresenter.SeatAsProfilePicture(this.MediaContainer as IPerson, this.SelectedItems[0]);
      }
    }

    /// <summary>
    /// Creates the loading picture and the context menu. The strip is created with components so
    /// that disposing components frees it. The medium size item starts checked, and the Opening and
    /// Opened handlers are wired for this designer strip.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaListView));
      this.pictLoading = new System.Windows.Forms.PictureBox();
      this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.addNewMediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.linkToExistingMediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.typeANewStoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.scanMediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.createSlideshowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.setAsProfilePictureMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.openMediaFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.viewMediaDetailsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.viewMediaUsageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.renameMediaFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.categorizeMediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.markPrivateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.deleteMediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.unlinkMediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.copyMediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.pasteMediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.linkToPersonMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.linkToSouceCitationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.linkToSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.findMissingMediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.printMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.printMediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.printMediaReportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.refreshThumbnailMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.thumbnailSizeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.thumbnailSizeIconlMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.thumbnailSizeSmallMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.thumbnailSizeMediumMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.thumbnailSizeLargeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.thumbnailSizeXLargeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.resyncSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.resyncToFenberaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      ((System.ComponentModel.ISupportInitialize)(this.pictLoading)).BeginInit();
      this.contextMenuStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // pictLoading
      // 
      resources.ApplyResources(this.pictLoading, "pictLoading");
      this.pictLoading.BackColor = System.Drawing.Color.White;
      this.pictLoading.Name = "pictLoading";
      this.pictLoading.TabStop = false;
      this.pictLoading.Image = FTM.Shared.GlobalResources.timer;
      this.pictLoading.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pictLoading.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      // 
      // contextMenuStrip
      // 
      this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNewMediaMenuItem,
            this.linkToExistingMediaMenuItem,
            this.typeANewStoryToolStripMenuItem,
            this.scanMediaMenuItem,
            this.createSlideshowMenuItem,
            this.toolStripSeparator1,
            this.setAsProfilePictureMenuItem,
            this.openMediaFileMenuItem,
            this.viewMediaDetailsMenuItem,
            this.viewMediaUsageMenuItem,
            this.renameMediaFileMenuItem,
            this.categorizeMediaMenuItem,
            this.markPrivateMenuItem,
            this.toolStripSeparator2,
            this.deleteMediaMenuItem,
            this.unlinkMediaMenuItem,
            this.copyMediaMenuItem,
            this.pasteMediaMenuItem,
            this.toolStripSeparator3,
            this.linkToPersonMenuItem,
            this.linkToSouceCitationMenuItem,
            this.linkToSeparator,
            this.findMissingMediaMenuItem,
            this.printMenuItem,
            this.refreshThumbnailMenuItem,
            this.thumbnailSizeMenuItem,
            this.resyncSeparator,
            this.resyncToFenberaToolStripMenuItem});
      this.contextMenuStrip.Name = "contextMenuStrip";
      this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
      this.contextMenuStrip.Opened += new System.EventHandler(this.contextMenuStrip_Opened);
      // 
      // addNewMediaMenuItem
      // 
      resources.ApplyResources(this.addNewMediaMenuItem, "addNewMediaMenuItem");
      this.addNewMediaMenuItem.Name = "addNewMediaMenuItem";
      this.addNewMediaMenuItem.Click += new System.EventHandler(this.addNewMediaMenuItem_Click);
      // 
      // linkToExistingMediaMenuItem
      // 
      resources.ApplyResources(this.linkToExistingMediaMenuItem, "linkToExistingMediaMenuItem");
      this.linkToExistingMediaMenuItem.Name = "linkToExistingMediaMenuItem";
      this.linkToExistingMediaMenuItem.Click += new System.EventHandler(this.linkToExistingMediaMenuItem_Click);
      // 
      // typeANewStoryToolStripMenuItem
      // 
      resources.ApplyResources(this.typeANewStoryToolStripMenuItem, "typeANewStoryToolStripMenuItem");
      this.typeANewStoryToolStripMenuItem.Name = "typeANewStoryToolStripMenuItem";
      this.typeANewStoryToolStripMenuItem.Click += new System.EventHandler(this.typeANewStoryToolStripMenuItem_Click);
      // 
      // scanMediaMenuItem
      // 
      resources.ApplyResources(this.scanMediaMenuItem, "scanMediaMenuItem");
      this.scanMediaMenuItem.Name = "scanMediaMenuItem";
      this.scanMediaMenuItem.Click += new System.EventHandler(this.scanMediaMenuItem_Click);
      // 
      // createSlideshowMenuItem
      // 
      resources.ApplyResources(this.createSlideshowMenuItem, "createSlideshowMenuItem");
      this.createSlideshowMenuItem.Name = "createSlideshowMenuItem";
      this.createSlideshowMenuItem.Click += new System.EventHandler(this.createSlideshowMenuItem_Click);
      // 
      // toolStripSeparator1
      // 
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      // 
      // setAsProfilePictureMenuItem
      // 
      resources.ApplyResources(this.setAsProfilePictureMenuItem, "setAsProfilePictureMenuItem");
      this.setAsProfilePictureMenuItem.Name = "setAsProfilePictureMenuItem";
      this.setAsProfilePictureMenuItem.Click += new System.EventHandler(this.setAsProfilePictureMenuItem_Click);
      // 
      // openMediaFileMenuItem
      // 
      resources.ApplyResources(this.openMediaFileMenuItem, "openMediaFileMenuItem");
      this.openMediaFileMenuItem.Name = "openMediaFileMenuItem";
      this.openMediaFileMenuItem.Click += new System.EventHandler(this.openMediaFileMenuItem_Click);
      // 
      // viewMediaDetailsMenuItem
      // 
      resources.ApplyResources(this.viewMediaDetailsMenuItem, "viewMediaDetailsMenuItem");
      this.viewMediaDetailsMenuItem.Name = "viewMediaDetailsMenuItem";
      this.viewMediaDetailsMenuItem.Click += new System.EventHandler(this.viewMediaDetailsMenuItem_Click);
      // 
      // viewMediaUsageMenuItem
      // 
      resources.ApplyResources(this.viewMediaUsageMenuItem, "viewMediaUsageMenuItem");
      this.viewMediaUsageMenuItem.Name = "viewMediaUsageMenuItem";
      this.viewMediaUsageMenuItem.Click += new System.EventHandler(this.viewMediaUsageMenuItem_Click);
      // 
      // renameMediaFileMenuItem
      // 
      resources.ApplyResources(this.renameMediaFileMenuItem, "renameMediaFileMenuItem");
      this.renameMediaFileMenuItem.Name = "renameMediaFileMenuItem";
      this.renameMediaFileMenuItem.Click += new System.EventHandler(this.renameMediaFileMenuItem_Click);
      // 
      // categorizeMediaMenuItem
      // 
      resources.ApplyResources(this.categorizeMediaMenuItem, "categorizeMediaMenuItem");
      this.categorizeMediaMenuItem.Name = "categorizeMediaMenuItem";
      this.categorizeMediaMenuItem.Click += new System.EventHandler(this.categorizeMediaMenuItem_Click);
      // 
      // markPrivateMenuItem
      // 
      resources.ApplyResources(this.markPrivateMenuItem, "markPrivateMenuItem");
      this.markPrivateMenuItem.Name = "markPrivateMenuItem";
      this.markPrivateMenuItem.Click += new System.EventHandler(this.markPrivateMenuItem_Click);
      // 
      // toolStripSeparator2
      // 
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      // 
      // deleteMediaMenuItem
      // 
      resources.ApplyResources(this.deleteMediaMenuItem, "deleteMediaMenuItem");
      this.deleteMediaMenuItem.Name = "deleteMediaMenuItem";
      this.deleteMediaMenuItem.Click += new System.EventHandler(this.deleteMediaMenuItem_Click);
      // 
      // unlinkMediaMenuItem
      // 
      resources.ApplyResources(this.unlinkMediaMenuItem, "unlinkMediaMenuItem");
      this.unlinkMediaMenuItem.Name = "unlinkMediaMenuItem";
      this.unlinkMediaMenuItem.Click += new System.EventHandler(this.unlinkMediaMenuItem_Click);
      // 
      // copyMediaMenuItem
      // 
      resources.ApplyResources(this.copyMediaMenuItem, "copyMediaMenuItem");
      this.copyMediaMenuItem.Name = "copyMediaMenuItem";
      this.copyMediaMenuItem.Click += new System.EventHandler(this.copyMediaMenuItem_Click);
      // 
      // pasteMediaMenuItem
      // 
      resources.ApplyResources(this.pasteMediaMenuItem, "pasteMediaMenuItem");
      this.pasteMediaMenuItem.Name = "pasteMediaMenuItem";
      this.pasteMediaMenuItem.Click += new System.EventHandler(this.pasteMediaMenuItem_Click);
      // 
      // toolStripSeparator3
      // 
      resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      // 
      // linkToPersonMenuItem
      // 
      resources.ApplyResources(this.linkToPersonMenuItem, "linkToPersonMenuItem");
      this.linkToPersonMenuItem.Name = "linkToPersonMenuItem";
      this.linkToPersonMenuItem.Click += new System.EventHandler(this.linkToPersonMenuItem_Click);
      // 
      // linkToSouceCitationMenuItem
      // 
      resources.ApplyResources(this.linkToSouceCitationMenuItem, "linkToSouceCitationMenuItem");
      this.linkToSouceCitationMenuItem.Name = "linkToSouceCitationMenuItem";
      this.linkToSouceCitationMenuItem.Click += new System.EventHandler(this.linkToSouceCitationMenuItem_Click);
      // 
      // linkToSeparator
      // 
      resources.ApplyResources(this.linkToSeparator, "linkToSeparator");
      this.linkToSeparator.Name = "linkToSeparator";
      // 
      // findMissingMediaMenuItem
      // 
      resources.ApplyResources(this.findMissingMediaMenuItem, "findMissingMediaMenuItem");
      this.findMissingMediaMenuItem.Name = "findMissingMediaMenuItem";
      this.findMissingMediaMenuItem.Click += new System.EventHandler(this.findMissingMediaMenuItem_Click);
      // 
      // printMenuItem
      // 
      resources.ApplyResources(this.printMenuItem, "printMenuItem");
      this.printMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printMediaMenuItem,
            this.printMediaReportMenuItem});
      this.printMenuItem.Name = "printMenuItem";
      // 
      // printMediaMenuItem
      // 
      resources.ApplyResources(this.printMediaMenuItem, "printMediaMenuItem");
      this.printMediaMenuItem.Name = "printMediaMenuItem";
      this.printMediaMenuItem.Click += new System.EventHandler(this.printMediaMenuItem_Click);
      // 
      // printMediaReportMenuItem
      // 
      resources.ApplyResources(this.printMediaReportMenuItem, "printMediaReportMenuItem");
      this.printMediaReportMenuItem.Name = "printMediaReportMenuItem";
      this.printMediaReportMenuItem.Click += new System.EventHandler(this.printMediaReportMenuItem_Click);
      // 
      // refreshThumbnailMenuItem
      // 
      resources.ApplyResources(this.refreshThumbnailMenuItem, "refreshThumbnailMenuItem");
      this.refreshThumbnailMenuItem.Name = "refreshThumbnailMenuItem";
      this.refreshThumbnailMenuItem.Click += new System.EventHandler(this.refreshThumbnailMenuItem_Click);
      // 
      // thumbnailSizeMenuItem
      // 
      resources.ApplyResources(this.thumbnailSizeMenuItem, "thumbnailSizeMenuItem");
      this.thumbnailSizeMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.thumbnailSizeIconlMenuItem,
            this.thumbnailSizeSmallMenuItem,
            this.thumbnailSizeMediumMenuItem,
            this.thumbnailSizeLargeMenuItem,
            this.thumbnailSizeXLargeMenuItem});
      this.thumbnailSizeMenuItem.Name = "thumbnailSizeMenuItem";
      // 
      // thumbnailSizeIconlMenuItem
      // 
      resources.ApplyResources(this.thumbnailSizeIconlMenuItem, "thumbnailSizeIconlMenuItem");
      this.thumbnailSizeIconlMenuItem.CheckOnClick = true;
      this.thumbnailSizeIconlMenuItem.Name = "thumbnailSizeIconlMenuItem";
      this.thumbnailSizeIconlMenuItem.Click += new System.EventHandler(this.thumbnailSizeIconMenuItem_Click);
      // 
      // thumbnailSizeSmallMenuItem
      // 
      resources.ApplyResources(this.thumbnailSizeSmallMenuItem, "thumbnailSizeSmallMenuItem");
      this.thumbnailSizeSmallMenuItem.CheckOnClick = true;
      this.thumbnailSizeSmallMenuItem.Name = "thumbnailSizeSmallMenuItem";
      this.thumbnailSizeSmallMenuItem.Tag = "0";
      this.thumbnailSizeSmallMenuItem.Click += new System.EventHandler(this.thumbnailSizeSmallMenuItem_Click);
      // 
      // thumbnailSizeMediumMenuItem
      // 
      resources.ApplyResources(this.thumbnailSizeMediumMenuItem, "thumbnailSizeMediumMenuItem");
      this.thumbnailSizeMediumMenuItem.Checked = true;
      this.thumbnailSizeMediumMenuItem.CheckOnClick = true;
      this.thumbnailSizeMediumMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
      this.thumbnailSizeMediumMenuItem.Name = "thumbnailSizeMediumMenuItem";
      this.thumbnailSizeMediumMenuItem.Tag = "1";
      this.thumbnailSizeMediumMenuItem.Click += new System.EventHandler(this.thumbnailSizeMediumMenuItem_Click);
      // 
      // thumbnailSizeLargeMenuItem
      // 
      resources.ApplyResources(this.thumbnailSizeLargeMenuItem, "thumbnailSizeLargeMenuItem");
      this.thumbnailSizeLargeMenuItem.CheckOnClick = true;
      this.thumbnailSizeLargeMenuItem.Name = "thumbnailSizeLargeMenuItem";
      this.thumbnailSizeLargeMenuItem.Tag = "2";
      this.thumbnailSizeLargeMenuItem.Click += new System.EventHandler(this.thumbnailSizeLargeMenuItem_Click);
      // 
      // thumbnailSizeXLargeMenuItem
      // 
      resources.ApplyResources(this.thumbnailSizeXLargeMenuItem, "thumbnailSizeXLargeMenuItem");
      this.thumbnailSizeXLargeMenuItem.CheckOnClick = true;
      this.thumbnailSizeXLargeMenuItem.Name = "thumbnailSizeXLargeMenuItem";
      this.thumbnailSizeXLargeMenuItem.Click += new System.EventHandler(this.thumbnailSizeXLargelMenuItem_Click);
      // 
      // resyncSeparator
      // 
      resources.ApplyResources(this.resyncSeparator, "resyncSeparator");
      this.resyncSeparator.Name = "resyncSeparator";
      // 
      // resyncToFenberaToolStripMenuItem
      // 
      resources.ApplyResources(this.resyncToFenberaToolStripMenuItem, "resyncToFenberaToolStripMenuItem");
      this.resyncToFenberaToolStripMenuItem.Name = "resyncToFenberaToolStripMenuItem";
      this.resyncToFenberaToolStripMenuItem.Click += new System.EventHandler(this.resyncToFenberaToolStripMenuItem_Click);
      // 
      // MediaListView
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.pictLoading);
      this.Name = "MediaListView";
      ((System.ComponentModel.ISupportInitialize)(this.pictLoading)).EndInit();
      this.contextMenuStrip.ResumeLayout(false);
      this.ResumeLayout(false);

    }
  }
}
