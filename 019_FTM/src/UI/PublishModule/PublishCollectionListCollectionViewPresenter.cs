/*
 * Shows and drives the list of chart, report and book entries for the publish category picked
 * elsewhere, and turns the user's picks into global events. OnBuiltUp takes the shared
 * ChartReportTypesList and PublicationManagerAssistant from root work item state, and most list
 * and storage calls go through those two objects. SelectItem updates the list's selection, sets
 * the "BookMode" state flag and records a saved or pending book. ActivateChartDetails later acts
 * on that record: it opens the new-book dialog, or shows the details panels and loads the saved
 * book. Refresh events reload the view for the current group, and a reload is held back behind a
 * dirty flag while the work item is inactive.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using System.Windows.Forms;

using FTM.Charting.Shared.Models;
using FTM.Connectivity;
using FTM.Services;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.Extra;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Dialogs;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.SmartClient.Library;

using TaldaTor.Shared.Interfaces;
using Location = FTM.Services.Location;

namespace FTM.UI.PublishModule
{
	public class PublishCollectionListCollectionViewPresenter : Presenter<IPublishCollectionListCollectionView>
	{
		#region Member Variables

		/// <summary>
		/// Shared list model that holds the current selection. It is null until OnBuiltUp or the
		/// ChartReportTypesList setter assigns it.
		/// </summary>
		private ChartReportTypesList _chartReportTypesList;
		/// <summary>
		/// Filled lazily by DataManager the first time a service is needed.
		/// </summary>
		public IDataService _dbManager;
		/// <summary>
		/// Group mapped from the last category text, and the one reloaded on refresh events.
		/// </summary>
		private ChartReportGroup _group;
		/// <summary>
		/// Publication handed on through LoadSavedBook when details are activated. It is set by a
		/// SavedBooks selection or by a completed new-book dialog.
		/// </summary>
		private IPublication _savedBook;
		/// <summary>
		/// Set only by a Books group selection. It makes ActivateChartDetails open the save-book
		/// dialog instead of showing details directly.
		/// </summary>
		private bool _createNewBook;
		private PublicationManagerAssistant _pubManagerAssistant;
		/// <summary>
		/// Set when a relevant settings change arrives while the work item is inactive, so the next
		/// activation reloads the list once.
		/// </summary>
		private bool _isDirty;
		#endregion 

		#region Events
		/// <summary>
		/// Event which announces to other presenters that a PublishChartReport type was selected.
		/// </summary>
		[EventPublication("Publish_Chart_Report_Selected", PublicationScope.Global)]
		public event EventHandler<System.EventArgs> PublishChartReportSelected;

		[EventPublication("SavedPublicationSelected", PublicationScope.Global)]
		public event EventHandler<EventArgs<IPublication>> SavedPublicationSelected;

		[EventPublication("PublicationDeselect", PublicationScope.Global)]
		public event EventHandler<System.EventArgs> PublicationDeselect;

		[EventPublication("LoadSavedBook", PublicationScope.Global)]
		public event EventHandler<EventArgs<IPublication>> LoadSavedBook;

		[EventPublication("ShowPublishDetailsPanels", PublicationScope.Global)]
		public event EventHandler<System.EventArgs> ShowPublishDetailsPanels;

		[EventPublication("HidePublishDetailsTab", PublicationScope.Global)]
		public event EventHandler<System.EventArgs> HidePublishDetailsTab;
		#endregion Events

		#region Properties

		public override void OnBuiltUp(string id)
		{
			base.OnBuiltUp(id);

			// Both objects must already be in root state under these keys. A missing key casts to
			// null, and an object of another type throws InvalidCastException.
			_chartReportTypesList = (ChartReportTypesList)WorkItem.RootWorkItem.State["ChartReportTypeList"];
			_pubManagerAssistant = (PublicationManagerAssistant)WorkItem.RootWorkItem.State["PublicationManagerAssistant"];
			// Paired with the unsubscribe in OnTearingDown, so activations stop reaching this
			// presenter once it is torn down.
			WorkItem.Activated += WorkItem_Activated;
		}

		public override void OnTearingDown()
		{
			WorkItem.Activated -= WorkItem_Activated;
			base.OnTearingDown();
		}

		private void WorkItem_Activated(object sender, System.EventArgs e)
		{
			// Reloads only when a change was missed while inactive. The flag is cleared whether or
			// not a reload happened.
			if (_isDirty)
			{
				View.LoadList(_group);
			}

			_isDirty = false;
		}

		public IDataService DataManager
		{
			// The service is resolved on first access and cached in the field, and later calls
			// reuse it.
			get { return _dbManager ?? (_dbManager = WorkItem.Services.Get<IDataService>()); }
		}

		protected override void OnViewSet()
		{
			base.OnViewSet();
		}

        /// <summary>
        /// Set the list of report types.  These will be referenced by the various
        /// presenters that select and create presenters based on the type of report,
        /// using these as keys.
        /// </summary>
	    public ChartReportTypesList ChartReportTypesList
        {
            // Overwrites whatever OnBuiltUp read from root state. Whichever of the two assignments
            // runs last wins.
            set { _chartReportTypesList = value; }
        }


        internal List<ChartReportGroup> GetChartReportGroups()
        {
            return _chartReportTypesList.GetChartReportGroups();
        }

        internal List<ChartReportTypeInfo> GetChartReportGroupMembers(ChartReportGroup group)
        {
            return _chartReportTypesList.GetChartReportGroupMembers(group);
        }

        internal void RemoveReportGroup(ChartReportGroup group)
        {
            _chartReportTypesList.RemoveGroup(group);
        }

        internal void AddReport(ChartReportGroup group, ChartReportTypeInfo value)
        {
            _chartReportTypesList.Add(value, group);
        }

        internal int SelectedIndex
        {
            get { return _chartReportTypesList.SelectedIndex; }
            set { _chartReportTypesList.SelectedIndex = value; }
        }

        internal ChartReportTypeInfo SelectedItem { get { return _chartReportTypesList.SelectedItem; } }

        #region Inbound Events

        [EventSubscription("GlobalRefresh", ThreadOption.UserInterface)]
	    public void OnGlobalRefresh(object sender, System.EventArgs eventArgs)
	    {
	    }

	    [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            // Tests only the MyTreesPage bit, so for example Data = MyTreesPage | Display still
            // reloads, while Display alone is ignored.
            if ((e.Data & ProgramSettingsInfoChanged.SettingsChanged.MyTreesPage) == ProgramSettingsInfoChanged.SettingsChanged.MyTreesPage)
            {
                // An active work item reloads at once. Otherwise the reload waits for
                // WorkItem_Activated.
                if ((WorkItem.Status == WorkItemStatus.Active))
                {
                    View.LoadList(_group);
                }
                else
                {
                    _isDirty = true;
                }
            }
        }

        [EventSubscription("SmartStorySaved", ThreadOption.UserInterface)]
        public void OnSmartStorySaved(object sender, EventArgs<IPublication> e)
        {
            var book = e.Data;
            if (book != null)
            {
                // Builds a Preset-group entry from the saved book's type string and selects it in
                // the list. No selection events are raised here, and null data is ignored.
                var chartReportTypeInfo = new ChartReportTypeInfo(BasePublicationType.Type(book.Type), ChartReportGroup.Preset, book);
                _chartReportTypesList.Select(chartReportTypeInfo);
            }
        }
        #endregion

        #region Outbound Events

        internal void DeselectItem()
        {
            // Book mode and the pending book state are cleared before listeners hear of the
            // deselection.
            WorkItem.RootWorkItem.State["BookMode"] = false;
            _savedBook = null;
            _createNewBook = false;

            _chartReportTypesList.DeSelectItem();
            PublicationDeselected();
        }

        private void PublicationDeselected()
        {
            if (PublicationDeselect != null)
            {
                // Subscribers receive null event arguments.
                PublicationDeselect(this, null);
            }
        }


        // Fires both the selection event for the chart report and, for saved
        // items, the event that selects the saved publication.
        public IPublication SelectItem(ChartReportGroup group, string displayableText, IPublication pub)
        {
            // Both are reset first; only the saved books and books branches below set them again.
            _savedBook = null;
            _createNewBook = false;

            // Only SavedBooks sets book mode here. The Books branch below sets it again.
            WorkItem.RootWorkItem.State["BookMode"] = group.Equals(ChartReportGroup.SavedBooks);

            ChartReportTypeInfo value;
            // Without a publication, the report type is mapped from the row's displayed text.
            // Otherwise it comes from the publication's type string.
            if (pub == null)
            {
                value = new ChartReportTypeInfo(ChartReportTypeInfo.MapDisplayableType(displayableText), group, pub);
            }
            else
            {
                value = new ChartReportTypeInfo(BasePublicationType.Type(pub.Type), group, pub);
            }
            _chartReportTypesList.Select(value);
            // The general selection event fires before SavedPublicationSelected, so its listeners
            // see the new SelectedItem while saved-publication listeners have not yet heard
            // anything.
            this.OnPublish_Chart_Report_Selected(null);

            // The three saved groups each announce the selected item's publication, and SavedBooks
            // also keeps it for ActivateChartDetails. Any other group raises nothing further.
            if (group.Equals(ChartReportGroup.SavedChart))
            {
                SelectSavedPublication(_chartReportTypesList.SelectedItem.Publication);
            } else if (group.Equals(ChartReportGroup.SavedReports))
            {
                SelectSavedPublication(_chartReportTypesList.SelectedItem.Publication);
            }else if(group.Equals(ChartReportGroup.SavedBooks))
            {
                _savedBook = _chartReportTypesList.SelectedItem.Publication;
                SelectSavedPublication(_chartReportTypesList.SelectedItem.Publication);
            }else if (group.Equals(ChartReportGroup.Books))
            {
                // A book row sets book mode and only marks a book as pending. The save dialog opens
                // later, in ActivateChartDetails.
                WorkItem.RootWorkItem.State["BookMode"] = true;
                _createNewBook = true;
            }

            // Returns the publication of the list's selected item as it stands after Select, not
            // the pub argument itself.
            return _chartReportTypesList.SelectedItem.Publication;
        }

        private void OnLoadSavedBook(IPublication iPublication)
        {
            if (LoadSavedBook != null)
            {
                LoadSavedBook(this, new EventArgs<IPublication>(iPublication));
            }
        }


        // Override to accommodate groups that do not have a consistent type for its child members.
        public void SelectItem(ChartReportGroup group, ChartReportTypeInfo value)
        {
            // Unlike the overload above, this one leaves "BookMode" untouched and has no Books
            // branch, so _createNewBook always ends false.
            _savedBook = null;
            _createNewBook = false;

            _chartReportTypesList.Select(group, value);
            this.OnPublish_Chart_Report_Selected(null);

            if (group.Equals(ChartReportGroup.SavedBooks))
                _savedBook = _chartReportTypesList.SelectedItem.Publication;

            // The same three saved groups announce their selected publication. Other groups only
            // get the general selection event.
            if (group.Equals(ChartReportGroup.SavedChart) || group.Equals(ChartReportGroup.SavedReports) || group.Equals(ChartReportGroup.SavedBooks))
                SelectSavedPublication(_chartReportTypesList.SelectedItem.Publication);
        }

        protected virtual void OnPublish_Chart_Report_Selected(System.EventArgs eventArgs)
        {
            if (PublishChartReportSelected != null)
            {
                PublishChartReportSelected(this, eventArgs);
            }
        }

        internal void SelectSavedPublication(IPublication value)
        {
            if (SavedPublicationSelected != null)
            {
                SavedPublicationSelected(this, new EventArgs<IPublication>(value));
            }
        }

        #endregion Outbound Events

        #region Inbound Events

        [EventSubscription("Publish_Category_Selected", ThreadOption.UserInterface)]
        public void Publish_Category_Selected(object sender, EventArgs<string> e)
        {
            var value = e.Data;
            // The mapped group is stored so that later settings and database events reload the
            // same category.
            _group = ChartReportTypeInfo.MapDisplayableGroup(value);

            View.LoadList(_group);
        }

        [EventSubscription("PublicationSavedToDatabase", ThreadOption.UserInterface)]
        [EventSubscription("PublicationUpdatedToDatabase", ThreadOption.UserInterface)]
        [EventSubscription("PublicationRemovedFromDatabase", ThreadOption.UserInterface)]
        public void OnPublicationDatabaseEvent(object sender, System.EventArgs e)
        {
            // Only the saved groups depend on database contents. A visible view reloads, and a
            // hidden one is cleared so stale rows are not shown later.
            if (_group == ChartReportGroup.SavedBooks || _group == ChartReportGroup.SavedChart || _group == ChartReportGroup.SavedReports)
                if (View.IsVisible)
                {
                    View.LoadList(_group);
                }
                else
                {
                    View.ClearList();
                }
        }

        [EventSubscription("ChartReportTypeListReLoaded", ThreadOption.UserInterface)]
        public void OnChartReportTypeListReLoaded(object sender, System.EventArgs e)
        {
        }
        internal void ActivateChartDetails()
        {
            // A selected publication with empty Xml cannot be opened. The error is traced with a
            // category-specific id and shown, and details are not activated. Categories other than
            // Book, Chart and Report get no message.
            if (SelectedItem != null && SelectedItem.Publication != null && String.IsNullOrEmpty(SelectedItem.Publication.Xml))
            {
                if (SelectedItem.Publication.Category == PublicationCategory.Book)
                {
                    TraceSources.Default.TraceEvent(TraceEventType.Error, 603, SelectedItem.Publication.Type);
                    MessageBox.Show(Resources.ErrorOpeningSavedBook, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (SelectedItem.Publication.Category == PublicationCategory.Chart)
                {
                    TraceSources.Default.TraceEvent(TraceEventType.Error, 601, SelectedItem.Publication.Type);
                    MessageBox.Show(Resources.ErrorOpeningSavedChart, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (SelectedItem.Publication.Category == PublicationCategory.Report)
                {
                    TraceSources.Default.TraceEvent(TraceEventType.Error, 602, SelectedItem.Publication.Type);
                    MessageBox.Show(Resources.ErrorOpeningSavedReport, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                // The else path is also taken when nothing is selected or the selection has no
                // publication.
                if (_createNewBook)
                {
                    // A blank book record goes to the dialog with an empty name. The final false
                    // differs from the true passed in RenameSavedPublication.
                    var savedBook = new PublicationData { Category = PublicationCategory.Book, Type = BasePublicationType.TypeString(ChartReportType.BOOK) };
                    using (var dialog = new SaveBookDialog("", _pubManagerAssistant, savedBook, SavedPublicationsResources.K_SavedBooks, false))
                    {
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {

                            // Only OK with a created publication proceeds. Cancelling leaves
                            // _createNewBook set, so the next activation opens the dialog again.
                            if (dialog.NewPublication != null)
                            {
                                // Details are shown first, then the new book is stored and
                                // broadcast for loading.
                                OnActivateViewDetails();

                                _savedBook = dialog.NewPublication;

                                OnLoadSavedBook(_savedBook);
                            }
                        }
                    }
                }
                else
                {
                    OnActivateViewDetails();

                    // _savedBook is non-null here only after a SavedBooks selection or an earlier
                    // completed dialog.
                    if (_savedBook != null)
                        OnLoadSavedBook(_savedBook);
                }
            }
        }

        protected virtual void OnActivateViewDetails()
        {
            // The command is found by name in the work item's command collection, and the panels
            // event is raised after it runs.
            WorkItem.Commands["Publish_ViewDetails"].Execute();
            if (ShowPublishDetailsPanels != null)
            {
                ShowPublishDetailsPanels(this, new System.EventArgs());
            }
        }

        [EventSubscription("FocusPublishCollectionCenterView", ThreadOption.UserInterface)]
        public void OnFocusPublishCollectionCenterView(object sender, System.EventArgs eventArgs)
        {
            View.ReceiveFocus();
        }

        [EventSubscription("Publish_CreateChartReport", ThreadOption.UserInterface)]
        public void OnPublish_CreateChartReport(object sender, System.EventArgs eventArgs)
        {
            View.CreateChartReport();
        }

        internal void UploadToAPress()
        {
            // Returns early, running nothing, when IsTreeSynced is true.
            if (IsTreeSynced) return;

            WorkItem.Commands["UploadToFenberaPress"].Execute();
        }

        internal bool IsTreeSynced
        {
            // Get with false gives null when no sync service is registered. The property is true
            // only when the service exists and reports a non-null current state.
            get { return WorkItem.Services.Get<ISyncService>(false)?.GetCurrentState() != null; }
        }

        internal void LaunchAPress()
        {
            if (IsTreeSynced) return;

            // The endpoint is opened only while connected. Otherwise the standard no-internet
            // dialog is shown.
            var connectionManager = WorkItem.Services.Get<IConnectionManager>();
            if (connectionManager.ConnectionState == FTM.Connectivity.ConnectionState.Connected)
            {
                var launchPress = new Process();
                // A null endpoint or an empty location skips the launch. Otherwise a process is
                // started with the endpoint location as its file name.
                var url = GetURL(Location.APressInit);

                if (url != null)
                {
                    launchPress.StartInfo.FileName = url.Location;
                    launchPress.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    if (!String.IsNullOrEmpty(launchPress.StartInfo.FileName))
                        launchPress.Start();
                }
            }
            else
            {
                CustomMessageBox.ShowUnifiedNoInternetDialog();
            }
        }

        #endregion Inbound Events

        internal Endpoint GetURL(Location location)
        {
            // Get with true requires the locator service to be registered, and null is passed as
            // the endpoint's extra argument.
            var locatorService = WorkItem.Services.Get<ILocatorService>(true);

            return locatorService.GetEndpoint(location, null);
        }

        internal IList<IPublication> GetPublicationsList()
        {
            return _pubManagerAssistant.GetAll();
        }

        internal IPublication GetPublication(int id)
        {
            // The plain int is cast to PublicationID before the lookup.
            return _pubManagerAssistant.Get((PublicationID)id);
        }

        internal void DeleteSavedPublication(IPublication savedPublication)
        {
            // The checks short-circuit in order: non-null, still stored, positive ID, then the
            // OK/Cancel prompt. The prompt appears only when the first three pass, and Cancel
            // deletes nothing.
            if (savedPublication != null &&
                _pubManagerAssistant.Get(savedPublication.ID) != null &&
                (int)savedPublication.ID > 0 &&
                DialogResult.OK ==
                MessageBox.Show(string.Format(GlobalStrings.DeleteFactTypeMessage, savedPublication.Name),
                    GlobalStrings.DeletePublicationTitle, MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question))
            {
                if (savedPublication.Category == PublicationCategory.Book)
                {
                    // A book's Xml is parsed to find the items it references. Each still-stored
                    // item is deleted by key before the book itself, and keys with no stored
                    // publication are skipped.
                    var persistableBook = CreateSavedBook(savedPublication);
                    // get the saved chart or chart or report etc.
                    foreach (var item in persistableBook.SavedItems)
                    {
                        IPublication thisPublication = _pubManagerAssistant.Get((PublicationID)item.Key);
                        if (thisPublication != null)
                        {
                            _pubManagerAssistant.Delete(thisPublication);
                        }
                    }
                }

                _pubManagerAssistant.Delete(savedPublication);
            }
        }

        internal PersistableBook CreateSavedBook(IPublication savedPublication)
        {
            var persistableBook = new PersistableBook(new BookProperties());
            // Empty Xml leaves the book as constructed from default BookProperties, with nothing
            // parsed into it.
            if (!String.IsNullOrEmpty(savedPublication.Xml))
            {
                persistableBook.Set(savedPublication.Xml);
            }

            return persistableBook;
        }

        internal void DisableDetailsView()
        {
            if (HidePublishDetailsTab != null)
            {
                HidePublishDetailsTab(this, new System.EventArgs());
            }
        }

        internal bool IsReadOnly()
        {
            return DataManager.IsReadOnly;
        }

        internal void LoadListModelWithAllSavedItems()
        {
            _chartReportTypesList.LoadListModelWithAllSavedItems();
        }

        internal void RenameSavedPublication(IPublication savedPublication)
        {
            if (savedPublication != null)
            {
                // Books are renamed through SaveBookDialog in rename mode, and Rename runs only on
                // OK with the dialog's NewName. Charts and reports use RenamePublicationDialog,
                // whose result is not inspected here. Other categories are left unchanged.
                if (savedPublication.Category == PublicationCategory.Book)
                {
                    var savedBook = new PublicationData { Category = PublicationCategory.Book, Type = BasePublicationType.TypeString(ChartReportType.BOOK) };
                    using (var dialog = new SaveBookDialog(savedPublication.Name, _pubManagerAssistant, savedBook, SavedPublicationsResources.K_SavedBooks, true))
                    {
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            _pubManagerAssistant.Rename(savedPublication, dialog.NewName);
                        }
                    }
                }
                else
                {
                    if (savedPublication.Category == PublicationCategory.Chart)
                    {
                        using (RenamePublicationDialog dialog = new RenamePublicationDialog(savedPublication.Name, _pubManagerAssistant, savedPublication))
                        {
                            dialog.ShowDialog();
                        }
                    }
                    else if (savedPublication.Category == PublicationCategory.Report)
                    {
                        using (RenamePublicationDialog dialog = new RenamePublicationDialog(savedPublication.Name, _pubManagerAssistant, savedPublication))
                        {
                            dialog.ShowDialog();
                        }
                    }
                }
            }
        }

        #endregion
    }
}
