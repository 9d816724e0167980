/*
 * Provides a modal picker in which the user chooses a grouping in the view-by combo box, picks one
 * group in the virtual list on the left, and then selects media items in the hosted media list
 * view. Changing the grouping calls RefreshList, which has the presenter load the group list in
 * the background; back on the UI thread it sets the virtual list size, and rows are then built on
 * demand in lstLists_RetrieveVirtualItem from the presenter's lists and per-index caches.
 * Selecting a row loads the matching media into the media list view. OK copies that selection into
 * SelectedMedia and stores the grouping and row in the presenter for the next opening. Background
 * work is tied to two cancellation sources, one per list refresh and one per media load, so that
 * has-items icons and count updates from a superseded request are dropped. The Presenter property
 * must be set before the control loads, because OnLoad and most handlers use the presenter and its
 * media list view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.Sort;
using FTM.Media;
using FTM.Media.Views;
using FTM.Shared;
using FTM.UI.MediaModule.Properties;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.SmartClient.Library.Workspaces;

namespace FTM.UI.MediaModule
{
    [SmartPart]
    [ToolboxItem(false)]
    public partial class FindMediaDialog : UserControl, IFindMediaDialog, ISmartPartInfoProvider
    {

        /// <summary>
        /// Set once through the Presenter property; OnLoad, the list handlers and Dispose all
        /// expect it to be non-null until disposal.
        /// </summary>
        private FindMediaDialogPresenter _dialogPresenter;
        
        /// <summary>
        /// Filled from the media list view's selection by btnOK_Click and cleared to null by
        /// btnCancel_Click, so a caller reading it after the dialog closes sees null on cancel.
        /// </summary>
        public IList<IMedia> SelectedMedia { get; set; }
        
        /// <summary>
        /// File names chosen in pick-image mode, taken either from the selected media on OK or from
        /// the file picker behind the add button.
        /// </summary>
        public IList<string> PickedImages { get; private set; }

        public IPerson SelectedPerson { get; set; }

        public bool ImagesOnly { get; set; }

        public bool AddMediaEnabled { get; set; }

        /// <summary>
        /// Only takes effect together with ImagesOnly: the two flags choose between the
        /// PhotosWithoutTap, Photos and All file filters when media are loaded.
        /// </summary>
        public bool HideTapFiles { get; set; }

        /// <summary>
        /// Switches OK to also record file names and switches the add button to a plain file picker
        /// instead of the new-media command.
        /// </summary>
        public bool PickImageMode { get; set; }

        /// <summary>
        /// Supplied by the presenter and hosted inside mediaPanel; it shows the media of the
        /// currently selected group row.
        /// </summary>
        private MediaListView _mediaListView;

        /// <summary>
        /// Characters typed into the group list, upper-cased and collected until delayTimer fires
        /// and searches for a row starting with them.
        /// </summary>
        private string _searchQuery;

        /// <summary>
        /// Turned false after new media are added so that the next selection change in the media
        /// list view reselects those new media once.
        /// </summary>
        private bool _isDefaultSelected = true;

        /// <summary>
        /// The view-by index the virtual list rows were built for, read by the retrieve and search
        /// handlers instead of the combo box directly.
        /// </summary>
        private int _currentlySelectedListByIndex;

        /// <summary>
        /// Runs the has-items checks for rows one at a time on a scheduler with a concurrency level
        /// of one.
        /// </summary>
        private readonly TaskFactory _taskFactory;

        /// <summary>
        /// Replaced on each RefreshList call; its token is given to every has-items check, so
        /// rebuilding the list cancels the checks queued for the previous rows.
        /// </summary>
        private CancellationTokenSource _refreshCts;

        /// <summary>
        /// Replaced on each group selection so that the count label update of an earlier media load
        /// does not run.
        /// </summary>
        private CancellationTokenSource _initViewCts;

        /// <summary>
        /// The media created by the last add-new-media command, reselected in the media list view
        /// after the list is refreshed.
        /// </summary>
        private IList<IMedia> _media;

        private bool assertShown;

        #region Public interface

        /// <summary>
        /// The injection attribute has a new presenter instance created and assigned here when the
        /// control is built.
        /// </summary>
        [CreateNew]
        public FindMediaDialogPresenter Presenter
        {
            set
            {
                // Wires this control as the presenter's view and then sets up the presenter's
                // media list view as a read-only picker inside mediaPanel.
                _dialogPresenter = value;
                _dialogPresenter.View = this;
                _mediaListView = _dialogPresenter.MediaList;
                _mediaListView.Dock = DockStyle.Fill;

                _mediaListView.AllowDelete = false;
                _mediaListView.AllowEdit = false;
                _mediaListView.AllowViewDetails = false;
                _mediaListView.MultipleSelect = Multiselect;

                // Always starts at medium thumbnails regardless of any saved size; OnLoad then
                // copies this size into the track bar.
                _mediaListView.IgnoreSavedMediaSize = true;
                _mediaListView.ImageSize = MediaSize.Medium;

                _mediaListView.PublishEvents = false;
                // When the presenter already knows the last linked media, the first item is not
                // auto-selected, because lstLists_SelectedIndexChanged passes that media as the
                // one to select.
                _mediaListView.SelectFirstItem = _dialogPresenter.LastLinkedMedia == null;
                _mediaListView.ShowContextMenu = false;
                // ItemsSelected commits and closes the dialog; SelectedItemsChanged keeps the OK
                // button state in step with the selection.
                _mediaListView.ItemsSelected += mediaListView_ItemsSelected;
                _mediaListView.SelectedItemsChanged += mediaListView_SelectedItemsChanged;
                _mediaListView.ShowToolTips = true;
                mediaPanel.Controls.Add(_mediaListView);
            }
        }

        /// <summary>
        /// Reports true while no media list view exists yet; the setter has no effect until the
        /// Presenter property has supplied one.
        /// </summary>
        public bool Multiselect
        {
            get
            {
                return _mediaListView != null ? _mediaListView.MultipleSelect : true;
            }
            set
            {
                if (_mediaListView != null)
                {
                    _mediaListView.MultipleSelect = value;
                }
            }
        }

        #endregion

        public FindMediaDialog()
        {
            // The image list holds a single media icon at index 0, which rows use to show that
            // their group contains media.
            InitializeComponent();
            imageList.Images.Add(GlobalResources.media_small);
            imageList.ImageSize = new Size(GlobalResources.media_small.Size.Width, GlobalResources.media_small.Size.Height);
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
            // Runs before the presenter assigns the media list view, so it only reaches the list
            // view if it exists at this point.
            Multiselect = true;

            //// Synchronizes computing the "has items" flags for categories.
            _taskFactory = new TaskFactory(new LimitedConcurrencyLevelTaskScheduler(1, false));
        }

        #region ISmartPartInfoProvider Members

        /// <summary>
        /// Returns window settings for a modal, resizable, centred dialog when the requested type
        /// accepts a WindowSmartPartInfo; any other info type is created through its parameterless
        /// constructor.
        /// </summary>
        public ISmartPartInfo GetSmartPartInfo(Type type)
        {
            ISmartPartInfo smartPartInfo = null;
            if (type.IsAssignableFrom(typeof(WindowSmartPartInfo)))
            {
                WindowSmartPartInfo windowSmartPart = new WindowSmartPartInfo();
                windowSmartPart.Modal = true;
                windowSmartPart.ControlBox = true;
                windowSmartPart.MinimizeBox = false;
                windowSmartPart.MaximizeBox = true;
                // The width and height are those persisted by OnSizeChanged from the hosting form,
                // so the dialog reopens at its last size.
                windowSmartPart.Width = Settings.Default.FindMediaDialogWidth;
                windowSmartPart.Height = Settings.Default.FindMediaDialogHeight;
                windowSmartPart.Keys["AcceptButton"] = btnOK;
                windowSmartPart.Keys["CancelButton"] = btnCancel;
                windowSmartPart.Keys["FormBorderStyle"] = FormBorderStyle.Sizable;
                windowSmartPart.Keys["FormStartPosition"] = FormStartPosition.CenterParent;
                windowSmartPart.Keys["ShowInTaskBar"] = false;
                windowSmartPart.Keys["MinimumSize"] = new Size(600,400);
                windowSmartPart.Keys["SizeGripStyle"] = SizeGripStyle.Show;
                windowSmartPart.Keys["ShowIcon"] = false;
                smartPartInfo = windowSmartPart;
            }
            else //e.g., IDockSmartPartInfo: use same title as dialog box
                //force the interface specific object to be returned, e.g. WorkspaceSmartPartInfo object
                smartPartInfo = Activator.CreateInstance(type) as ISmartPartInfo;

            // The title and empty description are set on both kinds of info object.
            smartPartInfo.Description = string.Empty;
            smartPartInfo.Title = GlobalStrings.FindMediaDialogTitle;
            return smartPartInfo;
        }

        #endregion

        protected override void OnLoad(EventArgs args)
        {
            base.OnLoad(args);

            var savedCursor = Cursor.Current;
            Cursor = Cursors.WaitCursor;

            // Makes the track bar match the image size chosen in the Presenter setter, so the
            // first scroll starts from that size.
            tbarMediaSize.Value = (int)_mediaListView.ImageSize;

            // A negative value means the presenter has no remembered grouping; the work item's
            // SelectedCategories state wins over the saved setting in that case.
            int viewByObject = _dialogPresenter.ViewByObject;
            if (viewByObject < 0)
            {
                var selectedCategories = (MediaListFilterType?)_dialogPresenter.WorkItem.State["SelectedCategories"];

                viewByObject = selectedCategories == null ? Settings.Default.FindMediaDialogListBy 
                    : (int)selectedCategories;
            }

            // A remembered index past the last combo entry, for example 5 with five entries, falls
            // back to the first grouping.
            if (viewByObject >= cbxViewBy.Items.Count)
            {
                cbxViewBy.SelectedIndex = 0;
            }
            else
            {
                // Setting the index raises cbxViewBy_SelectedIndexChanged, which starts the list
                // refresh for that grouping.
                cbxViewBy.SelectedIndex = viewByObject;

                // A remembered value that parses as an in-range number is used as a row index; any
                // other non-empty value is matched against the row texts.
                string val = _dialogPresenter.GetObjectValue(_dialogPresenter.SelectedObject);
                int num;
                if (int.TryParse(val, out num) &&
                    num >= 0 &&
                    num < lstLists.Items.Count)
                {
                    lstLists.Items[num].Selected = true;
                }
                else if (!string.IsNullOrEmpty(val))
                {
                    for (int i = 0; i < lstLists.VirtualListSize; i++)
                    {
                        if (lstLists.Items[i].Text == val)
                        {
                            lstLists.Items[i].Selected = true;
                            break;
                        }
                    }
                }
                //// Select the first item for all media (0) and the last, uncategorized item for categories (1)
                else if (lstLists.Items.Count > 0)
                {
                    if (cbxViewBy.SelectedIndex == (int)MediaListFilterType.AllMedia)
                    {
                        lstLists.Items[0].Selected = true;
                    }
                    else if (cbxViewBy.SelectedIndex == (int)MediaListFilterType.Categories)
                    {
                        // In the categories grouping the last row is the uncategorized entry that
                        // RefreshList reserves.
                        lstLists.Items[lstLists.Items.Count - 1].Selected = true;
                    }
                    else
                    {
                        lstLists.Items[0].Selected = true;
                    }
                }
            }

            Cursor = savedCursor;

            // The add button only appears when adding media is allowed, and its caption follows
            // the ImagesOnly mode.
            buttonAddNewMedia.Visible = AddMediaEnabled;
            buttonAddNewMedia.Text = ImagesOnly ? GlobalStrings.AddNewPicture : GlobalStrings.AddNewMedia; 
        }

        protected override void OnSizeChanged(EventArgs args)
        {
            base.OnSizeChanged(args);

            // The size of the hosting form, not of this control, is saved so GetSmartPartInfo can
            // restore the window to it.
            if (Parent != null)
            {
                Settings.Default.FindMediaDialogWidth = Parent.Width;
                Settings.Default.FindMediaDialogHeight = Parent.Height;
            }

            // Sizes the single header-less column to the list width less the vertical scroll bar
            // and a small margin; for example, a 200-pixel list with a 17-pixel scroll bar gets a
            // 179-pixel column.
            lstLists.Columns[0].Width = lstLists.Width - SystemInformation.VerticalScrollBarWidth - 4;
        }

        protected override void OnLeave(EventArgs args)
        {
            // Persists the grouping only when it differs from the saved one, so OnLoad can use it
            // next time no other choice applies.
            if (Settings.Default.FindMediaDialogListBy != cbxViewBy.SelectedIndex)
            {
                Settings.Default.FindMediaDialogListBy = cbxViewBy.SelectedIndex;
            }

            base.OnLeave(args);
        }

        protected override bool ProcessCmdKey(ref Message message, Keys keys)
        {
            // F1 opens the dialog's help topic even when the base class handled the key, and is
            // then reported as handled.
            bool result = base.ProcessCmdKey(ref message, keys);
            
            if (keys == Keys.F1)
            {
                btnHelp_Click(null, null);
                result = true;
            }

            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Cancels pending has-items checks before the presenter and components they use
                // are disposed.
                _refreshCts?.Cancel();
                _refreshCts?.Dispose();
                _refreshCts = null;

                if (_dialogPresenter != null)
                {
                    _dialogPresenter.Dispose();
                    _dialogPresenter = null;
                }
                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }
            }
            base.Dispose(disposing);
        }

        #region Methods

        /// <summary>
        /// Rebuilds the virtual group list for a grouping and returns a task that completes once
        /// the new row count and selection are applied on the UI thread.
        /// </summary>
        private Task RefreshList(MediaListFilterType selectedFilter)
        {
            Task<int> loadMedia = null;

            // The previous source is cancelled first so its queued has-items checks stop before
            // the row caches they relate to are cleared.
            _refreshCts?.Cancel();
            _refreshCts?.Dispose();
            _refreshCts = new CancellationTokenSource();

            int count = 0;
            int selectedIndex = 0;

            // Emptying the list and the per-index row caches comes first, because cached rows of
            // the old grouping would otherwise be shown at the same indices in the new one.
            lstLists.VirtualListSize = 0;
            _dialogPresenter.CachedMasterSourceItems.Clear();
            _dialogPresenter.CachedPersonItems.Clear();
            _dialogPresenter.CachedFamilyItems.Clear();

            try
            {
                switch (selectedFilter)
                {
                    // count holds the extra rows beyond the loaded items: none for all media, one
                    // for the uncategorized or unlinked row in every other grouping. For example,
                    // four categories give a list size of five.
                    case MediaListFilterType.AllMedia:
                        count = 0;
                        loadMedia = _dialogPresenter.GetMediaAll();
                        break;
                    case MediaListFilterType.Categories:
                        count = 1;
                        loadMedia = _dialogPresenter.GetMediaCategory();
                        break;
                    case MediaListFilterType.SourcesAndCitations:
                        count = 1;
                        loadMedia = _dialogPresenter.GetMasterSourceList();
                        break;
                    case MediaListFilterType.PersonEvents:
                        count = 1;
                        loadMedia = _dialogPresenter.GetPersonList();
                        break;
                    case MediaListFilterType.ImmediateFamily:
                        count = 1;
                        loadMedia = _dialogPresenter.GetImmediateFamily();
                        break;
                }
            }
            catch (Exception)
            {
                //ignore, won't break further
            }

            if (loadMedia != null)
            {
                // The continuation is scheduled only for a run to completion and is posted to the
                // UI context, so it runs after the caller has updated
                // _currentlySelectedListByIndex.
                return loadMedia.IgnoreExceptions().ContinueWith(
                    task =>
                    {
                        lstLists.BeginUpdate();
                        count = count + task.Result;
                        lstLists.VirtualListSize = count;
                        // For person groupings the selected person's row is located, by ID among
                        // the people or by formatted name among the family; a person who is not
                        // found gives -1, which SelectListViewItem turns into row 0.
                        if (SelectedPerson != null)
                        {
                            if (selectedFilter == MediaListFilterType.PersonEvents)
                            {
                                selectedIndex = _dialogPresenter.PersonList.IndexOf((int)SelectedPerson.ID);
                            }
                            else if (selectedFilter == MediaListFilterType.ImmediateFamily)
                            {
                                selectedIndex = _dialogPresenter.FamilyList.FindIndex(_dialogPresenter.DataService.People.Get,
                                    SelectedPerson.ToString("R"), new PersonFormatInfo { DefaultFormat = "R" }, false, true);
                            }
                        }
                        SelectListViewItem(selectedIndex);
                        lstLists.EndUpdate();
                    },
                    CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion,
                    TaskScheduler.FromCurrentSynchronizationContext());
            }

            // Used when no loader was started, either for an unknown grouping or because starting
            // it threw; the list is left empty on the UI thread.
            return Task.Factory.StartNew(() =>
                                     {
                                         lstLists.BeginUpdate();
                                         lstLists.VirtualListSize = 0;
                                         lstLists.EndUpdate();
                                     }, CancellationToken.None, TaskCreationOptions.None,
                                     TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Selects, focuses and scrolls to a row; an out-of-range index such as -1, or 7 in a list
        /// of 7 rows, selects row 0 instead, and an empty list is left untouched.
        /// </summary>
        private void SelectListViewItem(int index)
        {
            if (lstLists.VirtualListSize == 0)
            {
                return;
            }

            if ((index < 0) || (lstLists.VirtualListSize <= index))
            {
                index = 0;
            }

            lstLists.Items[index].Selected = true;
            lstLists.FocusedItem = lstLists.Items[index];
            lstLists.EnsureVisible(index);
        }

        /// <summary>
        /// The track bar value, 0 to 4, is cast directly to MediaSize, so the track bar range and
        /// the enum values must stay aligned.
        /// </summary>
        private void UpdateThumbSize(int size)
        {
            _mediaListView.ChangeThumbSize((MediaSize)size);
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Activating items in the media list view commits them exactly like the OK button and then
        /// has the presenter close the dialog.
        /// </summary>
        private void mediaListView_ItemsSelected(object sender, EventArgs args)
        {
            btnOK_Click(sender, args);
            _dialogPresenter.CloseDialog();
        }

        private void mediaListView_SelectedItemsChanged(object sender, MediaEventArgs args)
        {
            // OK is only enabled while at least one media item is selected.
            btnOK.Enabled = _mediaListView.SelectedItems != null && _mediaListView.SelectedItems.Count > 0;
            // Runs once after an add-new-media command: the new media replace the selection and
            // are moved to the front of the list.
            if (!_isDefaultSelected)
            {
                _isDefaultSelected = true;
                _mediaListView.Select();
                _mediaListView.SelectedItems = _media;
                _mediaListView.MoveItemsFirst();
            }
        }

        private void lstLists_KeyPress(object sender, KeyPressEventArgs args)
        {
            //only update the view if a new event has not occurred within the last ½ second
            delayTimer.Stop();
            // Each key restarts the 500 ms timer, so a search only happens after typing pauses;
            // the typed keys build up a prefix such as "SM".
            _searchQuery += args.KeyChar.ToString().ToUpper();
            delayTimer.Start();
        }

        private void lstLists_Enter(object sender, EventArgs args)
        {
            // The combo box is left out of the tab order until the list has been entered once.
            cbxViewBy.TabStop = true;
        }

        private void lstLists_SelectedIndexChanged(object sender, EventArgs args)
        {
            if (lstLists.SelectedIndices.Count == 0)
            {
                return;
            }

            // The wait cursor is reset to the default once the media list view has finished
            // loading the new source.
            this.Cursor = Cursors.WaitCursor;

            // The row tag is a string for all media, category and the uncategorized or unlinked
            // rows, and the master source or person object for the other rows; a string tag given
            // to a typed cast here becomes null.
            object selectedTag = lstLists.Items[lstLists.SelectedIndices[0]].Tag;

            Task<IFtmMediaSortedList> newSource = null;
            // ImagesOnly with HideTapFiles gives PhotosWithoutTap, ImagesOnly alone gives Photos,
            // and otherwise all files are shown.
            MediaFileFilter mediaFilter = ImagesOnly ? HideTapFiles ?
                MediaFileFilter.PhotosWithoutTap : MediaFileFilter.Photos : MediaFileFilter.All;
            switch ((MediaListFilterType)cbxViewBy.SelectedIndex)
            {
                case MediaListFilterType.AllMedia:
                    newSource = _dialogPresenter.GetMediaByType(selectedTag as string, mediaFilter);
                    break;
                case MediaListFilterType.Categories:
                    newSource = _dialogPresenter.GetMediaByCategory(selectedTag as string, mediaFilter);
                    break;
                case MediaListFilterType.SourcesAndCitations:
                    newSource = _dialogPresenter.GetMediaByMasterSource(selectedTag as IMasterSource, mediaFilter);
                    break;
                case MediaListFilterType.PersonEvents:
                case MediaListFilterType.ImmediateFamily:
                    newSource = _dialogPresenter.GetMediaByLinkedPerson(selectedTag as IPerson, mediaFilter);
                    break;
            }

            if (newSource == null)
            {
                return;
            }

            // A new media load cancels the label update of the previous one, so only the latest
            // selection's count is shown.
            _initViewCts?.Cancel();
            _initViewCts?.Dispose();
            _initViewCts = new CancellationTokenSource();

            // Read before the load starts, so the media passed for selection is the one known when
            // the row was clicked.
            var lastLinkedMedia = _dialogPresenter.LastLinkedMedia;

            newSource.IgnoreExceptions().
                ContinueWith(
                    task =>
                    {
                        var toBeSelected = new List<IMedia>
                        {
                            lastLinkedMedia
                        };
                        using (var mediaSource = task.Result)
                        {
                            _mediaListView.InitializeView(mediaSource, toBeSelected).
                                ContinueWith(
                                    _ =>
                                    {
                                        // A missing collection counts as zero; the "no items" hint
                                        // then shows only when adding media is allowed.
                                        var mediaCount = _mediaListView.MediaCollection?.Count ?? 0;
                                        lblMediaCount.Text = string.Format(GlobalStrings.MediaItems, mediaCount);
                                        labelNoItems.Visible = mediaCount == 0 && AddMediaEnabled;
                                        this.Cursor = Cursors.Default;
                                    },
                                    _initViewCts.Token,
                                    TaskContinuationOptions.OnlyOnRanToCompletion,
                                    TaskScheduler.FromCurrentSynchronizationContext()); ;
                        }
                    },
                    CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion,
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Builds the ListViewItem for a virtual row on demand, from the presenter's list for the
        /// grouping the list was last built for.
        /// </summary>
        private void lstLists_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs args)
        {
            try
            {
                bool defaultTriggered = false;
                // All-media rows map one-to-one to the loaded list; every other grouping has one
                // extra last row for uncategorized or unlinked media.
                switch ((MediaListFilterType)_currentlySelectedListByIndex)
                {
                    case MediaListFilterType.AllMedia:
                        if (args.ItemIndex < lstLists.VirtualListSize)
                        {
                            if (_dialogPresenter.AllMedia != null &&
                                _dialogPresenter.AllMedia.Count > 0)
                            {
                                string data = _dialogPresenter.AllMedia[args.ItemIndex];
                                args.Item = new ListViewItem(data);
                                args.Item.Tag = data;
                            }
                        }
                        break;
                    case MediaListFilterType.Categories:
                        if (args.ItemIndex < (lstLists.VirtualListSize - 1))
                        {
                            if (_dialogPresenter.CategoryList != null &&
                                _dialogPresenter.CategoryList.Count > 0)
                            {
                                if (_dialogPresenter.CategoryList.Count > args.ItemIndex)
                                {
                                    string category = _dialogPresenter.CategoryList[args.ItemIndex];
                                    args.Item = new ListViewItem(category);
                                    args.Item.Tag = category;
                                    // Category rows get the media icon synchronously from the
                                    // presenter, so they are not cached.
                                    if (_dialogPresenter.IsCategoryUsed(category))
                                    {
                                        args.Item.ImageIndex = 0;
                                    }
                                }
                            }
                        }
                        //// Add the uncategorized entry
                        else
                        {
                            args.Item = new ListViewItem(GlobalStrings.MediaListUncategorized);
                            args.Item.Tag = GlobalStrings.MediaListUncategorized;
                        }
                        break;
                    case MediaListFilterType.SourcesAndCitations:
                        // Source and person rows are cached by index because ScheduleHasItems
                        // later sets the icon on the same ListViewItem instance; the redraw then
                        // fetches this cached instance and shows the icon.
                        if (_dialogPresenter.CachedMasterSourceItems.ContainsKey(args.ItemIndex))
                        {
                            args.Item = _dialogPresenter.CachedMasterSourceItems[args.ItemIndex];
                            return;
                        }
                        else if ((args.ItemIndex < (lstLists.VirtualListSize - 1)) &&
                            (_dialogPresenter.MasterSourceList != null) &&
                            (_dialogPresenter.MasterSourceList.Count > 0))
                        {
                            IMasterSource item = _dialogPresenter.MasterSourceList[args.ItemIndex];
                            string title = item.ToString();
                            args.Item = new ListViewItem(title);
                            args.Item.Tag = item;
                            IMediaContainer mc = item as IMediaContainer;
                            ScheduleHasItems(args, mc);
                            _dialogPresenter.CachedMasterSourceItems.Add(args.ItemIndex, args.Item);
                        }
                        else
                        {
                            // The last row, or any row when the list is empty, becomes the
                            // unlinked entry after the switch.
                            defaultTriggered = true;
                        }
                        break;
                    case MediaListFilterType.PersonEvents:
                        if (_dialogPresenter.CachedPersonItems.ContainsKey(args.ItemIndex))
                        {
                            args.Item = _dialogPresenter.CachedPersonItems[args.ItemIndex];
                            break;
                        }
                        else if (args.ItemIndex < (lstLists.VirtualListSize - 1) &&
                            (_dialogPresenter.PersonList != null) &&
                            (_dialogPresenter.PersonList.Count > 0))
                        {
                            var item = _dialogPresenter.PersonList[args.ItemIndex];
                            if (item != null)
                            {
                                args.Item = new ListViewItem(item.ToString("R"));
                                args.Item.Tag = item;
                                IMediaContainer mc = item as IMediaContainer;
                                ScheduleHasItems(args, mc);
                            }
                            // A null person is cached as a null entry; the fallback at the end of
                            // this method turns it into an empty row.
                            _dialogPresenter.CachedPersonItems.Add(args.ItemIndex, args.Item);
                        }
                        else
                        {
                            defaultTriggered = true;
                        }
                        break;
                    case MediaListFilterType.ImmediateFamily:
                        if (_dialogPresenter.CachedFamilyItems.ContainsKey(args.ItemIndex))
                        {
                            args.Item = _dialogPresenter.CachedFamilyItems[args.ItemIndex];
                            break;
                        }
                        else if (args.ItemIndex < (lstLists.VirtualListSize - 1) &&
                            (_dialogPresenter.FamilyList != null) &&
                            (_dialogPresenter.FamilyList.Count > 0))
                        {
                            IPerson item = _dialogPresenter.GetPerson(_dialogPresenter.FamilyList[args.ItemIndex]);
                            if (item != null)
                            {
                                args.Item = new ListViewItem(item.ToString("R"));
                                args.Item.Tag = item;
                                IMediaContainer mc = item as IMediaContainer;
                                ScheduleHasItems(args, mc);
                            }
                            _dialogPresenter.CachedFamilyItems.Add(args.ItemIndex, args.Item);
                        }
                        else
                        {
                            defaultTriggered = true;
                        }
                        break;
                }

                if (defaultTriggered)
                {
                    args.Item = new ListViewItem(GlobalStrings.MediaListUnlinked);
                    args.Item.Tag = GlobalStrings.MediaListUnlinked;
                }
            }
            catch (Exception)
            {
                // Exceptions while building a row are swallowed and the fallback below still
                // supplies a row.
                if (!assertShown)
                {
                    assertShown = true;
                }
            }

            // A virtual list needs an item for every requested index, so an empty row is supplied
            // when nothing else was built.
            if (args.Item == null)
            {
                args.Item = new ListViewItem(string.Empty);
            }
        }

        /// <summary>
        /// Maps a text search from the virtual list, such as the one made by FindItemWithText in
        /// SelectChosenItem, to a row index, with -1 for no match.
        /// </summary>
        private void lstLists_SearchForVirtualItem(object sender, SearchForVirtualItemEventArgs e)
        {
            // Falls back to a linear scan of the visible rows; reading each row goes through
            // lstLists_RetrieveVirtualItem.
            int FilterSelectUnlinkedIndexOrDefault(string searchText) =>
                FilterSelectUnlinked(searchText)?.Index ?? -1;

            var viewByObject = (MediaListFilterType)_currentlySelectedListByIndex;

            switch (viewByObject)
            {
                case MediaListFilterType.AllMedia:
                    e.Index = _dialogPresenter.AllMedia.IndexOf(e.Text);
                    break;

                case MediaListFilterType.Categories:
                    // The uncategorized entry is the extra last row, whose index equals the number
                    // of categories; with four categories it is row 4.
                    e.Index = string.Equals(e.Text, GlobalStrings.MediaListUncategorized)
                        ? _dialogPresenter.CategoryList.Count
                        : _dialogPresenter.CategoryList.IndexOf(e.Text);
                    break;

                case MediaListFilterType.PersonEvents:
                    if (string.Equals(e.Text, GlobalStrings.MediaListUnlinked))
                    {
                        e.Index = _dialogPresenter.PersonList.Count;
                    }
                    else
                    {
                        // A sorted person list supplies its own name lookup; otherwise the rows
                        // are scanned for an exact text match.
                        var personSortList = _dialogPresenter.PersonList as IFtmPersonSortedList;
                        if (personSortList != null)
                        {
                            e.Index = personSortList.FindFirstIndexAmongName(e.Text, true);
                        }
                        else
                        {
                            e.Index = FilterSelectUnlinkedIndexOrDefault(e.Text);
                        }
                    }
                    break;
                case MediaListFilterType.SourcesAndCitations:
                    e.Index = string.Equals(e.Text, GlobalStrings.MediaListUnlinked) 
                        ? _dialogPresenter.MasterSourceList.Count
                        : FilterSelectUnlinkedIndexOrDefault(e.Text);
                    break;

                case MediaListFilterType.ImmediateFamily:
                    e.Index = string.Equals(e.Text, GlobalStrings.MediaListUnlinked)
                        ? _dialogPresenter.FamilyList.Count
                        : FilterSelectUnlinkedIndexOrDefault(e.Text);
                    break;
                default:
                    e.Index = FilterSelectUnlinkedIndexOrDefault(e.Text);
                    break;
            }
        }

        /// <summary>
        /// Queues a check whether the row's container has media and, if so, sets the media icon on
        /// that row and redraws only that row.
        /// </summary>
        private void ScheduleHasItems(RetrieveVirtualItemEventArgs args, IMediaContainer mc)
        {
            // Captured now, so a check queued before a later RefreshList is cancelled and cannot
            // mark a row that may now show a different item.
            CancellationToken cancellationToken = _refreshCts.Token;

            Task<bool> hasItemsCalculation = _taskFactory.StartNew(
                () =>
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    // A null container or media collection counts as having no items.
                    return mc?.Media?.HasItems == true;
                },
                cancellationToken);

            hasItemsCalculation.ContinueWith(
                task =>
                {
                    if (!cancellationToken.IsCancellationRequested && task.Result == true)
                    {
                        args.Item.ImageIndex = 0;
                        lstLists.RedrawItems(args.ItemIndex, args.ItemIndex, true);
                    }
                },
                cancellationToken, TaskContinuationOptions.OnlyOnRanToCompletion,
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void cbxViewBy_SelectedIndexChanged(object sender, EventArgs args)
        {
            // The refresh's continuation is posted to the UI context, so the field below is
            // already updated when rows are requested for the new size.
            TaldaTor.Shared.TaskExtensions.IgnoreExceptions(RefreshList((MediaListFilterType)cbxViewBy.SelectedIndex));
            _currentlySelectedListByIndex = cbxViewBy.SelectedIndex;
        }

        private void tbarMediaSize_Scroll(object sender, EventArgs args)
        {
            UpdateThumbSize(tbarMediaSize.Value);
        }

        /// <summary>
        /// Also reached from mediaListView_ItemsSelected; it stores the grouping and row index in
        /// the presenter, which OnLoad reads to restore them next time.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs args)
        {
            if (_mediaListView.SelectedItems.Count > 0)
            {
                SelectedMedia = _mediaListView.SelectedItems;
                if (PickImageMode)
                {
                    // In pick-image mode the selected media are also reduced to their file names.
                    PickedImages = _mediaListView.SelectedItems.Select(m => m.Filename).ToList();
                }

                if (lstLists.SelectedIndices.Count > 0)
                {
                    _dialogPresenter.ViewByObject = cbxViewBy.SelectedIndex;
                    _dialogPresenter.SelectedObject = lstLists.SelectedIndices[0];
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs args)
        {
            SelectedMedia = null;
        }

        private void btnHelp_Click(object sender, EventArgs args)
        {
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this),
                helpProvider.GetHelpKeyword(this));
        }

        /// <summary>
        /// Runs after 500 ms without typing: selects the first row whose text starts with the typed
        /// prefix, ignoring case, and clears the prefix whether or not a row matched.
        /// </summary>
        private void delayTimer_Tick(object sender, EventArgs args)
        {
            try
            {
                delayTimer.Stop();

                if (_searchQuery.Length > 0)
                {
                    for (int i = 0; i < lstLists.Items.Count; i++)
                    {
                        if (lstLists.Items[i].Text.StartsWith(_searchQuery, StringComparison.CurrentCultureIgnoreCase))
                        {
                            lstLists.Items[i].Selected = true;
                            lstLists.Items[i].Focused = true;
                            // Keeps up to five rows visible above the match; for a match at row
                            // 12, row 7 becomes the top row, while a match at row 3 becomes the
                            // top row itself.
                            lstLists.TopItem = i > 4 ? lstLists.Items[i - 5] : lstLists.Items[i];
                            break;
                        }
                    }

                    _searchQuery = string.Empty;
                }
            }
            catch (Exception)
            {
                //ignore, won't break further
            }
        }

        private void buttonAddNewMedia_Click(object sender, EventArgs e)
        {
            if (PickImageMode)
            {
                // Pick-image mode bypasses the new-media command and lets the user choose one
                // file, which closes the dialog as the picked image.
                var selectPic = new SelectMediaHelper(true) { ImagesOnly = ImagesOnly, Multiselect = false };
                var files = selectPic.SelectFiles();
                if (files.Any())
                {
                    PickedImages = files.ToList();
                    _dialogPresenter.CloseDialog();
                }
            }
            else
            {
                // The categories state is saved and the selection state keys cleared so the
                // new-media command starts without context; the finally block restores the
                // categories even if the command throws.
                object categories = _dialogPresenter.WorkItem.State["SelectedCategories"];
                try
                {
                    _dialogPresenter.WorkItem.State["SelectedCategories"] = null;
                    _dialogPresenter.WorkItem.State["SelectedMedia"] = null;
                    _dialogPresenter.WorkItem.State["SelectedMediaContainer"] = null;
                    _dialogPresenter.WorkItem.Commands["MediaNewMedia"].Execute();
                }
                finally
                {
                    _dialogPresenter.WorkItem.State["SelectedCategories"] = categories;
                    // The command leaves the media it created in the SelectedMedia state; the
                    // first of them is recorded as the last linked media.
                    _media = _dialogPresenter.WorkItem.State["SelectedMedia"] as IList<IMedia>;
                    _dialogPresenter.WorkItem.State["LastMediaLinked"] = _media?.FirstOrDefault();
                   
                    // Setting the flag before the refresh makes the next media-list selection
                    // change reselect _media.
                    _isDefaultSelected = false;
                    RefreshList((MediaListFilterType)cbxViewBy.SelectedIndex).ContinueWith(
                        t =>
                        {
                            if (_media != null)
                            {
                                // After the list is rebuilt, the group row that holds the new
                                // media is selected, and the last linked media state is cleared.
                                SelectChosenItem(_media.FirstOrDefault());
                                _dialogPresenter.WorkItem.State["LastMediaLinked"] = null;
                            }
                        },
                        CancellationToken.None,
                        TaskContinuationOptions.OnlyOnRanToCompletion,
                        TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
        }

        /// <summary>
        /// Does nothing when the media has no matching group row text; otherwise the row found by
        /// text is selected and its media loaded.
        /// </summary>
        private void SelectChosenItem(IMedia media)
        {
            string filterItem = GetFilterByItem(media);
            if (string.IsNullOrEmpty(filterItem))
            {
                return;
            }

            ListViewItem item = lstLists.FindItemWithText(filterItem, false, 0, false);
            UpdateListView(item);
        }

        /// <summary>
        /// Gives the group row text for a media item: the all-media row, its last category or
        /// uncategorized, and the unlinked row for the source and person groupings. For example,
        /// categories Photos and Census give Census.
        /// </summary>
        private string GetFilterByItem(IMedia media)
        {
            string result = string.Empty;

            List<string> categories;

            if (media == null)
            {
                return result;
            }

            switch (cbxViewBy.SelectedIndex)
            {
                case (int)MediaListFilterType.AllMedia:
                    result = GlobalStrings.All;
                    break;
                case (int)MediaListFilterType.Categories:
                    categories = media.Categories.ToList();
                    result = (categories != null && categories.Count > 0)
                        ? categories.LastOrDefault() 
                        : GlobalStrings.MediaListUncategorized;
                    break;
                case (int)MediaListFilterType.SourcesAndCitations:
                case (int)MediaListFilterType.PersonEvents:
                case (int)MediaListFilterType.ImmediateFamily:
                    result = GlobalStrings.MediaListUnlinked;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns the first row whose text equals the filter exactly, or null when no row matches.
        /// </summary>
        private ListViewItem FilterSelectUnlinked(string filter)
        {
            ListViewItem selectedItem = null;
            for (int i = 0; i < lstLists.Items.Count; i++)
            {
                selectedItem = lstLists.Items[i];
                if (filter.Equals(selectedItem.Text))
                {
                    break;
                }

                selectedItem = null;
            }

            return selectedItem;
        }

        /// <summary>
        /// Selecting in code does not go through a user click, so the selection handler is called
        /// directly to load that group's media.
        /// </summary>
        private void UpdateListView(ListViewItem item)
        {
            if (item == null)
            {
                return;
            }

            item.Focused = true;
            item.Selected = true;
            item.EnsureVisible();
            lstLists_SelectedIndexChanged(null, EventArgs.Empty);
        }

        #endregion
    }
}
