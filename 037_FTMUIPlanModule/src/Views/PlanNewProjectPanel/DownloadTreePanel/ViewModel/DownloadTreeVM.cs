/*
 * View model for the list of online trees. RefreshDownload leads to DisplayView, which checks sync
 * availability, endpoint and login, stops any running load and then awaits StartDownloadTreeAsync.
 * That method pulls tree records in batches from the SyncManager on a pool thread and wraps each
 * one in a TreeItem, added through Execute. StopDownloadTreeAsync raises a cancel flag that the
 * loop polls, and returns a task that completes when the loop exits. Sorting happens in the
 * default collection view of Trees. Each TreeItem loads further details lazily, using
 * TreeInfoCache to skip refetching trees whose modification date is unchanged.
 */
namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel.ViewModel
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Windows.Data;
	using System.Windows.Forms;
	using FTM.Connectivity;
	using SyncException = FTM.Data.DF.Sync.SyncException;
	using FTM.Services;
	using FTM.Shared;
	using FTM.Sync.Manager;
	using FTM.Sync.Shared;
	using FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel;
	using GlobalStrings = FTM.Shared.GlobalStrings;
	using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

	public class DownloadTreeVM : Shared.ViewModels.BaseViewModelWithDispatcher
	{
		private readonly IFenberaPanelService _service;
		public ObservableCollection<TreeItem> Trees { get; } = new ObservableCollection<TreeItem>();
		private readonly CollectionView _defaultView;
		private const int kTreeDownloadCount = 10;
		/// <summary>
		/// Guards DisplayView against running twice at once; RefreshDownload clears it first, which
		/// forces a new run.
		/// </summary>
		private volatile bool _isInDisplayView;
		/// <summary>
		/// Set by StopDownloadTreeAsync and cleared when a new load starts; the loop checks it
		/// before each tree and between batches.
		/// </summary>
		private bool _isCancelDownload;
		/// <summary>
		/// Completed in the load loop's finally block; it stays null until the first load starts.
		/// </summary>
		private System.Threading.Tasks.TaskCompletionSource<bool> _cancelDownloadTreeTask;

		/// <summary>
		/// The last login state seen, so OnLoginChanged reacts only to real transitions.
		/// </summary>
		private bool _isFenberaUserLogin;
		/// <summary>
		/// Makes sure LoginChanged is subscribed at most once, and tells Shutdown whether to
		/// unsubscribe.
		/// </summary>
		private bool _canRefreshItems;

		public DownloadTreeVM(IFenberaPanelService callback)
		{
			this._service = callback;
			this.RefreshCanExecute = true;
			this.SelectedFilter = FenberaSortByOptions.Name;
			this._defaultView = (CollectionView)CollectionViewSource.GetDefaultView(this.Trees);
			// The SelectedFilter assignment above ran before _defaultView was set, so its
			// AddSortDescriptions call did nothing; this call applies the first sort.
			this.AddSortDescriptions();
			this._isFenberaUserLogin = WebServiceProxies.FTMSecurity.IsLoggedIn;
		}

		/// <summary>
		/// LinkedTree is computed on the calling thread, which is the pool thread during a load.
		/// The add and the auto-selection run inside Execute. The item selected is the first in
		/// view order, not in arrival order. For example, when sorting ascending by name and "B"
		/// arrives first, B is selected, and a later "A" does not change the selection because it
		/// is no longer null.
		/// </summary>
		private void AddTree(MemberTreeAttributes tree, SyncManager syncService)
		{
			TreeItem ti = new TreeItem
			{
				Tree = tree,
				SyncService = syncService,
				LinkedTree = this._service.GetTreeClientFilename(tree)
			};
			this.Execute(() =>
			{
				this.Trees.Add(ti);
				this.InitialLoading = false;
				if (SelectedItem == null)
				{
					if (_defaultView.Count > 0)
					{
						SelectedItem = (TreeItem)this._defaultView.GetItemAt(0);
					}
				}
			});
		}

		public TreeItem SelectedItem
		{
			get
			{
				return this.Get<TreeItem>();
			}
			set
			{
				// Selecting an item starts its one-time detail fetch through CheckUpdateDetails.
				this.Set(value);
				value?.CheckUpdateDetails();
				((RelayCommand<object>)this.OpenTreeCommand).RaiseCanExecuteChanged();
			}
		}

		public bool IsAscending
		{
			get
			{
				// Get returns null before the first Set, so IsAscending, LoadTrees, InitialLoading
				// and UpdateSourtGroup all read true until assigned.
				return this.Get<bool?>() ?? true;
			}
			set
			{
				this.Set(value);
				this.AddSortDescriptions();
			}
		}

		public bool IsTreeBrowser
		{
			get
			{
				return this.Get<bool>();
			}
			set
			{
				this.Set(value);
			}
		}

		public bool LoadTrees
		{
			get
			{
				return this.Get<bool?>() ?? true;
			}
			set
			{
				this.Set(value);
				this.AddSortDescriptions();
			}
		}

		public bool InitialLoading
		{
			get
			{
				return this.Get<bool?>() ?? true;
			}
			private set
			{
				this.Set(value);
			}
		}

		/// <summary>
		/// Flipped by every AddSortDescriptions call, so bindings see a change each time the sort
		/// is reapplied; the value itself carries no meaning.
		/// </summary>
		public bool UpdateSourtGroup
		{
			get
			{
				return this.Get<bool?>() ?? true;
			}
			set
			{
				this.Set(value);
			}
		}

		public FenberaSortByOptions SelectedFilter
		{
			get
			{
				return this.Get<FenberaSortByOptions>();
			}
			set
			{
				if (SelectedFilter != value)
				{
					this.Set(value);
					this.AddSortDescriptions();
				}
			}
		}

		private void AddSortDescriptions()
		{
			if (_defaultView != null)
			{
				// Clearing first keeps exactly one sort key in the view.
				this._defaultView.SortDescriptions.Clear();
				var direction = ListSortDirection.Descending;
				if (this.IsAscending)
				{
					direction = ListSortDirection.Ascending;
				}

				// Example: CreationDate with IsAscending false gives SortDescription("Created",
				// Descending), which lists the newest trees first.
				this._defaultView.SortDescriptions.Add(new SortDescription(SortByOptionsToTreeItemPropertyName(this.SelectedFilter), direction));
				this.UpdateSourtGroup = !UpdateSourtGroup;
			}
		}

		/// <summary>
		/// A new FenberaSortByOptions value needs a case here, or selecting it throws.
		/// </summary>
		private static string SortByOptionsToTreeItemPropertyName(FenberaSortByOptions sortBy)
		{
			switch (sortBy)
			{
				case FenberaSortByOptions.Name:
					return nameof(TreeItem.Name);
				case FenberaSortByOptions.CreationDate:
					return nameof(TreeItem.Created);
				case FenberaSortByOptions.ModificationDate:
					return nameof(TreeItem.Modified);
				case FenberaSortByOptions.Status:
					return nameof(TreeItem.Linked);
				default:
					throw new ArgumentOutOfRangeException(nameof(sortBy));
			}
		}

		/// <summary>
		/// Raised with false from DisplayView's outer catch, when sync is unavailable or the site
		/// cannot be reached.
		/// </summary>
		public event EventHandler<Shared.EventArgs<bool>> FenberaOnlineTreesNotAvailable;
		/// <summary>
		/// Raised from DisplayView's finally block, so it also fires after the silent return when
		/// there is no endpoint or login.
		/// </summary>
		public event EventHandler<System.EventArgs> OnlineTreesUpdated;

		public RelayCommand DownloadCommand
		{
			get
			{
				return this.Get<RelayCommand>() ??
				       this.CreateCommand(this.DownloadExecute);
			}
		}

		/// <summary>
		/// Reached only after CanStartRefresh has subscribed. A new login starts a fresh load and a
		/// logout stops the running one; both show the loading state again.
		/// </summary>
		private void OnLoginChanged(object sender, System.EventArgs e)
		{
			this.Execute(async () =>
			{
				if (this._isFenberaUserLogin != WebServiceProxies.FTMSecurity.IsLoggedIn)
				{
					this.InitialLoading = true;
					this._isFenberaUserLogin = WebServiceProxies.FTMSecurity.IsLoggedIn;
					if (this._isFenberaUserLogin)
					{
						this.RefreshDownload();
					}
					else
					{
						await this.StopDownloadTreeAsync();
					}
				}
			});
		}

		/// <summary>
		/// On success the tree name becomes LinkedTree, which also sets Linked. The cache entry is
		/// dropped so the next detail load refetches the tree.
		/// </summary>
		private async void DownloadExecute()
		{
			if (this._service == null)
			{
				return;
			}

			if (this.SelectedItem == null)
			{
				return;
			}

			if (await this._service.DownloadTree(this.SelectedItem.Tree))
			{
				SelectedItem.LinkedTree = SelectedItem.Tree.Name;
				TreeInfoCache.Instance.Invalidate(SelectedItem.Tree);
			}
		}

		public RelayCommand ShowOnlineCommand
		{
			get
			{
				return this.Get<RelayCommand>() ??
				       this.CreateCommand(this.ShowOnlineExecute);
			}
		}

		private void ShowOnlineExecute()
		{
			if (this._service == null)
			{
				return;
			}

			if (this.SelectedItem == null)
			{
				return;
			}

			this._service.ShowOnlineTree(this.SelectedItem.Tree);
		}

		public RelayCommand DeleteCommand
		{
			get
			{
				return this.Get<RelayCommand>() ??
				       this.CreateCommand(this.DeleteExecute);
			}
		}

		private void DeleteExecute()
		{
			if (this._service == null)
			{
				return;
			}

			if (this.SelectedItem == null)
			{
				return;
			}

			// The index comes from Trees, not the sorted view. The item that moves into that slot
			// becomes selected, and if the removed item was last, no reselection is made here.
			var index = this.Trees.IndexOf(SelectedItem);
			if (this._service.RemoveTree(this.SelectedItem.Tree))
			{
				this.Trees.Remove(this.SelectedItem);
				try
				{
					if (this.Trees.Count > index)
					{
						this.SelectedItem = this.Trees[index];
					}
				}
				catch (Exception)
				{
				}
			}
		}

		public RelayCommand OpenTreeCommand
		{
			get
			{
				return this.Get<RelayCommand>() ??
				       this.CreateCommand(this.OpenTreeExecute, this.OpenTreeCanExecute);
			}
		}

		private bool OpenTreeCanExecute()
		{
			return true;
		}

		private void OpenTreeExecute()
		{
			if (this._service == null)
			{
				return;
			}

			if (this.SelectedItem == null)
			{
				return;
			}

			this._service.OpenTree(this.SelectedItem.Tree);
		}

		/// <summary>
		/// A plain property whose change is raised by hand. It is false from RefreshExecute until
		/// the load loop finishes its first batch.
		/// </summary>
		public bool RefreshCanExecute { get; set; }
		public RelayCommand RefreshCommand
		{
			get
			{
				return this.Get<RelayCommand>() ??
					   this.CreateCommand(this.RefreshExecute);
			}
		}

		/// <summary>
		/// Refresh is disabled first, the running load is awaited, and only then does a new display
		/// run start.
		/// </summary>
		private async void RefreshExecute()
		{
			this.RefreshCanExecute = false;
			this.RaisePropertyChanged(nameof(this.RefreshCanExecute));
			await this.StopDownloadTreeAsync();
			this.RefreshDownload();
		}

		public void CanStartRefresh()
		{
			if (!this._canRefreshItems)
			{
				this._canRefreshItems = true;
				WebServiceProxies.FTMSecurity.LoginChanged += OnLoginChanged;
			}
		}

		public void RefreshDownload()
		{
			// Clearing the guard lets this call start a new run even while an earlier DisplayView
			// is still awaiting.
			this._isInDisplayView = false;
			this.DisplayView();
		}

		private async void DisplayView()
		{
			if (this._isInDisplayView)
			{
				return;
			}

			this._isInDisplayView = true;

			var syncManager = this._service.SyncManager;
			try
			{
				if (!syncManager.IsSyncAvailable)
				{
					// The throw goes to the outer catch, which shows the sync-not-available
					// warning because IsSyncAvailable is false there.
					throw new SyncException(ServiceType.Composite, Shared.Settings.Default.SyncNotAvailableMessage);
				}

				if (string.IsNullOrEmpty(this._service.EndPoint?.Location) || !WebServiceProxies.FTMSecurity.IsLoggedIn)
				{
					return;
				}

				try
				{
					// Stopping first lets the previous loop finish before Clear empties the list.
					// Awaiting the start task brings loop exceptions into the catch below.
					await this.StopDownloadTreeAsync();
					await StartDownloadTreeAsync(syncManager);
				}
				catch (Exception ex)
				{
					if (this._service.GetConnectionState() == ConnectionState.Online)
					{
						string caption = Shared.GlobalStrings.Error;
						MessageBox.Show(GlobalStrings.UnableToRetrieveTheListOfYourOnlineTrees, caption,
							MessageBoxButtons.OK, MessageBoxIcon.Error);
					}

					ExceptionPolicy.HandleException(ex, "Warn Policy");
				}
			}
			catch (Exception)
			{
				// Both branches raise FenberaOnlineTreesNotAvailable with false; only the message
				// differs, depending on whether sync is available.
				if (syncManager == null || !syncManager.IsSyncAvailable)
				{
					MessageBox.Show(Shared.Settings.Default.SyncNotAvailableMessage, GlobalStrings.TreeSyncNotAvailable,
						MessageBoxButtons.OK, MessageBoxIcon.Warning);

					this.FenberaOnlineTreesNotAvailable?.Invoke(this, new Shared.EventArgs<bool>(false));
				}
				else
				{
					MessageBox.Show(UI.PlanModule.Properties.Resources.WebSiteNotAccessible, Shared.GlobalStrings.Error,
						MessageBoxButtons.OK, MessageBoxIcon.Warning);

					this.FenberaOnlineTreesNotAvailable?.Invoke(this, new Shared.EventArgs<bool>(false));
				}
			}
			finally
			{
				this._isInDisplayView = false;
				this.OnlineTreesUpdated?.Invoke(this, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// If no load has ever started, it returns an already completed true. After a load ends,
		/// the stored task is already complete, so awaiting it returns at once. The flag stays set
		/// until the next start.
		/// </summary>
		public System.Threading.Tasks.Task<bool> StopDownloadTreeAsync()
		{
			this._isCancelDownload = true;
			if (this._cancelDownloadTreeTask != null)
			{
				return this._cancelDownloadTreeTask.Task;
			}
			else
			{
				return System.Threading.Tasks.Task.FromResult(true);
			}
		}

		private System.Threading.Tasks.Task StartDownloadTreeAsync(SyncManager syncService)
		{
			this.Clear();

			// Primes the sync manager before the loop pulls records with
			// GetCommonTreeInfoForTreeList until IsLastCommonTreeInfoForTreeList reports the end.
			syncService.StartGetCommonTreeInfoForTreeList(kTreeDownloadCount);
			this.Execute(() =>
			{
				this.LoadTrees = true;
			});

			this._isCancelDownload = false;
			// A new completion source for each load; anyone still holding the previous task sees
			// only that load's completion.
			this._cancelDownloadTreeTask = new System.Threading.Tasks.TaskCompletionSource<bool>();

			var task = System.Threading.Tasks.Task.Run(() =>
			{
				try
				{
					do
					{
						List<MemberTreeAttributes> treeInfo = syncService.GetCommonTreeInfoForTreeList();

						if (!this.LoadTrees)
						{
							this.Execute(() =>
							{
								this.LoadTrees = true;
							});
						}

						foreach (MemberTreeAttributes tree in treeInfo)
						{
							// Checked before each tree, so a stop takes effect once the current
							// AddTree returns.
							if (this._isCancelDownload)
							{
								break;
							}

							this.AddTree(tree, syncService);
						}

						// The first finished batch re-enables Refresh.
						if (!this.RefreshCanExecute)
						{
							this.RefreshCanExecute = true;
							this.RaisePropertyChanged(nameof(this.RefreshCanExecute));
						}
					} while (!this._isCancelDownload && !syncService.IsLastCommonTreeInfoForTreeList());
				}
				finally
				{
					// Runs on normal end, on cancel and on exceptions. An exception still
					// propagates through the returned task to DisplayView.
					this.Execute(() =>
					{
						this.InitialLoading = false;
					});
					this.Execute(() =>
					{
						this.LoadTrees = false;
					});

					this._cancelDownloadTreeTask.TrySetResult(this.LoadTrees);
				}
			});

			return task;
		}

		private void Clear()
		{
			this.Trees?.Clear();
			this.SelectedItem = null;
		}

		/// <summary>
		/// Unsubscribes only if CanStartRefresh subscribed, waits for any load to stop, and then
		/// empties the list.
		/// </summary>
		public async void Shutdown()
		{
			if (this._canRefreshItems)
			{
				WebServiceProxies.FTMSecurity.LoginChanged -= OnLoginChanged;
			}

			await this.StopDownloadTreeAsync();

			Clear();
		}
	}

	/// <summary>
	/// Wraps one tree record for binding; its display properties read through Tree. Details arrive
	/// by two routes, each started at most once per item: CheckUpdateDetails on selection, and
	/// TaskTreeInfo when StartDownloadItem is first set to true.
	/// </summary>
	public class TreeItem : FTM.Shared.ViewModels.BaseVM
	{
		public System.Threading.Tasks.Task DetailInformationTask { get; private set; }
		public SyncManager SyncService { get; set; }
		public MemberTreeAttributes Tree { get; set; }
		/// <summary>
		/// True only after both the full info load, which sets CompleteDownloadItem, and
		/// CheckUpdateDetails have finished.
		/// </summary>
		public bool IsDetailInformation => CompleteDownloadItem && _isDetailInformation;

		public string Name
		{
			get
			{
				return Tree?.Name;
			}
		}

		/// <summary>
		/// Name tolerates a null Tree; this getter and the others below need Tree to be set.
		/// </summary>
		public DateTime Modified
		{
			get
			{
				return Tree.DateModified.ToLocalTime();
			}
		}

		public DateTime Created
		{
			get
			{
				return Tree.DateCreated.ToLocalTime();
			}
		}

		public int SharedCount
		{
			get
			{
				return Tree.ShareCount;
			}
		}

		public bool Private
		{
			get
			{
				return !Tree.IsPublic;
			}
		}

		public int PeopleCount
		{
			get
			{
				return Tree.PeopleCount;
			}
		}

		public int MediaCount
		{
			get
			{
				return Tree.MediaCount;
			}
		}

		public string HomePerson
		{
			get
			{
				return Tree.HomePerson;
			}
		}

		public SexType HomePersonSex
		{
			get
			{
				return Tree.HomePersonSex;
			}
		}

		private bool _isDetailInformation = false;

		private bool _linked;

		public bool Linked
		{
			get { return _linked; }
			set { _linked = value; RaisePropertyChanged(() => Linked); }
		}

		private string _linkedTree;
		public string LinkedTree
		{
			get { return _linkedTree; }
			set
			{
				_linkedTree = value;
				// Linked follows LinkedTree; null or empty gives false. Sorting by Status uses
				// Linked, so in ascending order unlinked trees (false) come before linked ones
				// (true).
				Linked = !String.IsNullOrEmpty(value);

				RaisePropertyChanged(() => LinkedTree);
			}
		}

		private bool _completeDownloadItem;
		public bool CompleteDownloadItem
		{
			get { return _completeDownloadItem; }
			set
			{
				_completeDownloadItem = value;
				RaisePropertyChanged(() => CompleteDownloadItem);
			}
		}

		private bool _startDownloadItem;
		public bool StartDownloadItem
		{
			get { return _startDownloadItem; }
			set
			{
				_startDownloadItem = value;

				// The task is created only once; setting the flag false later does not stop or
				// restart it.
				if (_startDownloadItem && _downloadThumbnailTask == null)
				{
					_downloadThumbnailTask = TaskTreeInfo();
				}

				RaisePropertyChanged(() => StartDownloadItem);
			}
		}

		private System.Threading.Tasks.Task TaskTreeInfo()
		{
			return System.Threading.Tasks.Task.Run(() =>
			{
				var memberTree = Tree;
				var cacheInfo = TreeInfoCache.Instance.GetTreeInfo(memberTree);

				// On a cache hit, the cached record is applied and the item completes without any
				// sync calls.
				if (cacheInfo != null)
				{
					UpdateTreeInfo(cacheInfo);
					return;
				}

				var tree = Tree;
				SyncService.UpdateTreeInfoWithInviteesAndRootGid(ref tree, null);
				Tree = tree;

				// memberTree still holds the record read before the first update call, and
				// UpdateTreeInfo is called back with the fetched record.
				SyncService.UpdateTreeInfoForTreeListByTreeInfo(ref memberTree, UpdateTreeInfo);
			});
		}

		private System.Threading.Tasks.Task _downloadThumbnailTask;

		private System.Windows.Media.Imaging.BitmapSource _thumbnail;
		public System.Windows.Media.Imaging.BitmapSource Thumbnail
		{
			get
			{
				// With no thumbnail set, each get builds a new BitmapImage from the home person's
				// URI, so every Thumbnail notification loads it again.
				if (_thumbnail == null)
				{
					if (Tree?.HomePersonThumbnailUri != null)
						return new System.Windows.Media.Imaging.BitmapImage(Tree.HomePersonThumbnailUri);
				}

				return _thumbnail;
			}
			set
			{
				_thumbnail = value;
				RaisePropertyChanged(() => Thumbnail);
			}
		}

		/// <summary>
		/// Tree is replaced before notifications are raised so bindings read the new values.
		/// Caching it lets a later item with the same TreeId and DateModified skip the fetch.
		/// </summary>
		private void UpdateTreeInfo(MemberTreeAttributes newTree)
		{
			Tree = newTree;
			TreeInfoCache.Instance.AddTreeInfo(newTree);
			RaisePersonInfo();
			CompleteDownloadItem = true;
		}

		private void RaisePersonInfo()
		{
			RaisePropertyChanged(() => Thumbnail);
			RaisePropertyChanged(() => SharedCount);
			RaisePropertyChanged(() => PeopleCount);
			RaisePropertyChanged(() => MediaCount);
			RaisePropertyChanged(() => HomePersonSex);
			RaisePropertyChanged(() => HomePerson);
			RaisePropertyChanged(() => IsDetailInformation);
		}

		/// <summary>
		/// Runs once per item, since DetailInformationTask stays non-null after the first call; the
		/// notifications are raised from the pool thread.
		/// </summary>
		public void CheckUpdateDetails()
		{
			if (DetailInformationTask == null)
			{
				DetailInformationTask = System.Threading.Tasks.Task.Run(() =>
				{
					var tree = Tree;
					SyncService.UpdateTreeInfoWithInviteesAndRootGid(ref tree, null);
					Tree = tree;
					_isDetailInformation = true;
					RaisePropertyChanged("IsDetailInformation");
					RaisePropertyChanged("SharedCount");
				});
			}
		}
	}
}
