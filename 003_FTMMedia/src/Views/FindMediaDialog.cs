/*
 * Lets the user pick media by first choosing a grouping in the view-by combo box, then a row in
 * the virtual list on the left, which loads the matching media into a media list view supplied by
 * the presenter. Setting the view-by index calls RefreshList, which fetches a row count from the
 * presenter, sizes the virtual list and selects a row, then reruns the row-selection handler to
 * query the presenter and fill the media view. Rows are built on demand in
 * lstLists_RetrieveVirtualItem from the presenter's lists and cached on the presenter per index;
 * background checks later add a "has media" icon. OK copies the chosen media into SelectedMedia
 * and stores the view-by and row index on the presenter, which OnLoad reads back to restore the
 * same place next time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Threading;
using System.Threading.Tasks;

using FTM.Data.Sort;
using FTM.Media.Properties;
using FTM.Shared;
using FTM.UI.MediaModule;
using Settings = FTM.Media.Properties.Settings;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library.Workspaces;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

using MediaID = TaldaTor.Shared.Interfaces.MediaID;

namespace FTM.Media.Views
{
	[SmartPart]
	[ToolboxItem(false)]
	public partial class FindMediaDialog : UserControl, IFindMediaDialog, ISmartPartInfoProvider
	{
		#region MEMBERS
		//special feature:  As user types in keystrokes, ListView element corresponding to the
		//keystring is displayed/selected  FTM6
		string mSearchQuery;
		FindMediaDialogPresenter _dialogPresenter;
		MediaListView _mediaListView;

		/// <summary>
		/// View-by mode used by lstLists_RetrieveVirtualItem to decide which presenter list a row
		/// index refers to; set in cbxViewBy_SelectedIndexChanged.
		/// </summary>
		int _currentlySelectedListByIndex = 0;

		/// <summary>
		/// Runs the per-row "does this item have media" checks; built in the constructor on a
		/// scheduler limited to two concurrent tasks.
		/// </summary>
		readonly TaskFactory _taskFactory;

		/// <summary>
		/// Replaced on every RefreshList; its token guards the icon continuations in
		/// lstLists_RetrieveVirtualItem, so icon updates queued for an old list are dropped once
		/// the list is rebuilt.
		/// </summary>
		CancellationTokenSource _refreshCts;

		/// <summary>
		/// Replaced on every row selection so that a media query for an earlier row cannot fill the
		/// media view after a newer row has been chosen.
		/// </summary>
		CancellationTokenSource _initViewCts;
		/// <summary>
		/// Set the first time lstLists_RetrieveVirtualItem catches an exception; nothing else reads
		/// it here.
		/// </summary>
		bool assertShown = false;
		#endregion
		#region SYSTEM OVERRIDES
		#endregion
		#region CONSTRUCTION
		/// <summary>
		/// CreateNew has the object builder create a presenter and assign it, so this setter runs
		/// once on construction, before OnLoad, which relies on _dialogPresenter and
		/// _mediaListView.
		/// </summary>
		[CreateNew]
		public FindMediaDialogPresenter Presenter
		{
			set
			{
				_dialogPresenter = value;
				_dialogPresenter.View = this;

				_mediaListView = _dialogPresenter.MediaList;

				_mediaListView.Dock = DockStyle.Fill;

				// The media view is turned into a read-only picker: no delete, edit, details or
				// context menu, and it does not publish its events elsewhere.
				_mediaListView.AllowDelete = false;
				_mediaListView.AllowEdit = false;
				_mediaListView.AllowViewDetails = false;
				_mediaListView.MultipleSelect = true;
				_mediaListView.IgnoreSavedMediaSize = true;
				_mediaListView.ImageSize = MediaSize.Medium;
				_mediaListView.PublishEvents = false;
				// Auto-selecting the first item is skipped when there is a last linked media item,
				// which lstLists_SelectedIndexChanged passes to InitializeView as the item to
				// check instead.
				_mediaListView.SelectFirstItem = (_dialogPresenter.LastLinkedMedia == null);
				_mediaListView.ShowContextMenu = false;
				_mediaListView.ItemsSelected += mediaListView_ItemsSelected;
				_mediaListView.SelectedItemsChanged += mediaListView_SelectedItemsChanged;
				_mediaListView.ShowToolTips = true;

				mediaPanel.Controls.Add(_mediaListView);
			}
		}

		public IList<IMedia> SelectedMedia { get; set; }

		public IPerson SelectedPerson { get; set; }

		public bool ImagesOnly { get; set; }

		public bool Multiselect
		{
			get
			{
				// Before a presenter has been assigned there is no media view; the getter reports
				// true and the setter does nothing.
				if (_mediaListView == null) return true;
				return _mediaListView.MultipleSelect;
			}
			set
			{
				if (_mediaListView != null) _mediaListView.MultipleSelect = value;
			}
		}

		public FindMediaDialog()
		{
			InitializeComponent();

			// The single image sits at index 0, which lstLists_RetrieveVirtualItem assigns as
			// ImageIndex to mark rows that have media.
			imageList.Images.Add(GlobalResources.media_small);
			imageList.ImageSize = new Size(GlobalResources.media_small.Size.Width,
				                           GlobalResources.media_small.Size.Height);

			helpProvider.HelpNamespace = Utils.GetHelpFilePath();

			Multiselect = true;

			// At most two background media checks run at once, however many rows the list view
			// asks for while scrolling.
			var scheduler = new LimitedConcurrencyLevelTaskScheduler(2);
			_taskFactory = new TaskFactory(scheduler);
		}
		public ISmartPartInfo GetSmartPartInfo(Type type)
		{
			ISmartPartInfo info = null;

			// Any requested type that a WindowSmartPartInfo can be assigned to gets a modal,
			// resizable window sized from the saved settings; the Keys entries carry extra form
			// properties for the window workspace.
			if (type.IsAssignableFrom(typeof(WindowSmartPartInfo)))
			{
				WindowSmartPartInfo wspInfo = new WindowSmartPartInfo
				{
					Modal = true,
					ControlBox = true,
					MinimizeBox = false,
					MaximizeBox = true,
					Width = Settings.Default.FindMediaDialogWidth,
					Height = Settings.Default.FindMediaDialogHeight
				};
				wspInfo.Keys["AcceptButton"] = btnOK;
				wspInfo.Keys["CancelButton"] = btnCancel;
				wspInfo.Keys["FormBorderStyle"] = FormBorderStyle.Sizable;
				wspInfo.Keys["FormStartPosition"] = FormStartPosition.CenterParent;
				wspInfo.Keys["ShowInTaskBar"] = false;
				wspInfo.Keys["MinimumSize"] = new Size(600, 400);
				wspInfo.Keys["SizeGripStyle"] = SizeGripStyle.Show;
				wspInfo.Keys["ShowIcon"] = false;

				info = wspInfo;
			}
			else
			{
				// Other requested types are created through their parameterless constructors; both
				// branches then get the same title and an empty description.
				info = Activator.CreateInstance(type) as ISmartPartInfo;
			}

			info.Description = string.Empty;
			info.Title = GlobalStrings.FindMediaDialogTitle;
			return info;
		}

		protected override void OnLoad(EventArgs args)
		{
			base.OnLoad(args);

			Cursor savedCursor = Cursor.Current;
			Cursor = Cursors.WaitCursor;

			// The trackbar runs from 0 to 4 and is matched to the media view's current image size,
			// which is the value tbarMediaSize_Scroll casts back to MediaSize.
			tbarMediaSize.Value = (int)_mediaListView.ImageSize;

			// A negative presenter value means no view-by was stored by an earlier OK, so the last
			// view-by saved in settings is used; an index past the combo's items falls back to the
			// first entry with no row restored.
			int viewByObject = _dialogPresenter.ViewByObject;
			if (viewByObject < 0)
			{
				viewByObject = Settings.Default.FindMediaDialogListBy;
			}

			if (viewByObject >= cbxViewBy.Items.Count)
			{
				cbxViewBy.SelectedIndex = 0;
			}
			else
			{
				cbxViewBy.SelectedIndex = viewByObject;

				// The stored object is tried first as a row index, as written by btnOK_Click, for
				// example "3" selects row 3 when the list has more than three rows; otherwise it
				// is matched against row text.
				string objectValue = _dialogPresenter.GetObjectValue(_dialogPresenter.SelectedObject);
				int result;
				if (int.TryParse(objectValue, out result) &&
				    (result >= 0 && result < lstLists.Items.Count))
				{
					lstLists.Items[result].Selected = true;
				}
				else if (!string.IsNullOrEmpty(objectValue))
				{
					for (var index = 0; index < lstLists.VirtualListSize; index++)
					{
						if (lstLists.Items[index].Text == objectValue)
						{
							lstLists.Items[index].Selected = true;
							break;
						}
					}
				}
				else
				{
					// With nothing stored, view-by index 1 selects the last row and every other
					// view-by selects the first.
					if (lstLists.Items.Count > 0)
					{
						if (cbxViewBy.SelectedIndex == 0)
							lstLists.Items[0].Selected = true;
						else if (cbxViewBy.SelectedIndex == 1)
							lstLists.Items[lstLists.Items.Count - 1].Selected = true;
						else
							lstLists.Items[0].Selected = true;
					}
				}
			}

			Cursor = savedCursor;
		}

		protected override void OnSizeChanged(EventArgs args)
		{
			base.OnSizeChanged(args);

			// The host window's size, not this control's, is saved so the next dialog opens at the
			// same size through GetSmartPartInfo.
			if (Parent != null)
			{
				Settings.Default.FindMediaDialogWidth = Parent.Width;
				Settings.Default.FindMediaDialogHeight = Parent.Height;
			}

			// The single column fills the list less a scrollbar and 4 pixels, for example a
			// 200-pixel list with a 17-pixel scrollbar gives a 179-pixel column.
			lstLists.Columns[0].Width = lstLists.Width - SystemInformation.VerticalScrollBarWidth - 4;
		}
		protected override void OnLeave(EventArgs args)
		{
			// The view-by index is written to settings only when it differs from the saved one.
			if (Settings.Default.FindMediaDialogListBy != cbxViewBy.SelectedIndex)
				Settings.Default.FindMediaDialogListBy = cbxViewBy.SelectedIndex;

			base.OnLeave(args);
		}
		protected override bool ProcessCmdKey(ref Message message, Keys keys)
		{
			bool handled = base.ProcessCmdKey(ref message, keys);

			// F1 always opens this dialog's help and is reported as handled, whatever the base
			// class returned.
			if (keys == Keys.F1)
			{
				btnHelp_Click(null, null);
				handled = true;
			}

			return handled;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// dispose managed resources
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

		#endregion CONSTRUCTION

		#region  FTM6
		/// <summary>
		/// Rebuilds the left list for a view-by mode and returns a task that finishes on the UI
		/// thread once the list is sized and a row is selected.
		/// </summary>
		private Task RefreshList(MediaListFilterType selectedFilter)
		{
			Task<int> countTask = null;

			// Index of the row to select once the count is known; it stays 0 unless a selected
			// person is found in the person or family list.
			var selectedIndex = 0; //Only lists catalog by applicable person name/shared ... then this is used as a default value if the person/shared was not found also selects the "Search..." element in the listbox
			// Starts at 1 for every mode except All to reserve one trailing row, which
			// lstLists_RetrieveVirtualItem fills with the uncategorized or unlinked entry; for
			// example five categories give a list size of six.
			var count = 0;

			if(_refreshCts != null)
				_refreshCts.Cancel();

			_refreshCts?.Dispose();

			_refreshCts = new CancellationTokenSource();

			// Emptying the list and the presenter's row caches first keeps cached ListViewItems
			// from an earlier mode from being shown at the same indices.
			lstLists.VirtualListSize = 0;

			_dialogPresenter.CachedMasterSourceItems.Clear();
			_dialogPresenter.CachedPersonItems.Clear();
			_dialogPresenter.CachedFamilyItems.Clear();

			try
			{
				switch (selectedFilter)
				{
					case MediaListFilterType.All:
						count = 0; //No search...
						countTask = _dialogPresenter.GetMediaAll();
						break;

					case MediaListFilterType.MediaCategory:
						count = 1; //Search...
						countTask = _dialogPresenter.GetMediaCategory();
						break;

					case MediaListFilterType.MasterSource:
						count = 1; //Search...
						countTask = _dialogPresenter.GetMasterSourceList();
						break;

					case MediaListFilterType.LinkedPerson:
						count = 1; //Search...
						countTask = _dialogPresenter.GetPersonList();
						break;
					case MediaListFilterType.ImmediateFamily:

						count = 1; //Search...
						countTask = _dialogPresenter.GetImmediateFamily();
						break;
				}
			}
			catch (Exception)
			{
			}

			// When starting the query threw or the mode matched no case, countTask stays null and
			// the list is left empty on the UI thread.
			if (countTask != null)
			{
				return countTask.IgnoreExceptions()
					.ContinueWith(task =>
					{
						lstLists.BeginUpdate();
						count += task.Result;
						lstLists.VirtualListSize = count;

						if (SelectedPerson != null )
						{
							if (selectedFilter == MediaListFilterType.LinkedPerson)
							{
								// For linked people the selected person's ID is looked up
								// directly; for immediate family the person is found by the "R"
								// formatted name, and SelectListViewItem falls back to row 0 when
								// either lookup gives an index outside the list.
								selectedIndex = _dialogPresenter.PersonList.IndexOf(SelectedPerson.ID);
							}
							else if (selectedFilter == MediaListFilterType.ImmediateFamily)
							{
								//Because each of the 'names' in the Immediate Family List have an identifier as part of the name string for => Search
								//the person list itself are still GIDs and not names, then I need the 'found' index of the person name to be current index for Selection...
								var formatInfo = new PersonFormatInfo { DefaultFormat = "R" };

								selectedIndex = _dialogPresenter.FamilyList.FindIndex(_dialogPresenter.DataService.People.Get,
								                                                       SelectedPerson.ToString("R"),
								                                                       formatInfo, false);
							}
						}

						SelectListViewItem(selectedIndex);
						lstLists.EndUpdate();
					}, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion,
					System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
			}
			else
			{
				return Task.Factory.StartNew(() => { lstLists.BeginUpdate(); lstLists.VirtualListSize = 0; lstLists.EndUpdate(); }, CancellationToken.None, TaskCreationOptions.None, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
			}
		}

		private void SelectListViewItem(int index)
		{
			// Does nothing on an empty list; an index that is negative or past the end selects the
			// first row instead.
			if (lstLists.VirtualListSize == 0)
				return;

			if ((index < 0) || (lstLists.VirtualListSize <= index))
			{
				index = 0;
			}

			lstLists.Items[index].Selected = true;
			lstLists.FocusedItem = lstLists.Items[index];
			lstLists.EnsureVisible(index);
		}

		private void UpdateThumbSize(int size)
		{
			// The trackbar value is used directly as a MediaSize, so its 0 to 4 range must match
			// that enum.
			_mediaListView.ChangeThumbSize((MediaSize)size);
		}
		#endregion  FTM6

		#region MEDIALISTVIEW EVENTS
		/// <summary>
		/// Picking items in the media view acts like pressing OK, then the presenter closes the
		/// dialog.
		/// </summary>
		void mediaListView_ItemsSelected(object sender, EventArgs args)
		{
			btnOK_Click(sender, args);

			_dialogPresenter.CloseDialog();
		}

		void mediaListView_SelectedItemsChanged(object sender, MediaEventArgs args)
		{
			// OK is enabled only while at least one media item is selected.
			btnOK.Enabled = _mediaListView.SelectedItems != null &&
			                _mediaListView.SelectedItems.Count > 0;
		}
		#endregion

		#region LIST CONTROL EVENTS
		void lstLists_KeyPress(object sender, KeyPressEventArgs args)
		{
			// Each key restarts the 500 ms timer and adds its upper-cased character to the query,
			// so the search runs only after typing pauses.
			delayTimer.Stop();

			mSearchQuery += args.KeyChar.ToString().ToUpper();

			delayTimer.Start();
		}

		void lstLists_Enter(object sender, EventArgs args)
		{
			// The combo box starts out of the tab order and joins it once the list has had focus.
			cbxViewBy.TabStop = true;
		}

		void lstLists_SelectedIndexChanged(object sender, EventArgs args)
		{
			if (lstLists.SelectedIndices.Count == 0)
				return;

			Cursor = Cursors.WaitCursor;

			// The row's Tag holds a media type, category name, master source or person depending
			// on the view-by mode; the immediate family mode uses the same linked-person query as
			// the linked-person mode.
			object tag = lstLists.Items[lstLists.SelectedIndices[0]].Tag;
			Task<IFtmMediaSortedList> listTask = null;
			switch ((MediaListFilterType)cbxViewBy.SelectedIndex)
			{
				case MediaListFilterType.All:
					listTask = _dialogPresenter.GetMediaByType(tag as string);
					break;

				case MediaListFilterType.MediaCategory:
					listTask = _dialogPresenter.GetMediaByCategory(tag as string);
					break;

				case MediaListFilterType.MasterSource:
					listTask = _dialogPresenter.GetMediaByMasterSource(tag as IMasterSource);
					break;

				case MediaListFilterType.LinkedPerson:
					listTask = _dialogPresenter.GetMediaByLinkedPerson(tag as IPerson);
					break;
				case MediaListFilterType.ImmediateFamily:
					listTask = _dialogPresenter.GetMediaByLinkedPerson(tag as IPerson);
					break;

			}

			if (listTask == null)
				return;

			if (_initViewCts != null)
				_initViewCts.Cancel();

			_initViewCts?.Dispose();

			_initViewCts = new CancellationTokenSource();

			listTask.IgnoreExceptions().ContinueWith(task =>
			{
				var list = task.Result;

				// The presenter's last linked media is handed to the media view as the item to
				// check.
				var listToCheck = new List<IMedia> { _dialogPresenter.LastLinkedMedia };
				_mediaListView.InitializeView(list, listToCheck).ContinueWith(_ =>
				{
					// The count and the normal cursor are set only after the media view has
					// finished initializing, on the UI thread.
					lblMediaCount.Text = string.Format(GlobalStrings.MediaItems,
					                                   _mediaListView.MediaCollection?.Count ?? 0);

					Cursor = Cursors.Default;
				}, _initViewCts.Token
				, TaskContinuationOptions.OnlyOnRanToCompletion,
				System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
			}, _initViewCts.Token,
				TaskContinuationOptions.OnlyOnRanToCompletion,
				System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
		}
		//pull from _dialogPresenter one top/'next batch of items'
		void lstLists_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs args)
		{
			// Called by the list view for each row it needs to show; every path must end with
			// args.Item set, since a virtual list view cannot take a null item.
			try
			{
				bool setNotAvailable = false;

				switch ((MediaListFilterType)_currentlySelectedListByIndex)
				{
					case MediaListFilterType.All:
						// The All mode has no trailing row, so each index maps straight into
						// AllMedia.
						if (args.ItemIndex < lstLists.VirtualListSize &&
						    _dialogPresenter.AllMedia != null && _dialogPresenter.AllMedia.Count > 0)
						{
							string mediaType = _dialogPresenter.AllMedia[args.ItemIndex];

							args.Item = new ListViewItem(mediaType);
							args.Item.Tag = mediaType;
						}

						break;

					case MediaListFilterType.MediaCategory:
						// Every row but the last comes from CategoryList and gets the media icon
						// when the category is in use; the last row is the uncategorized entry.
						if ((args.ItemIndex < lstLists.VirtualListSize - 1)
							&&
						    _dialogPresenter.CategoryList != null && _dialogPresenter.CategoryList.Count > 0)
						{
							if (_dialogPresenter.CategoryList.Count > args.ItemIndex)
							{
								string mediaCategory = _dialogPresenter.CategoryList[args.ItemIndex];

								args.Item = new ListViewItem(mediaCategory);
								args.Item.Tag = mediaCategory;

								if (_dialogPresenter.IsCategoryUsed(mediaCategory))
								{
									// Has Media
									args.Item.ImageIndex = 0;
								}
							}
						}
						else
						{
							args.Item = new ListViewItem(GlobalStrings.MediaListUncategorized);
							args.Item.Tag = GlobalStrings.MediaListUncategorized;
						}

						break;

					case MediaListFilterType.MasterSource:
						// Rows already built for this mode are returned from the presenter's
						// cache, which RefreshList clears when the mode changes.
						if (_dialogPresenter.CachedMasterSourceItems.ContainsKey(args.ItemIndex))
						{
							args.Item = _dialogPresenter.CachedMasterSourceItems[args.ItemIndex];
							return;
						}

						if ((args.ItemIndex < lstLists.VirtualListSize - 1)
						    &&
						    (_dialogPresenter.MasterSourceList != null && _dialogPresenter.MasterSourceList.Count > 0))
						{
							var mediaContainer = _dialogPresenter.MasterSourceList[args.ItemIndex];

							var title = mediaContainer.ToString();

							args.Item = new ListViewItem(title);
							args.Item.Tag = mediaContainer;

							// The media check runs on the limited scheduler; when it finds items,
							// the icon is set and only that row is redrawn on the UI thread,
							// unless RefreshList has cancelled the token in the meantime.
							_taskFactory.StartNew(() => (mediaContainer as IMediaContainer)?.Media?.HasItems == true)
								.ContinueWith(task =>
								{
									if (task.Result)
									{
										args.Item.ImageIndex = 0;
										lstLists.RedrawItems(args.ItemIndex, args.ItemIndex, false);
									}
								}, _refreshCts.Token, TaskContinuationOptions.OnlyOnRanToCompletion,
								              System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());

							_dialogPresenter.CachedMasterSourceItems.Add(args.ItemIndex, args.Item);
						}
						else
						{
							setNotAvailable = true;
						}
						break;

					case MediaListFilterType.LinkedPerson:
						if (_dialogPresenter.CachedPersonItems.ContainsKey(args.ItemIndex))
						{
							args.Item = _dialogPresenter.CachedPersonItems[args.ItemIndex];
							break;
						}

						// Indices before the last come from PersonList; the last index, or an
						// empty list, gives the unlinked entry.
						if (args.ItemIndex < lstLists.VirtualListSize - 1
						    &&
						    (_dialogPresenter.PersonList != null && _dialogPresenter.PersonList.Count > 0))
						{
							var person = _dialogPresenter.PersonList[args.ItemIndex];

							// A null person leaves args.Item unset, which the empty-text fallback
							// at the end covers.
							if (person != null)
							{
								args.Item = new ListViewItem(person.ToString("R"));
								args.Item.Tag = person;

								_taskFactory.StartNew(() => (person as IMediaContainer)?.Media?.HasItems == true)
									.ContinueWith(task =>
									{
										if (task.Result)
										{
											args.Item.ImageIndex = 0;
											lstLists.RedrawItems(args.ItemIndex, args.ItemIndex, false);
										}
									}, _refreshCts.Token, TaskContinuationOptions.OnlyOnRanToCompletion,
									              System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
							}

							_dialogPresenter.CachedPersonItems.Add(args.ItemIndex, args.Item);
						}
						else
						{
							setNotAvailable = true;
						}
						break;

					case MediaListFilterType.ImmediateFamily:

						if (_dialogPresenter.CachedFamilyItems.ContainsKey(args.ItemIndex))
						{
							args.Item = _dialogPresenter.CachedFamilyItems[args.ItemIndex];
							break;
						}

						if (args.ItemIndex < lstLists.VirtualListSize - 1
						    &&
						    (_dialogPresenter.FamilyList != null && _dialogPresenter.FamilyList.Count > 0))
						{
							// FamilyList holds identifiers, so each row's person is fetched
							// through the presenter before its name is shown.
							var person = _dialogPresenter.GetPerson(_dialogPresenter.FamilyList[args.ItemIndex]);

							if (person != null)
							{
								args.Item = new ListViewItem(person.ToString("R"));
								args.Item.Tag = person;

								_taskFactory.StartNew(() => (person as IMediaContainer)?.Media?.HasItems == true)
									.ContinueWith(task =>
									{
										if (task.Result)
										{
											args.Item.ImageIndex = 0;
											lstLists.RedrawItems(args.ItemIndex, args.ItemIndex, false);
										}
									}, _refreshCts.Token, TaskContinuationOptions.OnlyOnRanToCompletion,
									              System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
							}

							_dialogPresenter.CachedFamilyItems.Add(args.ItemIndex, args.Item);
						}
						else
						{
							setNotAvailable = true;
						}
						break;
				}

				if (setNotAvailable)
				{
					args.Item = new ListViewItem(GlobalStrings.MediaListUnlinked);
					args.Item.Tag = GlobalStrings.MediaListUnlinked;
				}
			}
			catch (Exception)
			{
				// Any failure while building a row is swallowed so the list keeps drawing; the row
				// then shows the empty-text fallback.
				if (assertShown == false)
				{
					assertShown = true;
				}
			}

			if (args.Item == null)
			{
				args.Item = new ListViewItem(string.Empty);
			}
		}
		#endregion

		#region CONTROL EVENTS

		void cbxViewBy_SelectedIndexChanged(object sender, EventArgs args)
		{
			// Once RefreshList has finished, the row-selection handler is rerun so the media view
			// shows media for the newly selected row.
			RefreshList((MediaListFilterType)cbxViewBy.SelectedIndex).IgnoreExceptions().ContinueWith(task =>
			{
				lstLists_SelectedIndexChanged(this, EventArgs.Empty);
			}, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion,
				System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());

			// This is set before the refresh continuation runs on the UI thread, so rows requested
			// for the resized list already use the new mode.
			_currentlySelectedListByIndex = cbxViewBy.SelectedIndex;
		}

		void tbarMediaSize_Scroll(object sender, EventArgs args)
		{
			UpdateThumbSize(tbarMediaSize.Value);
		}

		void btnOK_Click(object sender, EventArgs args)
		{
			// Nothing is stored when no media is selected; otherwise the view-by and selected row
			// index are kept on the presenter for OnLoad to restore.
			if (_mediaListView.SelectedItems.Count > 0)
			{
				SelectedMedia = _mediaListView.SelectedItems;

				if ((lstLists.SelectedIndices != null) &&
				    (lstLists.SelectedIndices.Count > 0))
				{
					_dialogPresenter.ViewByObject = cbxViewBy.SelectedIndex;
					_dialogPresenter.SelectedObject = lstLists.SelectedIndices[0];
				}
			}
		}

		void btnCancel_Click(object sender, EventArgs args)
		{
			// Callers see a null selection after Cancel.
			SelectedMedia = null;
		}

		void btnHelp_Click(object sender, EventArgs args)
		{
			// Help opens with the navigator and keyword set on the dialog itself, whichever
			// control has focus.
			HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
		}
		#endregion

		private void delayTimer_Tick(object sender, EventArgs e)
		{
			try
			{
				delayTimer.Stop();

				if (mSearchQuery.Length > 0)
				{
					// The first row whose text starts with the typed query, ignoring case, is
					// selected and focused; the list scrolls so that five rows stay above it when
					// there are enough rows.
					for (var i = 0; i < lstLists.Items.Count; i++)
					{
						if (lstLists.Items[i].Text.StartsWith(mSearchQuery, StringComparison.CurrentCultureIgnoreCase))
						{
							lstLists.Items[i].Selected = true;
							lstLists.Items[i].Focused = true;
							lstLists.TopItem = (i > 4) ? lstLists.Items[i - 5] : lstLists.Items[i];
							break;
						}
					}

					// The query is cleared after each search so the next keystrokes start a new
					// prefix.
					mSearchQuery = string.Empty;
				}
			}
			catch (Exception) { }
		}
	}
}
