/*
 * Connects the chart-options panel of the publish view to one BasicChartOptions object, which it
 * takes from the work item's ChartOptionsManager when the WorkItem is injected and replaces
 * whenever the chart selection changes. The view calls the presenter's properties; each property
 * writes into the shared options, and some also publish a global CAB event or run a
 * generation-size check that may change other settings and refresh the view. Changes flowing back
 * from the options reach the view through named consumers that are added and removed together, so
 * the hooks always follow the current options object. Dialog launchers edit parts of the options
 * and then notify, and UI-thread event subscriptions drive printing, PDF or image export and
 * saving, mostly only while the view is active. The WorkItem must be injected before OnViewReady
 * runs, since OnViewReady reads the options it loads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI;
using System.Windows.Forms;
using Delegate = System.Delegate;
using EventArgs = System.EventArgs;
using Window = System.Windows.Window;
using MessageBoxImage = System.Windows.MessageBoxImage;

using TaldaTor.Shared.Interfaces;

using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Shared;
using FTM.UI.Extra;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ChartOptions;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Dialogs;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// Presenter for PublishDetailsChartOptionsView; it holds no chart data itself and reads and
    /// writes everything through the current BasicChartOptions instance.
    /// </summary>
    public class PublishDetailsChartOptionsPresenter : IDisposable
    {
        #region Member Variables

        protected PublishDetailsChartOptionsView _view;
        protected WorkItem _workItem;

        /// <summary>
        /// The options now being edited. It is replaced on selection change, and the consumer hooks
        /// are always registered on this instance, so it must not be reassigned without first
        /// calling RemoveEventHooks on the old value.
        /// </summary>
        protected BasicChartOptions _chartOptions;
        #endregion

        #region Actions

        /// <summary>
        /// Fills the view from the options, then starts listening for option changes; it needs
        /// _chartOptions set first by the WorkItem setter.
        /// </summary>
        public void OnViewReady()
        {
            // Publication is held back while the view's controls are filled, so that loading the
            // stored values is not published as a change; the flag is cleared again before the
            // hooks are added.
            _chartOptions.SuppressPublication = true;
            // Generations is an int in the options and goes to the view as the text of its uint
            // cast.
            _view.SetGenerations(((uint)(_chartOptions.Generations)).ToString());
            _view.SetGenerationsPerPage(((uint)_chartOptions.GenerationsPerPage).ToString());

            _view.SetHourglassGenerations(_chartOptions.AncestorGenerations, _chartOptions.DescendantsGenerations);

            _chartOptions.SuppressPublication = false;

            // Hooks are added only after the initial values are pushed, so filling the view does
            // not call back into it through OnChartOptionsValueChanged.
            AddEventHooks();
        }

        public void OnCloseView()
        {
        }

        public PublishDetailsChartOptionsView View
        {
            get { return _view; }
            set { _view = value; }
        }

        public void Dispose()
        {
            // Standard dispose pattern: the managed clean-up runs only on this explicit path.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_workItem != null)
                {
                    // Removes this presenter from the work item's item collection, and clearing
                    // the field makes a second Dispose skip this step.
                    _workItem.Items.Remove(this);
                    _workItem = null;
                }
                if (_chartOptions != null)
                {
                    // Consumers are detached from the options before the reference is dropped, so
                    // the options object no longer calls back into a disposed presenter; a null
                    // check guards against repeated disposal.
                    RemoveEventHooks();
                    _chartOptions = null;
                }
            }
        }

        // Specify dependency injection for WorkItem
        [ServiceDependency()]
        public WorkItem WorkItem
        {
            get { return _workItem; }
            set
            {
                _workItem = value;
                // Supports state loaders so need to reassign local vars
                var chartOptionsManager = ((ChartOptionsManager)_workItem.Items["ChartOptionsManager"]);
                // The work item must already hold an item named "ChartOptionsManager"; its
                // currently selected options become the presenter's options. If that item is
                // absent the cast gives null and reading SelectedItem throws.
                _chartOptions = chartOptionsManager.SelectedItem;
            }
        }

        public BasicChartOptions ChartOptions
        {
            get { return _chartOptions; }
        }

        #region Support Properties and Actions

        public PublishDetailsPreviewView PublishDetailsPreviewView
        {
            // Looks up the preview view in the work item by name; the 'as' cast gives null when
            // the item is missing or of another type.
            get { return WorkItem.Items["PublishDetailsPreviewView"] as PublishDetailsPreviewView; }
        }

        public PublishMetaChart PublishMetaChart
        {
            // Returns null when the preview view cannot be found, and otherwise the preview's
            // MetaChart, which may itself be null.
            get
            {
                PublishMetaChart metaChart = null;
                var publishDetailsPreviewView = PublishDetailsPreviewView;
                if (publishDetailsPreviewView != null)
                {
                    metaChart = publishDetailsPreviewView.MetaChart;
                }

                return metaChart;
            }
        }

        [EventSubscription("topic://TaldaTor/FTM/UI/PublishModule/PublishDetailsPreviewContainerViewPresenter/ChartOptionSelection", ThreadOption.UserInterface)]
        public void OnChartOptionsSelectionChanged(Object sender, EventArgs<BasicChartOptions> eventArgs)
        {
            // The null check covers the first selection after Dispose or before any options were
            // loaded, when there is nothing to unhook.
            if (_chartOptions != null)
            {
                RemoveEventHooks();
            }
            _chartOptions = eventArgs.Data;

            AddEventHooks();
            _view.UpdateUI(_chartOptions);
        }

        /// <summary>
        /// Registers the seven named consumers that let the options notify this presenter.
        /// RemoveEventHooks must name the same seven pairs, or a handler stays attached to an
        /// options object the presenter no longer uses.
        /// </summary>
        private void AddEventHooks()
        {
            _chartOptions.AddConsumer("ValueChanged", OnChartOptionsValueChanged);
            _chartOptions.AddConsumer("TitleChanged", OnChartOptionsTitleChanged);
            _chartOptions.AddConsumer("ResetEvent", OnResetEventChanged);
            _chartOptions.AddConsumer("BackgroundImageColorEvent",
                OnBackgroundColorChanged);
            _chartOptions.AddConsumer("RootPersonEvent",
                OnChartOptionsRootPersonChanged);
            _chartOptions.AddConsumer("DirectDescendantPersonEvent",
                OnChartOptionsDirectDescendantPersonChanged);
            _chartOptions.AddConsumer("SaveChartEvent", OnSaveChart);
        }

        private void RemoveEventHooks()
        {
            _chartOptions.RemoveConsumer("ValueChanged", OnChartOptionsValueChanged);
            _chartOptions.RemoveConsumer("TitleChanged", OnChartOptionsTitleChanged);
            _chartOptions.RemoveConsumer("ResetEvent", OnResetEventChanged);
            _chartOptions.RemoveConsumer("BackgroundImageColorEvent",
                OnBackgroundColorChanged);
            _chartOptions.RemoveConsumer("RootPersonEvent",
                OnChartOptionsRootPersonChanged);
            _chartOptions.RemoveConsumer("DirectDescendantPersonEvent",
                OnChartOptionsDirectDescendantPersonChanged);
            _chartOptions.RemoveConsumer("SaveChartEvent", OnSaveChart);
        }

        public uint Generations
        {
            // The stored int is cast to uint for the view, and the setter casts back, so the view
            // works only with non-negative counts.
            get { return (uint)_chartOptions.Generations; }
            set
            {
                // The size check runs on the requested value before it is stored, so it can change
                // empty-node and spacing settings first; when it does, the view is refreshed after
                // the new count is saved to show the adjusted settings.
                bool update = CheckLargeChartOptions((int)value,
                    _chartOptions.Layout);
                _chartOptions.Generations = (int)value;
                if (update)
                {
                    _view.UpdateUI(_chartOptions);
                }
            }
        }

        /// <summary>
        /// Shared by the Generations, AncestorGenerations and DescendantsGenerations setters. It
        /// shows a modal warning and changes the options directly, so the caller only has to
        /// refresh the view when it returns true.
        /// </summary>
        public bool CheckLargeChartOptions(int generations,
            ChartLayoutTypes chartLayout)
        {
            bool updated=false;
            // Threshold is deeper than 13 generations in Poster layout. The check is skipped
            // only when empty nodes are already off and Spacing is not its default value. If it
            // fires, empty nodes are forced off and spacing set to Normal. Returns true so the
            // caller refreshes the view.
            if (generations > 13 && chartLayout==ChartLayoutTypes.Poster && !( (_chartOptions.IncludeEmptyNodes==false) && (_chartOptions.Spacing!=default(FTM.Charting.Shared.Models.Spacing))))
            {
                // Example: 14 generations in Poster layout with empty nodes on gives a warning,
                // empty nodes off and Normal spacing. The same 14 generations with empty nodes off
                // and a non-default spacing skip the check; 13 or fewer never trigger it.
                var caption = Resources.ChartWarning;
                
                MessageBox.Show(Resources.ChartTooLargeAdjustSettings,caption );
                // Both adjustments are made with publication suppressed, and the flag is then set
                // to false whatever value it had before.
                _chartOptions.SuppressPublication = true;
                _chartOptions.IncludeEmptyNodes = false;
                _chartOptions.Spacing = FTM.Charting.Shared.Models.Spacing.Normal;
                _chartOptions.SuppressPublication = false;
                updated=true;
            }
            return updated;
        }

        public uint GenerationsPerPage
        {
            get { return (uint)_chartOptions.GenerationsPerPage; }
            set { _chartOptions.GenerationsPerPage = (int)value; }
        }

        public int AncestorGenerations
        {
            get { return _chartOptions.AncestorGenerations; }
            set
            {
                // Hourglass ancestor depth is checked on its own against the limit, not combined
                // with the descendant depth.
                bool update = CheckLargeChartOptions(value,
                    _chartOptions.Layout);
                _chartOptions.AncestorGenerations = value;
                if (update)
                {
                    _view.UpdateUI(_chartOptions);
                }
            }
        }

        public int DescendantsGenerations
        {
            get { return _chartOptions.DescendantsGenerations; }
            set
            {
                // Descendant depth is checked the same way, so a deep hourglass warns from
                // whichever side passes 13 first.
                bool update = CheckLargeChartOptions(value,
                    _chartOptions.Layout);
                _chartOptions.DescendantsGenerations = value;
                if (update)
                {
                    _view.UpdateUI(_chartOptions);
                }
            }
        }

        public bool IncludeEmptyBranches
        {
            // Write-only. Turning empty branches off is always accepted; turning them on is
            // accepted only when the chart is not a Poster deeper than 13 generations.
            set
            {
                if (value)
                {
                    // Non-hourglass charts use the single Generations count here. Hourglass charts
                    // use the larger of the ancestor and descendant counts, e.g. 10 and 15 give
                    // 15, which is over the limit of 13.
                    int gens = 0;
                    if (_chartOptions.ChartReportType != ChartReportType.Hourglass)
                    {
                        gens = _chartOptions.Generations;
                    }
                    else
                    {
                        gens = Math.Max(_chartOptions.AncestorGenerations,
                            _chartOptions.DescendantsGenerations);
                    }
                    // Empty branches cannot be turned on for a Poster chart deeper than 13
                    // generations. The request is refused with a warning, and the view is
                    // refreshed so the checkbox shows the stored value again.
                    if (gens > 13 && _chartOptions.Layout==ChartLayoutTypes.Poster)
                    {
                        var caption = Resources.ChartWarning;
                       
                        MessageBox.Show(Resources.ChartTooLargeNoEmptyNodes,caption);
                        // If empty nodes are already stored as on, they are forced off with
                        // publication suppressed, and the earlier suppression state is restored in
                        // the finally block even if the assignment throws.
                        if (_chartOptions.IncludeEmptyNodes)
                        {
                            bool suppressPublication =
                                _chartOptions.SuppressPublication;
                            try
                            {
                                _chartOptions.SuppressPublication = true;
                                _chartOptions.IncludeEmptyNodes = false;
                            }
                            finally
                            {
                                _chartOptions.SuppressPublication =
                                    suppressPublication;
                            }
                        }
                        _view.UpdateUI(_chartOptions);
                        // Returning here skips storing the requested true value, so the refused
                        // request leaves the options with empty nodes off.
                        return;
                    }
                    else
                    {
                        // Under the limit, or for layouts other than Poster, the requested true
                        // value is stored as given.
                        _chartOptions.IncludeEmptyNodes = value;
                    }
                }
                else
                {
                    _chartOptions.IncludeEmptyNodes = value;
                }
            }
        }

        /// <summary>
        /// Unlike most of the boolean options below, this one can also be read back, so the view
        /// can query its current state.
        /// </summary>
        public bool IncludeDuplicateAncestorLines
        {
            get
            {
                return _chartOptions.IncludeDuplicateAncestorLines;
            }

            set
            {
                _chartOptions.IncludeDuplicateAncestorLines = value;
            }
        }

        /// <summary>
        /// These write-only setters pass the view's value straight into the options with no check
        /// and no extra event; any notification comes from the options object itself.
        /// </summary>
        public bool IncludeSiblingsOfRootNode
        {
            set
            {
                _chartOptions.IncludeSiblingsOfRootNode = value;
            }
        }

        public bool IncludeSpousesOfRootNode
        {
            set
            {
                _chartOptions.IncludeSpousesOfRootNode = value;
            }
        }

        public bool LastGenerationVertical
        {
            set
            {
                _chartOptions.LastGenerationVertical = value;
            }
        }

        public bool VerticalShrub
        {
            set
            {
                _chartOptions.VerticalShrub = value;
            }
        }

        public SilhouetteIndex SilhouetteIndex
        {
            set
            {
                _chartOptions.SilhouetteIndex = value;
            }
        }

        public bool IncludeUnrelatedIndividuals
        {
            set { _chartOptions.IncludeUnrelatedIndividuals = value; }
        }

        public bool IncludeGenerationLabels
        {
            set { _chartOptions.IncludeGenerationLabels = value; }
        }

        public string ChartTitle
        {
            get { return _chartOptions.ChartTitle; }
            set { _chartOptions.ChartTitle = value; }
        }

        #region PageSetup Event Publications and Actions

        /// <summary>
        /// Published globally through the CAB event broker, so any subscriber in the application
        /// gets the print document to set up pages for.
        /// </summary>
        [EventPublication("PageSetupEvent", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<IChartPrintDocument>> PageSetupEvent;

        /// <summary>
        /// Wraps the document in EventArgs and raises the event only when there is at least one
        /// subscriber, which avoids invoking a null delegate.
        /// </summary>
        internal void PageSetupAction(IChartPrintDocument pubPrintDoc)
        {
            if (PageSetupEvent != null)
            {
                EventArgs<IChartPrintDocument> eventArgs = new EventArgs<IChartPrintDocument>(pubPrintDoc);
                PageSetupEvent(this, eventArgs);
            }
        }

        #endregion

        public int Layout
        {
            get { return (int)_chartOptions.Layout; }
            // The int from the view is cast to ChartLayoutTypes without a range check, then
            // ChartLayoutEvent is raised so subscribers can relayout the chart.
            set
            {
                _chartOptions.Layout = (ChartLayoutTypes)value;
                ChartLayoutAction();
            }
        }

        #region Chart Layout Event Publications and Actions

        /// <summary>
        /// Global publication; subscribers receive this presenter as sender and a null EventArgs,
        /// so handlers must not read the args.
        /// </summary>
        [EventPublication("ChartLayoutEvent", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> ChartLayoutEvent;

        /// <summary>
        /// Same pattern as the other Action methods: a null check on the event, then a raise with
        /// null args.
        /// </summary>
        internal void ChartLayoutAction()
        {
            if (ChartLayoutEvent != null)
            {
                System.EventArgs eventArgs = null;
                ChartLayoutEvent(this, eventArgs);
            }
        }

        #endregion

        public int Overlap
        {
            get { return (int)_chartOptions.Overlap; }
            // Stores the overlap as the Overlap enum cast from the view's int and publishes
            // ChartOverlapEvent.
            set
            {
                _chartOptions.Overlap = (Overlap)value;
                ChartOverlapAction();
            }
        }

        #region Chart Overlap Event Publications and Actions

        [EventPublication("ChartOverlapEvent", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> ChartOverlapEvent;

        internal void ChartOverlapAction()
        {
            if (ChartOverlapEvent != null)
            {
                System.EventArgs eventArgs = null;
                ChartOverlapEvent(this, eventArgs);
            }
        }

        #endregion

        public int Spacing
        {
            get { return (int)_chartOptions.Spacing; }
            // Setting spacing here publishes ChartSpacingEvent; spacing forced by
            // CheckLargeChartOptions writes the options directly and does not raise this event.
            set
            {
                _chartOptions.Spacing = (Spacing)value;
                ChartSpacingAction();
            }
        }

        #region Chart Spacing Event Publications and Actions

        [EventPublication("ChartSpacingEvent", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> ChartSpacingEvent;

        internal void ChartSpacingAction()
        {
            if (ChartSpacingEvent != null)
            {
                System.EventArgs eventArgs = null;
                ChartSpacingEvent(this, eventArgs);
            }
        }

        #endregion

        public int VerticalAlignment
        {
            get { return (int)_chartOptions.PedigreeBracketAlignment; }
            // The view's vertical alignment is stored as the options' PedigreeBracketAlignment,
            // and ChartVerticalAlignmentEvent is raised after it is saved.
            set
            {
                _chartOptions.PedigreeBracketAlignment = (PedigreeBracketAlignment)value;
                ChartVerticalAlignmentAction();
            }
        }

        #region Chart Vertical Alignment Event Publications and Actions

        [EventPublication("ChartVerticalAlignmentEvent", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> ChartVerticalAlignmentEvent;

        internal void ChartVerticalAlignmentAction()
        {
            if (ChartVerticalAlignmentEvent != null)
            {
                System.EventArgs eventArgs = null;
                ChartVerticalAlignmentEvent(this, eventArgs);
            }
        }

        #endregion

        public bool BoxesOverlapPageBreaks
        {
            get { return _chartOptions.BoxesOverlapPageBreaks; }
            // Stores the flag first and then raises BoxesOverlapPageBreaksActionEvent, so
            // subscribers read the new value.
            set
            {
                _chartOptions.BoxesOverlapPageBreaks = value;
                BoxesOverlapPageBreaksAction();
            }
        }

        #region Boxes Overlap Page Breaks Event Publications and Actions

        [EventPublication("BoxesOverlapPageBreaksActionEvent", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> BoxesOverlapPageBreaksActionEvent;

        internal void BoxesOverlapPageBreaksAction()
        {
            if (BoxesOverlapPageBreaksActionEvent != null)
            {
                System.EventArgs eventArgs = null;
                BoxesOverlapPageBreaksActionEvent(this, eventArgs);
            }
        }

        #endregion

        /// <summary>
        /// Opens the modal items-to-include dialog on the current options, with the data service
        /// from the work item and the two permission callbacks below.
        /// </summary>
        internal void LaunchItemsToIncludeDialog()
        {
            using (var customizedFactsDialog = new ItemsToIncludeDialog(
                _chartOptions.ItemsToIncludeOptions,
                _workItem.Services.Get<IDataService>(),
                new CanModifyIncludedItem(CanModifyIncludedItem),
                new CanDeleteIncludedItem(CanDeleteIncludedItem)))
            {
                customizedFactsDialog.AllLabelFormatting = true;
                customizedFactsDialog.AllowSources = true;
                // Notes are turned off for this dialog while label formatting and sources stay on,
                // and IsForChart marks it as chart use.
                customizedFactsDialog.AllowNotes = false; //can't put notes on charts
                customizedFactsDialog.IsForChart = true;
                if (customizedFactsDialog.ShowDialog() == DialogResult.OK)
                {
                    // Only on OK: the chosen items are copied in, font options are added for the
                    // resulting included items, and ValueChanged is called only after the
                    // suppression flag is cleared. On cancel the options are left as they were.
                    _chartOptions.ItemsToIncludeOptions.Set(customizedFactsDialog.Options);
                    _chartOptions.FontOptions.AddFactFontOptions(_chartOptions.IncludedItemsList);
                    _chartOptions.SuppressPublication = false;
                    _chartOptions.ValueChanged();
                }
            }
        }

        /// <summary>
        /// Virtual so a subclass can change the rule; here custom items cannot be modified and all
        /// others can.
        /// </summary>
        protected virtual bool CanModifyIncludedItem(
            IncludedItemOptions itemOptions)
        {
            return !itemOptions.IsCustom;
        }

        /// <summary>
        /// Virtual; this class allows every included item to be deleted.
        /// </summary>
        protected virtual bool CanDeleteIncludedItem(
            IncludedItemOptions itemOptions)
        {
            return true;
        }

        /// <summary>
        /// Opens the box and line style dialog. On OK the options are copied back through the
        /// BaseChartOptions Set overload, and the dialog's Recommendation flags decide which
        /// refreshes to run.
        /// </summary>
        internal void LaunchBoxAndLineStylesDialog()
        {
            using (var boxBorderLineDialog =
                new BoxBorderLineDialog(_chartOptions, _workItem.Services.Get<IDataService>(),_workItem))
            {
                if (boxBorderLineDialog.ShowDialog() == DialogResult.OK)
                {
                    ((BaseChartOptions)_chartOptions).Set(boxBorderLineDialog.Options);
                    _chartOptions.SuppressPublication = false;
                    BoxBorderLineDialog.RecommendedAction action =
                        boxBorderLineDialog.Recommendation;
                    // Background and border reloads are tested on their own, so both can run for
                    // one OK.
                    if ((action & BoxBorderLineDialog.RecommendedAction
                        .BACKGROUND_RELOAD) == BoxBorderLineDialog
                        .RecommendedAction.BACKGROUND_RELOAD)
                    {
                        _chartOptions.BackgroundColorChanged();
                    }
                    if ((action & BoxBorderLineDialog.RecommendedAction
                        .BORDER_RELOAD) == BoxBorderLineDialog
                        .RecommendedAction.BORDER_RELOAD)
                    {
                        _chartOptions.ChartBorderChanged();
                    }
                    // The chart refreshes form a priority chain: reload wins over resize, and
                    // resize over redraw. For example, CHART_RELOAD together with CHART_REDRAW
                    // runs only ReloadChart.
                    if ((action & BoxBorderLineDialog.RecommendedAction
                        .CHART_RELOAD) == BoxBorderLineDialog
                        .RecommendedAction.CHART_RELOAD)
                    {
                        bool restorePositions =
                            boxBorderLineDialog.RestorePositions;
                        // A reload always restores the layout state; ScrollPosition is OR-ed in
                        // only when the dialog asked to restore positions.
                        ChartStateLevel level = ChartStateLevel.Layout;
                        if (restorePositions)
                        {
                            level |= ChartStateLevel.ScrollPosition;
                        }
                        _chartOptions.ReloadChart(level);
                    }
                    else if ((action & BoxBorderLineDialog.RecommendedAction
                        .CHART_RESIZE) == BoxBorderLineDialog
                        .RecommendedAction.CHART_RESIZE)
                    {
                        _chartOptions.BoxesResize();
                    }
                    else if ((action & BoxBorderLineDialog.RecommendedAction
                        .CHART_REDRAW) == BoxBorderLineDialog
                        .RecommendedAction.CHART_REDRAW)
                    {
                        _chartOptions.BoxesRedraw();
                    }
                }
            }
        }

        /// <summary>
        /// Header and footer dialog: on OK the options are applied and the submitter-info position
        /// is reset to RectangleF.Empty before ValueChanged is called.
        /// </summary>
        internal void LaunchFooterDialog()
        {
            using (var footerDialog = new HeaderFooterDialog(_chartOptions))
            {
                if (footerDialog.ShowDialog() == DialogResult.OK)
                {
                    _chartOptions.Set(footerDialog.Options);
                    _chartOptions.ChartSubmitterInfoPosition = RectangleF.Empty;
                    _chartOptions.SuppressPublication = false;
                    _chartOptions.ValueChanged();
                }
            }
        }

        internal void LaunchSaveChartDialog()
        {
            // Calls SaveChart on the options; this code adds no dialog of its own.
            _chartOptions.SaveChart();
        }

        internal void LaunchFontsDialog()
        {
            // Opens the font dialog for the report publication category; on OK the font options
            // are replaced and a value change is raised with suppression cleared.
            using (var fontDialog = new Dialogs.FontDialog(_chartOptions.FontOptions, PublicationCategory.Report, true))
            {
                if (fontDialog.ShowDialog() == DialogResult.OK)
                {
                    _chartOptions.FontOptions.Set(fontDialog.Options);
                    _chartOptions.SuppressPublication = false;
                    _chartOptions.ValueChanged();
                }
            }
        }

        [EventSubscription("Publish_PrintChart", ThreadOption.UserInterface)]
        public void OnPublish_PrintChart(Object sender, EventArgs eventArgs)
        {
            if (_view.IsActive())
            {
                using (PrintDialog dialog = new PrintDialog())
                {
                    PublishPrintDocument pubPrintDoc = _chartOptions.PublishPrintDocument;
                    // Nothing is shown when the options have no print document yet.
                    if (pubPrintDoc != null)
                    {
                        int pageCount = pubPrintDoc.PageCount();
                        
                        dialog.AllowSomePages = true;
                        dialog.Document = pubPrintDoc.PrintDocument;
                        dialog.PrinterSettings.MinimumPage = 1;
                        // The page range allowed in the dialog is capped at Int16.MaxValue. ToPage
                        // starts at the real page count, clamped to that cap, so 40 pages give 1
                        // to 40 and 50000 pages give 1 to 32767.
                        dialog.PrinterSettings.MaximumPage = Int16.MaxValue;
                        dialog.PrinterSettings.FromPage = 1;
                        dialog.PrinterSettings.ToPage = (pageCount <= dialog.PrinterSettings.MaximumPage) ? pageCount : dialog.PrinterSettings.MaximumPage;
                       
                        // Any exception from showing the dialog or from printing is caught and
                        // reported with a single printer-setup message.
                        try
                        {
                            if (DialogResult.OK == dialog.ShowDialog())
                            {
                                pubPrintDoc.PrintDocument.Print();
                            }
                        }
                        catch 
                        { 
                            MessageBox.Show(GlobalStrings.PrinterErrorMakeSureYouHaveAPrinterInstalledAndSelectedAsYourDefaultPrinter);
                        }
                       
                    }
                }
            }
        }

        [EventSubscription("PrintPage", Thread = ThreadOption.UserInterface)]
        public void OnPrintPageEvent( Object sender, EventArgs<int> eventArgs)
        {
             using (PrintDialog dialog = new PrintDialog())
             {
                PublishPrintDocument pubPrintDoc = _chartOptions.PublishPrintDocument;
              
                // The document's printer settings are shared with whole-chart printing, so their
                // page range and print-range mode are saved here and restored in the finally
                // block.
                int origFromPage = pubPrintDoc.PrintDocument.PrinterSettings.FromPage ;
                int origToPage =  pubPrintDoc.PrintDocument.PrinterSettings.ToPage;
                int origLastPage =  pubPrintDoc.PrintDocument.PrinterSettings.MaximumPage ;
                int origFirstPage =  pubPrintDoc.PrintDocument.PrinterSettings.MinimumPage;
                PrintRange origPrintRange = pubPrintDoc.PrintDocument.PrinterSettings.PrintRange ;

                // From and To are both set to the requested page, so page 5 gives a 5 to 5 range
                // with PrintRange.SomePages.
                pubPrintDoc.PrintDocument.PrinterSettings.FromPage = eventArgs.Data;
                pubPrintDoc.PrintDocument.PrinterSettings.ToPage = eventArgs.Data;
                pubPrintDoc.PrintDocument.PrinterSettings.MinimumPage = 1;
                // The allowed maximum is the page count clamped to Int16.MaxValue, the same cap
                // used by the whole-chart print.
                pubPrintDoc.PrintDocument.PrinterSettings.MaximumPage = Math.Min(pubPrintDoc.PageCount(), Int16.MaxValue);
                pubPrintDoc.PrintDocument.PrinterSettings.PrintRange = PrintRange.SomePages;

                dialog.Document = pubPrintDoc.PrintDocument;
                dialog.AllowSelection = false;
                dialog.AllowSomePages = true;
                try
                {
                    if (DialogResult.OK == dialog.ShowDialog())
                    {
                        pubPrintDoc.PrintDocument.Print();
                    }
                }
                catch
                {
                    MessageBox.Show(GlobalStrings.PrinterErrorMakeSureYouHaveAPrinterInstalledAndSelectedAsYourDefaultPrinter);
                }
                finally
                {
                    // Restored whether the dialog was cancelled, printing succeeded or it threw,
                    // so the next print starts from the document's earlier range.
                    pubPrintDoc.PrintDocument.PrinterSettings.FromPage = origFromPage;
                    pubPrintDoc.PrintDocument.PrinterSettings.ToPage = origToPage;
                    pubPrintDoc.PrintDocument.PrinterSettings.MinimumPage = origFirstPage;
                    pubPrintDoc.PrintDocument.PrinterSettings.MaximumPage = origLastPage;
                    pubPrintDoc.PrintDocument.PrinterSettings.PrintRange = origPrintRange;
                }
             }
        }

        [EventSubscription("Publish_ShareChartPDF", ThreadOption.UserInterface)]
        public void OnPublish_ShareChartPDF(Object sender, EventArgs eventArgs)
        {
            
            if (_view.IsActive())
            {
                // Hands PDF sending to the view's export with the false flag; the active-view
                // check keeps inactive presenters from answering the broadcast.
                _view.ExportChart(DevExpress.XtraPrinting.PrintingSystemCommand.SendPdf, false);
            }
        }

        [EventSubscription("Publish_ExportChartPDF", ThreadOption.UserInterface)]
        public void OnPublish_ExportChartPDF(Object sender, EventArgs eventArgs)
        {
            if (_view.IsActive())
            {
                // An empty printer driver name takes the ExportPdf path with the false flag; any
                // other value uses the view's parameterless export.
                if (_view.PrinterDrivername() == string.Empty)
                {
                    _view.ExportChart(DevExpress.XtraPrinting.PrintingSystemCommand.ExportPdf, false);
                }
                else
                {
                    _view.ExportChart();
                }
            }
            
        }

        [EventSubscription("Publish_PrintAtFamilyChartMasters", ThreadOption.UserInterface)]
        public void OnPublish_PrintAtFamilyChartMasters(Object sender, EventArgs eventArgs)
        {
            // Offered only for the active view and only when the printer driver name is empty.
            if (_view.IsActive() && _view.PrinterDrivername() == string.Empty)
            {
                // First prompt: the export button sets DialogResult to true before closing, while
                // Cancel closes and leaves it null.
                Window cb = CustomMessageBox.CreateMessageBox(
                    FTM.Shared.GlobalStrings.ProductName,
                    null,
                    Resources.PrintAtFamilyChartMasters_Begin,
                    MessageBoxImage.Information,
                    new CustomMessageBox.ButtonInfo[]
                    {
                        new CustomMessageBox.ButtonInfo(
                            Resources.Publish_ExportChartToPDF,
                            msgBox => { msgBox.DialogResult = true; msgBox.Close(); }),
                        new CustomMessageBox.ButtonInfo(GlobalStrings.Cancel, msgBox => msgBox.Close())
                    },
                    0);
                cb.ShowDialog();
                // A null DialogResult, from Cancel or closing the window, counts as false, so the
                // export runs only when the export button was chosen.
                if (cb.DialogResult ?? false)
                {
                    bool useCurrentPage;
                    // The view reports through useCurrentPage; the follow-up prompt appears only
                    // when it comes back false.
                    _view.ExportChart(DevExpress.XtraPrinting.PrintingSystemCommand.ExportPdf, true, out useCurrentPage);
                    
                    if (!useCurrentPage)
                    {
                        Window msgBox = CustomMessageBox.CreateMessageBox(
                            FTM.Shared.GlobalStrings.ProductName,
                            null,
                            Resources.PrintAtFamilyChartMasters_End,
                            MessageBoxImage.Information,
                            new CustomMessageBox.ButtonInfo[]
                            {
                                new CustomMessageBox.ButtonInfo(
                                    Resources.Publish_GoToFamilyChartMasters,
                                    msg => { msg.DialogResult = true; msg.Close(); }),
                                new CustomMessageBox.ButtonInfo(
                                    GlobalStrings.Cancel,
                                    msg => { msg.Close(); })
                            },
                            0);
                        msgBox.ShowDialog();
                        if (msgBox.DialogResult ?? false)
                        {
                            // Go to link
                            try
                            {
                                Process familyChartMasters = new Process();
                                // The link from the resources is escaped with Uri.EscapeUriString
                                // and started as a process, so it opens with the system's handler
                                // for that address.
                                familyChartMasters.StartInfo.FileName = Uri.EscapeUriString(Resources.LinkToFamilyChartMasters);
                                familyChartMasters.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                                familyChartMasters.Start();
                                
                            }
                            catch (Exception)
                            {
                                // There was an error launching the webpage - eat this exception
                                // and continue as we were. It was worth a try.
                            }
                                
                        }
                    }
                }
            }
            
        }

        [EventSubscription("Publish_ExportChartToOnePagePDF", ThreadOption.UserInterface)]
        public void OnPublish_ExportChartToOnePagePDF(Object sender, EventArgs eventArgs)
        {
            if (_view.IsActive())
            {
                _view.ExportChart(DevExpress.XtraPrinting.PrintingSystemCommand.ExportPdf, true);
            }
        }

        [EventSubscription("Publish_ExportChartImage", ThreadOption.UserInterface)]
        public void OnPublish_ExportChartImage(Object sender, EventArgs eventArgs)
        {
            if (_view.IsActive())
            {
                _view.ExportChart(DevExpress.XtraPrinting.PrintingSystemCommand.ExportGraphic, true);
            }
        }
        #endregion

        [EventSubscription("SelectToThisDescendantEvent", ThreadOption.UserInterface)]
        public void OnPublish_DescendantListEvent(Object sender, StringDictionaryEventArgs eventArgs)
        {
            if (_view.IsActive())
            {
                // Acts only for the active view and when the descendant key is present; a value
                // that is not an IPerson becomes null through the 'as' cast and is stored anyway.
                if (eventArgs.ContainsKey(EventArgConstants.DESCENDANT))
                {
                    IPerson descendant = eventArgs[EventArgConstants.DESCENDANT] as IPerson;
                    _chartOptions.DirectDescendantPerson = descendant;
                }
            }
        }

        /// <summary>
        /// Consumer for "ValueChanged": passes the whole current options object to the view so it
        /// can update the chart.
        /// </summary>
        public void OnChartOptionsValueChanged(Object sender, ChartOptionsEventArgs eventArgs)
        {
            _view.ChartOptionsChanged(_chartOptions);
        }

        public void OnChartOptionsRootPersonChanged(Object sender, ChartOptionsEventArgs eventArgs)
        {

        }

        public void OnChartOptionsDirectDescendantPersonChanged(Object sender,
            ChartOptionsEventArgs eventArgs)
        {

        }

        /// <summary>
        /// Consumer for "TitleChanged": only the title text is pushed, not a full redraw.
        /// </summary>
        public void OnChartOptionsTitleChanged(Object sender, ChartOptionsEventArgs eventArgs)
        {
            _view.SetChartTitle(_chartOptions.ChartTitle);
        }

        /// <summary>
        /// Consumer for "ResetEvent": the view reloads itself completely.
        /// </summary>
        public void OnResetEventChanged(Object sender, ChartOptionsEventArgs eventArgs)
        {
            _view.ReLoad();
        }

        /// <summary>
        /// Consumer for "BackgroundImageColorEvent": the view is given the options to redraw its
        /// background.
        /// </summary>
        public void OnBackgroundColorChanged(Object sender, ChartOptionsEventArgs eventArgs)
        {
            _view.ChartBackgroundColorChanged(_chartOptions);
        }

        /// <summary>
        /// The options' Save: the chart as it stands (its type and whole options, with its root)
        /// is saved as a chart publication under the name the save dialog is given.
        /// </summary>
        public void OnSaveChart(Object sender, ChartOptionsEventArgs eventArgs)
        {
            var publication = new PublicationData();
            publication.Category = PublicationCategory.Chart;
            // The publication type string is derived from the chart report type, so saved charts
            // can later be told apart by kind.
            publication.Type = BasePublicationType.TypeString(_chartOptions.ChartReportType);
            // The full chart state from GetXML is wrapped with its report type in a
            // PersistableChart, and its payload becomes the publication's XML.
            publication.Xml = new PersistableChart(_chartOptions.ChartReportType, _chartOptions.GetXML(ChartStateLevel.FULL_CHART)).GetPersistablePayload();
            // The save dialog needs a "PublicationManagerAssistant" entry in the root work item's
            // State; if it is missing the cast gives null, which is passed to the dialog as is.
            using (var dialog = new SaveChartDialog(_chartOptions.SuggestedChartSaveName(),
                (PublicationManagerAssistant)WorkItem.RootWorkItem.State["PublicationManagerAssistant"], publication, SavedPublicationsResources.I_SavedCharts))
            {
                // The dialog's result is not read here, so saving or cancelling is handled by the
                // dialog itself.
                dialog.ShowDialog();
            }
        }

        #endregion
    }
}
