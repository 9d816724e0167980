using System;
using System.Diagnostics;
using System.Windows.Forms;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.PersistableReports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views;
using FTM.UI.PublishModule.Views.Controls;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule {
    /// <summary>
    /// Presenter for the publish options pane. It keeps at most one options editor in _editControl
    /// and swaps it whenever the chosen chart or report changes, so the old editor must be hidden,
    /// disposed and removed from the work item before a new one is assigned.
    /// </summary>
    public class PublishDetailsEditViewPresenter : Presenter<IPublishDetailsEditView> {
        #region Variables and Properties

        private UserControl _editControl;
        private IDataService _dbManager;
        private PublicationManagerAssistant pubManagerAssistant;

        /// <summary>
        /// Provide access to the IDataService for all the sub-tasks of each view.
        /// </summary>
        public IDataService DataManager {
            get {
                // Both this getter and PublicationManagerAssistant fetch the service lazily and
                // build the assistant from it. Whichever is read first sets up both. If the
                // service is not registered yet, both stay null and the lookup is tried again on
                // the next read.
                if (_dbManager == null) {
                    _dbManager = WorkItem.Services.Get<IDataService>();
                    if (_dbManager != null) {
                        pubManagerAssistant = new PublicationManagerAssistant(_dbManager.Publications);
                    }
                }
                return _dbManager;
            }
        }

        public PublicationManagerAssistant PublicationManagerAssistant {
            get {
                if (_dbManager == null) {
                    _dbManager = WorkItem.Services.Get<IDataService>();
                    if (_dbManager != null) {
                        pubManagerAssistant = new PublicationManagerAssistant(_dbManager.Publications);
                    }
                }

                return pubManagerAssistant;
            }
        }

        #endregion Variables and Properties

        #region WorkItem Event Handlers

        /// <summary>
        /// When the work item is activated, load the proper user interface components.
        /// </summary>
        private void WorkItem_Activated(object sender, EventArgs e) {
            LoadEditControl();
        }

        /// <summary>
        /// When the work item is deactivated, some cleanup must be done on the control
        /// that is being unloaded.
        /// </summary>
        private void WorkItem_Deactivated(object sender, EventArgs e) {
            // The is-check also covers null, so this handler does nothing when no options editor
            // is loaded.
            if (_editControl != null && _editControl is IPublishDetailsEditReportView) {
                _editControl.Visible = false;
                (_editControl as IPublishDetailsEditReportView).Deactivate();

                // Check the chart report type list to see if selected report has 
                // changed to a chart type that can be saved.
                ChartReportTypesList reportTypeList = (ChartReportTypesList)WorkItem.RootWorkItem.State["ChartReportTypeList"];
                // SelectedIndex of -1 means nothing is chosen. Without this check SelectedItem
                // would be read with no selection.
                if (reportTypeList != null && reportTypeList.SelectedIndex != -1) {
                    ChartReportTypeInfo item = reportTypeList.SelectedItem;
                    switch (item.Type) {
                        case ChartReportType.RelationshipReport:
                        case ChartReportType.AncestorBookletReport:
                        case ChartReportType.DescendantBookletReport:
                        case ChartReportType.DuplicatesReport:
                        case ChartReportType.DuplicateCitationsReport:
                        case ChartReportType.MissingInfoReport:
                        case ChartReportType.DescendantBoxChartReport:
                        case ChartReportType.DescendantChronologyReport:
                        case ChartReportType.DescendantPedigreeReport:
                        case ChartReportType.VerticalDescendantChart:
                        case ChartReportType.HorizontalDescendantChart:
                        case ChartReportType.FanChart:
                        case ChartReportType.AncestorReport:
                        case ChartReportType.AhnentafelReport:
                        case ChartReportType.AncestorBoxChartReport:
                        case ChartReportType.AncestorPedigreeReport:
                        case ChartReportType.AncestorChronologyReport:
                        case ChartReportType.AncestorMiniBoxChartReport:
                            break;
                        default:
                            // Types not listed above count as saveable only if they fall in the
                            // enum range from HorizontalAncestorChart to MiniTreeChart. This
                            // depends on the declared order of ChartReportType, so reordering the
                            // enum changes which types leave early here.
                            if ((item.Type < ChartReportType.HorizontalAncestorChart) || (item.Type > ChartReportType.MiniTreeChart)) {
                                return;
                            }
                            break;
                    }
                    if (item.Group == ChartReportGroup.Saved) {

                        // Recreate the chart report type info item to update the group information.
                        ChartReportTypeInfo chartReportTypeInfo = new ChartReportTypeInfo(item.Type,
                            ChartReportTypeInfo.MapChartReportGroup(item), null);
                        // Reselecting a rebuilt item with no publication and a mapped group moves
                        // the selection out of the Saved group. When the pane is activated again,
                        // a fresh options editor for that type is loaded rather than the saved
                        // report.
                        reportTypeList.Select(chartReportTypeInfo);
                    }
                }
            }
        }

        #endregion WorkItem Event Handlers

        #region Event Publishers

        /// <summary>
        /// Event notification to display right panel of views
        /// </summary>
        [EventPublication("ShowPublishDetailsRightPanel", PublicationScope.Global)]
        public event EventHandler<EventArgs> ShowPublishDetailsRightPanel;

        /// <summary>
        /// This method is called to trigger event, show all the publishing views.
        /// </summary>
        internal void ShowPublishPanels() {
            ShowPublishDetailsRightPanel.Raise<EventArgs>(this, null);
        }

        /// <summary>
        /// Event notification to hide right panel of views
        /// </summary>
        [EventPublication("HidePublishDetailsRightPanel", PublicationScope.Global)]
        public event EventHandler<EventArgs> HidePublishDetailsRightPanel;

        /// <summary>
        /// This method is called to trigger event, hide views
        /// </summary>
        internal void HidePublishPanels() {
            HidePublishDetailsRightPanel.Raise<EventArgs>(this, null);
        }
        #endregion Event Publishers

        #region Event Subscriptions

        /// <summary>
        /// Listen for a publish report selection.
        /// </summary>
        [EventSubscription("Publish_Chart_Report_Selected", ThreadOption.UserInterface)]
        public void OnPublish_Chart_Report_Selected(object sender, EventArgs eventArgs) {
            // The list selection can change while this pane is inactive. In that case loading
            // waits for WorkItem_Activated, so no editor is built for a hidden pane.
            if (WorkItemStatus.Active == WorkItem.Status) {
                LoadEditControl();
            }
        }

        /// <summary>
        /// This method will receive program settings changed events.
        /// </summary>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e) {
            View.PreferencesChanged(e.Data);
        }

        /// <summary>
        /// This method will receive the event for closing Ftm database
        /// </summary>
        [EventSubscription("FtmDatabaseClosing", ThreadOption.UserInterface)]
        public void OnFtmDatabaseClosing(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e) {
        // Same teardown as on deactivation. The control itself stays in _editControl and is not
        // disposed here.
        if (_editControl != null && _editControl is IPublishDetailsEditReportView) {
                _editControl.Visible = false;
                (_editControl as IPublishDetailsEditReportView).Deactivate();
            }
        }
        /// <summary>
        /// This method will receive the event for focusing the right panel view
        /// </summary>
        [EventSubscription("FocusPublishDetailsRightView", ThreadOption.UserInterface)]
        public void OnFocusPublishDetailsRightView(object sender, EventArgs eventArgs) {
            View.ReceiveFocus();
        }

        /// <summary>
        /// This method will receive the event for showing preview area
        /// </summary>
        [EventSubscription("ShowPublishDetailsPanels", ThreadOption.UserInterface)]
        public void OnShowPublishDetailsPanels(object sender, EventArgs e) {
            View.ShowPreview();
        }

        /// <summary>
        /// This method will receive the event for hiding preview area
        /// </summary>
        [EventSubscription("HidePublishDetailsPanels", ThreadOption.UserInterface)]
        public void OnHidePublishDetailsPanels(object sender, EventArgs e) {
            View.HidePreview();
        }

        /// <summary>
        /// This method will receive the event for saved chart change
        /// </summary>
        [EventSubscription("PublicationSavedToDatabase", ThreadOption.UserInterface)]
        public void OnSavedPublicationChanged(object sender, EventArgs<IPublication> eventArgs) {
            if (eventArgs.Data != null) {
                View.SetCaptionText(eventArgs.Data.Name + " " + FTM.Shared.GlobalStrings.PublishOptions);
            }
        }

        #endregion Event Subscriptions

        #region Methods

        /// <summary>
        /// This method will load the proper IPublishDetailsEditReportView into the _editControl.
        /// </summary>
        private void LoadEditControl() {
            // The selected chart or report is read from root work item state shared with the list
            // view. A null list and no selection are handled the same way: any current editor is
            // removed in the else branch below.
            ChartReportTypesList reportTypeList = (ChartReportTypesList)WorkItem.RootWorkItem.State["ChartReportTypeList"];
            bool hideRightPanel = false;
            if (reportTypeList != null && reportTypeList.SelectedIndex != -1) {
                // Figure out which kind of control we need for the selected item.
                ChartReportGroup group = reportTypeList.GetGroup(reportTypeList.SelectedItem);
                IPublication publication = reportTypeList.SelectedItem.Publication;
                ChartReportType chartReportType = ChartReportTypeInfo.MapReportOptionsType(reportTypeList.SelectedItem.Type);

                // show blank for index report till index report is save to databse
                View.SetEditControl(null, String.Empty);

                switch (group) {
                    case ChartReportGroup.Charts:
                        // For the relationship report, book mode always builds a fresh editor.
                        // Outside book mode an existing relationship editor is reused and only
                        // reactivated.
                        if (chartReportType == ChartReportType.ReportsRelationship) { // this is not new, this is published at the presenter level
                            if (!(_editControl is PublishDetailsEditRelationshipChartView)) {
                                if (_editControl != null) {
                                    _editControl.Visible = false;
                                    _editControl.Dispose();
                                    WorkItem.Items.Remove(_editControl);
                                }

                                _editControl = WorkItem.Items.AddNew<PublishDetailsEditRelationshipChartView>();
                                _editControl.Visible = true;
                            } else if ((bool)WorkItem.RootWorkItem.State["BookMode"]) {
                                if (_editControl != null) {
                                    _editControl.Visible = false;
                                    _editControl.Dispose();
                                    WorkItem.Items.Remove(_editControl);
                                }

                                _editControl = WorkItem.Items.AddNew<PublishDetailsEditRelationshipChartView>();
                                _editControl.Visible = true;
                            } else { 
                                _editControl.Visible = true;
                                (_editControl as IPublishDetailsEditReportView).Activate();
                            }
                        } else { // Have chart type- always publish
                            if (!(_editControl is PublishDetailsChartOptionsView)) {
                                if (_editControl != null) {
                                    _editControl.Visible = false;
                                    _editControl.Dispose();
                                    WorkItem.Items.Remove(_editControl);
                                }

                                _editControl = WorkItem.Items.AddNew<PublishDetailsChartOptionsView>();
                                _editControl.Visible = true;
                            }
                        }
                        break;
                    case ChartReportGroup.Genealogy:
                    case ChartReportGroup.Person:
                    case ChartReportGroup.Relationship:
                    case ChartReportGroup.Place:
                    case ChartReportGroup.Media:
                    case ChartReportGroup.Source:
                    case ChartReportGroup.Other:
                        // Every report group shares one path, which picks the editor class from the
                        // report type.
                        LoadReportOptionsViewControl(chartReportType, (bool)WorkItem.RootWorkItem.State["BookMode"]);
                        break;
                    case ChartReportGroup.Books:
                    case ChartReportGroup.SavedBooks:
                    case ChartReportGroup.Textitem:
                        // Books (new or saved) and text items have no options editor, so the
                        // current one is dropped and the side panels are hidden.
                        if (_editControl != null) {
                            _editControl.Visible = false;
                            hideRightPanel = true;
                            _editControl.Dispose();
                            WorkItem.Items.Remove(_editControl);
                            _editControl = null;
                        }
                        break;
                    // Code to show options for a saved chart
                    case ChartReportGroup.SavedChart:
                        _editControl = HandleSavedChart(_editControl);
                        break;
                    // code to handle saved reports
                    case ChartReportGroup.Saved:
                    case ChartReportGroup.SavedReports:
                        IPublication loadedPublication = null;
                        if (publication != null) {
                            loadedPublication = publication;
                        } else {
                            loadedPublication = GetPublication(PublicationCategory.Report, chartReportType.ToString());
                        }
                        // make sure we are working with a current version of the publication.
                        if (loadedPublication != null) {
                            // The publication held by the list item may be stale, so it is fetched
                            // again by ID. If that returns null, the lookup below falls back to a
                            // search by category and type name.
                            loadedPublication = PublicationManagerAssistant.Get(loadedPublication.ID);
                        }
                        if (loadedPublication == null) {
                            loadedPublication = GetPublication(PublicationCategory.Report, chartReportType.ToString());
                        }
                        try {
                            if (loadedPublication != null) {
                                // HandleSavedReport can show an error dialog and still return an
                                // editor. The saved report then opens with its missing people left
                                // unset.
                                UserControl handedSavedReport = HandleSavedReport(loadedPublication);
                                if (handedSavedReport != null) {
                                    if (_editControl == null) {
                                        _editControl = handedSavedReport;
                                        ((IPublishDetailsEditReportView)_editControl).Initializing = true;
                                        WorkItem.Items.Add(_editControl);
                                        ((IPublishDetailsEditReportView)_editControl).LoadSavedReport(loadedPublication);
                                        ((IPublishDetailsEditReportView)_editControl).Initializing = false;
                                        _editControl.Visible = true;
                                    } else if (handedSavedReport.GetType() != _editControl.GetType()) {
                                        _editControl.Visible = false;
                                        _editControl.Dispose();
                                        WorkItem.Items.Remove(_editControl);
                                        _editControl = handedSavedReport;
                                        ((IPublishDetailsEditReportView)_editControl).Initializing = true;
                                        WorkItem.Items.Add(_editControl);
                                        ((IPublishDetailsEditReportView)_editControl).LoadSavedReport(loadedPublication);
                                        ((IPublishDetailsEditReportView)_editControl).Initializing = false;
                                        _editControl.Visible = true;
                                    } else {
                                        ((IPublishDetailsEditReportView)_editControl).LoadSavedReport(loadedPublication);
                                        _editControl.Visible = true;
                                    }
                                    (_editControl as IPublishDetailsEditReportView).Activate();
                                }
                                // Saved index reports hide the side panels even after an editor is
                                // loaded.
                                if (chartReportType == ChartReportType.BookIndex) {
                                    hideRightPanel = true;
                                }
                            }
                        } catch (Exception e) {
                            // Any failure while loading a saved report is logged with event id 602
                            // and shown to the user. It is not thrown further, and the panels are
                            // still shown below.
                            TraceSources.Default.TraceEvent(TraceEventType.Error, 602, e.Message);
                            MessageBox.Show(PublishModule.Properties.Resources.ErrorOpeningSavedReport, PublishModule.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        break;
                }

                // display selected item in bold
                View.SetEditControl(_editControl, reportTypeList.SelectedItem.DisplayableText);

                // Returning here also skips the combined-report prompts below.
                if (hideRightPanel) {
                    HidePublishPanels();
                    return;
                }
                ShowPublishPanels();

                // Don't show the 'Remember' prompt if the settings are currently being loaded
                if (chartReportType == ChartReportType.Ancestor && PublishModule.Properties.Settings.Default.AhnentafelReportCombined_Prompt) {
                    // On the first run the prompt is turned off rather than shown. Otherwise the
                    // choice from the dialog is kept only when it is closed with OK; a cancel
                    // keeps prompting next time.
                    if (FTM.Shared.Settings.Default.IsFirstRunEver) {
                        PublishModule.Properties.Settings.Default.AhnentafelReportCombined_Prompt = false;
                    } else {
                        using (GenealogyReportsCombinedDialog _genealogyReportsCombinedDialog = new GenealogyReportsCombinedDialog(chartReportType)) {
                            if (_genealogyReportsCombinedDialog.ShowDialog() == DialogResult.OK) {
                                PublishModule.Properties.Settings.Default.AhnentafelReportCombined_Prompt = _genealogyReportsCombinedDialog.ShowPrompt;
                            }
                        }
                    }
                } else if (chartReportType == ChartReportType.Descendant && PublishModule.Properties.Settings.Default.DescendantReportCombined_Prompt) {
                    if (FTM.Shared.Settings.Default.IsFirstRunEver) {
                        PublishModule.Properties.Settings.Default.DescendantReportCombined_Prompt = false;
                    } else {
                        using (GenealogyReportsCombinedDialog _genealogyReportsCombinedDialog = new GenealogyReportsCombinedDialog(chartReportType)) {
                            if (_genealogyReportsCombinedDialog.ShowDialog() == DialogResult.OK) {
                                PublishModule.Properties.Settings.Default.DescendantReportCombined_Prompt = _genealogyReportsCombinedDialog.ShowPrompt;
                            }
                        }
                    }
                }
            } else {
                // Attempt to remove the currently active edit control if there is one.
                if (_editControl != null) {
                    _editControl.Visible = false;
                    HidePublishPanels();
                    _editControl.Dispose();
                    WorkItem.Items.Remove(_editControl);
                    _editControl = null;
                }
            }
        }

        private void LoadReportOptionsViewControl(ChartReportType selectedReportType, bool bookMode) {
            Type viewType = ReportUtils.SelectViewForReportType(selectedReportType);

            // Book mode always replaces the editor, even when its class matches.
            if ((_editControl != null && _editControl.GetType() != viewType) || bookMode) {
                // Attempt to remove the currently active edit control if there is one.
                if (_editControl != null) {
                    _editControl.Visible = false;
                    _editControl.Dispose();
                    WorkItem.Items.Remove(_editControl);
                }
                // AddNew is used here to ensure that the object is created through the dependency injection container so
                // that reference to the event broker and all the services are properly wired-up.  Calling the default
                // constructor directly default constructor directly was causing a NullReferenceException when trying to access
                // the event broker property in the OnLoading() method
                _editControl = WorkItem.Items.AddNew(viewType) as UserControl;
                _editControl.Visible = true;
            } else if (_editControl == null) {
                _editControl = WorkItem.Items.AddNew(viewType) as UserControl;
                _editControl.Visible = true;
            } else if (_editControl != null && _editControl.GetType() == viewType) {
                _editControl.Visible = true;
                (_editControl as IPublishDetailsEditReportView).Activate();
            }
        }
        /// <summary>
        /// Code to handle saved chart
        /// </summary>
        /// <param name="editControl"> reference to edit view UI</param>
        /// <returns></returns>
        UserControl HandleSavedChart(UserControl editControl) {
            // A saved chart reuses the chart options editor if it is already loaded. The possibly
            // replaced control is returned, and the caller must store it back in _editControl.
            if (!(editControl is PublishDetailsChartOptionsView)) {
                if (editControl != null) {
                    editControl.Visible = false;
                    editControl.Dispose();
                    WorkItem.Items.Remove(editControl);
                }
                editControl = WorkItem.Items.AddNew<PublishDetailsChartOptionsView>();
                editControl.Visible = true;
            }
            return editControl;
        }
        /// <summary>
        /// Code to handle different types of saved reports
        /// </summary>
        /// <param name="publication">saved report to load</param>
        /// <returns>the UI control based on saved report type</returns>
        private UserControl HandleSavedReport(IPublication publication) {
            IDataService dbManager = WorkItem.Services.Get<IDataService>();
            // The saved XML is turned back into a report object. Its options get the publication
            // ID so that later saves update this publication.
            PersistableReport loadedReport = PersistableReport.Factory(publication.Xml);
            loadedReport.ReportOptions.PublicationID = publication.ID;

            // See if the root person is still valid.
            PersonID rootPersonId = (PersonID)loadedReport.RootPersonId;
            IPerson rootPerson = null;
            // An ID of zero or less means no root person, and no lookup is done.
            if (rootPersonId > 0) {
                rootPerson = dbManager.People.Get(rootPersonId);
            }
            loadedReport.ReportOptions.RootPerson = rootPerson;

            bool err = false;
            if (loadedReport.ReportOptions is SelectedIndividualReportOptions) {
                SelectedIndividualReportOptions sipReport = loadedReport.ReportOptions as SelectedIndividualReportOptions;
                dbManager = WorkItem.Services.Get<IDataService>();
                // See if the selected individuals are still valid
                foreach (int id in sipReport.PersonIds) {
                    if (null == dbManager.People.Get(id)) {
                        err = true;
                        break;
                    }
                }
            }
            // See if loaded report is valid.
            if (!err && rootPerson == null) {
                // Only text items, placeholders, tables of contents and indexes may have no root
                // person. Any other report without one is an error.
                if (!(loadedReport.ReportOptions is TextItemReportOptions || loadedReport.ReportOptions is PlaceholderReportOptions ||
                    loadedReport.ReportOptions is TableOfContentsReportOptions || loadedReport.ReportOptions is IndexReportOptions)) {
                    err = true;
                }
            }
            if (err) {
                MessageBox.Show(PublishModule.Properties.Resources.IndividualNotFound, PublishModule.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Always produce the root person selected on the main UI
            if (rootPerson != null) {
                // The flag in the tuple is passed as false. This event goes out before the editor
                // is returned, so it happens before the editor loads the report.
                PersonSelected.Raise<EventArgs<Tuple<IPerson, bool>>>(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(rootPerson, false)));
            }

            // The editor class is picked from the type stored in the saved report, not from the
            // list selection.
            return (UserControl)Activator.CreateInstance(FTM.UI.PublishModule.Utilities.ReportUtils.SelectViewForReportType(loadedReport.ReportOptions.ChartReportType));
        }

        /// <summary>
        /// Find a particular publication
        /// </summary>
        private IPublication GetPublication(PublicationCategory pubCategory, string name) {
            IPublication pub = null;

            // This returns null, without an error, when the data service is not available.
            if (PublicationManagerAssistant != null) {
                pub = PublicationManagerAssistant.Find(pubCategory, name);
            }
            return pub;
        }
        #endregion Methods

        #region SharedPublishers

        [EventPublication("PersonSelected", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<IPerson, bool>>> PersonSelected;

        #endregion SharedPublishers

        #region Overrides

        public override void OnBuiltUp(String id) {
            // These two handlers drive loading and unloading of the editor. They are removed again
            // in OnTearingDown.
            WorkItem.Activated += new EventHandler(WorkItem_Activated);
            WorkItem.Deactivated += new EventHandler(WorkItem_Deactivated);
        }

        public override void OnTearingDown() {
            WorkItem.Activated -= new EventHandler(WorkItem_Activated);
            WorkItem.Deactivated -= new EventHandler(WorkItem_Deactivated);
        }

        #endregion
    }
}
