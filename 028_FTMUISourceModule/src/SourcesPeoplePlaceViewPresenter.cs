/*
 * Presenter for the Sources workspace panel that lists, for the currently selected source, each
 * person and fact that cites it. Selecting a source, activating the work item or a global refresh
 * cancels any running load and starts a background thread that rebuilds the list from the data
 * service in sorted order. Events about added or deleted links, people and facts then patch or
 * reload that list in place. Dialog helpers link, rate and detach citations and publish the
 * matching global events. Shared state is _source, _evidenceList and the current thread with its
 * cancellation source.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.SmartClient.Library;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

using FTM.Shared;
using FTM.UI.Common;
using FTM.Data.Commands.CommandCreators;
using FTM.Data.Commands.Sources;
using FTM.Sources;
using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;

namespace FTM.UI.SourceModule
{
	public class SourcesPeoplePlaceViewPresenter: Presenter<ISourcesPeoplePlaceView>
	{
		/// <summary>
		/// The bool in the tuple is published as false by both GotoLinkedPerson and EditPerson.
		/// </summary>
		[EventPublication("PersonSelected", PublicationScope.Global)]
		public event EventHandler<EventArgs<Tuple<IPerson, bool>>> PersonSelected;

		[EventPublication("PersonFactSelected", PublicationScope.Global)]
		public event EventHandler<EventArgs<IFact>> PersonFactSelected;

		[EventPublication("SourceCitationRated", PublicationScope.Global)]
		public event EventHandler<EventArgs<TaldaTor.Shared.Interfaces.ICitation>> SourceRatingChanged;

		[EventPublication("SourceLinkDeleted", PublicationScope.Global)]
		public event EventHandler<EventArgs<Tuple<ICitationContainer, ICitation>>> SourceLinkDeleted;

		[EventPublication("SourceCitationDeleted", PublicationScope.Global)]
		public event EventHandler<EventArgs<CitationData[]>> SourceDeleted;

		[ServiceDependency]
		public IDataService DataService
		{
			set
			{
				_dataManager = value;
			}
		}


		public ICitation SelectedSource
		{
			get
			{
				return _source;
			}
		}

		#region Events

		/// <summary>
		/// Only the first activation starts a load, because bFirstRefreshComplete is set only by a
		/// RefreshLinksList run that finishes without being cancelled.
		/// </summary>
		void WorkItem_Activated(object sender, EventArgs e)
		{
			if (bFirstRefreshComplete)
			{
				// The user adding or deleting links from other workspaces will cause the links to be refreshed via events, so no
				// need to do anything for Activated, just redisplay the existing information
				View.RefreshLinksList();
			}
			else
			{
				// First activation only - Get all the initial source links for the current source (don't need to care on the thread)
				CancelRefreshLinksListThread();
				_cancelTokenSrc = new CancellationTokenSource();
				_thread = new Thread(RefreshLinksList);
				_thread.Start(_cancelTokenSrc.Token);
			}
		}

		/// <summary>
		/// Saves the active work item, runs the link dialog for the current source and reactivates
		/// the saved work item afterwards. A non-null Person sets _addNewLinkSourceToPerson, which
		/// lets OnSourceSelected reload even when the same source is reselected.
		/// </summary>
		internal void LinkSourceToPerson()
		{
			WorkItem activeWorkItem = (WorkItem.Services.Get<IWorkItemActivationService>() as Microsoft.Practices.SmartClient.Library.WorkItemActivationService).ActiveWorkItem;
			ControlledWorkItem<SourceLinkToPersonPlaceDialogController> workItem = WorkItem.WorkItems.AddNew<ControlledWorkItem<SourceLinkToPersonPlaceDialogController>>();

			workItem.Controller.InitDialog(new ICitation[] {_source});
			workItem.Run();

			IPerson newPerson = workItem.Controller.Person;
			if (newPerson != null)
			{
				_addNewLinkSourceToPerson = true;
				View.SelectPerson(newPerson);
			}

			activeWorkItem.Activate();
		}

		/// <summary>
		/// Nothing happens when citation is null. The container's owner is used as the fact
		/// container when the container is an owned fact. Otherwise the person stored under
		/// "SelectedPerson" in the root work item state is used.
		/// </summary>
		internal void DeleteSourceLink(ICitationContainer container, ICitation citation)
		{
			IFact fact = container as IFact;
			if(citation != null)
			{
				IFactContainer factContainer = (fact as IOwned)?.Owner as IFactContainer ?? WorkItem.RootWorkItem.State["SelectedPerson"] as IPerson;
				using(SourceCommandCreator.Create<CommandDetachCitation>(factContainer, fact))
				{
					container.Citations.Detach(citation);
					// This presenter also subscribes to SourceLinkDeleted, so
					// HandleSourceLinkDeleted removes the matching rows from the list.
					SourceLinkDeleted.Raise(this, new EventArgs<Tuple<ICitationContainer, ICitation>>(Tuple.Create(container, citation)));

					// test if this source is linked to anyone - if not maybe we should delete it
					IList<ICitation> referencesToSource = _dataManager.Citations.GetReferences(citation).ToList();
					if((null == referencesToSource || 0 == referencesToSource.Count) &&
						   DialogResult.Yes == MessageBox.Show(GlobalStrings.RemoveUnlinkedCitationMessage, GlobalStrings.RemoveUnlinkedCitationCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					{
						using (SourceCommandCreator.Create<CommandDeleteCitation>((int)citation.ID, citation.ToString()))
						{
							CitationData citationData = _dataManager.Citations.Delete(citation);

							SourceDeleted.Raise(this, new EventArgs<CitationData[]>( new CitationData[] { citationData } ));
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs the People_ViewPerson command first, then publishes the person selection. The fact
		/// is published only when one is given.
		/// </summary>
		internal void GotoLinkedPerson(IPerson person, IFact fact)
		{
			WorkItem.RootWorkItem.Commands["People_ViewPerson"].Execute();
			PersonSelected.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(person, false)));
			if(fact != null)
			{
				PersonFactSelected.Raise(this, new EventArgs<IFact>(fact));
			}
		}

		internal void EditPerson(IPerson person)
		{
			// When we edit from someplace other than the people view, like home person tile, search results grid context menu, etc., make sure the global selected person is the person to edit
			PersonSelected.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(person, false)));
			WorkItem.Commands["EditPerson"].Execute();
		}

		/// <summary>
		/// evidenceItem.Item2 must be non-null because its type label is read. On return,
		/// evidenceData holds the dialog's values.
		/// </summary>
		internal void RateDialog(ref EvidenceData evidenceData, Tuple<IPerson, IFact, ICitation> evidenceItem)
		{
			WorkItem activeWorkItem = (WorkItem.Services.Get<IWorkItemActivationService>() as Microsoft.Practices.SmartClient.Library.WorkItemActivationService).ActiveWorkItem;
			ControlledWorkItem<RateSourceController> workItem = WorkItem.WorkItems.AddNew<ControlledWorkItem<RateSourceController>>();

			workItem.Controller.InitRateSourceView(evidenceData, evidenceItem.Item1.ToString(), evidenceItem.Item2, evidenceItem.Item2.Type.Label);
			workItem.Run();

			activeWorkItem.Activate();

			evidenceData = workItem.Controller.GetEvidenceData();
			// The rating fields are copied only when the citation also implements IEvidence. The
			// rating event and view invalidation happen either way.
			IEvidence citation = evidenceItem.Item3 as IEvidence;
			using (SourceCommandCreator.Create<CommandRateSource>((int)evidenceItem.Item3.ID, evidenceItem.Item3.ToString()))
			{
				if(null != citation)
				{
					citation.Calculated = evidenceData.Calculated;
					citation.Clear = evidenceData.Clear;
					citation.Direct = evidenceData.Direct;
					citation.Justification = evidenceData.Justification;
					citation.Original = evidenceData.Original;
					citation.Primary = evidenceData.Primary;
					citation.Score = evidenceData.Score;
				}
			}

			SourceRatingChanged.Raise(this, new EventArgs<ICitation>(evidenceItem.Item3));
			View.InvalidateLinksList();
		}

		#region Event Handlers

		// Evidence linked to person, fact, source
		public IEnumerable<Tuple<IPerson, IFact, ICitation>> Evidences
		{
			// Returns the list object itself. RefreshLinksList swaps in a new list instead of
			// editing the old one, while the other handlers add to or remove from the current list
			// in place.
			get
			{
				return _evidenceList;
			}
		}

		/// <summary>
		/// Cancels the load and waits up to 5000 ms for the thread. On timeout, the reference is
		/// dropped without stopping the thread. Join on a thread that was never started throws
		/// ThreadStateException, which is swallowed.
		/// </summary>
		[EventSubscription("FtmDatabaseClosing", ThreadOption.Main)]
		public void OnFtmDatabaseClosing(object sender, EventArgs e)
		{
			CancelRefreshLinksListThread();
			if(null != _thread)
			{
				try
				{
					if(!_thread.Join(5000))
					{
						_thread = null;
					}
				}
				catch(ThreadStateException) {}
			}

			FormatInfo.RemoveFromCache<ISource>();
}

		/// <summary>
		/// When the work item is active, the list reloads only for a different source, a null
		/// source on either side, or once after LinkSourceToPerson picked a person. When inactive,
		/// every notification reloads.
		/// </summary>
		[EventSubscription("SourceSelected", ThreadOption.Publisher)]
		[EventSubscription("SourceCitationEdited", ThreadOption.Main)]
		public void OnSourceSelected(object sender, EventArgs<ICitation> e)
		{
			// If the user is doing an edit in the Sources tab, then we want to do the needed work, otherwise the edit is being done
			// elsewhere and we do not want this to refresh while doing something else.
			if(WorkItemStatus.Active == WorkItem.Status)
			{
				if(null == _source || null == e.Data || (null != _source && null != e.Data && _source.ID != e.Data.ID))
				{
					ThreadLoadLinksList(e.Data);
				}
				else if(_addNewLinkSourceToPerson)
				{
					_addNewLinkSourceToPerson = false;
					ThreadLoadLinksList(e.Data);
				}
			}
			else
			{
				ThreadLoadLinksList(e.Data);
			}
		}

		/// <summary>
		/// _source is set before the thread starts because RefreshLinksList reads the field rather
		/// than taking the source as an argument.
		/// </summary>
		private void ThreadLoadLinksList(TaldaTor.Shared.Interfaces.ICitation source)
		{
			View.ShowLoadingMessage();
			_source = source;
			CancelRefreshLinksListThread();
			_cancelTokenSrc = new CancellationTokenSource();
			_thread = new Thread(RefreshLinksList);
			_thread.Start(_cancelTokenSrc.Token);
		}

		/// <summary>
		/// Runs on a worker thread from ThreadLoadLinksList, WorkItem_Activated and OnRefresh, and
		/// synchronously from OnPersonNameChanged with CancellationToken.None. A null or non-token
		/// argument counts as cancelled, because the null-coalescing checks default to true.
		/// </summary>
		private void RefreshLinksList(object cancelationTokenObj)
		{
			CancellationToken? cancelationToken = cancelationTokenObj as CancellationToken?;
			try
			{
				SortedDictionary<PriorityKey, Tuple<IPerson, IFact, ICitation>> linksDictionary = new SortedDictionary<PriorityKey, Tuple<IPerson, IFact, ICitation>>();

				// A null source or one with ID 0 or less yields an empty list.
				if(null != _source && 0 < _source.ID)
				{
					if(cancelationToken?.IsCancellationRequested ?? true)
					{
						return;
					}

					foreach(ICitation citation in _dataManager.Citations.GetReferences(_source))
					{
						if(cancelationToken?.IsCancellationRequested ?? true)
						{
							return;
						}

						if(citation != null)
						{
							// A citation attached directly to a person or relationship is listed
							// against its preferred Name or Marriage fact, as when a link is added.
							object container = (citation as IOwned).Owner;
							// Example: a citation owned by a person maps to that person's
							// preferred Name fact. One owned by a birth fact keeps that fact, and
							// the fact's owner becomes the person.
							IFact fact = container as IFact ?? (container as IPerson)?.Facts.GetPreferred((FactTypeID)FactType.Name) ?? (container as IRelationship)?.Facts.GetPreferred((FactTypeID)FactType.Marriage);
							object obj = container is IFact ? (fact as IOwned).Owner : container;
							IPerson person = obj as IPerson;
							if(person != null)
							{
								AddEvidenceToSortList(linksDictionary, citation, fact, person);
							}
							else
							{
								// next try a relationship
								IRelationship relationship = obj as IRelationship;
								// A relationship adds one row per non-null partner, so a marriage
								// citation can appear twice with the same fact and citation.
								if(null != relationship)
								{
									if (relationship.Primary != null)
									{
										AddEvidenceToSortList(linksDictionary, citation, fact, relationship.Primary);
									}
									if (relationship.Secondary != null)
									{
										AddEvidenceToSortList(linksDictionary, citation, fact, relationship.Secondary);
									}
								}
							}
						}
					}
				}

				// Ok to update. Copy the list to treat it as "immutable".
				// Next time this method is called the list will be create again with the newest result.
				_evidenceList = new List<Tuple<IPerson, IFact, ICitation>>(linksDictionary.Count);
				foreach(KeyValuePair<PriorityKey, Tuple<IPerson, IFact, ICitation>> item in linksDictionary)
				{
					_evidenceList.Add(item.Value);
				}

				if(cancelationToken?.IsCancellationRequested ?? true)
				{
					return;
				}

				bFirstRefreshComplete = true;
			}
			catch
			{
				// Ignore == Cancel.
				
			}
			finally
			{
				// The view is redrawn whenever the work item is active, even after a cancellation
				// or a swallowed exception.
				if(WorkItemStatus.Active == WorkItem.Status)
				{
					View.RefreshLinksList();
				}
			}
		}
		#endregion Event Handlers

		/// <summary>
		/// Only pairs whose citation ID matches the current source are used. New rows are appended
		/// after the sorted ones rather than inserted in key order.
		/// </summary>
		[EventSubscription("SourceLinkAdded", ThreadOption.Main)]
		public void OnSourceLinkAdded(object sender, EventArgs<IList<Tuple<ICitationContainer, ICitation>>> e)
		{
			foreach(Tuple<ICitationContainer, ICitation> containerCitationPair in e.Data)
			{
				// Make sure the one being added is shown
				if(null != _source && null != containerCitationPair.Item1 && null != containerCitationPair.Item2 && _source.ID == containerCitationPair.Item2.ID)
				{
					if(containerCitationPair.Item1 is IPerson)
					{
						IPerson person = containerCitationPair.Item1 as IPerson;
						AddToEvidenceList(person, Tuple.Create(person, person.Facts.GetPreferred((FactTypeID)FactType.Name),
																					containerCitationPair.Item2));
					}
					else if(containerCitationPair.Item1 is IRelationship)
					{
						IRelationship relationship = containerCitationPair.Item1 as IRelationship;
						if(null != relationship.Primary)
						{
							AddToEvidenceList(relationship.Primary, Tuple.Create(relationship.Primary, relationship.Facts.GetPreferred((FactTypeID)FactType.Marriage), containerCitationPair.Item2));
						}

						if(null != relationship.Secondary)
						{
							AddToEvidenceList(relationship.Secondary, Tuple.Create(relationship.Secondary, relationship.Facts.GetPreferred((FactTypeID)FactType.Marriage), containerCitationPair.Item2));
						}
					}
					else if((containerCitationPair.Item1 as IOwned).Owner is IPerson)
					{
						IPerson person = (containerCitationPair.Item1 as IOwned).Owner as IPerson;
						AddToEvidenceList(person, Tuple.Create(person, containerCitationPair.Item1 as IFact, containerCitationPair.Item2));
					}
					else if((containerCitationPair.Item1 as IOwned).Owner is IRelationship)
					{
						IRelationship relationship = (containerCitationPair.Item1 as IOwned).Owner as IRelationship;
						if (relationship != null && (null != relationship.Primary || null != relationship.Secondary) )
						{
							AddToEvidenceList(relationship.Primary ?? relationship.Secondary, Tuple.Create(relationship.Primary ?? relationship.Secondary, containerCitationPair.Item1 as IFact, containerCitationPair.Item2));
						}
					}
				}
			}
			if(WorkItemStatus.Active == WorkItem.Status)
			{
				View.RefreshLinksList();
			}
		}

		/// <summary>
		/// A triple is skipped when an entry with the same person, fact and citation IDs already
		/// exists. All three items must be non-null for the ID comparison.
		/// </summary>
		private void AddToEvidenceList(IPerson person, Tuple<IPerson, IFact, ICitation> evidence)
		{
			if (!_evidenceList.Any(e => evidence.Item1.ID == e.Item1.ID && evidence.Item2.ID == e.Item2.ID && evidence.Item3.ID == e.Item3.ID))
			{
				if (evidence.Item1.ID != person.ID)
				{
					evidence = Tuple.Create(person, evidence.Item2, evidence.Item3);
				}
				_evidenceList.Add(evidence);
			}
		}

		[EventSubscription("SourceLinkDeleted", ThreadOption.Main)]
		public void HandleSourceLinkDeleted(object sender, EventArgs<Tuple<ICitationContainer, ICitation>> e)
		{
			// Make sure the one being deleted is the one being shown
			bool anyChange = false;
			// The fact is resolved the same way RefreshLinksList does. Every row with that fact
			// and citation is removed, which covers both partners of a relationship.
			if (null != _source && null != e.Data.Item2 && _source.ID == e.Data.Item2.ID)
			{
				IFact fact = e.Data.Item1 as IFact ?? (e.Data.Item1 as IPerson)?.Facts.GetPreferred((FactTypeID)FactType.Name) ?? (e.Data.Item1 as IRelationship)?.Facts.GetPreferred((FactTypeID)FactType.Marriage);
				anyChange = RemoveEvidenceIf(x => null != fact && fact.ID == x.Item2.ID && e.Data.Item2.ID == x.Item3.ID);
			}

			if (WorkItemStatus.Active == WorkItem.Status && anyChange)
			{
				View.RefreshLinksList();
			}
		}

		// The following methods handle changes to the people that might effect the results list grid.
		// A new person may need to be inserted in the right position in the grid or a changed person may or may not need to be moved and new information displayed
		[EventSubscription("PersonAdded", Thread = ThreadOption.Main)]
		public void OnPersonAdded(object sender, EventArgs<IPerson> e)
		{
			// Reuses OnSourceSelected with the unchanged source. While the work item is active,
			// this reloads only if _source is null or _addNewLinkSourceToPerson is pending.
			OnSourceSelected(this, new EventArgs<ICitation>( _source));
		}

		[EventSubscription("PersonDeleted", ThreadOption.Main)]
		public void OnPersonDeleted(object sender, EventArgs<PersonData> e)
		{
			RemoveEvidenceIf(x => x.Item1.ID == e.Data.ID);
			// The view is redrawn here even when the work item is inactive and nothing was
			// removed.
			View.RefreshLinksList();
		}

		[EventSubscription("ManyPersonsDeleted", ThreadOption.Main)]
		public void OnManyPersonsDeleted(object sender, EventArgs<IList<PersonData>> e)
		{
			bool anyChange = false;
			foreach(PersonData pData in e.Data)
			{
				// The |= keeps anyChange true once any person removed a row.
				anyChange |= RemoveEvidenceIf(x => x.Item1.ID == pData.ID);
			}
			if(WorkItemStatus.Active == WorkItem.Status && anyChange)
			{
				View.RefreshLinksList();
			}
		}

		[EventSubscription("PersonNameChanged", ThreadOption.Main)]
		public void OnPersonNameChanged(object sender, EventArgs<IPerson> e)
		{
			bool anyChange = false;
			IFact nameFact = e.Data.Facts.GetPreferred((FactTypeID)FactType.Name);
			// Rebuilds only if the person has a row under their preferred name fact, or has no
			// preferred name fact. The rebuild runs synchronously on the main thread.
			if(_evidenceList.Any(evidence => e.Data.ID == evidence.Item1.ID && (null == nameFact || nameFact.ID == evidence.Item2.ID)))
			{
				RefreshLinksList(CancellationToken.None);
				anyChange = true;
			}
			if(WorkItemStatus.Active == WorkItem.Status && anyChange)
			{
				View.RefreshLinksList();
			}
		}

		[EventSubscription("FactChanged", ThreadOption.Main)]
		public void OnPersonFactChanged(object sender, EventArgs<IFact> e)
		{
			if(_evidenceList.Any(evidence => e.Data.ID == evidence.Item2.ID))
			{
				// A changed fact reloads the whole list in the background, so fact text and sort
				// order come from fresh data.
				ThreadLoadLinksList(SelectedSource);
			}
		}

		[EventSubscription("PersonFactDeleted", ThreadOption.Main)]
		public void OnPersonFactDeleted(object sender, EventArgs<Tuple<FactData, IFactContainer, bool>> e)
		{
			bool anyChange = RemoveEvidenceIf(x => x.Item2.ID == e.Data.Item1.ID);
			if(WorkItemStatus.Active == WorkItem.Status && anyChange)
			{
				View.RefreshLinksList();
			}
		}

		/// <summary>
		/// Reloads for the current _source without touching bFirstRefreshComplete or
		/// _addNewLinkSourceToPerson.
		/// </summary>
		[EventSubscription("GlobalRefresh", Thread = ThreadOption.Main)]
		public void OnRefresh(object sender, EventArgs e)
		{
			CancelRefreshLinksListThread();
			_cancelTokenSrc = new CancellationTokenSource();
			_thread = new Thread(RefreshLinksList);
			_thread.Start(_cancelTokenSrc.Token);
		}

		[EventSubscription("ProgramSettingsChanged", ThreadOption.Main)]
		public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
		{
			View.PreferencesChanged(e.Data);
			// The view always receives the changed flags. The list reloads only when the Dates bit
			// is among them.
			if(0 != (ProgramSettingsInfoChanged.SettingsChanged.Dates & e.Data)) // changes in format of facts only
			{
				ThreadLoadLinksList(SelectedSource);
			}
		}

		// Returns true if the form should be in read only mode, as reported by the data manager
		internal bool IsReadOnly()
		{
			return _dataManager.IsReadOnly;
		}
		#endregion Events

		public override void OnBuiltUp(string id)
		{
			// Subscribes on build-up. OnTearingDown removes the same handler; a new delegate for
			// the same target and method compares equal, so the removal works.
			WorkItem.Activated += new EventHandler(WorkItem_Activated);
		}

		public override void OnTearingDown()
		{
			// Have to do this so we do not try and interact with the view as it is being removed
			WorkItem.Activated -= new EventHandler(WorkItem_Activated);
		}

		/// <summary>
		/// Only signals and releases the token source. The thread ends when its next cancellation
		/// check sees the request.
		/// </summary>
		private void CancelRefreshLinksListThread()
		{
			if(null != _cancelTokenSrc)
			{
				_cancelTokenSrc.Cancel();
				_cancelTokenSrc.Dispose();
				_cancelTokenSrc = null;
			}
		}

		/// <summary>
		/// Dictionary Add throws on an equal key. In RefreshLinksList that exception is caught by
		/// the catch-all and ends the run.
		/// </summary>
		private static void AddEvidenceToSortList(IDictionary<PriorityKey, Tuple<IPerson, IFact, ICitation>> list,
															ICitation item, IFact fact, IPerson person)
		{
			Tuple<IPerson, IFact, ICitation> evidence = Tuple.Create(person, fact, item);
			list.Add(CreatePriorityKey(evidence), evidence);
		}

		/// <summary>
		/// Sorting is by person name, then fact ID as text, then fact type name. The fact must be
		/// non-null.
		/// </summary>
		private static PriorityKey CreatePriorityKey(Tuple<IPerson, IFact, ICitation> evidence)
		{
			return new PriorityKey(
				// person (full name reversed, or the name formatted last-first-middle)
				(evidence.Item1 as IPersonName)?.FullNameReversed ?? evidence.Item1.Name.ToString("LFM"),
				// fact id
				evidence.Item2.ID.ToString(),
				// fact type
				evidence.Item2.Type.ToString(FactTypeFormatInfo.Default)
			);
		}

		private class PriorityKey : IComparable
		{
			public string[] Keys { get; private set; }

			public PriorityKey(params String[] keys)
			{
				Keys = keys;
			}

			/// <summary>
			/// Compares key by key with ordinal string comparison and stops at the first
			/// difference. Example: fact IDs "12" and "9" compare by their first characters, so 12
			/// sorts before 9. A missing key on the other side is null, and a non-null string sorts
			/// after null. A non-PriorityKey argument always compares as greater.
			/// </summary>
			public int CompareTo(object obj)
			{
				var otherKey = obj as PriorityKey;
				int result = 1;

				if(otherKey != null)
				{
					result = 0;
					for(var i = 0; i < Keys.Count(); i++)
					{
						result = string.CompareOrdinal(Keys[i], otherKey.Keys.ElementAtOrDefault(i));
						if(result != 0)
						{
							break;
						}
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Each entry is a (person, fact, citation) row. The view reads it through Evidences.
		/// </summary>
		private List<Tuple<IPerson, IFact, ICitation>> _evidenceList = new List<Tuple<IPerson, IFact, ICitation>>();

		/// <summary>
		/// Holds only the most recently started load thread. Earlier threads are left to end on
		/// their own after being cancelled.
		/// </summary>
		private Thread _thread;
		private CancellationTokenSource _cancelTokenSrc;
		private IDataService _dataManager;
		private ICitation _source;
		/// <summary>
		/// Set only at the end of a load that was not cancelled. WorkItem_Activated uses it to
		/// choose between starting a load and just redrawing.
		/// </summary>
		private bool bFirstRefreshComplete;
		
		/// <summary>
		/// Set by LinkSourceToPerson and cleared by OnSourceSelected when it uses it for a reload.
		/// </summary>
		private bool _addNewLinkSourceToPerson;

		private bool RemoveEvidenceIf(Func<Tuple<IPerson, IFact, ICitation>, bool> conditionForRemovingFunc)
		{
			bool anyChange = false;
			for(int i = 0; i < _evidenceList.Count; i++)
			{
				if(conditionForRemovingFunc(_evidenceList.ElementAt(i)))
				{
					// The decrement keeps the index on the element that shifts into the removed
					// slot. Example: removing B from [A,B,C] at i=1 sets i to 0, and the loop then
					// tests C at index 1.
					_evidenceList.RemoveAt(i--);
					anyChange = true;
				}
			}

			return anyChange;
		}
	}
}
