using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FTM.Media.Views;
using FTM.Shared;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.MediaModule
{
	/// <summary>
	/// The media workspace's left panel: what the media are viewed by (all, categories, sources,
	/// people, family, history, photos, albums) and the list of its entries; choosing an entry
	/// shows its media.
	/// </summary>
	[SmartPart, ToolboxItem(false)]
	public class MediaCollectionListView : UserControl, IMediaCollectionListView
	{
		private MediaCollectionListViewPresenter _presenter;
		private ComboBox cbxViewBy;
		private ListView lstLists;
		private ColumnHeader colName;
		private MediaListFilterType _filter;
		private bool _changing;

		public MediaCollectionListView()
		{
			InitializeComponent();
		}

		[CreateNew]
		public MediaCollectionListViewPresenter Presenter
		{
			set { _presenter = value; _presenter.View = this; }
		}

		public bool ShowColorCodingColumn
		{
			get { return false; }
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			object viewBy = _presenter.WorkItem.RootWorkItem.State["MediaViewByObject"];
			ChangeCategory(viewBy is int ? (int)viewBy : (int)MediaListFilterType.All, 0);
		}

		public void RepaintMediaList()
		{
			lstLists.Invalidate();
		}

		public void RefreshMediaList(int index)
		{
			RefreshMediaList(index, false);
		}

		public void RefreshMediaList(int index, bool isSelected)
		{
			LoadList(true).ContinueWith(_ => Select(index, isSelected), CancellationToken.None,
				TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
		}

		public void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
		{
			lstLists.Invalidate();
		}

		public void ChangeCategory(int viewBy, int selectedIdx)
		{
			_changing = true;
			try
			{
				cbxViewBy.SelectedIndex = viewBy;
			}
			finally
			{
				_changing = false;
			}
			_filter = (MediaListFilterType)viewBy;
			LoadList(true).ContinueWith(_ => Select(selectedIdx, true), CancellationToken.None,
				TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
		}

		public void ReceiveFocus()
		{
			lstLists.Focus();
		}

		public object[] GetListViewItems()
		{
			var items = new object[lstLists.VirtualListSize];
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = lstLists.Items[i].Tag;
			}
			return items;
		}

		/// <summary>
		/// Reads the entries of the current view-by kind and sizes the list to them; every kind
		/// but All, History and Photos ends with the row for media outside all entries.
		/// </summary>
		private Task LoadList(bool forced)
		{
			lstLists.VirtualListSize = 0;
			_presenter.CachedPersonItems.Clear();
			_presenter.CachedFamilyItems.Clear();
			_presenter.CachedMasterSourceItems.Clear();
			_presenter.CachedAlbumItems.Clear();

			Task<int> count;
			int extra = 1;
			switch (_filter)
			{
				case MediaListFilterType.MediaCategory:
					count = Task.FromResult(_presenter.GetMediaCategory());
					break;
				case MediaListFilterType.MasterSource:
					count = _presenter.GetMasterSource(forced);
					break;
				case MediaListFilterType.LinkedPerson:
					count = _presenter.GetMediaLinkedPerson(forced);
					break;
				case MediaListFilterType.ImmediateFamily:
					count = Task.FromResult(_presenter.GetMediaImmediateFamily(forced));
					break;
				case MediaListFilterType.History:
					_presenter.LoadHistoryList();
					count = Task.FromResult(_presenter.historyItems.Count);
					extra = 0;
					break;
				case MediaListFilterType.Album:
					// The presenter's album count is one less than its list's.
					count = _presenter.GetAlbum(forced);
					extra = 2;
					break;
				default:
					count = Task.FromResult(_presenter.GetMediaAll(forced));
					extra = 0;
					break;
			}

			return count.ContinueWith(task =>
			{
				lstLists.VirtualListSize = task.Result + extra;
			}, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
		}

		private void Select(int index, bool raise)
		{
			if (lstLists.VirtualListSize == 0)
			{
				return;
			}
			if (index < 0 || index >= lstLists.VirtualListSize)
			{
				index = 0;
			}
			_changing = !raise;
			try
			{
				lstLists.SelectedIndices.Clear();
				lstLists.Items[index].Selected = true;
				lstLists.EnsureVisible(index);
			}
			finally
			{
				_changing = false;
			}
		}

		private object EntryAt(int index)
		{
			switch (_filter)
			{
				case MediaListFilterType.MediaCategory:
					return index < (_presenter.CategoryList?.Count ?? 0) ? _presenter.CategoryList[index] : GlobalStrings.MediaListUncategorized;
				case MediaListFilterType.MasterSource:
					return index < (_presenter.MasterSourceList?.Count ?? 0) ? (object)_presenter.MasterSourceList[index] : GlobalStrings.MediaListUnlinked;
				case MediaListFilterType.LinkedPerson:
					return index < (_presenter.PersonList?.Count ?? 0) ? (object)_presenter.PersonList[index] : GlobalStrings.MediaListUnlinked;
				case MediaListFilterType.ImmediateFamily:
					return index < (_presenter.FamilyList?.Count ?? 0) ? (object)_presenter.FamilyList[index] : GlobalStrings.MediaListUnlinked;
				case MediaListFilterType.History:
					return index < _presenter.historyItems.Count ? _presenter.historyItems[index] : null;
				case MediaListFilterType.Album:
					return index < (_presenter.AlbumList?.Count ?? 0) ? (object)_presenter.AlbumList[index] : GlobalStrings.MediaListUnlinked;
				default:
					return index < (_presenter.AllList?.Count ?? 0) ? _presenter.AllList[index] : null;
			}
		}

		private void lstLists_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
		{
			object entry = EntryAt(e.ItemIndex);
			string text = entry is IPerson person ? person.ToString("R") : entry?.ToString() ?? string.Empty;
			e.Item = new ListViewItem(text) { Tag = entry };
		}

		private void lstLists_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_changing || lstLists.SelectedIndices.Count == 0)
			{
				return;
			}

			object entry = EntryAt(lstLists.SelectedIndices[0]);
			switch (_filter)
			{
				case MediaListFilterType.MediaCategory:
					_presenter.SelectMediaCategory(entry as string);
					break;
				case MediaListFilterType.MasterSource:
					_presenter.SelectMasterSource(entry as IMasterSource);
					break;
				case MediaListFilterType.LinkedPerson:
				case MediaListFilterType.ImmediateFamily:
					_presenter.SelectMediaLinkedToPerson(entry as IPerson);
					break;
				case MediaListFilterType.History:
					_presenter.SelectMediaInHistoryList(entry as IMedia);
					break;
				case MediaListFilterType.Album:
					_presenter.SelectAlbum(entry as IMedia);
					break;
				default:
					_presenter.SelectMediaAll(entry as string);
					break;
			}
		}

		private void cbxViewBy_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_changing || cbxViewBy.SelectedIndex < 0)
			{
				return;
			}
			_filter = (MediaListFilterType)cbxViewBy.SelectedIndex;
			LoadList(false).ContinueWith(_ => Select(0, true), CancellationToken.None,
				TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _presenter != null)
			{
				_presenter.Dispose();
				_presenter = null;
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MediaCollectionListView));
			this.cbxViewBy = new ComboBox();
			this.lstLists = new ListView();
			this.colName = new ColumnHeader();
			this.SuspendLayout();
			// 
			// cbxViewBy
			// 
			this.cbxViewBy.Dock = DockStyle.Top;
			this.cbxViewBy.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbxViewBy.Items.AddRange(new object[] {
			resources.GetString("cbxViewBy.Items"),
			resources.GetString("cbxViewBy.Items1"),
			resources.GetString("cbxViewBy.Items2"),
			resources.GetString("cbxViewBy.Items3"),
			resources.GetString("cbxViewBy.Items4"),
			resources.GetString("cbxViewBy.Items5"),
			resources.GetString("cbxViewBy.Items6"),
			resources.GetString("cbxViewBy.Items7")});
			this.cbxViewBy.Name = "cbxViewBy";
			this.cbxViewBy.SelectedIndexChanged += new EventHandler(this.cbxViewBy_SelectedIndexChanged);
			// 
			// lstLists
			// 
			this.lstLists.Columns.AddRange(new ColumnHeader[] { this.colName });
			this.lstLists.Dock = DockStyle.Fill;
			this.lstLists.FullRowSelect = true;
			this.lstLists.HeaderStyle = ColumnHeaderStyle.None;
			this.lstLists.HideSelection = false;
			this.lstLists.MultiSelect = false;
			this.lstLists.Name = "lstLists";
			this.lstLists.View = View.Details;
			this.lstLists.VirtualMode = true;
			this.lstLists.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(this.lstLists_RetrieveVirtualItem);
			this.lstLists.SelectedIndexChanged += new EventHandler(this.lstLists_SelectedIndexChanged);
			this.colName.Width = 240;
			// 
			// MediaCollectionListView
			// 
			this.Controls.Add(this.lstLists);
			this.Controls.Add(this.cbxViewBy);
			this.Name = "MediaCollectionListView";
			this.ResumeLayout(false);
		}
	}
}
