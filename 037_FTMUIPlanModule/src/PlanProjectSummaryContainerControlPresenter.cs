/*
 * Chooses whether the plan summary area shows the shared or the not-shared sync panel, and reacts
 * when a sync finishes. UpdateView asks the sync service for the live state. If there is none, it
 * falls back to the saved state for the open project, and only trusts that state if the tree still
 * matches this machine's sync record. The result is cached in _viewUpdated, so later activations
 * skip the work until a database open, a sync status change or a close clears the flag.
 * HandleSyncComplete reports errors and aborts, and after a successful bulk upload it repairs the
 * current and home person and raises the global refresh events.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace FTM.UI.PlanModule
{
	using FTM.Shared;
	using FTM.Shared.Commands;
	using FTM.Shared.Services;
    using FTM.Data;
    using FTM.Shared.Controls;
    using FTM.Services;
    using FTM.Sync.Shared;
    using FTM.Sync.Manager;
    using TaldaTor.Shared.Interfaces;
    using Microsoft.Practices.SmartClient.Library;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using FTM.UI.PlanModule.Views.PlanProjectSummaryPanel;

	public class PlanProjectSummaryContainerControlPresenter : Presenter<IPlanProjectSummaryContainerControl>
	{
		/// <summary>
		/// Each panel is created on first request and then reused; the two sharing panels are
		/// separate instances of the same type held in different fields.
		/// </summary>
		private PlanProjectSummaryPanel _projectSummaryPanel;
		private PlanProjectFenberaPanel _projectSharingNotSharedPanel;
		private PlanProjectFenberaPanel _projectSharingSharedPanel;
		/// <summary>
		/// True once UpdateView has picked a panel while the work item was active. Database open,
		/// sync status change and close reset it, so the next UpdateView recomputes.
		/// </summary>
		private bool _viewUpdated;
		[EventPublication("GlobalRefresh", PublicationScope.Global)]
		public event EventHandler<EventArgs> GlobalRefresh;

		[EventPublication("PersonSelected", PublicationScope.Global)]
		public event EventHandler<EventArgs<Tuple<IPerson, bool>>> PersonSelected;

		[EventPublication("HomePersonChanged", PublicationScope.Global)]
		public event EventHandler<EventArgs<IPerson>> HomePersonChanged;

		public override void OnBuiltUp(string id)
		{
			// Every activation calls UpdateView, which does real work only while _viewUpdated is
			// false; teardown removes the handler again.
			this.WorkItem.Activated += this.WorkItem_Activated;
		}

		public override void OnTearingDown()
		{
			this.WorkItem.Activated -= this.WorkItem_Activated;
		}

		private void WorkItem_Activated(object sender, EventArgs e)
		{
			this.UpdateView();
		}

		internal PlanProjectSummaryPanel GetProjectSummaryPanel()
		{
			if (this._projectSummaryPanel == null)
			{
				// The panel is added to the work item's item collection, so the work item holds
				// and builds it.
				this._projectSummaryPanel = this.WorkItem.Items.AddNew<PlanProjectSummaryPanel>();
			}
			return this._projectSummaryPanel;
		}

		internal PlanProjectFenberaPanel GetProjectSharingNotSharedPanel()
		{
			if (this._projectSharingNotSharedPanel == null)
			{
				this._projectSharingNotSharedPanel = this.WorkItem.Items.AddNew<PlanProjectFenberaPanel>();
			}
			return this._projectSharingNotSharedPanel;
		}

		internal PlanProjectFenberaPanel GetProjectSharingSharedPanel()
		{
			if (this._projectSharingSharedPanel == null)
			{
				this._projectSharingSharedPanel = this.WorkItem.Items.AddNew<PlanProjectFenberaPanel>();
			}
			return this._projectSharingSharedPanel;
		}

		[EventSubscription("FtmDatabaseOpened", ThreadOption.UserInterface)]
		public void HandleFtmDatabaseOpened(object sender, EventArgs<string> e)
		{
			// Rather than write code to determine the need for an update, just update when it is needed.
			this._viewUpdated = false;
			this.UpdateView();
		}

		[EventSubscription("SyncOnlineChanged", ThreadOption.UserInterface)]
		public void SyncOnlineChanged(object sender, EventArgs<FtmSyncState> arguments)
		{
			// Rather than write code to determine the need for an update, just update when it is needed.
			this._viewUpdated = false;
			this.UpdateView();
		}

		internal void UpdateView()
		{
			try
			{
				if (!this._viewUpdated)
				{
					// Only an active work item is refreshed; otherwise the flag stays false so the
					// next activation tries again.
					if (WorkItem.Status == Microsoft.Practices.CompositeUI.WorkItemStatus.Active)
					{
						var service = this.WorkItem.RootWorkItem.Services.Get<ISyncService>(true);
						var currentState = service.GetCurrentState();
						var savedState = this.GetSyncStateFromXml();
						var lastError = service.GetLastError();

						bool isOnline = false;

						// With no live state, the saved state counts as online only if its tree's
						// sync record for this machine has the same SyncId. A mismatch removes the
						// saved entry and leaves isOnline false, so the not-shared panel is shown.
						if (currentState == null)
						{
							if (savedState != null && savedState.TreeId > 0)
							{
								var treeAttributes = service.GetTreeAttributes(savedState.TreeId, false);

								// Wait! Is this the project that is actually synced to the saved state tree?
								var record = service.GetSyncRecordForMachine(treeAttributes, false, false);
								if (record != null && record.SyncId == savedState.SyncId)
								{
									isOnline = true;
								}
								else // inconsistent db and last sync state invalidate it.
								{
									using (var projects = new SyncProjects(false, false))
									{
										projects.RemoveProject(savedState);
									}
								}
							}
						}
						else if (currentState.TreeId > 0)
						{
							// A live state with a positive TreeId is treated as online without
							// checking saved state.
							isOnline = true;
						}
						if (isOnline)
						{
							this.View.ShowSyncSharedPanel();
						}
						else
						{
							this.View.ShowSyncNotSharedPanel();
						}
						this._viewUpdated = true;
					}
					else
					{
						this._viewUpdated = false;
					}
				}
			}
			catch (Exception ex)
			{
				// Failures are traced as warnings with the exception's HRESULT as event id; the
				// flag is not set to true, so the next call retries.
				TraceSources.Default.TraceEvent(TraceEventType.Warning, Marshal.GetHRForException(ex), ex.ToString());
			}
		}

		internal FtmSyncState GetSyncStateFromXml()
		{
			// Returns null when the data service is missing or is not a DataManager; otherwise
			// looks up the stored sync entry for the open project's ID.
			var dataService = WorkItem.Services.Get<IDataService>() as DataManager;
			if (dataService == null)
				return null;
			var projectID = dataService.Settings.ProjectID;

            return new SyncProjects(false, false).FindProject(projectID);
        }

		[EventSubscription("FtmDatabaseClosed", ThreadOption.UserInterface)]
		public void OnFtmDatabaseClosed(object sender, EventArgs e)
		{
			this.View.ShowSyncNotSharedPanel();
			// Cleared so that reopening a database recomputes the panel instead of keeping the
			// not-shared view.
			this._viewUpdated = false;
		}

		[EventSubscription("SyncUIComplete", Thread = ThreadOption.UserInterface)]
		public void HandleSyncComplete(object sender, EventArgs<FtmSyncState> e)
		{
			// A completion without sync state data is ignored entirely.
			if (e.Data == null)
				return;

			try
			{
				Exception lastError = null;

				// Only a SyncManager supplies the last error; with any other service lastError
				// stays null and the success branches run.
				if (this.WorkItem.Services.Get<ISyncService>() is SyncManager manager)
				{
					manager.UpdateOnlineVersionHasChanges();
					lastError = manager.GetLastError();
				}

				CommandManager.Current.Reset();

				if (lastError != null)
				{
					// An error is shown only for bulk uploads; an error on any other task type
					// produces no message and no panel change.
					if (e.Data.TaskType == SyncType.BulkUpload)
					{
						var messageBox = new SyncMessageBox(runOnMainThread: false);
						messageBox.Show(Application.OpenForms[0], GlobalStrings.ThereWasAnErrorUploadingYourTreeToFenbera + lastError.Message, GlobalStrings.SyncStatus, MessageBoxIcon.Warning, null);
						this.View.ShowSyncNotSharedPanel();
					}
				}
				else if (e.Data.Status != null && e.Data.Status.State == SyncState.Aborted)
				// Either the user cancelled or an error occurred.
				{
					var messageBox = new SyncMessageBox(runOnMainThread: false);
					messageBox.Show(Application.OpenForms[0], GlobalStrings.TheLastProcessWasAborted, GlobalStrings.SyncStatus, MessageBoxIcon.Warning, null);
					this.View.ShowSyncNotSharedPanel();
				}
				else if (e.Data.TaskType != SyncType.BulkDownload)
				// Copied projects will exit correctly, but then the tree will open and show good too.
				{
					// Only a successful bulk upload switches to the shared panel and fixes person
					// selection; other non-download tasks stop here.
					if (e.Data.TaskType == SyncType.BulkUpload)
					{
						bool changedHome = false;
						this.View.ShowSyncSharedPanel();
						var dbManager = this.WorkItem.Services.Get<IDataService>();
						if (dbManager != null)
						{
							// Check that this PersonID exists in our Project
							var pid = dbManager.CurrentPerson;
							// Fallback order: the current person if present, else the home person,
							// else the first non-null person by ID from 1 to Count, else a new
							// empty person. Example: Count 3 with IDs 1 and 2 missing; the loop
							// tries 1, 2, then 3 and picks 3.
							if (dbManager.People[pid] is null)
							{// Fall back to the home person, or to the first person found if home is not found.
								var person = dbManager.People[dbManager.HomePerson];
								if (person is null)
								{
									for (int i = 1, limit = dbManager.People.Count + 1; i < limit; ++i)
									{
										person = dbManager.People[i];
										if (person != null) break;
									}
									if (null == person)
									{
										if (dbManager is DataManager dataManager)
											person = dataManager.People.Create(new PersonData());
									}
									// The home person changes only when the stored home person was
									// also missing.
									dbManager.HomePerson = person.ID;
									changedHome = true;
								}
								this.WorkItem.RootWorkItem.State["SelectedPerson"] = person;
								// Raised with true; the summary panel presenter treats true as a
								// request for a full display refresh.
								this.PersonSelected.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(person, true)));
							}
							try
							{
								// Any exception from either event is caught and ignored here.
								this.GlobalRefresh?.Raise(this, null); // Refresh all of the data in the tree.
								if (changedHome)
								{
									// Calling this event causes the Home person to refresh and display on the Dashboard
									this.HomePersonChanged?.Raise(this, new EventArgs<IPerson>(dbManager.People[dbManager.HomePerson]));
								}
							}
							catch { }
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
