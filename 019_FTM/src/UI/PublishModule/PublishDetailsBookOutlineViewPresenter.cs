/*
 * Keeps the book being edited in the publish area and mediates between the book-outline view, the
 * root work item's State dictionary and globally published or subscribed events. The book is held
 * as a parsed PersistableBook plus the publication whose Xml stores it. Activating the work item
 * creates or reuses a BookIndexer, places it in State and loads the selected saved book into the
 * view. While in book mode, chart and report events write each regenerated item back into its
 * publication's Xml. Item adding goes through a dialog and create/copy helpers, and preview,
 * print, PDF and DOCX export all build from _savedBook and bookProperties with the shared indexer.
 */
using System;
using static FTM.Shared.Utils;
using System.Collections.Generic;
using System.Windows.Forms;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Reports;
using FTM.Reports.UI;
using FTM.Shared;
using FTM.Themes;
using FTM.UI.Common;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.PersistableReports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportsWPF.ProgressUI;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Dialogs;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;
using System.IO;
using FTM.Data;
using FTM.Workspace.Publish.Reports;
using FTM.Workspace.Publish.View;
using FTM.UI.PublishModule.ReportWPF.UI;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Reports.Export.PDF;
using System.Diagnostics;
using FTM.Reports.Export;

namespace FTM.UI.PublishModule
{
    /// <summary>
    /// Serves as the IPersistableBookProvider by exposing the book being edited through
    /// PersistableBook and raising PersistableBookChanged when CreateSavedBook or AddBookItem
    /// changes it.
    /// </summary>
    public class PublishDetailsBookOutlineViewPresenter : Presenter<IPublishDetailsBookOutlineView>,
        IPersistableBookProvider
    {
        /// <summary>
        /// Filled lazily by DataManager. Several methods below read this field directly, so they
        /// depend on an earlier DataManager read; the first activation makes one when it builds the
        /// BookIndexer.
        /// </summary>
        public IDataService _dbManager;

        #region Field Declarations

        /// <summary>
        /// CreateSavedBook replaces this with the loaded book's own BookProperties object, so later
        /// Set calls from LaunchBookProperties change that book directly rather than a copy.
        /// </summary>
        private BookProperties bookProperties = new BookProperties();

        private PublicationTypesList pubTypesList;

        private ChartReportTypesList chartReportTypesList;
        private PublicationManagerAssistant publicationManagerAssistant;
        /// <summary>
        /// _savedBook and _savedBookPublication are assigned together in CreateSavedBook; the
        /// publication's Xml is the stored form of _savedBook.
        /// </summary>
        protected PersistableBook _savedBook;
        private IPublication _savedBookPublication;
        /// <summary>
        /// Refreshed by InitSavedItemsList after deletes, renames and report additions.
        /// </summary>
        private IList<IPublication> items;
        /// <summary>
        /// Gates the chart, report, settings and focus handlers; set whenever a book is loaded and
        /// cleared by the Publish_ViewCollection command.
        /// </summary>
        private bool _bookMode;
        /// <summary>
        /// Reset on every deactivation, so the next activation loads the selected book into the
        /// view again.
        /// </summary>
        private bool bookLoaded;
        #endregion

        #region v3plus
        private BookIndexer _bookIndexer; // null until PUBLISH is first touched
        #endregion

        #region Properties

        public PersistableBook PersistableBook
        {
            get { return _savedBook; }
        }

        #endregion

        #region Events

        public event Action<IPersistableBookProvider> PersistableBookChanged;

        [EventPublication("SavedPublicationSelected", PublicationScope.Global)]
        public event EventHandler<EventArgs<IPublication>> SavedPublicationSelected;

        [EventPublication("Publish_Chart_Report_Selected", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> Publish_Chart_Report_Selected;


        [EventPublication("CheckIfSaveNeeded", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> CheckIfSaveNeeded;

        [EventPublication("BookPreview", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> BookPreview;

        [EventPublication("ShowPublishDetailsPanels", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> ShowPublishDetailsPanels;

        [EventPublication("HidePublishDetailsPanels", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> HidePublishDetailsPanels;

        [EventPublication("SavedBookTitleChanged", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> SavedBookTitleChanged;

        #endregion

        /// <summary>
        /// Both lists must already be in the root State when the presenter is built up, because
        /// later methods use them without null checks. The activation handlers attached here are
        /// detached in OnTearingDown.
        /// </summary>
        public override void OnBuiltUp(string id)
        {
            chartReportTypesList =
                (ChartReportTypesList) WorkItem.RootWorkItem.State["ChartReportTypeList"];
            publicationManagerAssistant = (PublicationManagerAssistant) WorkItem.RootWorkItem.State["PublicationManagerAssistant"];
            WorkItem.Activated += WorkItem_Activated;
            WorkItem.Deactivated += WorkItem_Deactivated;
        }

        public override void OnTearingDown()
        {
            WorkItem.Activated -= WorkItem_Activated;
            WorkItem.Deactivated -= WorkItem_Deactivated;
        }

        /// <summary>
        /// Runs on every activation of the work item. Reading State["BookMode"] with a bool cast
        /// requires that key to hold a bool before the first activation.
        /// </summary>
        void WorkItem_Activated(object sender, System.EventArgs e)
        {
            ChartReportTypesList display = (ChartReportTypesList)WorkItem.RootWorkItem.State["ChartReportTypeList"];
            if (_bookIndexer == null)
            {
                // Create a BookIndexer shared by preview, export, and print dialogs
                _bookIndexer = new BookIndexer(this, DataManager);
            }

            // If the user switches to other branches of PUBLISH UI while the
            // BookIndexer object is still alive so no need to recreate it all.
            // This is why the following statement is inside WorkItem_Activated:
            WorkItem.RootWorkItem.State["SavedBookIndexer"] = _bookIndexer;
            // The indexer is told about each activation and deactivation so that it can follow the
            // lifetime of the publish area.
            _bookIndexer.WasActivated();

            // Nothing is loaded unless book mode is on and the shared list has a selection; an
            // index of -1 means no item is selected.
            if (display != null && (bool)WorkItem.RootWorkItem.State["BookMode"] && (display.SelectedIndex != -1))
            {
                ChartReportTypeInfo info = display.SelectedItem;
                // When the book entry itself is selected, its publication is fetched again by ID.
                // The else branch runs both when bookLoaded is already true and when the entry has
                // no publication, and in either case it empties and disables the view.
                if (info.Type == ChartReportType.BOOK)
                {
                    // If initial startup, there will be no saved book
                    this.View.EnableView();

                    // Book can only be loaded if it is activated and one has been previously created.
                    // Load a saved book up for editing
                    if (!bookLoaded && info.Publication != null)
                    {
                        bookLoaded = true;
                        _bookMode = true;
                        WorkItem.RootWorkItem.State["BookMode"] = true;

                        // Resync, someone may have changed the Package without you knowing
                        var newSavedBookPub = publicationManagerAssistant.Get(info.Publication.ID);
                        this.View.LoadSavedBook(newSavedBookPub);
                    }
                    else
                    {
                        this._savedBookPublication = null;
                        this.View.UnloadBook();
                        this.View.DisableView();
                    }
                }
                else if (info != null)
                {
                    // If initial startup, there will be no saved book
                    this.View.EnableView();

                    // Book can only be loaded if it is activated and one has been previously created.
                    // Load a saved book up for editing
                    if (!bookLoaded && _savedBook != null && _savedBookPublication != null)
                    {
                        // Re-fetched by ID; a null result means the publication no longer exists,
                        // so the view is emptied instead.
                        _savedBookPublication = publicationManagerAssistant.Get(_savedBookPublication.ID);
                        if (_savedBookPublication != null)
                        {
                            bookLoaded = true;
                            _bookMode = true;
                            WorkItem.RootWorkItem.State["BookMode"] = true;
                            this.View.LoadSavedBook(_savedBookPublication);
                        }
                        else
                        {
                            this._savedBookPublication = null;
                            this.View.UnloadBook();
                            this.View.DisableView();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The State entry is cleared so that other publish views find no indexer while this one is
        /// inactive, but _bookIndexer itself is kept and published again on the next activation.
        /// </summary>
        void WorkItem_Deactivated(object sender, System.EventArgs e)
        {
            bookLoaded = false;
            WorkItem.RootWorkItem.State["SavedBookIndexer"] = null; // remove
            _bookIndexer.WasDeactivated();
        }


        /// <summary>
        /// Injected by the object builder; used only when LaunchAddBookItems constructs the
        /// add-item dialog.
        /// </summary>
        [Dependency]
        public PublicationTypesList PubTypesList
        {
            set { pubTypesList = value; }
        }

        /// <summary>
        /// Resolves the data service from the work item once and caches it in _dbManager for every
        /// later call.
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

        #region Event Handlers

        /// <summary>
        /// Only the local flag changes here; State["BookMode"] keeps its value, so activation logic
        /// can still see book mode as on.
        /// </summary>
        [CommandHandler("Publish_ViewCollection")]
        public void OnActivateCollection(object sender, System.EventArgs e)
        {
            _bookMode = false;
        }

        /// <summary>
        /// The removed publication is not compared with the loaded one: while State says book mode,
        /// the removal of any book empties and disables the view.
        /// </summary>
        [EventSubscription("PublicationRemovedFromDatabase", ThreadOption.UserInterface)]
        public void OnPublicationRemovedFromDatabase(object sender, EventArgs<IPublication> e)
        {
            var pub = e.Data;
            if (pub != null && pub.Category == PublicationCategory.Book && (bool)WorkItem.RootWorkItem.State["BookMode"])
            {
                _savedBookPublication = null;
                View.UnloadBook();
                View.DisableView();
            }
        }

        /// <summary>
        /// When a chart of the book finishes loading, its current state is serialised into the
        /// matching publication's Xml. A PublicationID of -1 means the chart has no saved
        /// publication to update, but controls and panels are still restored.
        /// </summary>
        [EventSubscription("topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsPreviewView/GadgetsLoaded", ThreadOption.UserInterface)]
        public void PublishReportGenerated(object sender, StringDictionaryEventArgs e)
        {
            if (_bookMode)
            {
                var chart = e["PUBLISHMETACHART"] as PublishMetaChart;
                if (chart != null)
                {
                    if (chart.ChartOptions.PublicationID != -1)
                    {
                        var pub = publicationManagerAssistant.Get(chart.ChartOptions.PublicationID);
                        if (pub != null)
                        {
                            var ichart = PersistableChart.Factory(chart);
                            pub.Xml = ichart.GetPersistablePayload();
                        }
                    }
                }
                // Undoes the LockList done when an item was added and shows the panels that
                // SelectItem hid.
                View.EnableControls();

                ShowPublishPanels();
            }
        }

        /// <summary>
        /// Same write-back as PublishReportGenerated, triggered when the user changes a chart
        /// already shown, so the book item keeps the edited options.
        /// </summary>
        [EventSubscription("topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsPreviewView/ChartChanged", ThreadOption.UserInterface)]
        public void OnChartChangedEvent(object sender, StringDictionaryEventArgs e)
        {
            if (_bookMode)
            {
                var chart = e["PUBLISHMETACHART"] as PublishMetaChart;
                if (chart != null)
                {
                    if (chart.ChartOptions.PublicationID != -1)
                    {
                        var pub = publicationManagerAssistant.Get(chart.ChartOptions.PublicationID);
                        if (pub != null)
                        {
                            var ichart = PersistableChart.Factory(chart);
                            pub.Xml = ichart.GetPersistablePayload();
                        }
                    }
                }
                View.EnableControls();
                ShowPublishPanels();
            }
        }


        /// <summary>
        /// Report counterpart of the chart handlers: the report options are wrapped in a
        /// PersistableReport and their payload replaces the publication's Xml.
        /// </summary>
        [EventSubscription("PublishReportCreated", ThreadOption.UserInterface)]
        public void PublishReportCreated(object sender, EventArgs<BaseReportOptions> e)
        {
            if (_bookMode)
            {
                BaseReportOptions brc = e.Data;
                if (brc != null && brc.PublicationID != -1)
                {
                    IPublication pub = publicationManagerAssistant.Get(brc.PublicationID);
                    if (pub != null)
                    {
                        var ichart = new PersistableReport(brc);
                        pub.Xml = ichart.GetPersistablePayload();
                    }
                }
                View.EnableControls();

                ShowPublishPanels();
            }
        }

        /// <summary>
        /// Runs whether or not book mode is on, so a failed generation never leaves the list
        /// locked.
        /// </summary>
        [EventSubscription("PublicationGenerationFailed", ThreadOption.UserInterface)]
        public void PublicationGenerationFailed(object sender, EventArgs<PublicationCategory> PublicationGenerationFailedEvent)
        {
            View.EnableControls();
        }

        /// <summary>
        /// Takes a fresh list from the assistant each time.
        /// </summary>
        private void InitSavedItemsList()
        {
            items =
                publicationManagerAssistant.GetAll();
        }

        /// <summary>
        /// When bookLoaded is false the ID comparison is skipped by short-circuit evaluation, so
        /// _savedBookPublication may still be null on that path. A request for the book already
        /// loaded is ignored.
        /// </summary>
        [EventSubscription("LoadSavedBook", ThreadOption.UserInterface)]
        public void LoadSavedBook(object sender, EventArgs<IPublication> e)
        {
            // The book asked for replaces another one the activation loaded.
            if (!bookLoaded || _savedBookPublication.ID != e.Data.ID)
            {
                bookLoaded = true;
                _bookMode = true;
                WorkItem.RootWorkItem.State["BookMode"] = true;

			    this.View.EnableView();
                this.View.LoadSavedBook(e.Data);
            }
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<SettingsChanged> e)
        {
            // Settings changes reach the view only while a book is being edited.
            if (_bookMode)
            {
                View.PreferencesChanged(e.Data);
            }
        }

        /// <summary>
        /// Delegates to the data service, resolving it first through DataManager if needed.
        /// </summary>
        internal bool IsReadOnly()
        {
            return DataManager.IsReadOnly;
        }

        #endregion

        
        [EventSubscription("FocusPublishDetailsRightView", ThreadOption.UserInterface)]
        public void OnFocusPublishDetailsRightView(object sender, System.EventArgs eventArgs)
        {
            // The view takes focus only in book mode, leaving focus alone while other publish
            // content is shown.
            if (_bookMode)
            {
                View.ReceiveFocus();
            }
        }




        #region Internal Methods

        /// <summary>
        /// Requires _savedBookPublication to be set. The dialog edits the current bookProperties;
        /// only on OK is the publication renamed if the title differs, and then the dialog's values
        /// are copied into bookProperties.
        /// </summary>
        internal void LaunchBookProperties()
        {
            using (BookPropertiesDialog dialog = new BookPropertiesDialog(bookProperties))
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    if (_savedBookPublication.Name != dialog.BookProperties.BookTitle)
                    {
                        RenameSelectedPublication(_savedBookPublication, dialog.BookProperties.BookTitle);

                        // Validation of the Book Title changes the selected publication, so we propigate that back to the View.
                        if (!_savedBookPublication.Name.Equals(dialog.BookProperties.BookTitle))
                        {
                            // Writes the publication's name back into the dialog result so that
                            // the Set below stores the same title the publication has.
                            dialog.BookProperties.BookTitle = _savedBookPublication.Name;
                        }

                        // SavedBookTitleChanged is raised with null arguments; subscribers must
                        // not read them.
                        System.EventArgs ea=null;
                        if (SavedBookTitleChanged != null)
                        {
                            SavedBookTitleChanged(this, ea);
                        }
                        this.View.UpdateBookTitle(_savedBookPublication.Name);
                    }
                    // Copies into the object the book also holds, so the new properties go into
                    // the book's next GetXml.
                    bookProperties.Set(dialog.BookProperties);
                }
            }
        }

        /// <summary>
        /// Raised after the book is created or an item is added, so providers' listeners can
        /// rebuild from PersistableBook.
        /// </summary>
        internal void OnPersistableBookChanged()
        {
            if (PersistableBookChanged != null)
            {
                PersistableBookChanged(this);
            }
        }

        /// <summary>
        /// Changes to bip happen only on OK, through an XML round trip of the dialog's copy. The
        /// return value tells the caller whether anything was applied; cancel returns false with
        /// bip untouched.
        /// </summary>
        internal bool LaunchItemProperites(BookItemProperties bip, bool allowChapterHeading, String itemType)
        {
            using (BookItemPropertiesDialog dialog = new BookItemPropertiesDialog(bip, allowChapterHeading, itemType))
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    bip.Set(dialog.Bip.GetXml());
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Asks listeners whether a save is needed first, then offers every saved item, every
        /// publication and all media whose filename is a story. On OK the chosen item is created or
        /// copied and added to the view, except for a second index or table of contents.
        /// </summary>
        internal void LaunchAddBookItems()
        {
            OnCheckIfSaveNeeded();
            ChartReportTypesList cur = (ChartReportTypesList)WorkItem.RootWorkItem.State["ChartReportTypeList"];

            // A separate list is built for the dialog so that loading every saved item does not
            // change the shared selection list.
            ChartReportTypesList crtList = new ChartReportTypesList(this.chartReportTypesList.PublicationManagerAssitant);
            IList<IPublication> publications = publicationManagerAssistant.GetAll();
            // Every saved item, a book's pages too, as the dialog lists them to be copied.
            crtList.LoadListModelWithAllSavedItems();

            using (BookAddItemDialog dialog = new BookAddItemDialog(this.pubTypesList, crtList, publications))
            {
                // Reads _dbManager directly, so DataManager must have been resolved before, which
                // the first activation does.
                dialog.SavedStories = _dbManager.Media.FindAll((m) => FTM.Shared.ImageUtils.IsStory(m.Filename));

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The list stays locked after OK. The index and table of contents duplicate
                    // paths re-enable controls themselves, because no item is generated for them.
                    this.View.LockList();

                    // For addition of an index, it can only be added at the start of the document.
                    bool raiseEvent = true;
                    // Maps the dialog's type to the report type used for the index and
                    // table-of-contents checks below.
                    ChartReportType pubType = ChartReportTypeInfo.MapReportOptionsType(dialog.SelectedPublication.Type);

                    if (pubType == ChartReportType.BookIndex)
                    {
                        if (this.View.ContainsIndex())
                        {
                            this.View.EnableControls();
                            raiseEvent = false;
                        }
                        else
                        {
                            // Index and table of contents items are given the current book through
                            // State["SavedBook"] before they are generated. Other item types do
                            // not set it.
                            WorkItem.RootWorkItem.State["SavedBook"] = _savedBook;
                        }
                    }

                    // For addition of a Table of Contents, it can only be added once, also at the top of the document after the Index.
                    if (pubType == ChartReportType.TableOfContents)
                    {
                        if (this.View.ContainsTOC())
                        {
                            this.View.EnableControls();
                            raiseEvent = false;
                        }
                        else
                        {
                            WorkItem.RootWorkItem.State["SavedBook"] = _savedBook;
                        }
                    }
                    // Example: adding a table of contents to a book that already has one
                    // re-enables controls, sets raiseEvent to false and adds nothing.
                    if (raiseEvent)
                    {
                        ChartReportTypeInfo addItem = null;

                        // Charts other than COLLECTION are generated new. If generation throws,
                        // addItem stays null, the list is unlocked and an error is shown, and
                        // nothing is added.
                        if (dialog.CurrentGroup == ChartReportGroup.Charts && dialog.SelectedPublication.Type != ChartReportType.COLLECTION)
                        {
                            try
                            {
                                addItem = CreateChartForBook(dialog.SelectedPublication.Type);
                            }
                            catch
                            {
                                this.View.EnableControls();
                                MessageBox.Show(GlobalStrings.ErrorGeneratingChart, GlobalStrings.ErrorCaption);
                            }
                        }
                        else if (dialog.CurrentGroup == ChartReportGroup.SavedChart)
                        {
                            addItem = CopyChartForBook(dialog.SelectedPublication);
                        }
                        else if (dialog.CurrentGroup == ChartReportGroup.SavedReports)
                        {
                            addItem = CopyReportForBook(dialog.SelectedPublication);
                        }
                        else if (dialog.CurrentGroup == ChartReportGroup.SAVED_STORIES)
                        {
                            // A saved story is copied as a report, control characters in its Xml
                            // are replaced by spaces, and the original publication is deleted so
                            // that the story exists only as the book's copy.
                            addItem = CopyReportForBook(dialog.SelectedPublication);
                            addItem.Publication.Xml = CleanString(addItem.Publication.Xml); 
                            this.publicationManagerAssistant.Delete(dialog.SelectedPublication.Publication);
                        }
                        else
                        {
                            addItem = CreateReportForBook(dialog.SelectedPublication.Type);
                        }
                        if (addItem != null)
                        {
                            // Example: a saved report of type TitlePage traces as
                            // "Publish.SavedReports_TitlePage.CreateBook", using the enum names of
                            // the group and the type.
                            string trackEventName = String.Format("Publish.{0}_{1}.CreateBook", dialog.CurrentGroup, addItem.Type);
                            InstrumentationTracer.TraceEvent(TraceEventType.Information, (int)ProfilerEventTypes.OtherMiscellaneous, trackEventName, null);
                            this.View.AddPublication(addItem.Publication, true);
                            this.View.SelectPublicationItem(addItem.Publication);
                        }
                    }
                }
                else
                {
                    // Cancel unlocks the controls without adding anything.
                    this.View.EnableControls();
                }
            }
        }

        /// <summary>
        /// Replaces each control character with one space, so the length never changes: "a\tb\r\n"
        /// becomes "a b  ". Null and empty strings are returned as they are.
        /// </summary>
        private static string CleanString(string s)
        {
            if (s != null && s.Length > 0)
            {
                var sb = new System.Text.StringBuilder(s.Length);
                foreach (char c in s)
                    sb.Append(char.IsControl(c) ? ' ' : c);
                s = sb.ToString();
            }
            return s;
        }

        /// <summary>
        /// Creates the new item for the person selected in State with the current book properties.
        /// _dbManager is passed as DataManager, so a service of any other type arrives as null.
        /// </summary>
        public ChartReportTypeInfo CreateReportForBook(ChartReportType type)
        {
            IPerson p = (IPerson) WorkItem.RootWorkItem.State["SelectedPerson"];
            var i = PublicationManagerAssistant.CreateReportForBook(type, p, bookProperties, publicationManagerAssistant, _dbManager as DataManager);
            return ChartReportTypeInfo.GenerateSavedInfo(i);
        }

        /// <summary>
        /// Copies a saved report for the book through the assistant and wraps the copy as
        /// saved-item info.
        /// </summary>
        public ChartReportTypeInfo CopyReportForBook(ChartReportTypeInfo crti)
        {
            return ChartReportTypeInfo.GenerateSavedInfo(PublicationManagerAssistant.CopyReportForBook(crti, publicationManagerAssistant));
        }

        /// <summary>
        /// Creates a chart for the person selected in State; the third argument is passed as null.
        /// </summary>
        public ChartReportTypeInfo CreateChartForBook(ChartReportType type)
        {
            IPerson p = (IPerson) WorkItem.RootWorkItem.State["SelectedPerson"];
            return ChartReportTypeInfo.GenerateSavedInfo(FTM.Charting.Shared.Utilities.SavedPublicationAssistant.CreateChartForBook(type, p, null, publicationManagerAssistant));
        }

        /// <summary>
        /// Copies a saved chart for the book and wraps the copy as saved-item info.
        /// </summary>
        public ChartReportTypeInfo CopyChartForBook(ChartReportTypeInfo type)
        {
            return ChartReportTypeInfo.GenerateSavedInfo(SavedPublicationAssistant.CopyChartForBook(type, publicationManagerAssistant));
        }

        /// <summary>
        /// The stored XML is applied first and the title is then overwritten, so the publication's
        /// name always wins over any title saved in the XML. The author falls back to the
        /// submitter's name only when the XML gave none.
        /// </summary>
        /// <summary>
        /// A saved item of the loaded book, by its publication id (null when it no longer exists).
        /// </summary>
        internal IPublication GetBookItem(int publicationId)
        {
            return publicationManagerAssistant.Get(publicationId);
        }

        /// <summary>
        /// An item added to the loaded book is kept in the book, and the book's publication is
        /// saved with it.
        /// </summary>
        internal void AddBookItem(IPublication item)
        {
            // Does nothing unless a book is loaded. Entries are keyed by publication ID, so adding
            // the same item twice replaces its entry rather than duplicating it.
            if (_savedBook != null && _savedBookPublication != null)
            {
                _savedBook.SavedItems[item.ID] = new BookItemProperties { ItemName = item.Name };
                // Reserialises at once so the stored Xml always matches the in-memory book.
                _savedBookPublication.Xml = _savedBook.GetXml();
                OnPersistableBookChanged();
            }
        }

        internal PersistableBook CreateSavedBook(IPublication savedPublication)
        {
            // Always starts from a new book with default properties, so any earlier _savedBook is
            // dropped, and remembers the publication that stores it.
            _savedBook = new PersistableBook(new BookProperties());
            _savedBookPublication = savedPublication;
            if (!string.IsNullOrEmpty(savedPublication.Xml))
            {
                _savedBook.Set(savedPublication.Xml);
            }
            _savedBook.BookProperties.BookTitle = savedPublication.Name;
            if (string.IsNullOrEmpty(_savedBook.BookProperties.Author))
            {
                _savedBook.BookProperties.Author = (DataManager as DataManager).Settings.SubmitterInfo.FullName;
            }
            // From here on the presenter and the book share one properties object.
            bookProperties = _savedBook.BookProperties;
            // A new book, saved with no items yet, is saved as a book so that it opens again.
            if (string.IsNullOrEmpty(savedPublication.Xml))
            {
                savedPublication.Xml = _savedBook.GetXml();
            }
            // Listeners are told about every book created, including one created for an empty
            // publication.
            OnPersistableBookChanged();
            return _savedBook;
        }

        /// <summary>
        /// Returns null unless the work item is active and book mode is on. Otherwise it hides the
        /// detail panels, which the generation handlers show again, selects the item in the shared
        /// list, raises the selection event and returns the list's selected publication.
        /// </summary>
        public IPublication SelectItem(IPublication pub)
        {
            if (this.WorkItem.Status == WorkItemStatus.Active && _bookMode)
            {
                this.HidePublishPanels();

                String name = pub.Name;

                ChartReportGroup group = BaseChartReportTypeInfo.MapPublicationCategoryToSavedGroup(pub.Category);
                ChartReportType reportType = BasePublicationType.Type(pub.Type);
                // Index and table-of-contents items are built from the whole book, so the book is
                // put into State before they are selected.
                if (reportType == ChartReportType.BookIndex || reportType == ChartReportType.TableOfContents)
                {
                    WorkItem.RootWorkItem.State["SavedBook"] = _savedBook;
                }

                ChartReportTypeInfo info = ChartReportTypeInfo.GenerateSavedInfo(pub);
                this.chartReportTypesList.Select(info);
                OnPublish_Chart_Report_Selected(null);
                return chartReportTypesList.SelectedItem.Publication;
            }
            return null;
        }

        /// <summary>
        /// Publishes the chosen publication globally; nothing happens when there are no
        /// subscribers.
        /// </summary>
        internal void SelectSavedPublication(IPublication value)
        {
            if (SavedPublicationSelected != null)
            {
                SavedPublicationSelected(this, new EventArgs<IPublication>(value));
            }
        }

        /// <summary>
        /// The wait cursor is set only when there is a subscriber to do the work.
        /// </summary>
        internal virtual void OnPublish_Chart_Report_Selected(System.EventArgs eventArgs)
        {
            if (Publish_Chart_Report_Selected != null)
            {
                View.SetWaitCursor();
                Publish_Chart_Report_Selected(this, eventArgs);
            }
        }

        /// <summary>
        /// Subscribers decide whether unsaved changes must be saved before the add-item dialog
        /// opens.
        /// </summary>
        internal void OnCheckIfSaveNeeded()
        {
            if (CheckIfSaveNeeded != null)
            {
                CheckIfSaveNeeded(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Raises BookPreview first, then shows a modal preview of _savedBook that also offers
        /// export and print, sharing the activation's indexer. A collection is forced before and
        /// after; any exception ends the method without a message.
        /// </summary>
        internal void PreviewBook(PersistableBook savedBook)
        {
            if (BookPreview != null)
            {
                BookPreview(this, null);
            }
            try
            {
                GC.Collect();

                using (var bookWrapper = new BookWrapper(_savedBook, bookProperties, DataManager))
                {
                    ReportPreviewDialog.ShowDialog(bookWrapper, _bookIndexer, DisplayOptions.Export | DisplayOptions.Print, true);
                }
                GC.Collect();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// An async void handler: the wait cursor is reset only after pagination completes, or
        /// after an exception, because the finally follows the awaited call.
        /// </summary>
        [EventSubscription("Publish_PrintBook", ThreadOption.UserInterface)]
        public async void Publish_PrintBook(object sender, System.EventArgs eventArgs)
        {
            try
            {
                GC.Collect();
                View.SetWaitCursor();
                try
                {
                    var bookBuilder = new BookBuilder(_savedBook, bookProperties, DataManager);
                    // The paginated source is disposed only after WaitPaginationCompleted returns,
                    // so pagination can finish in the background while the print dialog is shown.
                    using (var source = new BookPaginatedSource(bookBuilder, _bookIndexer))
                    {
                        ReportPrintDialog.ShowPrintDialog(source, -1);
                        await source.WaitPaginationCompleted();
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    View.SetDefaultCursor();
                }
                GC.Collect();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Deletes the publication from the store, then refreshes the cached list.
        /// </summary>
        internal void DeleteSavedItem(IPublication selectedItem)
        {
            publicationManagerAssistant.Delete(selectedItem);
            InitSavedItemsList();
        }

        /// <summary>
        /// Subscribers receive null event arguments.
        /// </summary>
        internal void HidePublishPanels()
        {
            if (HidePublishDetailsPanels != null)
            {
                HidePublishDetailsPanels(this, null);
            }
        }

        /// <summary>
        /// Subscribers receive null event arguments.
        /// </summary>
        internal void ShowPublishPanels()
        {
            if (ShowPublishDetailsPanels != null)
            {
                ShowPublishDetailsPanels(this, null);
            }
        }

        #endregion

        /// <summary>
        /// Opens the exported file through the shared report helper.
        /// </summary>
        private void TryOpenDocAtPath(String path)
        {
            ReportWrapper.TryOpenDocAtPath(path);
        }

        #region PDF Export

        [EventSubscription("Publish_ExportBookPDF", ThreadOption.UserInterface)]
        public void OnPublish_ExportBookPDF(object sender, System.EventArgs eventArgs)
        {
            // The user is asked for a target path, and the exported file is opened when the export
            // succeeds.
            TryExportToPDF(ReportWrapper.AskReportPathPDF, path => TryOpenDocAtPath(path));
        }

        [EventSubscription("Publish_ShareBookPDF", ThreadOption.UserInterface)]
        public void OnPublish_ShareBookPDF(object sender, System.EventArgs eventArgs)
        {
            // The title is captured when the path is requested and reused later by the mail step,
            // which relies on the path being requested before finalisation.
            string titleLocal = string.Empty;
            string pathLocal = string.Empty;
            TryExportToPDF(title =>
                {
                    titleLocal = title;
                    return ReportWrapper.GetTempReportPath(title, "pdf");
                },
                path =>
                {
                    pathLocal = path;
                    ReportWrapper.ShareByMail(titleLocal, path);
                });
        }

        /// <summary>
        /// Builds the book and PDF document info, then runs the export under a progress dialog. The
        /// path is requested only when the exporter asks for it, with the book title. finalizeCb
        /// runs only when the export reports success and a path is set; exceptions are dropped.
        /// </summary>
        private void TryExportToPDF(Func<String, String> pathProvider, Action<String> finalizeCb)
        {
            try
            {
                GC.Collect();

                View.SetWaitCursor();
                var builder = new BookBuilder(_savedBook, bookProperties, DataManager);

                // Null-conditional access: a data service of another type, or missing settings,
                // gives a null preparer that is passed on to PreparerInfo.
                var preparer = (_dbManager as DataManager)?.Settings?.SubmitterInfo;

                // PagesCount starts at 0 because the page count is not known before layout.
                var docInfo = new PdfExporter.DocInfo { PagesCount = 0,
                                                        Title = bookProperties.BookTitle,
                                                        Author = new PreparerInfo(preparer).Name,
                                                        Application = GlobalStrings.ProductName } ;
                var exporter = PdfExporter.CreateExporterConfigured(docInfo, () => pathProvider(docInfo.Title));
                var helper = new ProgressDialogHelper(new ExportLayoutCallbacks(exporter, builder, _bookIndexer))
                {
                    FinalizeCallback = (res) =>
                    {
                        if (res && !string.IsNullOrEmpty(exporter.Path))
                        {
                            finalizeCb?.Invoke(exporter.Path);
                        }
                    }
                };
                helper.Start();
                GC.Collect();
            }            
            catch (Exception)
            {
            }
            finally
            {
                // Runs after Start returns, whether or not the export has finished or failed.
                View.SetDefaultCursor();
            }
        }
        #endregion

        #region Docx (RTF) export

        [EventSubscription("Publish_ExportBookRTF", ThreadOption.UserInterface)]
        public void OnPublish_ExportBookRTF(object sender, System.EventArgs eventArgs)
        {
            // Docx counterpart of the PDF export: ask for a path, then open the file.
            TryExportToDocx(ReportWrapper.AskReportPathDocx, path => TryOpenDocAtPath(path));
        }

        [EventSubscription("Publish_ShareBookRTF", ThreadOption.UserInterface)]
        public void OnPublish_ShareBookRTF(object sender, System.EventArgs eventArgs)
        {
            string titleLocal = string.Empty;
            string pathLocal = string.Empty;
            // As for PDF sharing: a temporary .docx path is named after the title, and the file is
            // mailed with that title.
            TryExportToDocx(title =>
                {
                    titleLocal = title;
                    return ReportWrapper.GetTempReportPath(title, "docx");
                },
                path =>
                {
                    pathLocal = path;
                    ReportWrapper.ShareByMail(titleLocal, path);
                });
        }

        /// <summary>
        /// Same flow as TryExportToPDF but with a DOCX format description and book callbacks. The
        /// success check only tests the path for null, so an empty path would still reach
        /// finalizeCb.
        /// </summary>
        private void TryExportToDocx(Func<String, String> pathProvider, Action<String> finalizeCb)
        {
            try
            {
                GC.Collect();

                View.SetWaitCursor();
                var builder = new BookBuilder(_savedBook, bookProperties, DataManager);
                var docInfo = new ExporterDocInfo { PagesCount = 0,
                                                    Title = bookProperties.BookTitle,
                                                    Creator = GlobalStrings.ProductName };
                var formatInfo = ExportFormatInfo.FormatInfoDOCX(docInfo, ()=> pathProvider(docInfo.Title));
                var helper = new ProgressDialogHelper(new ExportBookCallbacks(formatInfo, builder, _bookIndexer))
                {
                    FinalizeCallback = (res) =>
                    {
                        if (res && formatInfo.Path != null)
                        {
                            finalizeCb?.Invoke(formatInfo.Path);
                        }
                    }
                };
                helper.Start();
                GC.Collect();
            }
            catch (Exception)
            {
            }
            finally
            {
                View.SetDefaultCursor();
            }
        }
        #endregion

        /// <summary>
        /// A title page is added through the same path as any new report.
        /// </summary>
        internal void AddTitlePage()
        {
            AddReportToBook(ChartReportType.TitlePage);
        }

        /// <summary>
        /// Creates the report, selects it in the shared list, raises both selection events and adds
        /// it to the view without the flag LaunchAddBookItems passes, then selects it there.
        /// </summary>
        internal void AddReportToBook(ChartReportType type)
        {
            InitSavedItemsList();
            IPerson p = (IPerson) WorkItem.RootWorkItem.State["SelectedPerson"];
            IPublication ip = PublicationManagerAssistant.CreateReportForBook(type, p, bookProperties, publicationManagerAssistant, _dbManager as DataManager);
            ChartReportTypeInfo info = ChartReportTypeInfo.GenerateSavedInfo(ip);
            chartReportTypesList.Select(info);
            OnPublish_Chart_Report_Selected(null);
            SelectSavedPublication(ip);
            this.View.AddPublication(ip, false);
            this.View.SelectPublicationItem(ip);
        }

        /// <summary>
        /// Sets the new name on the publication object itself and updates every list entry holding
        /// that ID. The view re-selects the item unless it is a book.
        /// </summary>
        internal void RenameSelectedPublication(IPublication selectedItem, string suggestedName)
        {
            string temp = suggestedName;
            bool wasRenamed = true;

            // Check to see if renaming happened.
            if (!temp.Equals(suggestedName))
            {
                wasRenamed = false;
            }

            // Rename the item
            selectedItem.Name = suggestedName;

            // In the case of validation failing, we must update the view with the selected publication correctly
            if (!wasRenamed)
            {
                this.View.UpdateListItem(selectedItem);
            }

            // No need to save it, because the publication retreived will already be a pointer to the actual object.
            RenameListItem(selectedItem);
            // Refreshes the cached item list after the rename.
            InitSavedItemsList();

            if (selectedItem.Category != PublicationCategory.Book)
            {
                this.View.ReSelectPublicationItem(selectedItem);
            }
        }

        /// <summary>
        /// Replaces the Publication reference in every entry whose ID matches; entries without a
        /// publication are skipped. Example: if entries 2 and 5 both hold ID 17, both are given the
        /// renamed object.
        /// </summary>
        private void RenameListItem(IPublication pub)
        {
            if (pub != null)
            {
                int count = chartReportTypesList.Count;
                for (int i = 0; i < count; i++)
                {
                    if (chartReportTypesList[i].Publication != null && pub.ID == chartReportTypesList[i].Publication.ID)
                    {
                        chartReportTypesList[i].Publication = pub;
                    }
                }
            }
        }
    }
}
