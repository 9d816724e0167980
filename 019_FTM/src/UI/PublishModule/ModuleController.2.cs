/*
 * Drives the publish area of the application: it adds a Publish toolbar button and View-menu
 * entry, switches between a collection work item and a details work item, and turns event-broker
 * requests into printed or shared charts and reports. Most report requests follow the same path:
 * an options dialog or prompt for some report types, whose choices are kept in the controller's
 * fields for the next request, then an Init method that takes the preferred options for the report
 * type and fills a report document. SetupBaseReport then copies the shared page settings, and
 * GenerateReport is followed by either a preview dialog or ShareReport. Chart requests instead
 * register chart options, a chart options manager and, when needed, a publication manager
 * assistant on the active work item for the quick-print dialog, and remove them again in a finally
 * block. ReportUtils.Privatize follows the data service's read-only state whenever a database
 * opens or that setting changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using FTM.Charting.Shared.Models;
using FTM.Data.NextDB;
using FTM.Services.DataImport;
using FTM.Sync.Data;
using FTM.UI.Common;
using FTM.UI.PublishModule.Models.ChartOptions;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.Shared.Utils;
using FTM.UI.Extra.Views;
using InstallerLib;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule
{
    /// <summary>
    /// Module-level controller: it owns the CollectionWorkItem and DetailsWorkItem children, keeps
    /// the last-used publish options between requests, and republishes workspace focus events under
    /// publish-specific topics.
    /// </summary>
    public class ModuleController : WorkItemController
    {
        /// <summary>
        /// Last child work item shown, either the collection or the details one. It is null before
        /// the first navigation and again after the database closes, and ViewPublish uses it to
        /// reopen the same view.
        /// </summary>
        private WorkItem _wiActive = null;
        /// <summary>
        /// The button and the menu item stay null in the starter edition, which is why the
        /// activation handlers check them before use.
        /// </summary>
        private ToolStripButton _toolStripButton = null;
        private ToolStripMenuItem _viewMenuItem = null;
        /// <summary>
        /// Generation counts kept across chart requests, starting at 4. The descendant chart reads
        /// and writes _generations too, so a value picked for one chart kind becomes the default
        /// for the other.
        /// </summary>
        private int _generations = 4;
        private int _generationsPerPage = 4;
        /// <summary>
        /// The thumbnail and sources choices are shared by the chart dialogs and the report option
        /// dialogs, so changing one in any dialog changes the default shown by the others.
        /// </summary>
        private bool _includeThumbnails = true;
        private bool _useSilhouettes = true;
        private bool _includePrivateFacts = false;
        private bool _includeSources = false;
        /// <summary>
        /// Read from the program settings once, when the controller is constructed. After that it
        /// changes only through the report options dialogs.
        /// </summary>
        private bool _includeBlended = FTM.Shared.Settings.Default.ShowBlendedFamilies;
        private bool _includeEmptyBranches = true;

        /// <summary>
        /// Publish-specific focus topics. The subscription handlers further down raise them when
        /// the matching generic workspace focus event arrives.
        /// </summary>
        [EventPublication("FocusPublishCollectionCenterView", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> FocusPublishCollectionCenterView;
        [EventPublication("FocusPublishCollectionRightView", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> FocusPublishCollectionRightView;
        [EventPublication("FocusPublishCollectionLeftView", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> FocusPublishCollectionLeftView;

        [EventPublication("FocusPublishDetailsCenterView", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> FocusPublishDetailsCenterView;
        [EventPublication("FocusPublishDetailsRightView", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> FocusPublishDetailsRightView;

        /// <summary>
        /// Hooks activation and deactivation before adding the UI items, so the checked state of
        /// the button and menu item follows whether this work item is active.
        /// </summary>
        public override void Run()
        {
            WorkItem.Activated += new EventHandler(WorkItem_Activated);
            WorkItem.Deactivated += new EventHandler(WorkItem_Deactivated);

            ExtendToolStrip();
            ExtendMenu();
        }

        private void ExtendToolStrip()
        {
            // The starter edition gets no Publish button, and _toolStripButton then stays null.
            if (!RegistryManager.IsStarterEdition)
            {
                _toolStripButton = new ToolStripButton(Properties.Resources.Publish_ViewToolStripText, FTM.Shared.GlobalResources.ToolStripPublish);
                // The initial enabled state copies the command's current status. AddInvoker then
                // wires Click to the Publish_View command, which ViewPublish handles.
                _toolStripButton.Enabled = (WorkItem.Commands["Publish_View"].Status == CommandStatus.Enabled);
                _toolStripButton.ToolTipText = Properties.Resources.Publish_ViewTooltip;

                WorkItem.Commands["Publish_View"].AddInvoker(_toolStripButton, "Click");

                WorkItem.UIExtensionSites["MainToolbar"].Add(_toolStripButton);
            }
        }

        private void ExtendMenu()
        {
            if (!RegistryManager.IsStarterEdition)
            {
                _viewMenuItem = new ToolStripMenuItem(Properties.Resources.Publish_ViewMenuItemText);
                _viewMenuItem.Enabled = (WorkItem.Commands["Publish_View"].Status == CommandStatus.Enabled);
                // Ctrl+6 shortcut. The displayed text is built from the localized Ctrl+ prefix
                // followed by 6.
                _viewMenuItem.ShortcutKeys = (Keys.Control | Keys.D6);
                _viewMenuItem.ShortcutKeyDisplayString = GlobalStrings.CtrlPlus + "6";
                WorkItem.Commands["Publish_View"].AddInvoker(_viewMenuItem, "Click");

                WorkItem.UIExtensionSites["ViewMenu"].Add(_viewMenuItem);
            }
        }

        /// <summary>
        /// Clears the checked marks when this work item loses activation. Both controls are
        /// null-checked because the starter edition never creates them.
        /// </summary>
        private void WorkItem_Deactivated(object sender, System.EventArgs e)
        {
            if (_toolStripButton != null)
            {
                _toolStripButton.Checked = false;
                _toolStripButton.CheckState = CheckState.Unchecked;
            }
            if (_viewMenuItem != null)
                _viewMenuItem.Checked = false;
        }

        /// <summary>
        /// Mirror of WorkItem_Deactivated: it marks both controls as checked while this work item
        /// is active.
        /// </summary>
        private void WorkItem_Activated(object sender, System.EventArgs e)
        {
            if (_toolStripButton != null)
            {
                _toolStripButton.Checked = true;
                _toolStripButton.CheckState = CheckState.Checked;
            }
            if (_viewMenuItem != null)
                _viewMenuItem.Checked = true;
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(Object sender, EventArgs<Common.ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            // e.Data is a flags value. The bitwise test reacts only when the read-only flag is
            // among the changed settings, so other setting changes leave Privatize as it is.
            if ((e.Data & Common.ProgramSettingsInfoChanged.SettingsChanged.DataSourceReadonly) > 0)
            {
                var service = WorkItem.Services.Get<IDataService>();
                // With no data service registered, the null-conditional chain yields true, so
                // Privatize falls back to on.
                ReportUtils.Privatize = service?.IsReadOnly ?? true;
            }
        }

        [EventSubscription("FtmDatabaseOpened", ThreadOption.UserInterface)]
        public void OnFtmDatabaseOpened(Object sender, System.EventArgs e)
        {
            // Recomputed on every database open, since each opened database can differ in
            // read-only state. It uses the same fallback to true when no data service is found.
            var service = WorkItem.Services.Get<IDataService>();
            ReportUtils.Privatize = service?.IsReadOnly ?? true;
        }

        [CommandHandler("Publish_View")]
        public void ViewPublish(Object sender, System.EventArgs e)
        {
            // Reopens the view that was last shown. The collection view opens when nothing has
            // been shown yet, after the database closed, or when the collection was last;
            // otherwise the details view opens. Executing the named commands reaches
            // ViewCollection or ViewDetails through their navigation handlers.
            if (_wiActive == null || _wiActive is ControlledWorkItem<CollectionController>)
                WorkItem.Commands["Publish_ViewCollection"].Execute();
            else // DetailsController...
                WorkItem.Commands["Publish_ViewDetails"].Execute();
        }

        [NavigationHandler("Publish_ViewCollection", typeof(Properties.Resources))]
        public void ViewCollection(Object sender, System.EventArgs e)
        {
            // The child work item is created only on first use and is looked up by its ID
            // afterwards, so repeated navigation reuses one instance. Run is called once, right
            // after creation.
            WorkItem workItem = WorkItem.WorkItems.Get<WorkItem>("CollectionWorkItem");
            if (workItem == null)
            {
                var itemNew = WorkItem.WorkItems.AddNew<ControlledWorkItem<CollectionController>>("CollectionWorkItem");
                itemNew.Run();
                workItem = itemNew;
            }

            InstrumentationTracer.TraceEvent(TraceEventType.Information, 5, "Publish.NavCollection");

            // _wiActive is set before activation, so ViewPublish and OnSavedPublicationChanged
            // compare against the view now being shown.
            _wiActive = workItem;
            workItem.Activate();
        }

        [NavigationHandler("Publish_ViewDetails", typeof(Properties.Resources))]
        public void ViewDetails(Object sender, System.EventArgs e)
        {
            // Same lazy creation as ViewCollection, but for the details work item under its own
            // ID.
            WorkItem workItem = WorkItem.WorkItems.Get<WorkItem>("DetailsWorkItem");
            if (workItem == null)
            {
                var itemNew = WorkItem.WorkItems.AddNew<ControlledWorkItem<DetailsController>>("DetailsWorkItem");
                itemNew.Run();
                workItem = itemNew;
            }

            InstrumentationTracer.TraceEvent(TraceEventType.Information, 5, "Publish.NavDetail");

            _wiActive = workItem;
            workItem.Activate();
        }

        [EventSubscription("PublicationUpdatedToDatabase", ThreadOption.UserInterface)]
        public void OnSavedPublicationChanged(Object sender, EventArgs<IPublication> eventArgs)
        {
            // A saved publication sends the user back to the collection view only when the details
            // view is the one showing. The comparison is by reference against the registered
            // DetailsWorkItem. ViewCollection does not read its arguments, so null is passed.
            if (_wiActive != null && _wiActive == WorkItem.WorkItems.Get<WorkItem>("DetailsWorkItem"))
            {
                ViewCollection(sender, null);
            }
        }

        [EventSubscription("FtmDatabaseClosed", ThreadOption.UserInterface)]
        public void OnFtmDatabaseClosed(Object sender, System.EventArgs eventArgs)
        {
            // Clearing _wiActive first makes the next Publish_View open the collection view. Each
            // child work item is terminated when present; either one may be absent if that view
            // was never opened.
            _wiActive = null;
            WorkItem workItem = WorkItem.WorkItems.Get("CollectionWorkItem");
            if (workItem != null)
                workItem.Terminate();

            workItem = WorkItem.WorkItems.Get("DetailsWorkItem");
            if (workItem != null)
                workItem.Terminate();
        }

        /// <summary>
        /// Each of these five handlers forwards one generic workspace focus event under its publish
        /// topic, passing this controller as sender and null event args.
        /// </summary>
        [EventSubscription("FocusCollectionWorkspaceCenter", ThreadOption.UserInterface)]
        public void OnFocusCollectionWorkspaceCenter(Object sender, System.EventArgs eventArgs)
        {
            FocusPublishCollectionCenterView.Raise(this, null);
        }

        [EventSubscription("FocusCollectionWorkspaceRight", ThreadOption.UserInterface)]
        public void OnFocusCollectionWorkspaceRight(Object sender, System.EventArgs eventArgs)
        {
            FocusPublishCollectionRightView.Raise(this, null);
        }

        [EventSubscription("FocusCollectionWorkspaceLeft", ThreadOption.UserInterface)]
        public void OnFocusCollectionWorkspaceLeft(Object sender, System.EventArgs eventArgs)
        {
            FocusPublishCollectionLeftView.Raise(this, null);
        }

        [EventSubscription("FocusDetailsWorkspaceCenter", ThreadOption.UserInterface)]
        public void OnFocusDetailsWorkspaceCenter(Object sender, System.EventArgs eventArgs)
        {
            FocusPublishDetailsCenterView.Raise(this, null);
        }

        [EventSubscription("FocusDetailsWorkspaceRightBottom", ThreadOption.UserInterface)]
        public void OnFocusDetailsWorkspaceRightBottom(Object sender, System.EventArgs eventArgs)
        {
            FocusPublishDetailsRightView.Raise(this, null);
        }

        /// <summary>
        /// Copies the settings shared by every report type from the options onto the report: title,
        /// footer parts, item inclusion, fonts, preparer info, paper kind, margins, orientation and
        /// printer. Each Init method calls it before setting report-specific properties, and
        /// several then overwrite Title again.
        /// </summary>
        private void SetupBaseReport(BaseReport report, BaseReportOptions reportOptions)
        {
            report.ShowReportTitleOnEveryPage = reportOptions.ShowReportTitleOnEveryPage;
            report.ShowFooter = reportOptions.ShowFooter;
            report.FooterIncludePrintTime = reportOptions.FooterIncludePrintTime;
            report.FooterIncludePageNumber = reportOptions.FooterIncludePageNumber;
            report.FooterIncludePrintDate = reportOptions.FooterIncludePrintDate;
            report.ItemsToIncludeOptions = reportOptions.ItemsToIncludeOptions;
            report.FontOptions = reportOptions.FontOptions;
            report.Title = reportOptions.ReportTitle;
            // Submitter info comes from the data service's settings, so the registered
            // IDataService must be a FTM.Data.DataManager here.
            report.SubmitterInfo = (WorkItem.Services.Get<IDataService>() as FTM.Data.DataManager).Settings.SubmitterInfo;
            report.ShowPreparerInfo = reportOptions.IncludePreparerInfo;
            report.PaperKind = reportOptions.PrintOptions.PaperSize.Kind;
            report.Margins = reportOptions.Margins;
            report.Landscape = reportOptions.Landscape;
            report.PrinterName = reportOptions.PrinterName;
        }

        /// <summary>
        /// Opens the preview dialog over the report's printing system with either send actions
        /// (send true) or export actions (send false). Every caller runs GenerateReport first, so
        /// the dialog shows a document that has already been built.
        /// </summary>
        private void ShareReport(DevExpress.XtraReports.UI.XtraReport report, bool send)
        {
            using (var previewDialog = new ReportPreviewDialog(report.PrintingSystem))
            {
                if (send)
                {
                    previewDialog.DisplaySendOptions();
                }
                else
                {
                    previewDialog.DisplayExportOptions();
                }
                previewDialog.ShowDialog();
            }
        }

        /// <summary>
        /// The event's person argument is not used. The chart is rooted at the person stored under
        /// SelectedPerson in the root work item's state.
        /// </summary>
        [EventSubscription("Publish_PedigreeChart", ThreadOption.UserInterface)]
        public void OnPublish_PedigreeChart(Object sender, EventArgs<IPerson> e)
        {
            using (var dialog = new PublishPedigreeOptionsDialog())
            {
                // The dialog is filled with the remembered values. Cancelling returns before any
                // work item is touched, and only on OK are the choices written back to the fields
                // for the next request.
                dialog.ShowPedigreeOptions = true;
                dialog.Generations = _generations;
                dialog.GenerationsPerPage = _generationsPerPage;
                dialog.IncludeThumbnails = _includeThumbnails;
                dialog.UseSilhouettes = _useSilhouettes;
                dialog.IncludeSources = _includeSources;
                dialog.IncludeEmptyBranches = _includeEmptyBranches;

                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                _generations = dialog.Generations;
                _generationsPerPage = dialog.GenerationsPerPage;
                _includeThumbnails = dialog.IncludeThumbnails;
                _useSilhouettes = dialog.UseSilhouettes;
                _includeSources = dialog.IncludeSources;
                _includeEmptyBranches = dialog.IncludeEmptyBranches;
            }

            // These are declared as null outside the try, so the finally block can tell which of
            // them were created before a failure and undo only those.
            StandardPedigreeQuickPrintDialog printDialog = null;
            ChartOptionsManager chartMgr = null;
            BasicChartOptions chartOptions = null;
            // The chart objects are registered on the currently active work item, not on this
            // controller's work item, so the quick-print dialog built there by AddNew shares a
            // container with them. The activation service must be a WorkItemActivationService for
            // this cast to yield a value.
            WorkItem localWorkItem = (WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService).ActiveWorkItem;
            bool assistantLoaded = false;

            try
            {
                IPerson root = (IPerson)localWorkItem.RootWorkItem.State["SelectedPerson"];

                // Returns true only when this call created the assistant. The flag makes the
                // finally block remove an assistant set up here and leave an existing one in
                // place.
                assistantLoaded = LoadPublicationManagerAssistant(localWorkItem);

                chartMgr = new FTM.UI.PublishModule.Models.ChartOptions.ChartOptionsManager();

                // Starts from the standard pedigree defaults, then sets generous spacing, fixed
                // image and poster node sizes, and the user's dialog choices.
                chartOptions = BasicChartOptions.GenerateStandardPedigreeChartOptions(true);
                chartOptions.Spacing = Spacing.Generous;

                chartOptions.RootPerson = root;
                chartOptions.Generations = _generations;
                chartOptions.GenerationsPerPage = _generationsPerPage;
                chartOptions.DrawPersonImage = _includeThumbnails;
                chartOptions.DrawSilhouetteImage = _useSilhouettes;
                chartOptions.ImageSize = new System.Drawing.SizeF(0.5f, 0.5f);
                chartOptions.PersonNodeSizeForPoster = new System.Drawing.SizeF(2.25f, 1.5f);
                chartOptions.UseThumbnailImage = true;
                chartOptions.IncludeEmptyNodes = _includeEmptyBranches;
                chartOptions.SourcesInclude = _includeSources;

                // The options object is added to the work item and to the manager, whose
                // SelectedType becomes this chart's type. The manager itself is registered under
                // the ID ChartOptionsManager.
                localWorkItem.Items.Add(chartOptions);
                chartMgr.Add(chartOptions);
                chartMgr.SelectedType = chartOptions.ChartReportType;

                localWorkItem.Items.Add(chartMgr, "ChartOptionsManager");

                // AddNew creates the dialog inside the active work item under a fixed ID. It is
                // shown modally over the main form, so the finally block runs only after the
                // dialog closes.
                printDialog = localWorkItem.Items.AddNew<StandardPedigreeQuickPrintDialog>("StandardPedigreeQuickPrintDialog");
                printDialog.ChartOptions = chartOptions;
                printDialog.ShowDialog(FTMApplicationContext.Instance.MainForm);
            }
            finally
            {
                // The dialog and the chart options are removed from the work item and disposed,
                // while the manager is only removed. The assistant is removed only if this call
                // loaded it. Because this is a finally block, the cleanup also runs when building
                // or showing the chart throws.
                if (printDialog != null)
                {
                    localWorkItem.Items.Remove(printDialog);
                    printDialog.Dispose();
                }
                if (chartMgr != null)
                {
                    localWorkItem.Items.Remove(chartMgr);
                }
                if (chartOptions != null)
                {
                    localWorkItem.Items.Remove(chartOptions);
                    chartOptions.Dispose();
                }
                if (assistantLoaded)
                {
                    RemovePublicationManagerAssistant(localWorkItem);
                }
            }
        }

        /// <summary>
        /// Same flow as the pedigree chart, but with descendant defaults. The dialog hides the
        /// pedigree-only settings, so generations per page and empty branches keep their remembered
        /// values and are not read back.
        /// </summary>
        [EventSubscription("Publish_DescendantChart", ThreadOption.UserInterface)]
        public void OnPublish_DescendantChart(Object sender, EventArgs<IPerson> e)
        {
            using (var dialog = new PublishPedigreeOptionsDialog())
            {
                dialog.ShowPedigreeOptions = false;
                dialog.Generations = _generations;
                dialog.IncludeThumbnails = _includeThumbnails;
                dialog.UseSilhouettes = _useSilhouettes;
                dialog.IncludeSources = _includeSources;

                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                _generations = dialog.Generations;
                _includeThumbnails = dialog.IncludeThumbnails;
                _useSilhouettes = dialog.UseSilhouettes;
                _includeSources = dialog.IncludeSources;
            }

            StandardPedigreeQuickPrintDialog printDialog = null;
            ChartOptionsManager chartMgr = null;
            BasicChartOptions chartOptions = null;
            WorkItem localWorkItem = (WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService).ActiveWorkItem;
            bool assistantLoaded = false;

            try
            {
                IPerson root = (IPerson)localWorkItem.RootWorkItem.State["SelectedPerson"];

                assistantLoaded = LoadPublicationManagerAssistant(localWorkItem);

                chartMgr = new FTM.UI.PublishModule.Models.ChartOptions.ChartOptionsManager();

                chartOptions = BasicChartOptions.GenerateDescendantChartOptions(true);
                // The item-inclusion settings are taken from a freshly generated standard pedigree
                // options object, so both chart kinds include the same items.
                chartOptions.ItemsToIncludeOptions = BasicChartOptions.GenerateStandardPedigreeChartOptions(true).ItemsToIncludeOptions;
                chartOptions.Spacing = Spacing.Normal;

                chartOptions.RootPerson = root;
                // The shared _generations value feeds DescendantsGenerations here. For example,
                // choosing 6 in the pedigree dialog makes 6 the default descendant depth next
                // time.
                chartOptions.DescendantsGenerations = _generations;
                chartOptions.DrawPersonImage = _includeThumbnails;
                chartOptions.DrawSilhouetteImage = _useSilhouettes;
                chartOptions.ImageSize = new System.Drawing.SizeF(0.5f, 0.5f);
                // Poster nodes are smaller than on the pedigree chart (1.5 by 1 against 2.25 by
                // 1.5), and AllBoxesSameSize is off, so boxes can differ in size.
                chartOptions.PersonNodeSizeForPoster = new System.Drawing.SizeF(1.5f, 1f);
                chartOptions.AllBoxesSameSize = false;
                chartOptions.UseThumbnailImage = true;
                chartOptions.SourcesInclude = _includeSources;

                localWorkItem.Items.Add(chartOptions);
                chartMgr.Add(chartOptions);
                chartMgr.SelectedType = chartOptions.ChartReportType;

                localWorkItem.Items.Add(chartMgr, "ChartOptionsManager");

                printDialog = localWorkItem.Items.AddNew<StandardPedigreeQuickPrintDialog>("StandardPedigreeQuickPrintDialog");
                printDialog.ChartOptions = chartOptions;
                printDialog.ShowDialog(FTMApplicationContext.Instance.MainForm);
            }
            finally
            {
                // Same cleanup order and ownership rules as the pedigree chart.
                if (printDialog != null)
                {
                    localWorkItem.Items.Remove(printDialog);
                    printDialog.Dispose();
                }
                if (chartMgr != null)
                {
                    localWorkItem.Items.Remove(chartMgr);
                }
                if (chartOptions != null)
                {
                    localWorkItem.Items.Remove(chartOptions);
                    chartOptions.Dispose();
                }
                if (assistantLoaded)
                {
                    RemovePublicationManagerAssistant(localWorkItem);
                }
            }
        }

        /// <summary>
        /// Makes a publication manager assistant available to the chart dialog. Root work item
        /// state acts as the marker: when it already holds an assistant, nothing changes and false
        /// is returned. Otherwise any leftover item with the same ID on the local work item is
        /// removed first, so the Add below does not meet an existing ID. A new assistant over the
        /// data service's publications is then registered there and stored in root state, and true
        /// is returned.
        /// </summary>
        private bool LoadPublicationManagerAssistant(WorkItem localWorkItem)
        {
            bool loaded = false;
            var assistant = localWorkItem.RootWorkItem.State["PublicationManagerAssistant"] as PublicationManagerAssistant;
            if (assistant == null)
            {
                if (localWorkItem.Items.Contains("PublicationManagerAssistant"))
                {
                    localWorkItem.Items.Remove(localWorkItem.Items["PublicationManagerAssistant"]);
                }

                assistant = new PublicationManagerAssistant(localWorkItem.Services.Get<IDataService>().Publications);
                localWorkItem.Items.Add(assistant, "PublicationManagerAssistant");
                localWorkItem.RootWorkItem.State["PublicationManagerAssistant"] = assistant;
                loaded = true;
            }
            return loaded;
        }

        /// <summary>
        /// Undoes LoadPublicationManagerAssistant. It removes the registered item if present and
        /// sets the root state entry to null, so the next load creates a fresh assistant. When root
        /// state holds no assistant it does nothing.
        /// </summary>
        private void RemovePublicationManagerAssistant(WorkItem localWorkItem)
        {
            var assistant = localWorkItem.RootWorkItem.State["PublicationManagerAssistant"] as PublicationManagerAssistant;
            if (assistant != null)
            {
                if (localWorkItem.Items.Contains("PublicationManagerAssistant"))
                {
                    localWorkItem.Items.Remove(localWorkItem.Items["PublicationManagerAssistant"]);
                }
                localWorkItem.RootWorkItem.State["PublicationManagerAssistant"] = null;
            }
        }

        /// <summary>
        /// InitFGSReport returns null when the user cancels its options dialog. A using statement
        /// accepts null and then skips Dispose, so the inner check only guards report generation
        /// and the preview.
        /// </summary>
        [EventSubscription("Publish_FamilyGroupSheet", ThreadOption.UserInterface)]
        public void OnPublish_FamilyGroupSheet(Object sender, EventArgs<FamilyInfo> e)
        {
            using (FGSReport report = InitFGSReport(e.Data))
            {
                if (report != null)
                {
                    report.GenerateReport();
                    using (var previewDialog = new ReportPreviewDialog(report.PrintingSystem))
                        previewDialog.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Item1 is the family and Item2 selects send (true) or export (false) in ShareReport.
        /// </summary>
        [EventSubscription("Publish_Share_FamilyGroupSheet", ThreadOption.UserInterface)]
        public void OnPublish_Share_FamilyGroupSheet(Object sender, FTM.Shared.EventArgs<Tuple<FamilyInfo, bool>> e)
        {
            using (FGSReport report = InitFGSReport(e.Data.Item1))
            {
                if (report != null)
                {
                    report.GenerateReport();
                    ShareReport(report, e.Data.Item2);
                }
            }
        }

        /// <summary>
        /// Builds a family group sheet in this order: the options dialog (null on cancel), the
        /// preferred FGS options with focus person and spouse, the user's choices copied onto the
        /// options, the base report setup, and finally a generated FGSFamily attached as the
        /// report's data.
        /// </summary>
        private FGSReport InitFGSReport(FamilyInfo info)
        {
            using (PublishReportOptionsDialog reportOptionsDlg = new PublishReportOptionsDialog())
            {
                reportOptionsDlg.ShowThumbnails = _includeThumbnails;
                reportOptionsDlg.ShowBlended = _includeBlended;
                reportOptionsDlg.IncludePrivateFacts = _includePrivateFacts;
                reportOptionsDlg.IncludeSources = _includeSources;

                // Cancel returns before any field changes, so a cancelled dialog leaves the
                // remembered choices as they were.
                if (reportOptionsDlg.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }

                _includeThumbnails = reportOptionsDlg.ShowThumbnails;
                _includeBlended = reportOptionsDlg.ShowBlended;
                _includePrivateFacts = reportOptionsDlg.IncludePrivateFacts;
                _includeSources = reportOptionsDlg.IncludeSources;
            }

            var idService = WorkItem.Services.Get<IDataService>();
            var fgsOptions = InitFGSReportOptions(info);

            fgsOptions.IDataService = idService;
            fgsOptions.ShowBlendedFamilies = _includeBlended;
            // The LDS section follows the program setting, and silhouettes are always on for this
            // report whatever _useSilhouettes holds.
            fgsOptions.IncludeLDSSection = FTM.Shared.Settings.Default.LDSSupport;
            fgsOptions.IncludeThumbnails = _includeThumbnails;
            fgsOptions.UseSilhouettes = true;
            // Private facts and sources go into the options' item-inclusion settings, which
            // SetupBaseReport then hands to the report as ItemsToIncludeOptions.
            fgsOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts = _includePrivateFacts;
            fgsOptions.ItemsToIncludeOptions.CitationsInclude = _includeSources;


            FGSReport report = new FGSReport();
            SetupBaseReport((BaseReport)report, fgsOptions);
            report.IncludeOtherSpouses = fgsOptions.IncludeOtherSpouses;
            report.IncludeThumbnails = fgsOptions.IncludeThumbnails;
            report.UseSilhouettes = fgsOptions.UseSilhouettes;
            report.IncludeSectionDividers = fgsOptions.IncludeSectionDividers;
            report.ViewBlendedIcon = fgsOptions.ShowBlendedFamilies;

            // The family data is generated from the options before it is attached, so the report
            // receives an FGSFamily that is already filled.
            var fgsDoc = new FGSFamily(fgsOptions, idService);
            fgsDoc.GenerateData();
            report.Family = fgsDoc;

            report.DataManager = idService;
            report.Title = fgsOptions.ReportTitle;
            return report;
        }

        /// <summary>
        /// Works out the spouse as the side of the union that is not the focus person. Example:
        /// with Primary A and Secondary B, focus A gives spouse B and focus B gives spouse A. With
        /// no union, or with a focus person on neither side, the spouse stays null. The preferred
        /// options are expected to be FamilyGroupSheetReportOptions, and RootPerson and Spouse are
        /// set on them.
        /// </summary>
        private FamilyGroupSheetReportOptions InitFGSReportOptions(FamilyInfo info)
        {
            IPerson focusPerson = info.FocusPerson;
            IPerson spouse = null;
            //Find a relationship that contains this person and is a marriage type, the spouse is recorded in this relationship
            IRelationship relationship = info.Union;
            if (relationship != null)
            {
                // Each side is null-checked before Equals, so a relationship with only one side
                // filled is still handled.
                if (relationship.Primary != null && relationship.Primary.Equals(focusPerson))
                {
                    spouse = relationship.Secondary;
                }
                else if (relationship.Secondary != null && relationship.Secondary.Equals(focusPerson))
                {
                    spouse = relationship.Primary;
                }
            }


            var settings = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.FamilyGroupSheet, WorkItem.Services.Get<IDataService>());
            var fgsOptions = settings as FamilyGroupSheetReportOptions;
            fgsOptions.RootPerson = focusPerson;
            fgsOptions.Spouse = spouse;
            return fgsOptions;
        }

        [EventSubscription("Publish_FamilyViewReport", ThreadOption.UserInterface)]
        public void OnPublish_FamilyViewReport(Object sender, EventArgs<Tuple<IPerson, IRelationship>> e)
        {
            using (FamilyViewReport report = InitFamilyViewReport(e.Data.Item1, e.Data.Item2))
            {
                if (report != null)
                {
                    report.GenerateReport();
                    using (var previewDialog = new ReportPreviewDialog(report.PrintingSystem))
                        previewDialog.ShowDialog();
                }
            }
        }

        [EventSubscription("Publish_Share_FamilyViewReport", ThreadOption.UserInterface)]
        public void OnPublish_Share_FamilyViewReport(Object sender, EventArgs<Tuple<IPerson, IRelationship, bool>> e)
        {
            using (FamilyViewReport report = InitFamilyViewReport(e.Data.Item1, e.Data.Item2))
            {
                if (report != null)
                {
                    report.GenerateReport();
                    ShareReport(report, e.Data.Item3);
                }
            }
        }

        /// <summary>
        /// The family view dialog hides the private-fact and source options. Only thumbnails and
        /// blended families are read back, and the other remembered fields stay untouched.
        /// </summary>
        private FamilyViewReport InitFamilyViewReport(IPerson person, IRelationship relationship)
        {
            using (PublishReportOptionsDialog reportOptionsDlg = new PublishReportOptionsDialog())
            {
                reportOptionsDlg.ShowThumbnails = _includeThumbnails;
                reportOptionsDlg.ShowBlended = _includeBlended;
                reportOptionsDlg.ShowPrivateFactsOptions = false;
                reportOptionsDlg.ShowSourcesOptions = false;

                if (reportOptionsDlg.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }

                _includeThumbnails = reportOptionsDlg.ShowThumbnails;
                _includeBlended = reportOptionsDlg.ShowBlended;
            }

            var dataService = WorkItem.Services.Get<IDataService>();
            // The preferred options are cast directly to FamilyViewReportOptions. The person and
            // relationship from the event then select which family is shown.
            var options = ((FamilyViewReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.FamilyView, WorkItem.Services.Get<IDataService>()));
            options.RootPerson = person;
            options.Relationship = relationship;
            options.IncludeThumbnails = _includeThumbnails;
            options.ShowBlendedFamilies = _includeBlended;

            // The document generates XML data from the options, and the report object receives
            // only that XML plus display flags.
            var report = new FamilyViewReportDocument(options, dataService);
            report.GenerateData();
            var reportRs = new FamilyViewReport();
            SetupBaseReport((BaseReport)reportRs, options);
            reportRs.DataManager = WorkItem.Services.Get<IDataService>();
            // AutoAdjustFonts and the other display flags are read from the same options that
            // SetupBaseReport copied.
            reportRs.AutoAdjustFonts = options.AutoAdjustFonts; // This is already on options and part of base
            reportRs.IncludeThumbnails = options.IncludeThumbnails;
            reportRs.ShowBlendedFamilies = options.ShowBlendedFamilies;
            reportRs.ReportXml = report.ReportXml;
            return reportRs;
        }

        [EventSubscription("Publish_IndividualReportReport", ThreadOption.UserInterface)]
        public void OnPublish_IndividualReport(Object sender, EventArgs<IPerson> e)
        {
            using (IndividualReport report = InitIndividualReport(e.Data))
            {
                if (report != null)
                {
                    report.GenerateReport();
                    using (var previewDialog = new ReportPreviewDialog(report.PrintingSystem))
                        previewDialog.ShowDialog();
                }
            }
        }

        [EventSubscription("Publish_Share_IndividualReport", ThreadOption.UserInterface)]
        public void OnPublish_Share_IndividualReport(Object sender, EventArgs<Tuple<IPerson, bool>> e)
        {
            using (IndividualReport report = InitIndividualReport(e.Data.Item1))
            {
                if (report != null)
                {
                    report.GenerateReport();
                    ShareReport(report, e.Data.Item2);
                }
            }
        }

        /// <summary>
        /// Same dialog pattern as the family group sheet, with all four choices read back. Private
        /// facts and sources go into the item-inclusion settings, and thumbnails go into
        /// ShowIndThumbnail.
        /// </summary>
        private IndividualReport InitIndividualReport(IPerson person)
        {
            var dataService = WorkItem.Services.Get<IDataService>();

            using (PublishReportOptionsDialog reportOptionsDlg = new PublishReportOptionsDialog())
            {
                reportOptionsDlg.ShowThumbnails = _includeThumbnails;
                reportOptionsDlg.ShowBlended = _includeBlended;
                reportOptionsDlg.IncludePrivateFacts = _includePrivateFacts;
                reportOptionsDlg.IncludeSources = _includeSources;

                if (reportOptionsDlg.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }

                _includeThumbnails = reportOptionsDlg.ShowThumbnails;
                _includeBlended = reportOptionsDlg.ShowBlended;
                _includePrivateFacts = reportOptionsDlg.IncludePrivateFacts;
                _includeSources = reportOptionsDlg.IncludeSources;
            }

            var options = ((IndividualReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.IndividualReport, WorkItem.Services.Get<IDataService>()));
            options.RootPerson = person;
            options.ShowIndThumbnail = _includeThumbnails;
            options.ShowBlendedFamilies = _includeBlended;
            options.ItemsToIncludeOptions.FactsIncludePrivateFacts = _includePrivateFacts;
            options.ItemsToIncludeOptions.CitationsInclude = _includeSources;

            var reportDoc = new IndividualReportDocument(options, dataService);
            reportDoc.GenerateData();
            var reportRs = new IndividualReport();
            SetupBaseReport((BaseReport)reportRs, options);
            reportRs.DataManager = WorkItem.Services.Get<IDataService>();
            reportRs.ShowThumbnail = options.ShowIndThumbnail;
            // Chronological sorting comes from the stored preferred options; no dialog here sets
            // it.
            reportRs.UseChronologicalSort = options.UseChronologicalOrder;
            reportRs.ShowBlendedIcon = options.ShowBlendedFamilies;
            reportRs.ReportXml = reportDoc.ReportXml;
            return reportRs;
        }

        [EventSubscription("Publish_OutlineDescendantReport", ThreadOption.UserInterface)]
        public void OnPublish_OutlineDescendantReport(Object sender, EventArgs<IPerson> e)
        {
            using (OutlineDescendantReport report = InitOutlineDescendantReport(e.Data))
            {
                if (report != null)
                {
                    report.GenerateReport();
                    using (var previewDialog = new ReportPreviewDialog(report.PrintingSystem))
                        previewDialog.ShowDialog();
                }
            }
        }

        [EventSubscription("Publish_Share_OutlineDescendantReport", ThreadOption.UserInterface)]
        public void OnPublish_Share_OutlineDescendantReport(Object sender, EventArgs<Tuple<IPerson, bool>> e)
        {
            using (OutlineDescendantReport report = InitOutlineDescendantReport(e.Data.Item1))
            {
                if (report != null)
                {
                    report.GenerateReport();
                    ShareReport(report, e.Data.Item2);
                }
            }
        }

        /// <summary>
        /// The outline descendant report has no options dialog and does not return null. The indent
        /// character, characters per indent and generation numbering come straight from the
        /// preferred options.
        /// </summary>
        private OutlineDescendantReport InitOutlineDescendantReport(IPerson person)
        {
            var dataService = WorkItem.Services.Get<IDataService>();
            var options = ((OutlineDescendantReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.OutlineDescendant, WorkItem.Services.Get<IDataService>()));
            options.RootPerson = person;

            var report = new OutlineDescendantReportDocument(options, dataService);
            report.GenerateData();
            var reportRs = new OutlineDescendantReport();
            reportRs.IndentChar = options.IndentCharacter;
            reportRs.NumberOfLeadingCharacters = options.NumberOfCharactersPerIndent;
            reportRs.ShowNumbers = options.IncludeGenNumber;
            SetupBaseReport((BaseReport)reportRs, options);
            reportRs.DataManager = dataService;
            reportRs.ReportXml = report.ReportXml;
            return reportRs;
        }

        [EventSubscription("Publish_OutlineAncestorReport", ThreadOption.UserInterface)]
        public void OnPublish_OutlineAncestorReport(Object sender, EventArgs<IPerson> e)
        {
            using (OutlineDescendantReport report = InitOutlineAncestorReport(e.Data))
            {
                if (report != null)
                {
                    report.GenerateReport();
                    using (var previewDialog = new ReportPreviewDialog(report.PrintingSystem))
                        previewDialog.ShowDialog();
                }
            }
        }

        [EventSubscription("Publish_Share_OutlineAncestorReport", ThreadOption.UserInterface)]
        public void OnPublish_Share_OutlineAncestorReport(Object sender, EventArgs<Tuple<IPerson, bool>> e)
        {
            using (OutlineDescendantReport report = InitOutlineAncestorReport(e.Data.Item1))
            {
                if (report != null)
                {
                    report.GenerateReport();
                    ShareReport(report, e.Data.Item2);
                }
            }
        }

        /// <summary>
        /// The ancestor outline reuses the OutlineDescendantReport layout with an
        /// OutlineAncestorReportDocument as its data, so the two differ only in document and
        /// options type.
        /// </summary>
        private OutlineDescendantReport InitOutlineAncestorReport(IPerson person)
        {
            var dataService = WorkItem.Services.Get<IDataService>();
            var options = ((OutlineAncestorReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.OutlineAncestor, WorkItem.Services.Get<IDataService>()));
            options.RootPerson = person;

            var report = new OutlineAncestorReportDocument(options, dataService);
            report.GenerateData();
            var reportRs = new OutlineDescendantReport();
            reportRs.IndentChar = options.IndentCharacter;
            reportRs.NumberOfLeadingCharacters = options.NumberOfCharactersPerIndent;
            reportRs.ShowNumbers = options.IncludeGenNumber;
            SetupBaseReport((BaseReport)reportRs, options);
            reportRs.DataManager = dataService;
            reportRs.ReportXml = report.ReportXml;
            return reportRs;
        }

        [EventSubscription("Publish_PhotoAlbumReport", ThreadOption.UserInterface)]
        public void OnPublish_PhotoAlbumReport(Object sender, EventArgs<IPerson> e)
        {
            // Photo album and the reports after it have no options dialog, so their Init methods
            // return a report rather than null, and these handlers do not test for null.
            using (PhotoAlbumReport report = InitPhotoAlbumReport(e.Data))
            {
                report.GenerateReport();
                using (var previewDialog = new ReportPreviewDialog(report.PrintingSystem))
                    previewDialog.ShowDialog();
            }
        }

        [EventSubscription("Publish_Share_PhotoAlbumReport", ThreadOption.UserInterface)]
        public void OnPublish_Share_PhotoAlbumReport(Object sender, EventArgs<Tuple<IPerson, bool>> e)
        {
            using (PhotoAlbumReport report = InitPhotoAlbumReport(e.Data.Item1))
            {
                report.GenerateReport();
                ShareReport(report, e.Data.Item2);
            }
        }

        /// <summary>
        /// UsePersonPhotos is false, so the album uses media items rather than person photos. The
        /// document's MediaList and photos-per-row count are passed to the report after the data is
        /// generated.
        /// </summary>
        private PhotoAlbumReport InitPhotoAlbumReport(IPerson person)
        {
            var reportRs = new PhotoAlbumReport();
            var options = (ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.PhotoAlbum, WorkItem.Services.Get<IDataService>()) as PhotoAlbumReportOptions);
            options.RootPerson = person;
            options.UsePersonPhotos = false;

            var doc = new PhotoAlbumReportDocument(options, WorkItem.Services.Get<IDataService>());
            doc.GenerateData();
            SetupBaseReport((BaseReport)reportRs, options);
            reportRs.ReportXml = doc.ReportXml;
            reportRs.Title = options.ReportTitle;
            reportRs.PhotosPerRow = options.PhotosPerRow;
            reportRs.MediaList = doc.MediaList;

            return reportRs;
        }

        /// <summary>
        /// The print path takes a kinship and uses the first InitRelationshipReport overload. The
        /// share handler below passes two people and uses the second one.
        /// </summary>
        [EventSubscription("Publish_RelationshipReport", ThreadOption.UserInterface)]
        public void OnPublish_RelationshipReport(Object sender, EventArgs<IKinship> e)
        {
            using (RelationshipReport report = InitRelationshipReport(e.Data))
            {
                report.GenerateReport();
                using (var previewDialog = new ReportPreviewDialog(report.PrintingSystem))
                    previewDialog.ShowDialog();
            }
        }

        [EventSubscription("Publish_Share_RelationshipReport", ThreadOption.UserInterface)]
        public void OnPublish_Share_RelationshipReport(Object sender, EventArgs<Tuple<IPerson, IPerson, bool>> e)
        {
            using (RelationshipReport report = InitRelationshipReport(e.Data.Item1, e.Data.Item2))
            {
                report.GenerateReport();
                ShareReport(report, e.Data.Item3);
            }
        }

        /// <summary>
        /// With a kinship, its Ego and Other become the from and to persons through an as cast, so
        /// a side that is not an IPerson becomes null. With a null kinship, the options keep
        /// whatever people the preferred options already held. The title is generated from the from
        /// person instead of being read from the options.
        /// </summary>
        private RelationshipReport InitRelationshipReport(IKinship kinship)
        {
            var options = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.Relationship, WorkItem.Services.Get<IDataService>()) as RelationshipReportOptions;
            if (kinship != null)
            {
                options.Kinship = kinship;
                options.FromPerson = kinship.Ego as IPerson;
                options.ToPerson = kinship.Other as IPerson;
            }

            var report = new RelationshipReport();
            SetupBaseReport((BaseReport)report, options);

            report.FromPerson = options.FromPerson;
            report.ToPerson = options.ToPerson;
            report.ShowRelationship = options.ShowLabel;
            report.ShowThumbnail = options.ShowThumbnail;
            report.ShowCivilCanon = options.IncludeCivilCanon;

            var reportDoc = new RelationshipReportDocument(options, WorkItem.Services.Get<IDataService>());
            reportDoc.GenerateData();
            report.Title = options.GenerateReportTitle(options.FromPerson);
            report.DataManager = WorkItem.Services.Get<IDataService>();
            report.ReportXml = reportDoc.ReportXml;
            return report;
        }

        /// <summary>
        /// Person-pair overload. No kinship is set, and the title is the stored ReportTitle rather
        /// than one generated from the from person.
        /// </summary>
        private RelationshipReport InitRelationshipReport(IPerson fromPerson, IPerson toPerson)
        {
            var dataService = WorkItem.Services.Get<IDataService>();

            var options = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.Relationship, dataService) as RelationshipReportOptions;
            options.FromPerson = fromPerson;
            options.ToPerson = toPerson;

            var report = new RelationshipReport();
            SetupBaseReport((BaseReport)report, options);

            report.FromPerson = options.FromPerson;
            report.ToPerson = options.ToPerson;
            report.ShowRelationship = options.ShowLabel;
            report.ShowThumbnail = options.ShowThumbnail;
            report.ShowCivilCanon = options.IncludeCivilCanon;

            var reportDoc = new RelationshipReportDocument(options, WorkItem.Services.Get<IDataService>());
            reportDoc.GenerateData();
            report.Title = options.ReportTitle;
            report.DataManager = WorkItem.Services.Get<IDataService>();
            report.ReportXml = reportDoc.ReportXml;
            return report;
        }

        #region PlaceUsageReport

        [EventSubscription("Publish_PlaceUsageReport", ThreadOption.UserInterface)]
        public void OnPublish_PlaceUsageReport(Object sender, EventArgs<IPlace> e)
        {
            using (PlaceUsageReport report = InitPlaceUsageReport(e.Data))
            {
                report.GenerateReport();
                using (var previewDialog = new ReportPreviewDialog(report.PrintingSystem))
                    previewDialog.ShowDialog();
            }
        }

        [EventSubscription("Publish_Share_PlaceUsageReport", ThreadOption.UserInterface)]
        public void OnPublish_Share_PlaceUsageReport(Object sender, EventArgs<Tuple<IPlace, bool>> e)
        {
            using (PlaceUsageReport report = InitPlaceUsageReport(e.Data.Item1))
            {
                report.GenerateReport();
                ShareReport(report, e.Data.Item2);
            }
        }

        /// <summary>
        /// The root person is the SelectedPerson in the active work item's root state, and every
        /// person in the database is added to the options. A null place reports on all places
        /// returned by Utils.GetAllPlaces; otherwise that one place is appended to the document's
        /// existing PlaceList.
        /// </summary>
        private PlaceUsageReport InitPlaceUsageReport(IPlace place)
        {
            var dataService = WorkItem.Services.Get<IDataService>();
            var options = (ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.PlaceUsage, WorkItem.Services.Get<IDataService>()) as PlaceUsageReportOptions);
            var wiService = WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService;
            var localWorkItem = wiService.ActiveWorkItem;
            options.RootPerson = (IPerson)localWorkItem.RootWorkItem.State["SelectedPerson"];
            options.AddPeople(dataService.People.GetAll());
            options.ShowPlacesIndirect = FTM.Shared.Settings.Default.ShowPlacesIndirect;

            var report = new PlaceUsageReportDocument(options, dataService);
            if (place == null)
            {
                report.PlaceList = Utils.GetAllPlaces(dataService) as List<IPlace>;
            }
            else
            {
                report.PlaceList.Add(place);
            }
            report.GenerateData();
            var reportRs = new PlaceUsageReport();
            SetupBaseReport((BaseReport)reportRs, options);
            reportRs.DataManager = dataService;
            reportRs.Title = options.ReportTitle;
            reportRs.ShowDivider = options.ShowDivider;
            reportRs.ReportXml = report.ReportXml;
            return reportRs;
        }
        #endregion

        #region MediaReport

        /// <summary>
        /// Prints only the first item of the active work item's SelectedMedia list. An empty or
        /// missing list, or a null first item, does nothing. Example: with three media selected, a
        /// report is printed for the first one only.
        /// </summary>
        [CommandHandler("MediaPrintMediaItemReport")]
        public void CommandPrintMediaReport(Object sender, System.EventArgs e)
        {
            IList<IMedia> medias = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem.State["SelectedMedia"] as IList<IMedia>;
            if (medias != null && medias.Count > 0)
            {
                IMedia media = medias[0];
                if (null != media)
                {
                    PublishMediaItemReport(media);
                }
            }
        }

        /// <summary>
        /// Null media from the event is ignored; otherwise it takes the same print path as the
        /// command.
        /// </summary>
        [EventSubscription("Publish_MediaItemReport", ThreadOption.UserInterface)]
        public void OnPublish_MediaItemReport(Object sender, EventArgs<IMedia> e)
        {
            IMedia media = e.Data;

            if (null != media)
            {
                PublishMediaItemReport(media);
            }
        }

        /// <summary>
        /// Item1 is the media to report on and Item2 selects send or export.
        /// </summary>
        [EventSubscription("Publish_Share_MediaItemReport", ThreadOption.UserInterface)]
        public void OnPublish_Share_MediaItemReport(Object sender, EventArgs<Tuple<IMedia, bool>> e)
        {
            using (MediaItemReport report = InitMediaItemReport(e.Data.Item1))
            {
                report.GenerateReport();
                ShareReport(report, e.Data.Item2);
            }
        }

        private void PublishMediaItemReport(IMedia media)
        {
            using (MediaItemReport report = InitMediaItemReport(media))
            {
                report.GenerateReport();
                using (var previewDialog = new ReportPreviewDialog(report.PrintingSystem))
                    previewDialog.ShowDialog();
            }
        }

        /// <summary>
        /// The media goes onto the options for the document and onto the report itself, and
        /// CanDisplayMedia is always set to true.
        /// </summary>
        private MediaItemReport InitMediaItemReport(IMedia media)
        {
            var dataService = WorkItem.Services.Get<IDataService>();
            var options = (ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.MediaItem, WorkItem.Services.Get<IDataService>()) as MediaItemReportOptions);
            options.SelectedMedia = media;

            MediaItemReportDocument report = new MediaItemReportDocument(options, dataService);
            report.GenerateData();
            MediaItemReport reportRs = new MediaItemReport();
            SetupBaseReport((BaseReport)reportRs, options);
            reportRs.Title = options.ReportTitle;
            reportRs.DataManager = dataService;
            reportRs.Media = media;
            reportRs.CanDisplayMedia = true;

            reportRs.ReportXml = report.ReportXml;
            return reportRs;
        }

        /// <summary>
        /// The event's media argument is not used. The media usage report is built around the
        /// selected person's extended family.
        /// </summary>
        [EventSubscription("Publish_MediaUsageReport", ThreadOption.UserInterface)]
        public void OnPublish_MediaUsageReport(Object sender, EventArgs<IMedia> e)
        {
            using (MediaUsageReport report = InitMediaUsageReport())
            {
                report.GenerateReport();
                using (var previewDialog = new ReportPreviewDialog(report.PrintingSystem))
                    previewDialog.ShowDialog();
            }
        }

        [EventSubscription("Publish_Share_MediaUsageReport", ThreadOption.UserInterface)]
        public void OnPublish_Share_MediaUsageReport(Object sender, EventArgs<Tuple<IMedia, bool>> e)
        {
            using (MediaUsageReport report = InitMediaUsageReport())
            {
                report.GenerateReport();
                ShareReport(report, e.Data.Item2);
            }
        }

        /// <summary>
        /// The people come from ReportUtils.GetExtendedFamily of the selected person, not from the
        /// whole database as in the place and source usage reports.
        /// </summary>
        private MediaUsageReport InitMediaUsageReport()
        {
            MediaUsageReport reportRs = new MediaUsageReport();
            IPerson person = (IPerson)((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>(true)).ActiveWorkItem.RootWorkItem.State["SelectedPerson"];
            var dataService = WorkItem.Services.Get<IDataService>();

            var options = (ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.MediaUsage, WorkItem.Services.Get<IDataService>()) as MediaUsageReportOptions);

            options.RootPerson = person;
            options.AddPeople(ReportUtils.GetExtendedFamily(options.RootPerson));
            MediaUsageReportDocument report = new MediaUsageReportDocument(options, dataService);
            report.GenerateData();
            SetupBaseReport((BaseReport)reportRs, options);
            reportRs.Title = options.ReportTitle;
            reportRs.ShowDivider = options.ShowDivider;
            reportRs.DataManager = dataService;
            reportRs.ReportXml = report.ReportXml;
            return reportRs;
        }
        #endregion

        #region SelectedSourceUsageReport

        /// <summary>
        /// The selected person is read from the active work item's root state, and the master
        /// source from this controller's root work item. A null report means the user cancelled the
        /// citations prompt.
        /// </summary>
        [EventSubscription("Publish_PrintSelectedSourceUsageReport", ThreadOption.UserInterface)]
        public void OnPublishPrintSelectedSourceUsage(Object sender, System.EventArgs e)
        {
            IPerson selectedPerson = (IPerson)((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>(true)).ActiveWorkItem.RootWorkItem.State["SelectedPerson"];
            SourceID sourceId = (SourceID)WorkItem.RootWorkItem.State["SelectedMasterSource"];
            using(SourceUsageReport report = InitSourceUsageReportForSelectedSource(selectedPerson, sourceId))
            {
                if (null == report)
                    return;

                report.GenerateReport();
                using (var previewDialog = new ReportPreviewDialog(report.PrintingSystem))
                {
                    previewDialog.ShowDialog();
                }
            }
        }

        [EventSubscription("Publish_Share_SelectedSourceUsageReport", ThreadOption.UserInterface)]
        public void OnPublish_Share_SourceUsageReport(Object sender, EventArgs<bool> e)
        {
            IPerson selectedPerson = (IPerson)((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>(true)).ActiveWorkItem.RootWorkItem.State["SelectedPerson"];
            SourceID sourceId = (SourceID)WorkItem.RootWorkItem.State["SelectedMasterSource"];
            using(SourceUsageReport report = InitSourceUsageReportForSelectedSource(selectedPerson,sourceId))
            {
                if (null == report)
                    return;

                report.GenerateReport();
                ShareReport(report, e.Data);
            }
        }

        /// <summary>
        /// A Yes/No/Cancel prompt decides about citations: Cancel returns null, Yes turns
        /// ShowCitations on for both options and report, and No turns it off. UseSelectedSourceOnly
        /// limits the document to one master source. When no source id is stored, SelectedSource is
        /// left unset.
        /// </summary>
        private SourceUsageReport InitSourceUsageReportForSelectedSource(IPerson selectedPerson, SourceID selectedSourceId)
        {
            DialogResult result = System.Windows.Forms.MessageBox.Show(FTM.Shared.GlobalStrings.ReportOptionsIncludeSourcesCitations, FTM.Shared.GlobalStrings.ReportOptions, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (result == DialogResult.Cancel)
            {
                return null;
            }

            bool showCitations = result == DialogResult.Yes;

            var dataService = WorkItem.Services.Get<IDataService>();

            var options = (ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.SourceUsage, dataService) as SourceUsageReportOptions);
            options.RootPerson = selectedPerson;
            // Every person in the database is added, not only the root person's family.
            options.AddPeople(dataService.People.GetAll());

            options.ShowCitations = showCitations;

            var report = new SourceUsageReportDocument(options, dataService);
            report.UseSelectedSourceOnly = true;
            if (selectedSourceId != null)
            {
                report.SelectedSource = dataService.MasterSources.Get(selectedSourceId);
            }
            report.GenerateData();
            var reportRs = new SourceUsageReport();
            SetupBaseReport((BaseReport)reportRs, options);
            reportRs.ShowDivider = options.ShowDivider;
            reportRs.ShowNotes = options.ShowNotes;
            reportRs.Title = options.ReportTitle;
            reportRs.DataManager = dataService;
            reportRs.ReportXml = report.ReportXml;
            reportRs.ShowCitations = showCitations;
            return reportRs;
        }

        #endregion

        #region All Source Usage Report PDP

        [EventSubscription("Publish_PrintAllSourceUsageReport", ThreadOption.UserInterface)]
        public void OnPublishPrintAllSourceUsageReport(Object sender, System.EventArgs e)
        {
            IPerson selectedPerson = (IPerson)((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>(true)).ActiveWorkItem.RootWorkItem.State["SelectedPerson"];
            using (SourceUsageReport report = InitSourceUsageReportForAll(selectedPerson))
            {
                if (null != report)
                {
                    report.GenerateReport();
                    using (var previewDialog = new ReportPreviewDialog(report.PrintingSystem))
                    {
                        previewDialog.ShowDialog();
                    }
                }
            }
        }

        [EventSubscription("Publish_Share_AllSourceUsageReport", ThreadOption.UserInterface)]
        public void OnPublishShareAllSourceUsageReport(object sender, EventArgs<bool> e)
        {
            IPerson selectedPerson = (IPerson)((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>(true)).ActiveWorkItem.RootWorkItem.State["SelectedPerson"];
            using (SourceUsageReport report = InitSourceUsageReportForAll(selectedPerson))
            {
                if (null != report)
                {
                    report.GenerateReport();
                    ShareReport(report, e.Data);
                }
            }
        }

        /// <summary>
        /// Same flow as the selected-source variant, but the document is not limited to one source
        /// and no source id is read.
        /// </summary>
        private SourceUsageReport InitSourceUsageReportForAll(IPerson selectedPerson)
        {
            DialogResult result = System.Windows.Forms.MessageBox.Show(FTM.Shared.GlobalStrings.ReportOptionsIncludeSourcesCitations, FTM.Shared.GlobalStrings.ReportOptions, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (result == DialogResult.Cancel)
            {
                return null;
            }

            bool showCitations = result == DialogResult.Yes;

            var dataService = WorkItem.Services.Get<IDataService>();

            var options = (ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.SourceUsage, dataService) as SourceUsageReportOptions);

            options.RootPerson = selectedPerson;
            options.AddPeople(dataService.People.GetAll());

            options.ShowCitations = showCitations;

            var report = new SourceUsageReportDocument(options, dataService);
            report.GenerateData();
            var reportRs = new SourceUsageReport();
            SetupBaseReport((BaseReport)reportRs, options);
            reportRs.ShowDivider = options.ShowDivider;
            reportRs.ShowNotes = options.ShowNotes;
            reportRs.Title = options.ReportTitle;
            reportRs.DataManager = dataService;
            reportRs.ReportXml = report.ReportXml;
            reportRs.ShowCitations = showCitations;
            return reportRs;
        }

        #endregion

        #region TaskListReport

        /// <summary>
        /// Item1 is the person whose tasks are listed, or null for every task in the database;
        /// Item2 decides whether completed tasks are included.
        /// </summary>
        [EventSubscription("Publish_TaskListReport", ThreadOption.UserInterface)]
        public void OnPublish_TaskListReport(Object sender, EventArgs<Tuple<IPerson, bool>> e)
        {
            using (TaskListReport report = InitTaskListReport(e.Data.Item1, e.Data.Item2))
            {
                report.GenerateReport();
                using (var previewDialog = new ReportPreviewDialog(report.PrintingSystem))
                    previewDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Reads the saved category filter from the database settings, stored across keys
        /// TasksFilteredCategoriesList0, TasksFilteredCategoriesList1 and so on. Reading stops at
        /// the first key whose value is null or empty, and the pieces are joined with no separator.
        /// ListConverter&lt;string&gt; turns the joined text into a list, and each entry is
        /// trimmed. With no filter, the input list is returned unchanged; otherwise a new list
        /// keeps each task that has at least one category in the filter.
        /// </summary>
        private IList<ITask> ApplyCategoryFilter(IList<ITask> taskList)
        {
            var idService = WorkItem.Services.Get<IDataService>() as FTM.Data.DataManager;
            int count = 0;
            string categoryList = "";

            // When the data service is not a DataManager, no settings are read and the category
            // text stays empty, which means no filtering.
            if (idService != null)
            {
                // Each key is fetched twice per pass, once for the test and once for appending.
                while (!string.IsNullOrEmpty(((IDbManagersProvider)idService.NextDB).DbSettingsManager.Get("TasksFilteredCategoriesList" + count).Value))
                {
                    categoryList += ((IDbManagersProvider)idService.NextDB).DbSettingsManager.Get("TasksFilteredCategoriesList" + count).Value;
                    count++;
                }
            }

           var  conv = (TypeConverter)new ListConverter<string>();

            List<string> categoryFilter = new List<string>();

            if (!String.IsNullOrEmpty(categoryList))
            {
                categoryFilter = (List<string>)conv.ConvertFromString(categoryList);
            }

            // Trimming lets an entry read with surrounding spaces, such as " B", match a task
            // category "B".
            for (int i = 0; i < categoryFilter.Count; i++)
            {
                categoryFilter[i] = categoryFilter[i].Trim();
            }


            if (categoryFilter == null || categoryFilter.Count <= 0)
            {
                return taskList;
            }

            List<ITask> modifiedTaskList = new List<ITask>();

            // Example: with filter {A, B} and a task whose categories are C, B, A, the scan hits
            // B, adds the task and breaks, so the task appears once. A task with no categories is
            // never kept.
            foreach (ITask task in taskList)
            {
                foreach (string keyForCategory in task.Categories)
                {
                    if (categoryFilter.Contains(keyForCategory))
                    {
                        modifiedTaskList.Add(task);
                        break;
                    }
                }
            }

            return modifiedTaskList;
        }

        /// <summary>
        /// IncludeCompletedTasks is set only when the cast to TaskListReportOptions succeeds. The
        /// category filter applies only to the all-tasks list; a person's own tasks come from their
        /// Manager2 task collection without category filtering.
        /// </summary>
        private TaskListReport InitTaskListReport(IPerson person, bool includeCompletedTasks)
        {
            var dataService = WorkItem.Services.Get<IDataService>();
            var options = (ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.TaskList, WorkItem.Services.Get<IDataService>()) as TaskListReportOptions);
            if (null != options)
            {
                options.IncludeCompletedTasks = includeCompletedTasks;
            }

            var report = new TaskListReportDocument(options, dataService);
            if (person == null)
            {
                report.TaskList = ApplyCategoryFilter(dataService.Tasks.GetAll()) as List<ITask>;
            }
            else
            {
                report.TaskList = (person.Tasks as Manager2<TaskID, ITask, TaskData>).GetAll() as List<ITask>;
            }

            report.GenerateData();

            var reportRs = new TaskListReport();
            SetupBaseReport((BaseReport)reportRs, options);
            // The title comes from a resource string and replaces the one SetupBaseReport copied
            // from the options.
            reportRs.Title = PersonReportsResource.PersonReport_E_TaskList;
            reportRs.ReportXml = report.ReportXml;
            return reportRs;
        }
        #endregion

        #region TimelineReport
        [EventSubscription("Publish_TimelineReport", ThreadOption.UserInterface)]
        public void OnPrintTimelineReport(Object sender, EventArgs<IPerson> e)
        {
            using (TimelineReport report = InitTimelineReport(e.Data))
            {
                report.GenerateReport();
                using (var previewDialog = new ReportPreviewDialog(report.PrintingSystem))
                    previewDialog.ShowDialog();
            }
        }

        [EventSubscription("Publish_ShareTimelineReport", ThreadOption.UserInterface)]
        public void OnPublishShareTimelineReport(Object sender, EventArgs<Tuple<IPerson, bool>> e)
        {
            using (TimelineReport report = InitTimelineReport(e.Data.Item1))
            {
                report.GenerateReport();
                ShareReport(report, e.Data.Item2);
            }
        }

        /// <summary>
        /// Family and historical event inclusion come from root work item state and are unboxed to
        /// bool, so both entries must hold booleans before a timeline is built. A plain
        /// BaseReportDocument supplies the report XML, while a PersonTimeline built from the same
        /// root person and options supplies the events.
        /// </summary>
        private TimelineReport InitTimelineReport(IPerson person)
        {
            var settings = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.TimelineView, WorkItem.Services.Get<IDataService>());
            var options = settings as TimelineReportOptions;
            options.IncludeImmediateFamilyEvents = (bool)WorkItem.RootWorkItem.State["ShowFamilyEventsInTimeline"];
            options.IncludeHistoricalEvents = (bool)WorkItem.RootWorkItem.State["ShowHistoricalEventsInTimeline"];
            options.RootPerson = person;

            var reportDoc = new BaseReportDocument(options, WorkItem.Services.Get<IDataService>());
            reportDoc.GenerateData();

            var person_timeline = new FTM.UI.PublishModule.Models.Reports.PersonTimeline(options.RootPerson, options);
            person_timeline.Generate();

            var reportRs = new TimelineReport();
            SetupBaseReport((BaseReport)reportRs, options);
            // The icon is always shown; it is not taken from the options.
            reportRs.ShowIcon = true;
            reportRs.Timeline = person_timeline;
            reportRs.ReportXml = reportDoc.ReportXml;
            reportRs.Title = options.ReportTitle;
            return reportRs;
        }

        /// <summary>
        /// The five tuple items are passed in order to the change-log document, after the data and
        /// sync services. Plain BaseReportOptions are used and SetupBaseReport is not called, so
        /// page settings stay at the report's own values. The preview offers print and send
        /// together.
        /// </summary>
        [EventSubscription("Publish_SyncChangeLog", ThreadOption.UserInterface)]
        public void OnPublish_SyncChangeLog(Object sender, EventArgs<Tuple<string, Project, string, Project, Dictionary<Guid, FTM.Services.TreeInvitee>>> e)
        {
            try
            {
                using (SyncChangeLogReport report = new SyncChangeLogReport())
                {
                    ISyncService idSyncService = WorkItem.Services.Get<ISyncService>();
                    var reportDoc = new SyncChangeLogReportDocument(new BaseReportOptions(),
                                                                    WorkItem.Services.Get<IDataService>(),
                                                                    idSyncService, e.Data.Item1, e.Data.Item2, e.Data.Item3, e.Data.Item4, e.Data.Item5);
                    reportDoc.GenerateData();
                    report.ReportXml = reportDoc.ReportXml;

                    report.GenerateReport();
                    using (var previewDialog = new ReportPreviewDialog(report.PrintingSystem))
                    {
                        previewDialog.DisplayPrintAndSendOptions();
                        previewDialog.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged to the sync log with the caller name, then rethrown with
                // throw; so the original stack trace is kept.
                FTM.Sync.Shared.SyncLog.AddLogEntry(ex, Utils.GetCallerMemberName("OnPublish_SyncChangeLog") + " failed!");
                throw;
            }
        }

        #endregion
    }
}
