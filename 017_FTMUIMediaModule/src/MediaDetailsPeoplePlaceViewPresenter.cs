/*
 * Shows the links from the selected media item to people, relationships, citations and master
 * sources, and turns the view's actions into work-item commands and global events. Global events
 * and work-item activation start RefreshLinksListAsync. It asks the media manager for a sorted,
 * reference-counted link list, swaps it into SortedMediaLinksList and tells the view to redraw.
 * pfaeList projects that list into owner, fact and media tuples, and view actions map a tuple back
 * to its index to reach the link data. Each new load cancels the previous one through a shared
 * token, so only the latest result is installed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FTM.Data.Sort;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.MediaModule
{
	public class MediaDetailsPeoplePlaceViewPresenter : Presenter<IMediaDetailsPeoplePlaceView>
	{
		/// <summary>
		/// Current media selection; the link load and the link commands read only its first entry.
		/// </summary>
		internal IList<IMedia> _selectedMedia;

		private IMediaLinksSortedByOwnerList _sortedMediaLinksList;

		/// <summary>
		/// Token of the latest load; it is cancelled when a newer load, an empty selection or
		/// disposal replaces it.
		/// </summary>
		private CancellationTokenSource _lastTaskCancelToken;

		/// <summary>
		/// Token of the latest deferred list selection, so a newer UpdateSelectListItem call drops
		/// an older pending one.
		/// </summary>
		private CancellationTokenSource _lastUpdateSelectedItemToken;

		/// <summary>
		/// Latest load started by RefreshLinksListAsync; UpdateSelectListItem waits on it while it
		/// is still running.
		/// </summary>
		private Task<IMediaLinksSortedByOwnerList> _lastSortingTask;

		[EventPublication("PersonSelected", PublicationScope.Global)]
		public event EventHandler<EventArgs<Tuple<IPerson, bool>>> PersonSelected;

		[EventPublication("PersonFactSelected", PublicationScope.Global)]
		public event EventHandler<EventArgs<IFact>> PersonFactSelected;

		[ServiceDependency]
		public IDataService DataService { get; set; }

		internal bool HasMedia
		{
			get
			{
				// False for a null or empty list, and also when the first entry is null, since the
				// load reads only index zero.
				if (_selectedMedia != null && _selectedMedia.Count > 0)
				{
					return _selectedMedia[0] != null;
				}
				return false;
			}
		}

		public IMediaLinksSortedByOwnerList SortedMediaLinksList
		{
			get
			{
				return _sortedMediaLinksList;
			}
			private set
			{
				// The incoming list gets AddRef before the old one is disposed, so the field holds
				// a reference of its own; assigning null just releases the current list.
				if (value != null)
				{
					value.AddRef();
				}
				_sortedMediaLinksList?.Dispose();
				_sortedMediaLinksList = value;
			}
		}

		/// <summary>
		/// _pfaeSource records which list _pfaeList was built from, so the tuples are rebuilt only
		/// when SortedMediaLinksList is replaced.
		/// </summary>
		private IMediaLinksSortedByOwnerList _pfaeSource;
		private List<Tuple<object, IFact, IMedia>> _pfaeList;

		/// <summary>
		/// The links as the view lists them: what each is linked to, its fact, the media.
		/// </summary>
		internal IList<Tuple<object, IFact, IMedia>> pfaeList
		{
			get
			{
				IMediaLinksSortedByOwnerList links = SortedMediaLinksList;
				if (links == null)
				{
					return null;
				}
				if (_pfaeSource != links)
				{
					_pfaeList = new List<Tuple<object, IFact, IMedia>>(links.Count);
					for (int i = 0; i < links.Count; i++)
					{
						// Tuples keep the sorted list's order, so an index in pfaeList is also an
						// index into SortedMediaLinksList. A FactId of zero or less gives a null
						// fact.
						_pfaeList.Add(Tuple.Create(GetLinkedObject(links[i]), links[i].FactId > 0 ? GetFactObject(links[i]) : null, GetMediaObject(links[i])));
					}
					_pfaeSource = links;
				}
				return _pfaeList;
			}
		}

		internal void RefreshLinksList()
		{
			StartRefreshLinksListAsync();
		}

		internal void DetachMediaLink(object owner, IFact fact, IMedia media)
		{
			// Tuple equality compares all three items, so this finds the first entry with the same
			// owner, fact and media. The result is -1 when no list is loaded or nothing matches,
			// and then nothing is detached.
			int index = pfaeList?.IndexOf(Tuple.Create(owner, fact, media)) ?? -1;
			if (index >= 0)
			{
				DetachMediaLink(SortedMediaLinksList[index]);
			}
		}

		public MediaDetailsPeoplePlaceViewPresenter()
		{
		}

		public override void OnBuiltUp(string id)
		{
			// Activation starts a reload, which covers the event handlers below that skip
			// reloading while the work item is inactive.
			base.WorkItem.Activated += WorkItem_Activated;
		}

		public override void OnTearingDown()
		{
			base.WorkItem.Activated -= WorkItem_Activated;
		}

		internal Task ForcedRefresh()
		{
			return StartRefreshLinksListAsync();
		}

		internal void LinkMediaToPersonPlace(bool people)
		{
			// Requires a non-empty _selectedMedia. The command is enabled before it runs, and
			// afterwards the item stored under SelectedMediaContainer is selected in the list.
			using (new VolatileState(base.WorkItem.State))
			{
				base.WorkItem.State["SelectedMedia"] = new List<IMedia>
				{
					_selectedMedia[0]
				};
				base.WorkItem.State["MediaLinkToPerson"] = people;
				base.WorkItem.Commands["MediaLinkToPerson"].Status = CommandStatus.Enabled;
				base.WorkItem.Commands["MediaLinkToPerson"].Execute();
				UpdateSelectListItem(base.WorkItem.State["SelectedMediaContainer"]);
			}
		}

		internal void LinkMediaToSource()
		{
			using (new VolatileState(base.WorkItem.State))
			{
				base.WorkItem.State["SelectedMedia"] = new List<IMedia>
				{
					_selectedMedia[0]
				};
				base.WorkItem.Commands["MediaLinkToSource"].Status = CommandStatus.Enabled;
				base.WorkItem.Commands["MediaLinkToSource"].Execute();
				UpdateSelectListItem(base.WorkItem.State["SelectedMediaContainer"]);
			}
		}

		/// <summary>
		/// Selects the first row linked to the given fact, citation or person; null, any other type
		/// or no matching row leaves the selection as it is.
		/// </summary>
		private void UpdateSelectListItem(object item)
		{
			Action updateTask = delegate
			{
				if (item != null)
				{
					if (item is IFact)
					{
						IFact iFact = item as IFact;
						int num = SortedMediaLinksList.FindFirstFactIndex((int)iFact.ID);
						if (num >= 0)
						{
							base.View.SelectListItem(num);
						}
					}
					else if (item is ICitation)
					{
						ICitation citation = item as ICitation;
						int num2 = SortedMediaLinksList.FindFirstCitationIndex((int)citation.ID);
						if (num2 >= 0)
						{
							base.View.SelectListItem(num2);
						}
					}
					else if (item is IPerson iPerson)
					{
						int num3 = SortedMediaLinksList.FindFirstPersonIndex((int)iPerson.ID);
						if (num3 >= 0)
						{
							base.View.SelectListItem(num3);
						}
					}
				}
			};
			// With no load started, or the last load finished, the list is current and the
			// selection runs at once.
			if (_lastSortingTask?.IsCompleted ?? true)
			{
				updateTask();
				return;
			}
			// Otherwise the selection waits for the running load. Cancelling the previous token
			// drops an older pending selection, and the continuation runs on the caller's
			// synchronization context so it can touch the view.
			_lastUpdateSelectedItemToken?.Cancel();
			_lastUpdateSelectedItemToken = new CancellationTokenSource();
			CancellationToken cancelToken = _lastUpdateSelectedItemToken.Token;
			try
			{
				_lastSortingTask.ContinueWith(delegate(Task<IMediaLinksSortedByOwnerList> t)
				{
					updateTask();
					cancelToken.ThrowIfCancellationRequested();
				}, cancelToken, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
			}
			catch (OperationCanceledException)
			{
			}
		}

		/// <summary>
		/// Wraps one link in a MediaLinkCollection and hands the media, container and links to the
		/// MediaUnlinkMedia command through work-item state.
		/// </summary>
		internal void DetachMediaLink(MediaLinkData item)
		{
			using (new VolatileState(base.WorkItem.State))
			{
				object linkedObject = GetLinkedObject(item);
				// A FactId of zero or less means the link has no fact. The container is then the
				// linked owner.
				IFact iFact = ((item.FactId <= 0) ? null : DataService.Facts.Get((FactID)item.FactId));
				IMediaContainer mediaContainer = ((iFact == null) ? linkedObject : iFact) as IMediaContainer;
				IMedia mediaObject = GetMediaObject(item);
				MediaLinkCollection mediaLinkCollection = new MediaLinkCollection();
				mediaLinkCollection.Add(new MediaLink
				{
					Fact = iFact,
					Media = mediaObject,
					Owner = linkedObject
				});
				base.WorkItem.State["SelectedMedia"] = MediaCollection.MediaToList(mediaObject);
				base.WorkItem.State["SelectedMediaContainer"] = mediaContainer;
				base.WorkItem.State["MediaLinksCollection"] = mediaLinkCollection;
				base.WorkItem.Commands["MediaUnlinkMedia"].Execute();
			}
		}

		internal void GotoLinkedPerson(IPerson person, IFact fact)
		{
			// With a fact, People_ViewPerson runs with false, then the person and the fact are
			// published in that order. Without a fact, People_View runs and only the person is
			// published.
			if (fact != null)
			{
				((MyCommand)(object)base.WorkItem.RootWorkItem.Commands["People_ViewPerson"]).Execute(new EventArgs<bool>(false));
				this.PersonSelected.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(person, false)));
				this.PersonFactSelected.Raise(this, new EventArgs<IFact>(fact));
			}
			else
			{
				base.WorkItem.Commands["People_View"].Execute();
				this.PersonSelected.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(person, false)));
			}
		}

		internal void GotoLinkedRelationship(IPerson person, IRelationship relationship)
		{
			// Same order as GotoLinkedPerson but People_ViewPerson gets true; only the person is
			// published, not the relationship.
			if (relationship != null)
			{
				((MyCommand)(object)base.WorkItem.RootWorkItem.Commands["People_ViewPerson"]).Execute(new EventArgs<bool>(true));
				this.PersonSelected.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(person, false)));
			}
			else
			{
				base.WorkItem.Commands["People_View"].Execute();
				this.PersonSelected.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(person, false)));
			}
		}

		internal void EditPerson(IPerson person)
		{
			this.PersonSelected.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(person, false)));
			base.WorkItem.Commands["EditPerson"].Execute();
		}

		internal void EditRelationship(IRelationship relationship)
		{
			// DisplayName is set before executing, and the relationship travels in the event args
			// rather than in work-item state.
			MyCommand myCommand = (MyCommand)(object)base.WorkItem.Commands["EditRelationship"];
			myCommand.DisplayName = "EditRelationship";
			myCommand.Execute(new EventArgs<IRelationship>(relationship));
		}

		internal void GotoLinkedMasterSource(IMasterSource masterSource)
		{
			using (new VolatileState(base.WorkItem.State))
			{
				// The master source is passed as its SourceID, whereas GotoLinkedSourceCitation
				// passes the citation object itself.
				base.WorkItem.State["SelectedMasterSource"] = ID.Get<SourceID>(masterSource);
				base.WorkItem.Commands["EditMasterSource"].Execute();
			}
		}

		internal void GotoLinkedSourceCitation(ICitation citation)
		{
			using (new VolatileState(base.WorkItem.State))
			{
				base.WorkItem.State["SelectedCitation"] = citation;
				base.WorkItem.Commands["EditSourceCitation"].Execute();
			}
		}

		private Task StartRefreshLinksListAsync()
		{
			return RefreshLinksListAsync();
		}

		/// <summary>
		/// Without media, cancels any running load and clears the list. Otherwise it starts a new
		/// load, cancelling the previous one, and keeps the view in its wait state while the load
		/// runs.
		/// </summary>
		internal async Task RefreshLinksListAsync()
		{
			if (HasMedia)
			{
				try
				{
					// Cancelling here makes an earlier call that is still awaiting throw away its
					// result at the IsCancellationRequested check.
					_lastTaskCancelToken?.Cancel();
					_lastTaskCancelToken = new CancellationTokenSource();
					CancellationToken cancelToken = _lastTaskCancelToken.Token;
					string orderBy = "R";
					base.View.Wait(true);
					try
					{
						_lastSortingTask = ((FTM.Data.IFtmMediaManager)DataService.Media).GetReferencesSortedByOwnerTitle((int)_selectedMedia[0].ID, orderBy, cancelToken);
						IMediaLinksSortedByOwnerList newList = await _lastSortingTask;
						// A load cancelled while awaited must not replace the list of the newer
						// call that cancelled it.
						if (!cancelToken.IsCancellationRequested)
						{
							// The old list is taken out of the field first so the setter does not
							// dispose it here; it is disposed on the thread pool instead.
							IMediaLinksSortedByOwnerList prevList = DetachSortedMediaLinksList();
							SortedMediaLinksList = newList;
							// The setter took its own reference with AddRef, so the reference
							// returned by the load is released here while the field keeps the list
							// alive.
							newList.Dispose();
							if (prevList != null)
							{
								Task.Run(delegate
								{
									prevList.Dispose();
								}, CancellationToken.None);
							}
						}
						else
						{
							// A discarded result is still disposed, on the thread pool.
							Task.Run(delegate
							{
								newList.Dispose();
							}, CancellationToken.None);
						}
					}
					finally
					{
						base.View.Wait(false);
					}
					// Only the newest load redraws the view, and only after the wait state has
					// ended.
					if (!cancelToken.IsCancellationRequested)
					{
						base.View.RefreshLinksList();
					}
				}
				catch (OperationCanceledException)
				{
				}
				catch (AggregateException)
				{
				}
				return;
			}
			// Clearing through the setter disposes the held list, and the view redraws with no
			// links.
			_lastTaskCancelToken?.Cancel();
			SortedMediaLinksList = null;
			base.View.RefreshLinksList();
		}

		[EventSubscription("MediaCollectionLoad", ThreadOption.UserInterface)]
		public void OnMediaCollectionLoad(object sender, EventArgs<Tuple<IFtmMediaSortedList, IList<IMedia>, bool>> args)
		{
			if (args.Data != null)
			{
				IList<IMedia> item = args.Data.Item2;
				// When Item3 is set, the current selection is kept and only reloaded; otherwise
				// Item2 becomes the selection.
				if (!args.Data.Item3)
				{
					_selectedMedia = item;
				}
				// An inactive work item skips the reload; WorkItem_Activated reloads when it
				// becomes active.
				if (base.WorkItem.Status == WorkItemStatus.Active)
				{
					StartRefreshLinksListAsync().Forget();
				}
			}
		}

		[EventSubscription("MediaSelected", ThreadOption.UserInterface)]
		public void OnMediaSelected(object sender, MediaEventArgs e)
		{
			_selectedMedia = e.Media;
			if (base.WorkItem.Status == WorkItemStatus.Active)
			{
				StartRefreshLinksListAsync().Forget();
			}
		}

		[EventSubscription("MediaLinkAdded", ThreadOption.UserInterface)]
		public void OnMediaLinkAdded(object sender, MediaEventArgs e)
		{
			if (base.WorkItem.Status == WorkItemStatus.Active)
			{
				StartRefreshLinksListAsync().Forget();
			}
		}

		[EventSubscription("MediaLinkDeleted", ThreadOption.UserInterface)]
		public void OnMediaLinkDeleted(object sender, MediaEventArgs e)
		{
			if (base.WorkItem.Status == WorkItemStatus.Active)
			{
				StartRefreshLinksListAsync().Forget();
			}
		}

		[EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
		public void OnMediaDeleted(object sender, MediaEventArgs args)
		{
			bool flag = false;
			// Removes deleted media from the selection by ID. For example, with A and B selected,
			// deleting B leaves A and reloads; deleting both leaves null, and the reload then
			// clears the list.
			if (args?.HasMedia == true && _selectedMedia?.Any() == true)
			{
				HashSet<MediaID> hashSet = args.Media.Select((IMedia x) => x.ID).ToHashSet();
				List<IMedia> list = new List<IMedia>();
				foreach (IMedia selectedMedium in _selectedMedia)
				{
					if (!hashSet.Contains(selectedMedium.ID))
					{
						list.Add(selectedMedium);
					}
				}
				// A count change means some selected item was deleted, and only then is a reload
				// needed.
				if (_selectedMedia.Count != list.Count)
				{
					flag = true;
					_selectedMedia = ((list.Count == 0) ? null : list);
				}
			}
			if (base.WorkItem.Status == WorkItemStatus.Active && flag)
			{
				StartRefreshLinksListAsync().Forget();
			}
		}

		[EventSubscription("GlobalRefresh", ThreadOption.UserInterface)]
		public void OnGlobalRefresh(object sender, EventArgs e)
		{
			// Unlike the other handlers, this reloads even while the work item is inactive.
			StartRefreshLinksListAsync().Forget();
		}

		[EventSubscription("SourceCitationDeleted", ThreadOption.UserInterface)]
		public void HandleCitationDeleted(object sender, EventArgs<CitationData[]> e)
		{
			if (base.WorkItem.Status == WorkItemStatus.Active)
			{
				StartRefreshLinksListAsync().Forget();
			}
		}

		[EventSubscription("FactChanged", ThreadOption.UserInterface)]
		public void OnPersonFactChanged(object sender, EventArgs<IFact> e)
		{
			bool flag = false;
			// A changed fact only redraws the view, without a reload, and only when some row
			// references that fact.
			if (SortedMediaLinksList != null && e.Data != null)
			{
				int? num = SortedMediaLinksList?.FindFirstFactIndex((int)e.Data.ID);
				flag = num >= 0;
			}
			if (base.WorkItem.Status == WorkItemStatus.Active && flag)
			{
				base.View.RefreshLinksList();
			}
		}

		[EventSubscription("PersonFactDeleted", ThreadOption.UserInterface)]
		public void OnPersonFactDeleted(object sender, EventArgs<Tuple<FactData, IFactContainer, bool>> e)
		{
			bool flag = false;
			if (SortedMediaLinksList != null && e.Data != null)
			{
				int? num = SortedMediaLinksList?.FindFirstFactIndex((int)e.Data.Item1.ID);
				flag = num >= 0;
			}
			if (base.WorkItem.Status == WorkItemStatus.Active && flag)
			{
				base.View.RefreshLinksList();
			}
		}

		[EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
		public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
		{
			base.View.PreferencesChanged(e.Data);
			// Preferences always go to the view; only a change carrying the General flag reloads
			// the links.
			if ((e.Data & ProgramSettingsInfoChanged.SettingsChanged.General) != 0)
			{
				StartRefreshLinksListAsync().Forget();
			}
		}

		private void WorkItem_Activated(object sender, EventArgs e)
		{
			ForcedRefresh().Forget();
		}

		private IMediaLinksSortedByOwnerList DetachSortedMediaLinksList()
		{
			// Empties the field without disposing, so the caller owns the returned reference.
			IMediaLinksSortedByOwnerList sortedMediaLinksList = _sortedMediaLinksList;
			_sortedMediaLinksList = null;
			return sortedMediaLinksList;
		}

		internal object GetLinkedObject(MediaLinkData item)
		{
			// Owner types other than the four checked below give null.
			object result = null;
			if (item.OwnerType == typeof(IPerson))
			{
				result = DataService.People.Get(item.OwnerId);
			}
			else if (item.OwnerType == typeof(IRelationship))
			{
				result = DataService.Relationships.Get((RelationshipID)item.OwnerId);
			}
			else if (item.OwnerType == typeof(ICitation))
			{
				result = DataService.Citations.Get((SourceID)item.OwnerId);
			}
			else if (item.OwnerType == typeof(IMasterSource))
			{
				result = DataService.MasterSources.Get((SourceID)item.OwnerId);
			}
			return result;
		}

		internal IMedia GetMediaObject(MediaLinkData item)
		{
			return DataService.Media.Get((MediaID)item.MediaFileId);
		}

		internal IFact GetFactObject(MediaLinkData item)
		{
			return DataService.Facts.Get((FactID)item.FactId);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Cancelling both tokens stops a running load from installing its result and drops
				// any pending selection. Clearing the property disposes the held list through the
				// setter.
				if (_lastTaskCancelToken != null)
				{
					_lastTaskCancelToken.Cancel();
					_lastTaskCancelToken = null;
				}
				_lastUpdateSelectedItemToken?.Cancel();
				_lastUpdateSelectedItemToken = null;
				if (SortedMediaLinksList != null)
				{
					SortedMediaLinksList = null;
				}
			}
			base.Dispose(disposing);
		}
	}
}
