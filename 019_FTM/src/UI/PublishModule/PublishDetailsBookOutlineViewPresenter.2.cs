/*
 * Drives the book outline view of the publish module: it loads a saved book into the view, keeps
 * the book's items up to date and builds the finished book for preview, printing, export and
 * sharing. State shared with other parts of the program lives in the root WorkItem's State under
 * "BookMode", "ChartReportTypeList", "PublicationManagerAssistant", "SavedBook" and
 * "SelectedPerson". Activating the WorkItem loads the book at most once, because bookLoaded blocks
 * a second load until deactivation resets it. While _bookMode is on, broker events about charts
 * and reports write their current settings back into the stored publications and show the detail
 * panels again. Every print, export and share path converts _savedBook to a manifest and builds it
 * with bookProperties, so CreateSavedBook must have run before any of them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Models.Adapters;
using FTM.Charting.Shared.Utilities;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.Attributes;
using FTM.UI.Common;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.Books;
using FTM.UI.PublishModule.Models.PersistableReports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.Shared.Utils;
using FTM.UI.Extra;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule
{
    /// <summary>
    /// Presenter whose View is an IPublishDetailsBookOutlineView; most of its methods are called by
    /// that view or by event-broker topics rather than by each other.
    /// </summary>
    public class PublishDetailsBookOutlineViewPresenter : Presenter<IPublishDetailsBookOutlineView>
    {
        #region attributes

        /// <summary>
        /// Filled lazily by the DataManager getter. LaunchAddBookItems, CreateReportForBook and
        /// AddReportToBook read this field directly, so they see a service only once DataManager
        /// has been read at least once, for example through IsReadOnly or CreateSavedBook.
        /// </summary>
        public IDataService _dbManager;

                /// <summary>
                /// Properties used when creating report items and building the book;
                /// CreateSavedBook replaces this instance with the loaded book's properties.
                /// </summary>
                FTM.Charting.Shared.Models.BookProperties bookProperties = new BookProperties();
        /// <summary>
        /// Set through the PubTypesList dependency setter and only handed to BookAddItemDialog.
        /// </summary>
        private PublicationTypesList pubTypesList;
        /// <summary>
        /// Shared selection list taken from root State in OnBuiltUp; SelectItem and AddReportToBook
        /// select entries in it and RenameListItem updates its entries.
        /// </summary>
        private ChartReportTypesList chartReportTypesList;
        private PublicationManagerAssistant publicationManagerAssistant;
        /// <summary>
        /// The book being edited; every print, export and share handler converts it to a manifest,
        /// and it is stored under "SavedBook" before a ToC or Index item is added or selected.
        /// </summary>
        protected PersistableBook _savedBook;
        /// <summary>
        /// Stored publication that backs the book; it is set to null whenever the book is unloaded,
        /// and its ID is used to fetch a fresh copy on activation.
        /// </summary>
        private IPublication _savedBookPublication;
        /// <summary>
        /// Cached list of all publications, refreshed by InitSavedItemsList after deletes, renames
        /// and additions.
        /// </summary>
        private IList<IPublication> items;
        /// <summary>
        /// Gates the broker handlers: it is set when a book is loaded and cleared by the
        /// Publish_ViewCollection command.
        /// </summary>
        private bool _bookMode;
        /// <summary>
        /// True once a book has been loaded during the current activation; WorkItem_Deactivated
        /// clears it.
        /// </summary>
        private bool bookLoaded;

        #endregion

        /// <summary>
        /// Both State entries must already be stored in the root WorkItem before this presenter is
        /// built; the activation handlers below depend on these two fields.
        /// </summary>
        public override void OnBuiltUp(string id)
        {
            chartReportTypesList = (ChartReportTypesList)WorkItem.RootWorkItem.State["ChartReportTypeList"];
            publicationManagerAssistant = (PublicationManagerAssistant)WorkItem.RootWorkItem.State["PublicationManagerAssistant"];
            WorkItem.Activated += new EventHandler(WorkItem_Activated);
            WorkItem.Deactivated += new EventHandler(WorkItem_Deactivated);
        }

        /// <summary>
        /// Removing a newly created delegate works because delegate equality compares the target
        /// and the method, so this detaches the handlers added in OnBuiltUp.
        /// </summary>
        public override void OnTearingDown()
        {
            WorkItem.Activated -= new EventHandler(WorkItem_Activated);
            WorkItem.Deactivated -= new EventHandler(WorkItem_Deactivated);
        }

        /// <summary>
        /// Acts only when the shared list exists, has a selection and root "BookMode" is true. The
        /// unboxing cast requires "BookMode" to already hold a bool, since a missing entry would
        /// make the cast throw.
        /// </summary>
        private void WorkItem_Activated(object sender, EventArgs e)
        {
            ChartReportTypesList types = (ChartReportTypesList)WorkItem.RootWorkItem.State["ChartReportTypeList"];

            if (types != null && ((bool)WorkItem.RootWorkItem.State["BookMode"]) && types.SelectedIndex != -1)
            {
                ChartReportTypeInfo crti = types.SelectedItem;
                ChartReportType type = crti.Type;

                // For a Report60 entry the selected item itself carries the book's publication, so
                // a fresh copy is fetched by its ID and loaded into the view.
                if (type == ChartReportType.Report60)
                {
                    View.EnableView();

                    if (!bookLoaded && crti.Publication != null)
                    {
                        bookLoaded = true;
                        _bookMode = true;
                        WorkItem.RootWorkItem.State["BookMode"] = true;
                        IPublication savedPub = publicationManagerAssistant.Get(crti.Publication.ID);
                        View.LoadSavedBook(savedPub);
                    }
                    else if (!bookLoaded)
                    {
                        _savedBookPublication = null;
                        View.UnloadBook();
                        View.DisableView();
                    }
                }
                else if (crti != null)
                {
                    View.EnableView();

                    if (!bookLoaded && _savedBook != null && _savedBookPublication != null)
                    {
                        // Re-fetching by ID picks up changes made elsewhere; if Get returns null
                        // the book is unloaded and the view disabled instead.
                        _savedBookPublication = publicationManagerAssistant.Get(_savedBookPublication.ID);
                        if (_savedBookPublication != null)
                        {
                            bookLoaded = true;
                            _bookMode = true;
                            WorkItem.RootWorkItem.State["BookMode"] = true;
                            View.LoadSavedBook(_savedBookPublication);
                        }
                        else
                        {
                            _savedBookPublication = null;
                            View.UnloadBook();
                            View.DisableView();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clearing the flag lets the next activation or LoadSavedBook event load the book again.
        /// </summary>
        private void WorkItem_Deactivated(object sender, EventArgs e)
        {
            bookLoaded = false;
        }

        #region properties

        /// <summary>
        /// Injected by the object builder; there is no getter, so the value is only reachable
        /// through the field.
        /// </summary>
        [Dependency]
        public PublicationTypesList PubTypesList
        {
            set { pubTypesList = value; }
        }

        /// <summary>
        /// Raised by SelectSavedPublication to every subscriber in the application.
        /// </summary>
        [EventPublication("SavedPublicationSelected", PublicationScope.Global)]
        public event EventHandler<EventArgs<IPublication>> SavedPublicationSelected;

        /// <summary>
        /// Looks the service up from the WorkItem on the first read and caches it in _dbManager for
        /// later reads.
        /// </summary>
        public IDataService DataManager
        {
            get
            {
                if (_dbManager == null)
                {
                    _dbManager = WorkItem.Services.Get<IDataService>();
                }
                return _dbManager;
            }
        }

        public PublicationManagerAssistant PublicationManagerAssistant
        {
            get { return publicationManagerAssistant; }
        }

        #endregion

        #region command handlers
        /// <summary>
        /// Switching to the collection turns book mode off, so the broker handlers that test
        /// _bookMode ignore later events; bookLoaded is left unchanged.
        /// </summary>
        [CommandHandler("Publish_ViewCollection")]
        public void OnActivateCollection(object sender, System.EventArgs e)
        {
            _bookMode = false;
        }

        /// <summary>
        /// Any removed publication of the Book category unloads the current book while root
        /// "BookMode" is true; the removed item's ID is not compared with the loaded book's ID.
        /// </summary>
        [EventSubscription("PublicationRemovedFromDatabase", ThreadOption.UserInterface)]
        public void OnPublicationRemovedFromDatabase(object sender, EventArgs<IPublication> e)
        {
            IPublication pub = e.Data;
            if (pub != null)
            {
                if (pub.Category == PublicationCategory.Book && (bool)WorkItem.RootWorkItem.State["BookMode"])
                {
                    _savedBookPublication = null;
                    View.UnloadBook();
                    View.DisableView();
                }
            }
        }

        #region Event Handlers

        /// <summary>
        /// When a chart finishes loading in book mode, its current settings are written back into
        /// the stored publication's Xml so the book builds the chart as it now looks. A chart with
        /// PublicationID.NONE has no stored publication and is skipped. Showing the panels undoes
        /// the hide done in SelectItem.
        /// </summary>
        [EventSubscription("topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsPreviewView/GadgetsLoaded", ThreadOption.UserInterface)]
        public void PublishReportGenerated(object sender, FTM.Charting.Shared.Containers.EventArgs.StringDictionaryEventArgs e)
        {
            if (_bookMode)
            {
                // Update the publication Xml to use it from the saved book
                PublishMetaChart chart = e["PUBLISHMETACHART"] as PublishMetaChart;
                if (chart != null && chart.ChartOptions.PublicationID != PublicationID.NONE)
                {
                    IPublication savedPub = publicationManagerAssistant.Get(chart.ChartOptions.PublicationID);
                    if (savedPub != null)
                    {
                        IPersistableChart persistableChart = PersistableChart.Factory(chart);
                        savedPub.Xml = persistableChart.GetPersistablePayload();
                    }
                }
                View.EnableControls();
                ShowPublishPanels();
            }
        }

        /// <summary>
        /// Same write-back as PublishReportGenerated, triggered whenever the previewed chart
        /// changes, so that edits made in the preview are kept in the book item.
        /// </summary>
        [EventSubscription("topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsPreviewView/ChartChanged", ThreadOption.UserInterface)]
        public void OnChartChangedEvent(object sender, FTM.Charting.Shared.Containers.EventArgs.StringDictionaryEventArgs e)
        {
            if (_bookMode)
            {
                // Update the publication Xml to use it from the saved book
                PublishMetaChart chart = e["PUBLISHMETACHART"] as PublishMetaChart;
                if (chart != null && chart.ChartOptions.PublicationID != PublicationID.NONE)
                {
                    IPublication savedPub = publicationManagerAssistant.Get(chart.ChartOptions.PublicationID);
                    if (savedPub != null)
                    {
                        IPersistableChart persistableChart = PersistableChart.Factory(chart);
                        savedPub.Xml = persistableChart.GetPersistablePayload();
                    }
                }
                View.EnableControls();
                ShowPublishPanels();
            }
        }
        
        /// <summary>
        /// Report counterpart of the chart handlers: the report options are wrapped in a
        /// PersistableReport and their payload replaces the stored publication's Xml.
        /// </summary>
        [EventSubscription("PublishReportCreated", ThreadOption.UserInterface)]
        public void PublishReportCreated(object sender, EventArgs<BaseReportOptions> e)
        {
            if (_bookMode)
            {
                // Update the publication Xml to use it from the saved book
                BaseReportOptions chart = e.Data;
                if (chart != null && chart.PublicationID != PublicationID.NONE)
                {
                    IPublication savedPub = publicationManagerAssistant.Get(chart.PublicationID);
                    if (savedPub != null)
                    {
                        PersistableReport persistableChart = new PersistableReport(chart);
                        savedPub.Xml = persistableChart.GetPersistablePayload();
                    }
                }
                View.EnableControls();
                ShowPublishPanels();
            }
        }

		/// <summary>
		/// Only re-enables the controls; it runs whether or not book mode is on, and the detail
		/// panels hidden by SelectItem stay hidden.
		/// </summary>
		[EventSubscription("PublicationGenerationFailed", ThreadOption.UserInterface)]
		public void PublicationGenerationFailed(object sender, EventArgs<PublicationCategory> PublicationGenerationFailedEvent)
		{
			View.EnableControls();
		}

        #endregion

        /// <summary>
        /// Refreshes the cached list of every publication from the assistant.
        /// </summary>
        private void InitSavedItemsList()
        {
            items = publicationManagerAssistant.GetAll();
        }

        /// <summary>
        /// Uses the same once-per-activation guard as WorkItem_Activated, so a book that is already
        /// loaded is not reloaded by this event.
        /// </summary>
        [EventSubscription("LoadSavedBook", ThreadOption.UserInterface)]
        public void LoadSavedBook(object sender, EventArgs<IPublication> e)
        {
            if (!bookLoaded)
            {
                bookLoaded = true;
                _bookMode = true;
                WorkItem.RootWorkItem.State["BookMode"] = true;

                View.EnableView();
                View.LoadSavedBook(e.Data);
            }
        }

        /// <summary>
        /// Settings changes reach the view only while a book is open.
        /// </summary>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            if (_bookMode)
            {
                View.PreferencesChanged(e.Data);
            }
        }

        #region metachart handling methods

        /// <summary>
        /// Goes through the DataManager getter, which also fills _dbManager on first use.
        /// </summary>
        internal bool IsReadOnly()
        {
            return DataManager.IsReadOnly;
        }

        [EventSubscription("FocusPublishDetailsRightView", ThreadOption.UserInterface)]
        public void OnFocusPublishDetailsRightView(object sender, System.EventArgs eventArgs)
        {
            if (_bookMode)
            {
                View.ReceiveFocus();
            }
        }

        /// <summary>
        /// On OK, a changed title renames the book publication, the SavedBookTitleChanged event is
        /// raised with null arguments and the view's title is updated; after that every dialog
        /// value is copied into bookProperties. A book publication must already be loaded, because
        /// its Name is read before the title is compared.
        /// </summary>
        internal void LaunchBookProperties()
        {
            using (BookPropertiesDialog bpd = new BookPropertiesDialog(bookProperties))
            {
                if (bpd.ShowDialog() == DialogResult.OK)
                {
                    if (this._savedBookPublication.Name != bpd.BookProperties.BookTitle)
                    {
                        RenameSelectedPublication(_savedBookPublication, bpd.BookProperties.BookTitle);
                        // Keeps the dialog's title equal to the publication's Name as it stands
                        // after renaming, so the Set call below stores that same name.
                        if (!this._savedBookPublication.Name.Equals(bpd.BookProperties.BookTitle))
                            bpd.BookProperties.BookTitle = this._savedBookPublication.Name;
                        EventArgs args = null;
                        if (SavedBookTitleChanged != null)
                            SavedBookTitleChanged(this, args);
                        View.UpdateBookTitle(this._savedBookPublication.Name);
                    }

                    bookProperties.Set(bpd.BookProperties);
                }
            }
        }

        /// <summary>
        /// Published after a rename in LaunchBookProperties.
        /// </summary>
        [EventPublication("SavedBookTitleChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs> SavedBookTitleChanged;



        /// <summary>
        /// Returns true only when the dialog ends with OK, after copying the edited values into
        /// bip; on cancel bip is left as it was and false is returned.
        /// </summary>
        internal bool LaunchItemProperites(FTM.Charting.Shared.Models.BookItemProperties bip, bool allowChapterHeading, string itemType)
        {
            using (BookItemPropertiesDialog bid = new BookItemPropertiesDialog(bip, allowChapterHeading, itemType))
            {
                if (bid.ShowDialog() == DialogResult.OK)
                {
                    bip.Set(bid.Bip);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Publishes CheckIfSaveNeeded before opening the dialog. The dialog is given a freshly
        /// loaded list of all saved non-book items, all publications and the media whose file names
        /// ImageUtils.IsStory accepts. Controls are re-enabled on every path that adds nothing.
        /// </summary>
        internal void LaunchAddBookItems()
        {
            OnCheckIfSaveNeeded();

            ChartReportTypesList types = (ChartReportTypesList)WorkItem.RootWorkItem.State["ChartReportTypeList"];

            ChartReportTypesList list = new ChartReportTypesList(chartReportTypesList.PublicationManagerAssitant);

            list.LoadListModelWithAllSavedNonBookItems();


            using (BookAddItemDialog baid = new BookAddItemDialog(pubTypesList,
                                                                  list,
                                                                  publicationManagerAssistant.GetAll()))
            {
                baid.SavedStories = this._dbManager.Media.FindAll(m => ImageUtils.IsStory(m.Filename));
                if (baid.ShowDialog() == DialogResult.OK)
                {
                    // The list is locked before validation; paths that stop without adding an item
                    // call EnableControls.
                    View.LockList();
                    bool go = true;
                    // A book holds at most one Index: if the view already has one nothing is
                    // added; otherwise the book is stored under "SavedBook" before the item is
                    // created.
                    if (baid.SelectedPublication.Type == ChartReportType.Index)
                    {
                        if (View.ContainsIndex())
                        {
                            View.EnableControls();
                            go = false;
                        }
                        else
                        {
                            WorkItem.RootWorkItem.State["SavedBook"] = _savedBook;
                        }
                    }

                    // The same single-instance rule as for the Index applies to the table of
                    // contents.
                    if (baid.SelectedPublication.Type == ChartReportType.ToC)
                    {
                        if (View.ContainsTOC())
                        {
                            View.EnableControls();
                            go = false;
                        }
                        else
                        {
                            WorkItem.RootWorkItem.State["SavedBook"] = _savedBook;
                        }
                    }

                    
                    // Picks how the new item is made from the dialog group: new charts are
                    // generated (a BlankChart falls through to CreateReportForBook), saved charts
                    // and saved reports are copied, saved text is copied and cleaned, and
                    // everything else is created as a new report of the selected type.
                    if(go)
                    {
                        ChartReportTypeInfo crti = null;
						if (baid.CurrentGroup == ChartReportGroup.CHARTS && baid.SelectedPublication.Type != ChartReportType.BlankChart)
                        {
							try
							{
                            	// If generation throws, crti stays null, so the error message is
                            	// the only result and nothing is added.
                            	crti = CreateChartForBook(baid.SelectedPublication.Type);
							} catch
							{
								View.EnableControls();
								MessageBox.Show(GlobalStrings.ErrorGeneratingChart, GlobalStrings.ErrorCaption); 
							}

                        }
                        else if (baid.CurrentGroup == ChartReportGroup.SAVED_CHARTS)
                        {
                            crti = CopyChartForBook(baid.SelectedPublication);
                        }
                        else if (baid.CurrentGroup == ChartReportGroup.SAVED_REPORTS)
                        {
                            crti = CopyReportForBook(baid.SelectedPublication);
                        }
                        else if (baid.CurrentGroup == ChartReportGroup.SAVED_TEXT)
                        {
                            crti = CopyReportForBook(baid.SelectedPublication);
                            // The copy's Xml has control characters such as line breaks replaced
                            // by spaces, and the original saved text is then deleted, leaving only
                            // the book's copy.
                            crti.Publication.Xml = CleanString(crti.Publication.Xml);
                            publicationManagerAssistant.Delete(baid.SelectedPublication.Publication);
                        }
                        else
                        {
                            crti = CreateReportForBook(baid.SelectedPublication.Type);
                        }
                        if (crti != null)
                        {
                            // Builds a trace key from the group and type enum names, for example
                            // "Publish.SAVED_CHARTS_X.CreateBook" for group SAVED_CHARTS and a
                            // type named X.
                            string s = String.Format("Publish.{0}_{1}.CreateBook", baid.CurrentGroup, crti.Type);
                            InstrumentationTracer.TraceEvent(TraceEventType.Information, 5, s);
                            // The new item is added and then selected, which the view handles as
                            // opening it.
                            View.AddPublication(crti.Publication, true);
                            View.SelectPublicationItem(crti.Publication);
                        }
                    }
                }
                else
                {
                    // A cancelled dialog re-enables the controls locked by the caller.
                    View.EnableControls();
                }
            }
        }

		/// <summary>
		/// Returns null or empty input unchanged. Each control character becomes one space, so the
		/// length is kept: "a\r\nb" (4 chars) becomes "a  b" (4 chars).
		/// </summary>
		private static string CleanString(string s)
		{
			if (s != null && s.Length > 0)
			{
				StringBuilder sb = new StringBuilder(s.Length);
				foreach (char c in s)
				{
					sb.Append(char.IsControl(c) ? ' ' : c);
				}
				s = sb.ToString();
			}
			return s;
		}
		
        /// <summary>
        /// Creates a new report publication for the person stored under "SelectedPerson", using the
        /// current bookProperties, and wraps it as a saved list entry.
        /// </summary>
        public ChartReportTypeInfo CreateReportForBook(ChartReportType type)
        {
            IPerson selectedPerson = (IPerson)WorkItem.RootWorkItem.State["SelectedPerson"];
            return ChartReportTypeInfo.GenerateSavedInfo(PublicationManagerAssistant.CreateReportForBook(type, selectedPerson, bookProperties, publicationManagerAssistant, (_dbManager as FTM.Data.DataManager)));
        }

        /// <summary>
        /// Copies an existing saved report through the assistant and wraps the copy as a saved list
        /// entry.
        /// </summary>
        public ChartReportTypeInfo CopyReportForBook(ChartReportTypeInfo crti)
        {
            return ChartReportTypeInfo.GenerateSavedInfo(PublicationManagerAssistant.CopyReportForBook(crti, publicationManagerAssistant));
        }

        /// <summary>
        /// Generates a new chart for the selected person; null is passed for the third argument,
        /// where CreateReportForBook passes book properties.
        /// </summary>
        public ChartReportTypeInfo CreateChartForBook(ChartReportType type)
        {
            IPerson selectedPerson = (IPerson)WorkItem.RootWorkItem.State["SelectedPerson"];
            return ChartReportTypeInfo.GenerateSavedInfo(SavedPublicationAssistant.CreateChartForBook(type, selectedPerson, null, publicationManagerAssistant));
        }

        /// <summary>
        /// Copies an existing saved chart through the assistant and wraps the copy as a saved list
        /// entry.
        /// </summary>
        public ChartReportTypeInfo CopyChartForBook(ChartReportTypeInfo type)
        {
            return ChartReportTypeInfo.GenerateSavedInfo(SavedPublicationAssistant.CopyChartForBook(type, publicationManagerAssistant));
        }
        #endregion

        /// <summary>
        /// Starts from default properties and overwrites them from the publication's Xml when it is
        /// not empty; the title always comes from the publication's Name. An empty author is filled
        /// from the submitter's full name, which requires the data service to be an
        /// FTM.Data.DataManager. bookProperties then points at the loaded book's properties.
        /// </summary>
        internal PersistableBook CreateSavedBook(IPublication savedPublication)
        {
            _savedBook = new PersistableBook(new BookProperties());
            _savedBookPublication = savedPublication;
            if (!String.IsNullOrEmpty(savedPublication.Xml))
                _savedBook.Set(savedPublication.Xml);

            _savedBook.BookProperties.BookTitle = savedPublication.Name;
            if (String.IsNullOrEmpty(_savedBook.BookProperties.Author))
            {
                FTM.Data.DataManager dm = DataManager as FTM.Data.DataManager;
                _savedBook.BookProperties.Author = dm.Settings.SubmitterInfo.FullName;
            }
            bookProperties = _savedBook.BookProperties;
            return _savedBook;
        }

        /// <summary>
        /// Works only while the WorkItem is active and book mode is on; otherwise it returns null.
        /// Panels are hidden until a generated or changed event shows them again, and a ToC or
        /// Index item gets the book stored under "SavedBook" first. The return value is the
        /// publication the shared list actually selected.
        /// </summary>
        public IPublication SelectItem(IPublication pub)
        {
            if (this.WorkItem.Status == WorkItemStatus.Active)
            {
                if (_bookMode)
                {
                    HidePublishPanels();
                    string name = pub.Name;

                    PublicationCategory cat = pub.Category;
                    BaseChartReportTypeInfo.MapPublicationCategoryToSavedGroup(cat);
                    ChartReportType type = BasePublicationType.Type(pub.Type);

                    if (type == ChartReportType.ToC || type == ChartReportType.Index)
                    {
                        WorkItem.RootWorkItem.State["SavedBook"] = _savedBook;
                    }

                    ChartReportTypeInfo crti = ChartReportTypeInfo.GenerateSavedInfo(pub);
                    chartReportTypesList.Select(crti);
                    OnPublish_Chart_Report_Selected(null);
                    return chartReportTypesList.SelectedItem.Publication;
                }
            }
            return null;
        }

        /// <summary>
        /// Raises SavedPublicationSelected only when it has subscribers.
        /// </summary>
        internal void SelectSavedPublication(IPublication value)
        {
            if (SavedPublicationSelected != null)
                SavedPublicationSelected(this, new FTM.Shared.EventArgs<IPublication>(value));
        }

        [EventPublication("Publish_Chart_Report_Selected", PublicationScope.Global)]
        public event EventHandler<EventArgs> Publish_Chart_Report_Selected;
        /// <summary>
        /// The wait cursor is set only when there are subscribers to notify; with none, nothing
        /// happens.
        /// </summary>
        internal virtual void OnPublish_Chart_Report_Selected(EventArgs eventArgs)
        {
            if (Publish_Chart_Report_Selected != null)
            {
                View.SetWaitCursor();
                Publish_Chart_Report_Selected(this, eventArgs);
            }
        }

        [EventPublication("CheckIfSaveNeeded", PublicationScope.Global)]
        public event EventHandler<EventArgs> CheckIfSaveNeeded;
        /// <summary>
        /// Raises CheckIfSaveNeeded with empty arguments when it has subscribers;
        /// LaunchAddBookItems calls this first.
        /// </summary>
        internal void OnCheckIfSaveNeeded()
        {
            if (CheckIfSaveNeeded != null)
            {
                CheckIfSaveNeeded(this, new EventArgs());
            }
        }

        [EventPublication("BookPreview", PublicationScope.Global)]
        public event EventHandler<EventArgs> BookPreview;
        /// <summary>
        /// Publishes BookPreview with null arguments, then builds the book from the given savedBook
        /// together with the presenter's bookProperties. Graphic, MHT and HTML export commands are
        /// hidden, the HTML, image and MHT modes are fixed to single-file page-by-page and their
        /// mode options hidden. The document is named after the book title. Any exception is caught
        /// and the preview is not shown.
        /// </summary>
        internal void PreviewBook(PersistableBook savedBook) 
        {
            if (BookPreview != null) BookPreview(this, null);
          
            try
            {
                // Collections before and after the build free memory around building the whole
                // book as one report.
                GC.Collect();
                View.SetWaitCursor();

                //create book
                BookManifest manifest = BookBuilder.ConvertSavedBookToManifest(savedBook, DataManager);

                BookBuilder bb = new BookBuilder(DataManager);
                using(FtmBookReport fbr = bb.BuildBook(manifest, bookProperties, WorkItem, false, false))
                {
                    fbr.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.ExportGraphic, DevExpress.XtraPrinting.CommandVisibility.None);
                    fbr.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.ExportMht, DevExpress.XtraPrinting.CommandVisibility.None);
                    fbr.PrintingSystem.SetCommandVisibility(PrintingSystemCommand.ExportHtm, DevExpress.XtraPrinting.CommandVisibility.None);
                    fbr.PrintingSystem.ExportOptions.Html.ExportMode = HtmlExportMode.SingleFilePageByPage;
                    fbr.PrintingSystem.ExportOptions.Image.ExportMode = ImageExportMode.SingleFilePageByPage;
                    fbr.PrintingSystem.ExportOptions.Mht.ExportMode = HtmlExportMode.SingleFilePageByPage;
                    fbr.PrintingSystem.ExportOptions.SetOptionsVisibility(new DevExpress.XtraPrinting.ExportOptionKind[] { DevExpress.XtraPrinting.ExportOptionKind.ImageExportMode, DevExpress.XtraPrinting.ExportOptionKind.HtmlExportMode }, false);
                    fbr.PrintingSystem.Document.Name = savedBook.BookProperties.BookTitle;
    
                    // The cursor is reset before the modal preview opens; the report is disposed
                    // only after the dialog closes.
                    View.SetDefaultCursor();
                    fbr.ShowPreviewDialog();
                }
                GC.Collect();
            }
            catch (Exception)
            {
            }
          }

        /// <summary>
        /// Prints the book held in _savedBook through the standard print dialog with a status
        /// dialog. A Win32Exception while the printer is set up is reported with a message, while
        /// other exceptions are caught without one.
        /// </summary>
        [EventSubscription("Publish_PrintBook", ThreadOption.UserInterface)]
        public void Publish_PrintBook(object sender, System.EventArgs eventArgs)
        {
            try
            {
                GC.Collect();
                View.SetWaitCursor();

                //create book
                BookManifest manifest = BookBuilder.ConvertSavedBookToManifest(_savedBook, DataManager);

                BookBuilder bb = new BookBuilder(DataManager);
                using (FtmBookReport fbr = bb.BuildBook(manifest, bookProperties, WorkItem, false, false))
                {
                    if (fbr.PrintingSystem != null)
                    {
                        try
                        {
                            ReportPrintTool printTool = new ReportPrintTool(fbr);
                            printTool.PrintingSystem.ShowPrintStatusDialog = true;
                            printTool.PrintDialog();
                            View.SetDefaultCursor();

                        }
                        catch (System.ComponentModel.Win32Exception)
                        {
                            MessageBox.Show(GlobalStrings.PrinterInitializationError, GlobalStrings.ProductName);
                        }
                    }
                }
                GC.Collect();
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Deletes the publication, then refreshes the cached list so it no longer holds the item.
        /// </summary>
        internal void DeleteSavedItem(IPublication selectedItem)
        {
            publicationManagerAssistant.Delete(selectedItem);
            InitSavedItemsList();
        }

        #region Public Report Preview Events

        [EventPublication("HidePublishDetailsPanels", PublicationScope.Global)]
        public event EventHandler<EventArgs> HidePublishDetailsPanels;
        /// <summary>
        /// Raised with null arguments; SelectItem calls this while a new item is being generated.
        /// </summary>
        internal void HidePublishPanels()
        {
            EventArgs args = null;
            if (HidePublishDetailsPanels != null)
            {
                HidePublishDetailsPanels(this, args);
            }
        }


        [EventPublication("ShowPublishDetailsPanels", PublicationScope.Global)]
        public event EventHandler<EventArgs> ShowPublishDetailsPanels;
        /// <summary>
        /// Raised with null arguments by the generated and changed handlers once an item is ready.
        /// </summary>
        internal void ShowPublishPanels()
        {
            EventArgs args = null;
            if (ShowPublishDetailsPanels != null)
            {
                ShowPublishDetailsPanels(this, args);
            }
        }
        #endregion

        /// <summary>
        /// Gives the preview form the main form as owner so dialogs it opens belong to the main
        /// window, names the document after the book title and then runs the printing system's PDF
        /// export command.
        /// </summary>
        [EventSubscription("Publish_ExportBookPDF", ThreadOption.UserInterface)]
        public void OnPublish_ExportBookPDF(object sender, System.EventArgs eventArgs)
        {
            try
            {
                GC.Collect();
                View.SetWaitCursor();

                //create book
                BookManifest manifest = BookBuilder.ConvertSavedBookToManifest(_savedBook, DataManager);

                BookBuilder bb = new BookBuilder(DataManager);
                using (FtmBookReport fbr = bb.BuildBook(manifest, bookProperties, WorkItem, false, false))
                {
                    if (fbr.PrintingSystem != null)
                    {
                        ReportPrintTool printTool = new ReportPrintTool(fbr);
                        ((Form)printTool.PreviewForm).Owner = FTMApplicationContext.Instance.MainForm;
                        printTool.PrintingSystem.Document.Name = bookProperties.BookTitle;
                        printTool.PrintingSystem.ExecCommand(PrintingSystemCommand.ExportPdf);
                        View.SetDefaultCursor();
                    }
                }
                GC.Collect();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Exports through RTFExporter with the view's window handle, which requires the View to be
        /// a UserControl; the document is named after the book title first.
        /// </summary>
        [EventSubscription("Publish_ExportBookRTF", ThreadOption.UserInterface)]
        public void OnPublish_ExportBookRTF(object sender, System.EventArgs eventArgs)
        {
            try
            {
                GC.Collect();
                View.SetWaitCursor();

                //create book
                BookManifest manifest = BookBuilder.ConvertSavedBookToManifest(_savedBook, DataManager);

                BookBuilder bb = new BookBuilder(DataManager);
                using (FtmBookReport fbr = bb.BuildBook(manifest, bookProperties, WorkItem, false, false))
                {
                    ReportPrintTool printTool = new ReportPrintTool(fbr);
                    if (printTool.PrintingSystem != null)
                    {
                        printTool.PrintingSystem.Document.Name = bookProperties.BookTitle;
                        RTFExporter.ExportToRtf(printTool.PrintingSystem, ((UserControl)View).Handle, false);
                        View.SetDefaultCursor();
                    }
                }
                GC.Collect();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Exports the book as a PDF into the temp folder, named from the cleaned book title, then
        /// passes the file to MAPI with a subject of "Title (product name)" and a body built from
        /// GlobalStrings.CreatedBy. Path.GetTempPath ends with a separator, so plain concatenation
        /// gives a full path, e.g. a title "My Book" becomes "My Book.pdf" there if CleanFileName
        /// leaves it unchanged.
        /// </summary>
        [EventSubscription("Publish_ShareBookPDF", ThreadOption.UserInterface)]
        public void OnPublish_ShareBookPDF(object sender, System.EventArgs eventArgs)
        {
            try
            {
                GC.Collect();
                View.SetWaitCursor();

                //create book
                BookManifest manifest = BookBuilder.ConvertSavedBookToManifest(_savedBook, DataManager);

                BookBuilder bb = new BookBuilder(DataManager);
                using (FtmBookReport fbr = bb.BuildBook(manifest, bookProperties, WorkItem, false, false))
                {
                    if (fbr.PrintingSystem != null)
                    {
                        ReportPrintTool printTool = new ReportPrintTool(fbr);
                        ((Form)printTool.PreviewForm).Owner = FTMApplicationContext.Instance.MainForm;
                        printTool.PrintingSystem.Document.Name = bookProperties.BookTitle;

                        //Provide some default values for the export options...
                        ExportOptions options = printTool.PrintingSystem.ExportOptions;
                        options.Email.Body = String.Format(GlobalStrings.CreatedBy, printTool.PrintingSystem.Document.Name, GlobalStrings.ProductName);
                        options.Email.Subject = String.Format("{0} ({1})", printTool.PrintingSystem.Document.Name, GlobalStrings.ProductName);
                        options.PrintPreview.SaveMode = SaveMode.UsingDefaultPath;
                        options.PrintPreview.DefaultDirectory = Path.GetTempPath();
                        options.PrintPreview.ShowOptionsBeforeExport = false;

                        string path = Path.GetTempPath() + FTM.Shared.Utils.CleanFileName(printTool.PrintingSystem.Document.Name) + ".pdf";
                        try
                        {
                            printTool.PrintingSystem.ExportToPdf(path);
                            MAPI mapi = new MAPI(new string[] { path }, options.Email.Subject, options.Email.Body, new string[0]);
                            mapi.SendMessage();
                            File.Delete(path);
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            // Runs whether or not sending succeeded, so no temp copy of the book
                            // is left behind and the cursor is restored.
                            if (File.Exists(path))
                            {
                                File.Delete(path);
                            }
                            View.SetDefaultCursor();
                        }
                    }
                }
                GC.Collect();
            }
            catch (Exception)
            {
			}
        }

        /// <summary>
        /// Same flow as the PDF share, writing an .rtf file instead; the temp file is removed only
        /// in the finally block.
        /// </summary>
        [EventSubscription("Publish_ShareBookRTF", ThreadOption.UserInterface)]
        public void OnPublish_ShareBookRTF(object sender, System.EventArgs eventArgs)
        {
            try
            {
                GC.Collect();
                View.SetWaitCursor();

                //create book
                BookManifest manifest = BookBuilder.ConvertSavedBookToManifest(_savedBook, DataManager);

                BookBuilder bb = new BookBuilder(DataManager);
                using (FtmBookReport fbr = bb.BuildBook(manifest, bookProperties, WorkItem, false, false))
                {
                    if (fbr.PrintingSystem != null)
                    {
                        ReportPrintTool printTool = new ReportPrintTool(fbr);
                        ((Form)printTool.PreviewForm).Owner = FTMApplicationContext.Instance.MainForm;
                        printTool.PrintingSystem.Document.Name = bookProperties.BookTitle;

                        //Provide some default values for the export options...
                        ExportOptions options = printTool.PrintingSystem.ExportOptions;
                        options.Email.Body = String.Format(GlobalStrings.CreatedBy, printTool.PrintingSystem.Document.Name, GlobalStrings.ProductName);
                        options.Email.Subject = String.Format("{0} ({1})", printTool.PrintingSystem.Document.Name, GlobalStrings.ProductName);
                        options.PrintPreview.SaveMode = SaveMode.UsingDefaultPath;
                        options.PrintPreview.DefaultDirectory = Path.GetTempPath();
                        options.PrintPreview.ShowOptionsBeforeExport = false;

                        string path = Path.GetTempPath() + FTM.Shared.Utils.CleanFileName(printTool.PrintingSystem.Document.Name) + ".rtf";
                        try
                        {
                            printTool.PrintingSystem.ExportToRtf(path);
                            MAPI mapi = new MAPI(new string[] { path }, options.Email.Subject, options.Email.Body, new string[0]);
                            mapi.SendMessage();
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            if (File.Exists(path))
                            {
                                File.Delete(path);
                            }
                            View.SetDefaultCursor();
                        }
                    }
                }
                GC.Collect();
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Action Methods
        /// <summary>
        /// Adds a new text block item to the book.
        /// </summary>
        void AddTextItem()
        {
            AddReportToBook(ChartReportType.TextBlock);
        }

        /// <summary>
        /// Adds a new title page item to the book.
        /// </summary>
        internal void AddTitlePage()
        {
            AddReportToBook(ChartReportType.TitlePage);
        }

        /// <summary>
        /// Creates the report for the selected person using the current bookProperties, selects it
        /// in the shared list and publishes Publish_Chart_Report_Selected. It then raises
        /// SavedPublicationSelected and adds the item to the view, passing false where
        /// LaunchAddBookItems passes true.
        /// </summary>
        internal void AddReportToBook(ChartReportType type)
        {
            InitSavedItemsList();
            IPerson selectedPerson = (IPerson)WorkItem.RootWorkItem.State["SelectedPerson"];
            IPublication pub = PublicationManagerAssistant.CreateReportForBook(type, selectedPerson, bookProperties, publicationManagerAssistant, (_dbManager as FTM.Data.DataManager));
            ChartReportTypeInfo crti = ChartReportTypeInfo.GenerateSavedInfo(pub);
            chartReportTypesList.Select(crti);
            OnPublish_Chart_Report_Selected(null);

            SelectSavedPublication(pub);
            View.AddPublication(pub, false);
            View.SelectPublicationItem(pub);
        }

        /// <summary>
        /// Assigns the new name, points every matching entry in the shared list at this
        /// publication, refreshes the cached items and, unless it is the book itself, re-selects it
        /// in the view.
        /// </summary>
        internal void RenameSelectedPublication(IPublication selectedItem, string suggestedName)
        {
            string s = suggestedName;
            bool sameName = true;
            if (!s.Equals(suggestedName))
            {
                sameName = false;
            }

            selectedItem.Name = suggestedName;
            if (!sameName)
            {
                View.UpdateListItem(selectedItem);
            }
            
            RenameListItem(selectedItem);
            InitSavedItemsList();

            if (selectedItem.Category != PublicationCategory.Book)
            {
                View.ReSelectPublicationItem(selectedItem);
            }
        }

        /// <summary>
        /// Replaces each entry whose publication has the same ID with the given instance, so the
        /// list shows the renamed object; a null pub and entries without a publication are skipped.
        /// </summary>
        private void RenameListItem(IPublication pub)
        {
           
            if (pub != null)
            {
                int listcount = chartReportTypesList.Count;
                for (int i = 0; i < listcount; i++)
                {
                    if (chartReportTypesList[i].Publication != null)
                    {
                        if (pub.ID == chartReportTypesList[i].Publication.ID)
                        {
                            chartReportTypesList[i].Publication = pub;
                        }
                    }
                }
            }
        }


        #endregion
    }
}
