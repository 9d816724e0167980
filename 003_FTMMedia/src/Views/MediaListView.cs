/*
 * Shows media thumbnails in a virtual-mode grid inside a user control and sends user actions to a
 * presenter, which does the real work. User actions include keys, double-clicks, drag and drop,
 * and context menu clicks. The grid and the presenter share one MediaCollection: the collection
 * keeps item order and selection, and the grid draws it. Selection changes are published from the
 * collection's Selected list through OnSelectedItemsChanged. No binding happens until the
 * collection first raises CollectionChanged. After that, changes to thumbnail size or enlarging
 * mode rebind through BindMediaCollection, which cancels any bind still pending. Each time the
 * context menu opens, its items are shown or enabled again from the MenuOptions flags, the
 * read-only state and the current selection.
 */
namespace FTM.Media.Views
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using FTM.Data;
    using FTM.Data.Commands.CommandCreators;
    using FTM.Data.Commands.Media;
    using FTM.Data.Sort;
    using FTM.Media.Views.Helpers;
    using FTM.Media.Views.Internal;
    using FTM.Shared;
    using static FTM.Shared.Utils;
    using InstallerLib;
    using Microsoft.Practices.CompositeUI.Commands;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using Microsoft.Practices.ObjectBuilder;
    using TaldaTor.Shared;
    using TaldaTor.Shared.Interfaces;


    [SmartPart, ToolboxItem(false)]
    public partial class MediaListView : UserControl, IMediaListView
    {
        /// <summary>
        /// The thumbnail grid is built in the constructor, not in InitializeComponent. It is set to
        /// null on Dispose, which is why several members check it for null.
        /// </summary>
        private MediaListViewControl _mediaControl;
        private MediaListViewPresenter _mediaPresenter;
        /// <summary>
        /// Shared with the grid through BindDataCollection. Its Selected list is what selection
        /// events report, so code that changes the grid's selection has to copy it here before
        /// notifying.
        /// </summary>
        private MediaCollection _mediaCollection;
        private MediaSize _mediaSize;
        private bool _allowViewDetails;
        private bool _allowDelete;
        private bool _allowEdit;
        private bool _publishEvents;
        /// <summary>
        /// Stays false until the collection first raises CollectionChanged. Until then
        /// BindMediaCollection only replaces its token source and returns, so size changes made
        /// before the data arrives are applied by that first bind.
        /// </summary>
        private bool _mediaCollectionReady;
        /// <summary>
        /// Built with a concurrency level of 1. BindMediaCollection passes its own scheduler to
        /// StartNew, and that argument overrides this factory's scheduler, so the bind body runs on
        /// the UI synchronization context.
        /// </summary>
        private LimitedConcurrencyLevelTaskScheduler _taskScheduler;
        private TaskFactory _taskFactory;
        private MenuOptions _menuOptions;
        /// <summary>
        /// Belongs to the most recent bind. Each new bind cancels and disposes it, so a bind that
        /// has been replaced stops at its next cancellation check.
        /// </summary>
        private CancellationTokenSource _lastCancellationTokenSource;

        /// <summary>
        /// The CreateNew attribute has the object builder create and inject a presenter. The setter
        /// also points the presenter back at this view, so the two are linked both ways once
        /// injection is done.
        /// </summary>
        [CreateNew]
        public MediaListViewPresenter Presenter
        {
            set
            {
                _mediaPresenter = value;
                _mediaPresenter.View = this;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IMediaContainer MediaContainer
        {
            // Returns null when no presenter is injected, even if a container was given to the
            // grid.
            get
            {
                return _mediaPresenter == null ? null : _mediaPresenter.MediaContainer;
            }
            // The same container goes to both the presenter and the grid so they work on the same
            // owner. Either one is skipped if it does not exist yet.
            set
            {
                if (_mediaPresenter != null)
                {
                    _mediaPresenter.MediaContainer = value;
                }

                if (_mediaControl != null)
                {
                    _mediaControl.MediaContainer = value;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IMediaCollection MediaCollection => _mediaCollection;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList<IMedia> SelectedItems
        {
            // With multi-select on, the grid's live selection is returned. Otherwise the
            // collection's Selected list is returned. Both can be null once Dispose has cleared
            // the grid.
            get
            {
                return MultipleSelect
                    ? _mediaControl?.SelectedItems
                    : _mediaCollection?.Selected;
            }
            // The incoming list is copied into a new list, so later changes to the caller's list
            // do not affect the selection. Null becomes an empty selection.
            set
            {
                var selected = new List<IMedia>();
                if (value != null)
                {
                    selected.AddRange(value);
                }

                _mediaCollection.Selected = selected;
            }
        }

        public MediaSize ImageSize
        {
            get
            {
                return _mediaSize;
            }
            // Rebinds only when the value actually changes. Setting the same size again does not
            // rebuild the grid.
            set
            {
                if (_mediaSize != value)
                {
                    _mediaSize = value;
                    BindMediaCollection();
                }
            }
        }

        public bool MultipleSelect
        {
            get
            {
                // Reads false once the grid has been disposed, so code that checks MultipleSelect
                // late in teardown falls back to the collection's selection.
                return _mediaControl?.MultiSelect ?? false;
            }
            set
            {
                _mediaControl.MultiSelect = value;
            }
        }
       
        public bool SelectFirstItem
        {
            get
            {
                return _mediaControl.SelectFirstItem;
            }
            set
            {
                _mediaControl.SelectFirstItem = value;
            }
        }

        public bool ShowToolTips
        {
            get
            {
                return _mediaControl.ShowTooltips;
            }
            set
            {
                _mediaControl.ShowTooltips = value;
            }
        }

        public bool ShowDetailsView { get; set; }

        public bool ShowContextMenu { get; set; }

        public ContextMenuStrip ContextMenu
        {
            get
            {
                return contextMenuStrip;
            }
            // The old strip is disposed before the new one is stored. The Opening and Opened
            // handlers wired in InitializeComponent belong to that old strip, so a replacement
            // strip does not get this view's show/enable logic unless the caller adds it.
            set
            {
                if (contextMenuStrip != null)
                {
                    contextMenuStrip.Dispose();
                    contextMenuStrip = null;
                }

                contextMenuStrip = value;
                if (_mediaControl != null)
                {
                    _mediaControl.ContextMenuStrip = value;
                }

                // Giving a strip always turns the menu back on, even if ShowContextMenu was set to
                // false before.
                ShowContextMenu = true;
            }
        }

        public MenuOptions ContextMenuOptions
        {
            get
            {
                return _menuOptions;
            }
            set
            {
                _menuOptions = value;
            }
        }

        public bool PublishEvents
        {
            // A presenter that allows an override decides on its own. Example: with
            // AllowPublishOverride true and PublishOverride false, nothing is published even after
            // PublishEvents was set to true.
            get
            {
                if (_mediaPresenter != null && _mediaPresenter.AllowPublishOverride)
                {
                    return _mediaPresenter.PublishOverride;
                }

                return _publishEvents;
            }
            set
            {
                _publishEvents = value;
            }
        }

        public bool AllowDuplicates
        {
            get
            {
                return _mediaCollection.AllowDuplicates;
            }
            set
            {
                _mediaCollection.AllowDuplicates = value;
            }
        }

        public bool AllowDragIn
        {
            get
            {
                return _mediaControl.AllowDragIn;
            }
            set
            {
                _mediaControl.AllowDragIn = value;
            }
        }

        public bool AllowDragOut
        {
            get
            {
                return _mediaControl.AllowDragOut;
            }
            set
            {
                _mediaControl.AllowDragOut = value;
            }
        }

        public bool AllowDragMove
        {
            get
            {
                return _mediaControl.AllowDragMove;
            }
            set
            {
                _mediaControl.AllowDragMove = value;
            }
        }

        public bool AllowDragBetween
        {
            get
            {
                return _mediaControl.AllowDragBetween;
            }
            set
            {
                _mediaControl.AllowDragBetween = value;
            }
        }

        public bool AllowAdd
        {
            get
            {
                return _mediaControl.AllowAdd;
            }
            set
            {
                _mediaControl.AllowAdd = value;
            }
        }

        public bool AllowDelete
        {
            get
            {
                // The local flag is combined with the data service's read-only state. Example:
                // AllowDelete set to true on a read-only service still reads false. Without a
                // presenter only the flag counts.
                return _mediaPresenter != null ? _allowDelete && !_mediaPresenter.DataService.IsReadOnly : _allowDelete;
            }
            set
            {
                _allowDelete = value;
            }
        }

        public bool AllowEdit
        {
            get
            {
                // Uses the same rule as AllowDelete: edits are refused while the presenter's data
                // service is read-only, whatever the flag says.
                return (_mediaPresenter != null) ? _allowEdit && !_mediaPresenter.DataService.IsReadOnly : _allowEdit;
            }
            set
            {
                _allowEdit = value;
            }

        }
        public bool AllowViewDetails
        {
            get
            {
                // The read-only check here reads the storage of the data manager's NextDB, not the
                // data service's IsReadOnly. A data service that is not a DataManager falls back
                // to the plain flag.
                var dataManager = _mediaPresenter?.DataService as DataManager;

                return dataManager != null
                    ? _allowViewDetails && !dataManager.NextDB.Storage.IsReadOnly
                    : _allowViewDetails;

            }
            set
            {
                _allowViewDetails = value;
            }
        }

        public bool IsCollectionView { get; set; }
        public bool ShowUsageInsteadOfUnlink { get; set; }

        public bool IgnoreSavedMediaSize { get; set; }

        /// <summary>
        /// Raised when a cell is double-clicked but details cannot be opened, because the storage
        /// is read-only or viewing details is not allowed.
        /// </summary>
        public event EventHandler ItemsSelected;

        /// <summary>
        /// Carries a snapshot of the collection's selection, taken when the event is raised.
        /// </summary>
        public event EventHandler<MediaEventArgs> SelectedItemsChanged;

        /// <summary>
        /// Raised by ChangeThumbSize before the new size is stored and the grid rebinds.
        /// </summary>
        public event EventHandler<EventArgs<MediaSize>> ThumbnailSizeChanged;

        public MediaListView()
        {
            InitializeComponent();

            // The grid runs in virtual mode: it is read-only, has no headers and selects by cell,
            // so each cell shows one thumbnail and this view drives what happens on selection.
            _mediaControl = new MediaListViewControl();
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
            // This line depends on InitializeComponent having created contextMenuStrip first. The
            // ContextMenu setter repeats this assignment for a replacement strip.
            _mediaControl.ContextMenuStrip = contextMenuStrip;
            _mediaControl.Dock = DockStyle.Fill;
            _mediaControl.EditMode = DataGridViewEditMode.EditProgrammatically;
            _mediaControl.Location = new Point(0, 0);
            _mediaControl.Name = "listViewControl";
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
            // KeysPressed sends shortcut keys to ProcessKeyCommand. KeyUp is handled on its own to
            // copy grid selection into the collection after navigation keys.
            _mediaControl.KeysPressed += mediaControl_KeysPressed;
            _mediaControl.CellDoubleClick += mediaControl_CellDoubleClick;
            _mediaControl.MediaItemSelected += mediaControl_MediaItemSelected;
            _mediaControl.ItemsDragged += mediaControl_ItemsDragged;
            _mediaControl.ItemsDropped += mediaControl_ItemsDropped;
            _mediaControl.ItemsRelinking += mediaControl_ItemsRelinking;
            _mediaControl.ItemsRelinked += mediaControl_ItemsRelinked;
            _mediaControl.MouseEnter += mediaControl_MouseEnter;
            _mediaControl.KeyUp += mediaControl_KeyUp;
            Controls.Add(_mediaControl);
            // The loading picture is hidden at start. ShowBusy shows it while the collection loads
            // or rebinds.
            pictLoading.Hide();

            // These setters need _mediaControl, so they must run after the grid is created.
            // MultipleSelect in particular writes straight to the grid.
            AllowDelete = true;
            PublishEvents = true;
            MultipleSelect = true;
            ShowContextMenu = true;
            // MediaCache is reached through its type, so this font and missing-file text are set
            // for the shared cache, not just for this view.
            MediaCache.MissingFont = this.Font;
            MediaCache.MissingText = FTM.Media.Properties.Resources.MediaMissing;
            
            
            // Set default menu options...
            ContextMenuOptions = MenuOptions.Add | MenuOptions.Edit | MenuOptions.Categorize | MenuOptions.Print |
                                 MenuOptions.LinkTo  |
                                 MenuOptions.Slideshow;

            _mediaCollection = new MediaCollection();
            _mediaCollectionReady = false;
            // The first CollectionChanged marks the collection ready and starts the first bind.
            // See mediaCollection_CollectionChanged.
            _mediaCollection.CollectionChanged += mediaCollection_CollectionChanged;

            _taskScheduler = new FTM.Shared.LimitedConcurrencyLevelTaskScheduler(1, true);
            _taskFactory = new TaskFactory(_taskScheduler);
        }

        public void MoveItemsUp()
        {
            // The cursor is restored only after the using block ends, so the wait cursor also
            // covers disposal of the edit command.
            Cursor = Cursors.WaitCursor;

            // The reorder runs inside the using scope of an edit command created for the selected
            // items. The command is disposed only after MoveItemsUp has finished.
            using (MediaCommandCreator.Create<CommandEditMedia>(SelectedItems, null, true, true))
            {
                _mediaCollection.MoveItemsUp();
            }

            Cursor = Cursors.Default;
        }

        public void MoveItemsDown()
        {
            Cursor = Cursors.WaitCursor;

            // Uses the same edit-command scope as MoveItemsUp, here around the downward move.
            using (MediaCommandCreator.Create<CommandEditMedia>(SelectedItems, null, true, true))
            {
                _mediaCollection.MoveItemsDown();
            }

            Cursor = Cursors.Default;
        }

        public void MoveItemsFirst()
        {
            Cursor = Cursors.WaitCursor;
            // Unlike MoveItemsUp and MoveItemsDown, this move is not wrapped in an edit command.
            _mediaCollection.MoveItemsFirst();
            Cursor = Cursors.Default;
        }

        public void MoveItemsLast()
        {
            Cursor = Cursors.WaitCursor;
            // Like MoveItemsFirst, this move runs without an edit command scope.
            _mediaCollection.MoveItemsLast();
            Cursor = Cursors.Default;
        }

        public void RemoveItems()
        {
            Cursor = Cursors.WaitCursor;
            _mediaCollection.RemoveItems();
            // Removing items changes what is selected, so listeners are told straight away instead
            // of waiting for a rebind.
            OnSelectedItemsChanged();
            Cursor = Cursors.Default;
        }

        public void ChangeThumbSize(MediaSize size)
        {
            // Order matters here. First the menu check marks are updated, then the presenter is
            // told if events are published, then ThumbnailSizeChanged is raised. Last, ImageSize
            // is set, which rebinds the grid. Listeners therefore see the new size before the grid
            // is rebuilt. Asking for the current size does nothing.
            if (ImageSize != size)
            {
                UpdateThumbnailSize(size);

                if (PublishEvents)
                {
                    _mediaPresenter.OnMediaSizeChanged(size);
                }

                OnThumbnailSizeChanged(size);

                ImageSize = size;
            }
        }

        public void InitializeToolTips(int delay, int duration)
        {
            // Turns tooltips on as well as setting their timing, so calling this is enough to
            // enable them.
            _mediaControl.ShowTooltips = true;
            _mediaControl.ToolTipDelay = delay;
            _mediaControl.ToolTipDuration = duration;
        }
        public Task InitializeView(IFtmMediaSortedList sorted, IList<IMedia> selected)
        {
            // The loading picture is shown before loading starts. The continuation hides it on the
            // UI thread after loading finishes.
            ShowBusy(true);
            // TaskScheduler.FromCurrentSynchronizationContext throws if the calling thread has no
            // synchronization context, so this must be called from the UI thread. The continuation
            // runs whether the load succeeds, fails or is cancelled. It does not read the task, so
            // the returned task completes normally even when loading fails.
            return _mediaCollection.InitializeCollection(sorted, selected).ContinueWith(
                t => {
                    ShowBusy(false);
                }, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());




        }

        public void UpdateMedia(IMedia media, bool refresh)
        {
            // The changed item is written into the collection first. Only then is the thumbnail
            // refreshed if asked, and the grid repainted.
            _mediaCollection.UpdateItem(media);

            if (refresh)
            {
                _mediaPresenter.RefreshThumbnail(media);
            }

            RefreshView();
        }

        public void UpdateMediaView(int mediaId)
        {
            // Nothing happens after Dispose has released the grid.
            if (_mediaControl == null)
                return;

            // Invoke waits until the UI thread has updated the cell, so callers on background
            // threads return only after the update is done.
            if (_mediaControl.InvokeRequired)
            {
                _mediaControl.Invoke((Action)(() =>
                {
                    _mediaControl.UpdateCellWithMedia(mediaId);
                }));
            }
            else
            {
                _mediaControl.UpdateCellWithMedia(mediaId);
            }
        }

        public void UpdateMedia(IList<IMedia> mediaList)
        {
            RefreshView();
        }

        public void SortItems(SortOrder order)
        {
            // The sort runs inside an edit command created for the current selection, the same way
            // as the move methods.
            using (MediaCommandCreator.Create<CommandEditMedia>(SelectedItems, null, true, true))
            {
                _mediaCollection.SortItems(order);
            }
        }

        public void InitializeMediaControl()
        {
            _mediaControl.InitializeView();  // super important if owner activity is under the tab!
        }

        public void RefreshView()
        {
            try
            {
                // Any exception from repainting is swallowed, so a refresh during teardown does
                // not reach the caller.
                _mediaControl?.Refresh();
            }
            catch
            {
            }
        }

        public void InvokeMediaCollectionChanged()
        {
            // Runs the subscribed handlers directly. This includes this view's own handler, which
            // marks the collection ready and rebinds.
            if (_mediaCollection != null)
                _mediaCollection.CollectionChanged.Invoke(this, EventArgs.Empty);
        }

        #region IMediaListView Actions

        internal bool CanDownloadAWALKFromTV()
        {
            // Edit permission is checked before the presenter's own check, so a read-only data
            // service always gives false.
            return AllowEdit && _mediaPresenter.CanDownloadAWALKFromTV();
        }

        public void AddMedia()
        {
            // Adding, linking, scanning and importing all need AllowEdit, which is false on a
            // read-only data service. Details, unlink, privatize and usage below are not gated
            // here.
            if (AllowEdit)
                _mediaPresenter.AddMedia();
        }

        internal void ImportFromAWALK()
        {
            if (AllowEdit)
            {
                _mediaPresenter.ImportFromAlbumWALKfromTV();
            }
               
           
        }


        public void LinkMedia()
        {
            if (AllowEdit)
                _mediaPresenter.LinkMedia();
        }

        public void ScanMedia()
        {
            if (AllowEdit)
            {
                // The trace event is written only when the scan is actually allowed.
                InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Scan");
                _mediaPresenter.ScanMedia();
            }
                
        }

        public void ShowDetails()
        {
            _mediaPresenter.ViewDetails();
        }

        public void OpenMedia()
        {
            // If even one selected file is missing on disk, the user is sent to find missing media
            // instead of opening anything.
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Open");
            // If any selected are missing media go to Find Missing Media
            if (HasMissingMedia())
                _mediaPresenter.FindMissingMedia();
            else
                _mediaPresenter.OpenFile();
        }

        public void UnlinkMedia()
        {
            _mediaPresenter.UnlinkMedia();
        }

        internal void PrivatizeMedia()
        {
            _mediaPresenter.PrivatizeMedia();
        }

        public void ShowUsage()
        {
            _mediaPresenter.ViewUsage();
        }

        #endregion

        public void RestoreSelection(int mediaId)
        {
            // The grid selection is set first, which raises a selection change. Then the
            // collection's selection is set to just this item, and the rebind notifies again after
            // scrolling to the selected cell. An unknown ID skips both selections but still
            // rebinds.
            SelectMediaItemByID(mediaId);
            SelectMediaCollectionItemByID(mediaId);
            BindMediaCollection();
        }

        private void SelectMediaItemByID(int id)
        {
            // A negative index means the ID is not in the collection, and then nothing is
            // selected.
            var index = _mediaCollection.IndexOf(id);
            if (index >= 0)
            {
                SelectMediaItem(_mediaCollection[index]);
            }
        }

        private void SelectMediaCollectionItemByID(int id)
        {
            var index = _mediaCollection.IndexOf(id);
            if (index >= 0)
            {
                // Replaces the whole collection selection with a single-item list, clearing any
                // earlier multi-selection.
                var selected = new List<IMedia>() { _mediaCollection[index] };

                _mediaCollection.Selected = selected;
            }
        }

        public void SelectMediaItem(IMedia item)
        {
            _mediaControl.SelectItem(item);
            OnSelectedItemsChanged();
        }

        public void SelectMediaItems(IList<IMedia> items)
        {
            // The old selection is cleared first, so the given items replace it instead of being
            // added to it.
            _mediaControl.ClearSelection();
            _mediaControl.SelectItems(items);
            OnSelectedItemsChanged();
        }
        
        #region Protected Members

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Teardown order matters. The designer components go first, then the grid, then
                // the presenter. The collection is unhooked before it is cleared, so clearing it
                // cannot start another bind through mediaCollection_CollectionChanged.
                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }

                if (_mediaControl != null)
                {
                    _mediaControl.Dispose();
                    _mediaControl = null;
                }
                
                if (_mediaPresenter != null)
                {
                    _mediaPresenter.Dispose();
                    _mediaPresenter = null;
                }

                if (_mediaCollection != null)
                {
                    _mediaCollection.CollectionChanged -= mediaCollection_CollectionChanged;
                    _mediaCollection.Clear();
                }

                // MediaCache is a shared cache reached through its type, so disposing this view
                // empties it for every other user as well.
                MediaCache.ClearCache();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Internal Members

        #region Media Actions

        internal void ProcessKeyCommand(Keys keys)
        {
            // Focus is taken first so the view owns the keyboard while the command runs.
            Focus();

            // The cases compare the whole key value, modifiers included. Example: Ctrl+Shift+C
            // matches none of them, because Keys.Shift is also set.
            switch (keys)
            {
                case Keys.A | Keys.Control:
                    {
                        // Ctrl+A only publishes the current collection selection again. It does
                        // not select anything itself.
                        if (_mediaCollection.HasSelected)
                            OnSelectedItemsChanged();

                        break;
                    }
                case Keys.X | Keys.Control:
                    {
                        // Cut copies first and then removes. The first selected item decides how:
                        // if it implements IOrdered the selection is unlinked, otherwise it is
                        // deleted.
                        if (_mediaCollection.HasSelected && AllowDelete)
                        {
                            _mediaPresenter.CopyMedia();
                            if (_mediaCollection.Selected[0] is IOrdered)
                                _mediaPresenter.UnlinkMedia();
                            else
                                _mediaPresenter.DeleteMedia();
                        }

                        break;
                    }
                case Keys.C | Keys.Control:
                    {
                        if (_mediaCollection.HasSelected)
                            _mediaPresenter.CopyMedia();

                        break;
                    }
                case Keys.V | Keys.Control:
                    {
                        // Paste files...
                        if (!_mediaPresenter.DataService.IsReadOnly && AllowAdd)
                            _mediaPresenter.PasteMedia();

                        break;
                    }
                case Keys.Delete:
                    {
                        if (_mediaCollection.HasSelected && AllowDelete)
                        {
                            // Only the first selected item decides between unlink and delete for
                            // the whole selection.
                            var media = _mediaCollection.Selected.FirstOrDefault();
                            if (!IsCollectionView)
                            {
                                // Outside the collection view, an item that the current container
                                // links to is unlinked and kept in the data. Anything else, or any
                                // item when there is no container, is deleted. A collection view
                                // always deletes.
                                if (MediaContainer?.Media != null && media != null && MediaContainer.Media.Get(media.ID) != null)
                                    _mediaPresenter.UnlinkMedia();
                                else
                                    _mediaPresenter.DeleteMedia();
                            }
                            else
                            {
                                _mediaPresenter.DeleteMedia();
                            }
                        }
                        break;
                    }
                case Keys.Return:
                    {
                        // Enter opens details only when this view's form is the active form, so a
                        // key routed to an inactive window does nothing.
                        if (_mediaCollection.HasSelected && ParentForm == Form.ActiveForm && AllowViewDetails)
                        {
                            _mediaPresenter.ViewDetails();
                        }
                        break;
                    }
            }
        }

        #endregion

        #region Item Dragging

        /// <summary>
        /// Let a host control pass drag events it receives on to the grid. Each call simply
        /// forwards to the matching grid method.
        /// </summary>
        public void ItemDragEnter(DragEventArgs args)
        {
            _mediaControl.ItemDragEnter(args);
        }

        public void ItemDragLeave(EventArgs args)
        {
            _mediaControl.ItemDragLeave(args);
        }

        public void ItemDragOver(DragEventArgs args)
        {
            _mediaControl.ItemDragOver(args);
        }

        public void ItemDragDrop(DragEventArgs args)
        {
            _mediaControl.ItemDragDrop(args);
        }

        #endregion

        public void ShowBusy(bool isShow)
        {
            if (isShow)
            {
                // The cursor changes on the calling thread at once. The loading picture is shown
                // through BeginInvoke when called off the UI thread, so this call does not wait
                // for it.
                Cursor.Current = Cursors.WaitCursor;
                if (this.InvokeRequired)
                    this.BeginInvoke(new MethodInvoker(() => this.pictLoading.Show()));
                else
                    this.pictLoading.Show();
            }
            else
            {
                // The hide branch mirrors the show branch: cursor first, then the picture is
                // hidden asynchronously when called from another thread.
                Cursor.Current = Cursors.Default;
                if (this.InvokeRequired)
                    this.BeginInvoke(new MethodInvoker(() => this.pictLoading.Hide()));
                else
                    this.pictLoading.Hide();
            }
        }

        #endregion

        #region Private Members

        private void BindMediaCollection()
        {
            // The previous bind is cancelled before the ready check, so even a call that returns
            // early stops any bind still queued. If a bind is cancelled before it starts, neither
            // its body nor its finally runs, and the busy state is cleared by the newer bind.
            _lastCancellationTokenSource?.Cancel();
            _lastCancellationTokenSource?.Dispose();
            _lastCancellationTokenSource = new CancellationTokenSource();

            if (!_mediaCollectionReady)
            {
                return;
            }

            var cancellationToken = _lastCancellationTokenSource.Token;

            this.ShowBusy(true);
            _taskFactory.StartNew(() =>
                {
                    try
                    {
                        // Enlarging mode doubles the cell size the cache reports for the current
                        // size. Example: a 96 by 96 cell becomes 192 by 192.
                        _mediaControl.CellSize = MediaCache.GetMediaSize(_mediaSize) * (EnlargingModeEnabled ?  2 : 1);
                        _mediaControl.MediaSize = _mediaSize;
                        // The badge function is passed in so the grid can ask for a per-item count
                        // while it draws.
                        _mediaControl.BindDataCollection(_mediaCollection, this.GetMediaBadgeValueFunc);

                        // Checked after the bind and before the next steps, so a bind replaced
                        // partway through does not scroll or publish an old selection.
                        if (cancellationToken.IsCancellationRequested)
                            return;

                        if (_mediaControl.SelectedCells.Count > 0)
                        {
                            // Scrolls the first selected cell into view after rebinding, so the
                            // selection stays visible after a size change.
                            _mediaControl.FirstDisplayedCell = _mediaControl.SelectedCells[0];
                        }


                        if (cancellationToken.IsCancellationRequested)
                            return;
                        this.OnSelectedItemsChanged();
                    }
                    catch (InvalidOperationException)
                    {
                        // Control was possibly deleted
                    }
                    finally
                    {
                        // Runs whether the bind finished, returned early on cancellation or caught
                        // an exception, so the loading picture is hidden in each case.
                        ShowBusy(false);
                    }
                }, cancellationToken, TaskCreationOptions.None
                , TaskScheduler.FromCurrentSynchronizationContext());
        }

        private int GetMediaBadgeValueFunc(IMedia media)
        {
            try
            {
                // Any exception from the presenter shows as a zero badge, so one failing item
                // cannot stop the grid from drawing.
                return _mediaPresenter.GetAWSpotsCount(media);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private void UpdateThumbnailSize(MediaSize size)
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.ThumbSize");
            // The size items toggle themselves on click. These assignments leave exactly one
            // checked item for any of the five sizes. Clicking the checked item unchecks it, and
            // because ChangeThumbSize then does nothing, the mark is restored the next time the
            // menu opens.
            thumbnailSizeIconlMenuItem.Checked = (size == MediaSize.Icon);
            thumbnailSizeSmallMenuItem.Checked = (size == MediaSize.Small);
            thumbnailSizeMediumMenuItem.Checked = (size == MediaSize.Medium);
            thumbnailSizeLargeMenuItem.Checked = (size == MediaSize.Large);
            thumbnailSizeXLargeMenuItem.Checked = (size == MediaSize.ExtraLarge);
        }

        #endregion

        #region Event Methods

        private void OnItemsSelected()
        {
            ItemsSelected?.Invoke(this, EventArgs.Empty);
        }

        private void OnSelectedItemsChanged()
        {
            // Reads the collection's selection, not the grid's. In multi-select mode the grid
            // selection has to be copied into the collection first, as mediaControl_KeyUp does.
            // ToList gives listeners a snapshot that later selection changes do not alter.
            var selected = _mediaCollection.Selected.ToList();
            if (_mediaPresenter != null && PublishEvents)
            {
                // The presenter is told only when events are published. The SelectedItemsChanged
                // event below fires either way.
                _mediaPresenter.OnMediaSelected(selected);
            }

            SelectedItemsChanged?.Invoke(this, new MediaEventArgs(selected));
        }

        private void OnThumbnailSizeChanged(MediaSize size)
        {
            ThumbnailSizeChanged?.Invoke(this, new EventArgs<MediaSize>(size));
        }

        #endregion

        #region Event Handlers

        private void mediaCollection_CollectionChanged(object sender, EventArgs args)
        {
            // The first change marks the data as loaded. Every change rebinds the grid with the
            // current size.
            _mediaCollectionReady = true;
            BindMediaCollection();
        }
        private void mediaControl_MediaItemSelected(object sender, EventArgs<IMedia> args)
        {
            OnSelectedItemsChanged();
        }

        private void mediaControl_ItemsDragged(object sender, EventArgs<IMedia> args)
        {
            // A drag with no item is ignored.
            if (args?.Data == null)
                return;

            var list = new List<IMedia>();
            list.Add(args.Data);
            // The move is wrapped in an edit command for just the dragged item, the same way
            // MoveItemsUp wraps the selection.
            using (MediaCommandCreator.Create<CommandEditMedia>(list, null, true, true))
            {
                _mediaCollection.MoveItems(args.Data);
            }
        }

        private void mediaControl_ItemsDropped(object sender, EventArgs<IList<string>> args)
        {
            // Focus is taken before files are added, so key commands that follow apply to this
            // view.
            Focus();
            _mediaPresenter.AddMedia(args.Data);
        }

        private void mediaControl_ItemsRelinking(object sender, EventArgs args)
        {
            // Relinking is set up only when dragging out is allowed. The completion handler below
            // calls the presenter either way.
            if (_mediaControl.AllowDragOut)
                _mediaPresenter.SetupRelink();
        }

        private void mediaControl_ItemsRelinked(object sender, EventArgs args)
        {
            _mediaPresenter.RelinkMedia();
        }

        private void mediaControl_MouseEnter(object sender, EventArgs args)
        {
            // Mouse-enter is passed on only while this view's form is active, so hovering over a
            // window in the background does not raise MouseEnter.
            if (Form.ActiveForm == FindForm())
                OnMouseEnter(args);
        }

        private void mediaControl_KeyUp(object sender, KeyEventArgs args)
        {
            // KeyCode holds no modifier bits, so Ctrl+arrow presses reach this branch through the
            // plain arrow cases.
            switch (args.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Home:
                case Keys.End:
                case Keys.Left | Keys.Control:
                case Keys.Up | Keys.Control:
                case Keys.Right | Keys.Control:
                case Keys.Down | Keys.Control:
                    {
                        // After keyboard navigation the grid's selection is copied into the
                        // collection, because OnSelectedItemsChanged reports only the collection's
                        // Selected list.
                        _mediaCollection.Selected = new List<IMedia>(_mediaControl.SelectedItems);
                        OnSelectedItemsChanged();

                        break;
                    }

            }
        }

        private void mediaControl_KeysPressed(object sender, EventArgs<Keys> args)
        {
            ProcessKeyCommand(args.Data);
            // Enter is not passed on as KeyDown, so it opens details without also reaching KeyDown
            // subscribers.
            if (args.Data != Keys.Return)
                this.OnKeyDown(new KeyEventArgs(args.Data));
        }

        private void mediaControl_CellDoubleClick(object sender, DataGridViewCellEventArgs args)
        {
            if (SelectedItems.Count > 0)
            {
                var selectedMedia = SelectedItems.FirstOrDefault();
                if (selectedMedia != null)
                {
                    // Without a DataManager there is no storage to check, so the double-click is
                    // ignored.
                    var manager = _mediaPresenter.DataService as DataManager;
                    if (manager == null)
                    {
                        return;
                    }

                    // Writable storage with details allowed gives a choice based on the file.
                    // Images, PDFs and TAP files open details. Folders are entered. Other files
                    // open, or start the missing-media search if the file is not on disk.
                    // Read-only or not allowed sends the selection to ItemsSelected subscribers.
                    if (!manager.NextDB.Storage.IsReadOnly && AllowViewDetails)
                    {
                        var file = selectedMedia.Filename;
                        if (ImageUtils.IsImage(file) ||
                           ImageUtils.IsPdf(file) ||
                           ImageUtils.IsTap(file))
                        {
                            _mediaPresenter.ViewDetails();
                        }
                        else if (selectedMedia.IsFolder)
                        {
                            _mediaPresenter.OpenFolder((int)selectedMedia.ID);
                        }
                        else
                        {
                            if (!File.Exists(file))
                            {
                                _mediaPresenter.FindMissingMedia();
                            }
                            else
                            {
                                _mediaPresenter.OpenFile();
                            }
                        }
                    }
                    else
                    {
                        OnItemsSelected();
                    }
                }
            }
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs args)
        {
            // Cancelling here stops the strip from showing at all, so the Opened logic below runs
            // only for menus that actually appear.
            args.Cancel = !ShowContextMenu;
        }

        private async void contextMenuStrip_Opened(object sender, EventArgs args)
        {
            if (ShowContextMenu)
            {
                bool isReadOnly = _mediaPresenter.DataService.IsReadOnly;
                bool hasMedia = _mediaPresenter.DataService.Media.HasItems;
                int folderId = _mediaPresenter.CurrentFolderId;

                bool hasCitations = _mediaPresenter.DataService.Citations.Count > 0;
                bool hasSelected = SelectedItems.Count > 0;
                bool hasMultiSelect = SelectedItems.Count > 1;
                // Folder mode needs exactly one selected item that is a folder. A folder chosen
                // together with other items uses the normal media items.
                bool hasFolderSelected = SelectedItems.Count == 1 && SelectedItems[0].IsFolder;

                // True only when every selected item is private, so a mixed selection leaves Mark
                // Private unchecked.
                bool areAnySelectedPrivate = (hasSelected && SelectedItems.All(media => media.IsPrivate));

                bool anyAreMissingItems = hasSelected && SelectedItems.Any(media => !File.Exists(media.Filename));

                bool hasImage;
                // With no container the whole media manager is asked for images. With a container
                // only that container's own media is searched.
                if (MediaContainer == null)
                {
                    hasImage = ((IFtmMediaManager)_mediaPresenter.DataService.Media).HasImages;
                }
                else
                {
                    hasImage = MediaContainer?.Media.Find(x => ImageUtils.IsImage(x.Filename)) != null;
                }

                // A TAP file in the selection disables Open and single-item Print below.
                bool anyAreTaps = hasMedia && SelectedItems.Any(b => ImageUtils.IsTap(b.Filename));   

                // Media editing and folder items swap with each other. Example: one selected
                // folder hides copy, paste and delete and shows delete folder. Back is shown only
                // inside a folder, and New Folder works only at the top level, where folderId is
                // zero or less.
                pasteMediaMenuItem.Visible = (ContextMenuOptions & MenuOptions.Edit) == MenuOptions.Edit && !hasFolderSelected;
                copyMediaMenuItem.Visible = (ContextMenuOptions & MenuOptions.Edit) == MenuOptions.Edit && !hasFolderSelected;
                deleteMediaMenuItem.Visible = (ContextMenuOptions & MenuOptions.Edit) == MenuOptions.Edit && !hasFolderSelected;
                deleteFolderMenuItem.Visible = (ContextMenuOptions & MenuOptions.Edit) == MenuOptions.Edit && hasFolderSelected;
                goBackMenuItem.Visible = (ContextMenuOptions & MenuOptions.Edit) == MenuOptions.Edit && folderId > 0;
                createFolderMenuItem.Enabled = (ContextMenuOptions & MenuOptions.Edit) == MenuOptions.Edit && folderId <= 0;


                categorizeMediaMenuItem.Visible = (ContextMenuOptions & MenuOptions.Categorize) == MenuOptions.Categorize;
                viewMediaUsageMenuItem.Visible = (ContextMenuOptions & MenuOptions.Usage) == MenuOptions.Usage;
                linkToExistingMediaMenuItem.Visible = (ContextMenuOptions & MenuOptions.Link) == MenuOptions.Link;
                unlinkMediaMenuItem.Visible = (ContextMenuOptions & MenuOptions.Unlink) == MenuOptions.Unlink;
                markPrivateMenuItem.Visible = (ContextMenuOptions & MenuOptions.Privatize) == MenuOptions.Privatize;
                // This item is shown whenever the root command is anything other than unavailable.
                // Whether it is enabled depends on the presenter's separate check further down.
                importFromAlbumWALKGalleryToolStripMenuItem.Visible = _mediaPresenter.WorkItem.RootWorkItem.Commands["OpenAlbumWalkGallery"].Status != CommandStatus.Unavailable;
                printMenuItem.Visible = (ContextMenuOptions & MenuOptions.Print) == MenuOptions.Print;
                linkToPersonMenuItem.Visible = (ContextMenuOptions & MenuOptions.LinkTo) == MenuOptions.LinkTo;
                linkToSouceCitationMenuItem.Visible = (ContextMenuOptions & MenuOptions.LinkTo) == MenuOptions.LinkTo;
                linkToSeparator.Visible = (ContextMenuOptions & MenuOptions.LinkTo) == MenuOptions.LinkTo;
                findMissingMediaMenuItem.Visible = (ContextMenuOptions & MenuOptions.Find) == MenuOptions.Find;
                // Play is hidden on every open. Its enabled state is still set further down from
                // the root command's status.
                menuPlayAlbum.Visible = false;
                // Starter edition hides the slideshow item whatever the menu options say.
                // Otherwise the Slideshow flag decides.
                if (RegistryManager.IsStarterEdition)
                {
                    createSlideshowMenuItem.Visible = false;
                }
                else
                {
                    createSlideshowMenuItem.Visible = (ContextMenuOptions & MenuOptions.Slideshow) == MenuOptions.Slideshow;
                }

                addNewMediaMenuItem.Enabled = !isReadOnly;
                scanMediaMenuItem.Enabled = !isReadOnly;
                importFromAlbumWALKGalleryToolStripMenuItem.Enabled = _mediaPresenter.CanDownloadAWALKFromTV();
                if (RegistryManager.IsStarterEdition)
                {
                    typeANewStoryToolStripMenuItem.Visible = false;
                }
                else
                {
                    typeANewStoryToolStripMenuItem.Enabled = !isReadOnly;
                }

                // Most Enabled values also need Visible, so a hidden item never counts as enabled.
                // Linking also needs at least one media item in the data.
                linkToExistingMediaMenuItem.Enabled = linkToExistingMediaMenuItem.Visible && !isReadOnly && hasMedia;
                unlinkMediaMenuItem.Enabled = unlinkMediaMenuItem.Visible && hasSelected && !isReadOnly;
                markPrivateMenuItem.Enabled = markPrivateMenuItem.Visible && hasSelected && !isReadOnly;
                markPrivateMenuItem.Checked = areAnySelectedPrivate;

                categorizeMediaMenuItem.Enabled = categorizeMediaMenuItem.Visible && hasSelected && !isReadOnly;
                linkToPersonMenuItem.Enabled = linkToPersonMenuItem.Visible && hasSelected && !isReadOnly;
                linkToSouceCitationMenuItem.Enabled = linkToSouceCitationMenuItem.Visible && hasSelected && hasCitations && !isReadOnly;
                printMenuItem.Enabled = printMenuItem.Visible && hasSelected && !isReadOnly;
                // Printing the media itself needs exactly one selected item and no TAP file in the
                // selection. The report only needs a single selected item.
                printMediaMenuItem.Enabled = printMenuItem.Enabled && !hasMultiSelect && !anyAreTaps;
                printMediaReportMenuItem.Enabled = printMenuItem.Enabled && !hasMultiSelect;
                // Rename is refused if the selected file is missing on disk, because there would
                // be nothing to rename.
                renameMediaFileMenuItem.Enabled = hasSelected && !hasMultiSelect && !isReadOnly && !anyAreMissingItems;
                viewMediaUsageMenuItem.Enabled = viewMediaUsageMenuItem.Visible && hasSelected && !hasMultiSelect && !isReadOnly;
                viewMediaDetailsMenuItem.Enabled = hasSelected && !hasMultiSelect;
                openMediaFileMenuItem.Enabled = hasSelected && !isReadOnly && !anyAreTaps;
                refreshThumbnailMenuItem.Enabled = hasSelected && !hasMultiSelect && !isReadOnly;
                deleteMediaMenuItem.Enabled = deleteMediaMenuItem.Visible && hasSelected && !isReadOnly;
                findMissingMediaMenuItem.Enabled = findMissingMediaMenuItem.Visible && hasMedia && !isReadOnly;
                menuPlayAlbum.Enabled = _mediaPresenter.WorkItem.RootWorkItem.Commands["MediaPlayMedia"].Status == CommandStatus.Enabled;

                thumbnailSizeMenuItem.Enabled = !isReadOnly;
                if (RegistryManager.IsStarterEdition)
                {
                    createSlideshowMenuItem.Enabled = false;
                }
                else
                {
                    createSlideshowMenuItem.Enabled = createSlideshowMenuItem.Visible && hasMedia && !isReadOnly && hasImage;
                }

                // Paste works only with nothing selected, data on the clipboard and a writable
                // service. Example: one selected photo disables Paste even with files on the
                // clipboard.
                pasteMediaMenuItem.Enabled = pasteMediaMenuItem.Visible && ClipboardHelper.HasData && !isReadOnly && !hasSelected;
                copyMediaMenuItem.Enabled = copyMediaMenuItem.Visible && hasSelected && !isReadOnly;

                // The resync items and the profile-picture item are hidden first. Only the person
                // case below can show the profile-picture item again.
                resyncToFenberaToolStripMenuItem.Visible = false;
                resyncSeparator.Visible = false;
                setAsProfilePictureMenuItem.Visible = false;
                if (MediaContainer is IPerson && SelectedItems.Count == 1)
                {
                    var media = MediaContainer.Media.Get(SelectedItems[0].ID);
                    var isImage = ImageUtils.IsImage(SelectedItems[0].Filename);
                    var person = MediaContainer as IPerson;
                    var isProfilePicture = person.Photo != null && person.Photo.ID == SelectedItems[0].ID;
                    // Shown only for a single image that the person links to and that is not
                    // already their photo, while the data is writable.
                    setAsProfilePictureMenuItem.Visible = isImage && media != null && !isProfilePicture && !isReadOnly;
                }
            }

            // These run even when the menu is turned off. The check marks are reset to the stored
            // size, and the presenter updates its commands on every open.
            UpdateThumbnailSize(ImageSize);
            _mediaPresenter.EnableCommands();
        }
        private async void moveToFolderMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            var targetFolder = e.ClickedItem.Tag as IMedia;
            foreach (var media in SelectedItems)
            {
                if (!media.IsFolder)
                {
                    // Each selected non-folder item is re-parented to the clicked folder. A
                    // clicked item whose Tag is not media moves the items to the top level with ID
                    // 0. Selected folders are left where they are.
                    media.ParentId = (int)(targetFolder?.ID ?? (MediaID)0);
                }
            }

            // The collection is updated after all parent IDs are changed, so the view reloads once
            // and not once per item.
            await MediaCollection.UpdateCollection(true);
        }

        private void addNewMediaMenuItem_Click(object sender, EventArgs args)
        {
            _mediaPresenter.AddMedia();
        }

        private void linkToExistingMediaMenuItem_Click(object sender, EventArgs args)
        {
            // Checked again at click time, because the data can become read-only or empty after
            // the menu was built.
            bool isReadOnly = _mediaPresenter.DataService.IsReadOnly;
            bool hasMedia = 0 < _mediaPresenter.DataService.Media.Count;
            if (!isReadOnly && hasMedia)
                _mediaPresenter.LinkMedia();
        }

        private void scanMediaMenuItem_Click(object sender, EventArgs args)
        {
            _mediaPresenter.ScanMedia();
        }

        private void printMediaMenuItem_Click(object sender, EventArgs args)
        {
            _mediaPresenter.PrintMedia();
        }

        private void printMediaReportMenuItem_Click(object sender, EventArgs args)
        {
            _mediaPresenter.PrintMediaReport();
        }

        private void importFromAlbumWALKGalleryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _mediaPresenter.ImportFromAlbumWALKfromTV();
        }

        private void menuPlayAlbum_Click(object sender, EventArgs e)
        {
            _mediaPresenter.PlayAlbum();
        }


        private void viewMediaDetailsMenuItem_Click(object sender, EventArgs args)
        {
            _mediaPresenter.ViewDetails();
        }

        private void openMediaFileMenuItem_Click(object sender, EventArgs args)
        {
            // If any selected are missing media go to Find Missing Media
            if (HasMissingMedia())
                _mediaPresenter.FindMissingMedia();
            else
                _mediaPresenter.OpenFile();
        }

        private bool HasMissingMedia()
        {
           // Returns true at the first selected item whose file is not on disk. An empty selection
           // gives false.
           foreach(var media in SelectedItems)
           {
                if (!File.Exists(media.Filename))
                    return true;
           }

           return false;
        }

        private void pasteMediaMenuItem_Click(object sender, EventArgs args)
        {
            _mediaPresenter.PasteMedia();
        }

        private void copyMediaMenuItem_Click(object sender, EventArgs args)
        {
            _mediaPresenter.CopyMedia();
        }

        private void deleteMediaMenuItem_Click(object sender, EventArgs args)
        {
            _mediaPresenter.DeleteMedia();
        }

        private void renameMediaFileMenuItem_Click(object sender, EventArgs args)
        {
            _mediaPresenter.RenameMedia();
        }

        private void viewMediaUsageMenuItem_Click(object sender, EventArgs args)
        {
            _mediaPresenter.ViewUsage();
        }

        private void categorizeMediaMenuItem_Click(object sender, EventArgs args)
        {
            _mediaPresenter.CategorizeMedia();
        }

        private void unlinkMediaMenuItem_Click(object sender, EventArgs args)
        {
            _mediaPresenter.UnlinkMedia();
        }

        private void markPrivateMenuItem_Click(object sender, EventArgs e)
        {
            _mediaPresenter.PrivatizeMedia();
        }

        private void linkToPersonMenuItem_Click(object sender, EventArgs args)
        {
            _mediaPresenter.LinkToPerson();
        }

        private void linkToSouceCitationMenuItem_Click(object sender, EventArgs args)
        {
            _mediaPresenter.LinkToSource();
        }

        private void refreshThumbnailMenuItem_Click(object sender, EventArgs args)
        {
            _mediaPresenter.RefreshThumbnails();
        }

        private void typeANewStoryToolStripMenuItem_Click(object sender, EventArgs args)
        {
            _mediaPresenter.LaunchStoryDialog(null);
        }

        private void createSlideshowMenuItem_Click(object sender, EventArgs args)
        {
            _mediaPresenter.CreateSlideshow();
        }
        private void createFolderMenuItem_Click(object sender, EventArgs e)
        {
            _mediaPresenter.CreateFolder();
        }

        private void findMissingMediaMenuItem_Click(object sender, EventArgs args)
        {
            _mediaPresenter.FindMissingMedia();
        }

        /// <summary>
        /// The five size items map one-to-one onto MediaSize values and all go through
        /// ChangeThumbSize, so check marks, events and the rebind stay in one place.
        /// </summary>
        private void thumbnailSizeIconMenuItem_Click(object sender, EventArgs args)
        {
            ChangeThumbSize(MediaSize.Icon);
        }

        private void thumbnailSizeSmallMenuItem_Click(object sender, EventArgs args)
        {
            ChangeThumbSize(MediaSize.Small);
        }

        private void thumbnailSizeMediumMenuItem_Click(object sender, EventArgs args)
        {
            ChangeThumbSize(MediaSize.Medium);
        }

        private void thumbnailSizeLargeMenuItem_Click(object sender, EventArgs args)
        {
            ChangeThumbSize(MediaSize.Large);
        }

        private void thumbnailSizeXLargelMenuItem_Click(object sender, EventArgs args)
        {
            ChangeThumbSize(MediaSize.ExtraLarge);
        }

        public void Pan(Size offset)
        {
            // Only the vertical part of the offset is used, because the grid scrolls vertically
            // only.
            _mediaControl.ScrollVertically(offset.Height);
            
        }
        private void resyncToFenberaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _mediaPresenter.ResyncMedia(SelectedItems);
        }
        private void tsmiThumbnail_Click(object sender, EventArgs e)
        {
            _mediaPresenter.SetAsThumbnail(SelectedItems);
        }
        private void setAsProfilePictureMenuItem_Click(object sender, EventArgs e)
        {
            // The person and single-selection checks are done again at click time, the same ones
            // the Opened handler used to show this item.
            if (MediaContainer is IPerson && SelectedItems.Count == 1)
            {
                _mediaPresenter.SeatAsProfilePicture((MediaContainer as IPerson), SelectedItems[0]);

            }

        }

        private void goBackMenuItem_Click(object sender, EventArgs e)
        {
            _mediaPresenter.OpenParentFolder();

        }
        #endregion

        public bool EnlargingModeEnabled
        {
            get{ return _mediaControl.EnlargingModeEnabled;}
            set
            {
                // Rebinds only on a real change, because the cell size computed in
                // BindMediaCollection depends on this mode.
                if (value != _mediaControl.EnlargingModeEnabled)
                {
                    _mediaControl.EnlargingModeEnabled = value;
                    BindMediaCollection();
                }
            }
        }
    }
}
