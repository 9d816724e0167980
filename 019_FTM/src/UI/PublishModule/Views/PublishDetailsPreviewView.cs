/*
 * Hosts a chart's print preview: it builds the chart's gadgets through a worker, moves them into
 * the meta chart, paginates them and announces the outcome through event-broker topics. A
 * GenerateChart notification reaches ReLoad, which resets the chart, picks the threaded or inline
 * worker, stores it in the presenter's ChartOptions.BackgroundWorker and hands it a dictionary
 * holding the template page rectangle and the chart state level. DoWork adds the gadgets for that
 * rectangle to the same dictionary, and RunWorkerCompleted copies them into the meta chart,
 * restores its state, paginates, raises the loaded notifications and clears the worker slot. The
 * meta chart is the one owned by the page container panel, so the panel and this view act on
 * shared state. The injected Presenter and WorkItem are used from OnLoad onward.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using FTM.Shared;
using FTM.Shared.Commands;

using FTM.Charting.Shared;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views;
using FTM.Charting.Shared.Views.Person;
using FTM.Charting.Shared.Containers;
using FTM.Charting.Shared.Containers.EventArgs;

using FTM.UI.PublishModule.Views.Dialogs;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ChartOptions;

using TaldaTor.Shared.Interfaces;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// The view is also an IGraphicsGenerator, and it forwards both graphics calls to the meta
    /// chart's own generator.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    public class PublishDetailsPreviewView : UserControl, IPublishDetailsPreviewView, IGraphicsGenerator
    {
        #region Delegates
        /// <summary>
        /// These let the cursor methods call themselves again on the UI thread when they are
        /// reached from a worker thread.
        /// </summary>
        private delegate void UseDefaultCursorDelegate();
        private delegate void UseWaitCursorDelegate();
        #endregion

        #region Fields
        protected WorkItem _workItem;
        private PublishDetailsPreviewViewPresenter _presenter;
        protected const float verticalPageSeperation = 0.0625f;
        protected const float horizontalPageSeperation = 0.0625f;
        /// <summary>
        /// When false, ReLoad takes the inline worker whenever the other conditions for it hold,
        /// whatever the generation count.
        /// </summary>
        protected bool asyncGadgetLoad = true;

        protected SizeF headerSize;
        protected SizeF footerSize;

        /// <summary>
        /// Both workers are wired to the same three handlers, so a load runs the same code
        /// whichever one ReLoad picks.
        /// </summary>
        protected IBackgroundWorkerEx threadedGadgetGetter;
        protected IBackgroundWorkerEx nonThreadedGadgetGetter;

        /// <summary>
        /// This is the panel container's MetaChart rather than a separate instance; it is null
        /// before SetupMetaChart runs and after Dispose.
        /// </summary>
        protected PublishMetaChart metaChart;
        protected bool gadgetsAreLoaded;
        /// <summary>
        /// Holds the tick count taken when the loaded flag was last set to true, so a consumer can
        /// tell two completed loads apart by comparing ids.
        /// </summary>
        protected long gadgetsLoadedMessageId;
        #endregion

        #region Constructors, Initializers & Dispose, destructors
        public PublishDetailsPreviewView()
        {
            // Must come before SetupMetaChart, because panelPageContainer is only created here.
            InitializeComponent();

            SetDisplayColors();
            SetupMetaChart();

            threadedGadgetGetter = new BasicBackgroundWorkerEx();
            threadedGadgetGetter.WorkerSupportsCancellation = true;
            threadedGadgetGetter.WorkerReportsProgress = true;
            threadedGadgetGetter.DoWork += new DoWorkEventHandler(gadgetGetter_DoWork);
            threadedGadgetGetter.RunWorkerCompleted += new RunWorkerCompletedEventHandler(gadgetGetter_RunWorkerCompleted);
            threadedGadgetGetter.ProgressChanged += new ProgressChangedEventHandler(gadgetGetter_ProgressChanged);

            nonThreadedGadgetGetter = new NullBackgroundWorkerEx();
            nonThreadedGadgetGetter.DoWork += new DoWorkEventHandler(gadgetGetter_DoWork);
            nonThreadedGadgetGetter.RunWorkerCompleted += new RunWorkerCompletedEventHandler(gadgetGetter_RunWorkerCompleted);
            nonThreadedGadgetGetter.ProgressChanged += new ProgressChangedEventHandler(gadgetGetter_ProgressChanged);

            // Queues a full data reload on the meta chart; OnLoad and the ChartOptions setter
            // queue the same request again.
            this.metaChart.EnqueueEvent( new KeyValuePair<PublishMessageFlags, object >( PublishMessageFlags.RELOAD_ALL_DATA, null ) );
        }

        private void SetupMetaChart()
        {
            this.metaChart = this.panelPageContainer.MetaChart;
        }

        /// <summary>
        /// Used to set the drawing colors of the UI elements.
        /// </summary>
        private void SetDisplayColors()
        {
            this.BackColor = FTM.Shared.Settings.Default.GrayTextColor;
            this.panelPageContainer.BackColor = FTM.Shared.Settings.Default.ControlColor;
        }

        /// <summary>
        /// The builder injects a new presenter, and the setter links it back to this view, so the
        /// value must not be null.
        /// </summary>
        [CreateNew]
        public PublishDetailsPreviewViewPresenter Presenter
        {
            get { return _presenter; }
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        [ServiceDependency]
        public WorkItem WorkItem
        {
            set { _workItem = value; }
        }
        public PublishMetaChart MetaChart
        {
            get { return this.metaChart; }
        }
        public bool GadgetsAreLoaded
        {
            get
            {
                return this.gadgetsAreLoaded;
            }
            set
            {
                // Setting false leaves the old message id in place; only a true value takes a new
                // timestamp.
                this.gadgetsAreLoaded = value;
                if (value == true)
                {
                    this.gadgetsLoadedMessageId = DateTime.Now.Ticks;
                }
            }
        }
        public long GadgetsLoadedMessageId
        {
            get { return this.gadgetsLoadedMessageId; }
        }
        #endregion

        #region Background Worker Related Methods
        /// <summary>
        /// DoWork event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gadgetGetter_DoWork(object sender, DoWorkEventArgs e)
        {
            // The cursor change is marshalled to the UI thread when needed, and GadgetsLoading
            // clears the loaded flag before the gadgets are built.
            StartWaitCursor();
            this.GadgetsLoading();
            StringDictionaryEventArgs args = (StringDictionaryEventArgs)e.Argument;
            // ReLoad always puts this rectangle into the dictionary it hands to the worker.
            RectangleF TemplatePageContentRect = (RectangleF)args["TemplatePageContentRect"];

            GadgetSack gadgets = metaChart.GetGadgets(TemplatePageContentRect);

            // add the gadgets to the args so they are handed back with the result.
            args.Add("Gadgets", gadgets);

            //check for cancel state
            if (_presenter.ChartOptions.BackgroundWorker.CancellationPending)
            {
                // The flag is read from the worker that ReLoad stored in the chart options, which
                // is the worker now running.
                e.Cancel = true;
            }

            e.Result = args;
        }

        /// <summary>
        /// ProgressChanged event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gadgetGetter_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// RunWorkerCompleted event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gadgetGetter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The error and cancel branches do the same work: reset the chart without a full
                // reset, publish page information for the emptied chart, report the failure and
                // repaint.
                if (e.Error != null)
                {
                    metaChart.Reset(false, false);
                    this.PublishPageInformation();
                    this.PublicationGenerationFailed();
                    Invalidate(true);
                }
                else if (e.Cancelled)
                {
                    metaChart.Reset(false, false);
                    this.PublishPageInformation();
                    this.PublicationGenerationFailed();
                    Invalidate(true);
                }
                else
                {
                    try
                    {
                        // This is the same dictionary ReLoad built and DoWork filled, so it holds
                        // the rectangle, the state level and the gadgets.
                        StringDictionaryEventArgs result = e.Result as StringDictionaryEventArgs;

                        GadgetSack gadgets = (GadgetSack)result["Gadgets"];

                        // The sack is disposed once each of its gadgets has been added to the meta
                        // chart's own collection.
                        using (gadgets)
                        {
                            for (int gadgetCount = 0; gadgetCount < gadgets.Count; gadgetCount++)
                            {
                                IGadget gadget = gadgets.GetGadget(gadgetCount);
                                this.metaChart.Gadgets.Add(gadget);
                            }
                        }

                        // Falls back to a full chart when the dictionary has no level; ReLoad
                        // always supplies one.
                        ChartStateLevel chartStateLevel = ChartStateLevel.FULL_CHART;
                        if (result.ContainsKey("ChartStateLevel"))
                        {
                            chartStateLevel = (ChartStateLevel)result["ChartStateLevel"];
                        }

                        // This pairs with ReLoad: a FULL_CHART level follows ResetChartState,
                        // while any other level restores the snapshot taken there.
                        metaChart.RestoreChartState(chartStateLevel);
                        RectangleF TemplatePageContentRect = (RectangleF)result["TemplatePageContentRect"];
                        // Pagination runs after the state restore and before any notification, so
                        // the page count published below reflects the new layout.
                        metaChart.Paginate(TemplatePageContentRect);

                        GadgetLoadedEventArgs args = new GadgetLoadedEventArgs();
                        args.Add("ACTIONLISTENER", metaChart.ScrollActionListener);
                        args.Add("GRAPHICSGENERATOR", metaChart.GraphicsGenerator);
                        args.Add("METACHART", metaChart);
                        // The flag and its new message id are set before the meta chart and the
                        // listeners are told about the load.
                        this.GadgetsAreLoaded = true;
                        this.metaChart.GadgetsLoaded(args);
                        this.GadgetsLoaded();
                        this.PublishPageInformation();

                        // Subscribers include OnGadgetsLoaded in this view, which saves the hidden
                        // default chart.
                        this.PublishGadgetsLoaded();

                        // The event queue is cleared only after a successful load; the failure
                        // branches leave it as it is.
                        metaChart.ClearEventQueue();
                        System.GC.Collect();
                    }
                    catch
                    {
                        // A failure while merging or paginating is shown to the user, and the
                        // chart is reset just as a worker error would reset it.
                        MessageBox.Show("An error has occurred while loading the chart.", "Error While Loading");
                        metaChart.Reset(false, false);
                        PublicationGenerationFailed();
                    }
                }

                // The slot is cleared on both success and failure, so the next ReLoad always
                // chooses a worker afresh.
                _presenter.ChartOptions.BackgroundWorker = null;
            }
            finally
            {
                // The cursor is restored even when the completion code throws.
                UseDefaultCursor();
            }
        }

        /// <summary>
        /// OnLoad overload
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The presenter must be ready before its ChartOptions are read and pushed into the
            // panel.
            _presenter.OnViewReady();
            // Goes through the setter below, which also queues a reload.
            ChartOptions = _presenter.ChartOptions;

            // The check stops a second load from registering the panel twice; Dispose removes this
            // entry.
            if (!_workItem.Items.Contains("PanelPageContainer"))
            {
                _workItem.Items.Add(panelPageContainer, "PanelPageContainer");
            }

            this.metaChart.EnqueueEvent( new KeyValuePair<PublishMessageFlags, object>( PublishMessageFlags.RELOAD_ALL_DATA, null ) );
        }

        public BasicChartOptions ChartOptions
        {
            set
            {
                // The panel is null during design-time construction and after Dispose.
                if (panelPageContainer != null)
                {
                    panelPageContainer.ChartOptions = value;
                    // Another chart chosen in the same preview is reloaded as a new preview is.
                    this.metaChart.EnqueueEvent(new KeyValuePair<PublishMessageFlags, object>(PublishMessageFlags.RELOAD_ALL_DATA, null));
                }
            }
        }

        /// <summary>
        /// Used to setup the default Zoom level of the chart. This functionality is based
        /// on the size of the parent window.
        /// </summary>
        private void SetupDefaultZoom()
        {
            // For example, a parent form 1100 px wide gives 0.75, 900 px gives 0.5 because both
            // tests match, and 1300 px keeps 1; without a parent form the zoom stays 1.
            Form lyForm = ParentForm;
            float lfZoom = 1;

            if (lyForm != null)
            {
                // If the window is at least 1200 px wide, zoom level 100%
                // If the window is at least 1000px wide, zoom level 75%
                // other wise, zoom level == 50%

                if (lyForm.Bounds.Width < 1200)
                {
                    lfZoom = 0.75f;
                }

                if (lyForm.Bounds.Width < 1000)
                {
                    lfZoom = 0.5f;
                }
            }

            _presenter.ChartOptions.Zoom = new SizeF(lfZoom, lfZoom);
        }
        #endregion

        public bool IsActive()
        {
            return Visible;
        }

        public void ResetPanel()
        {
            panelPageContainer.Reset();
        }

        public void ReLoad(ChartStateLevel chartStateLevel, Keys keys)
        {
            // Cleanup stays disabled for the whole reload and is enabled again in the finally
            // block, even when an exception is thrown.
            WeakEventManagerHelper.DisableCleanup(true);
            try
            {
                /*
                 * Check for Control + Shift, this will be interpreted as a Complete Reset
                 * which will set the output of the generation to be the default representation of a
                 * Pedigree.
                 */
                uint requiredGenerations = 6;
                // Both modifiers must be held: Ctrl+Shift gives true, while Ctrl alone gives
                // false.
                bool bFullReset = (keys & (Keys.Shift | Keys.Control)) == (Keys.Shift | Keys.Control);
                if (bFullReset)
                {
                    chartStateLevel = ChartStateLevel.FULL_CHART;
                }
                // reset pagination
                this.ResetPanel();
                // A full chart discards the saved state, while any other level snapshots it so
                // RunWorkerCompleted can restore it.
                if (chartStateLevel == ChartStateLevel.FULL_CHART)
                {
                    metaChart.ResetChartState();
                }
                else
                {
                    metaChart.SnapShotChartState();
                }
                // Passes true for both reset flags only on a Ctrl+Shift reload.
                metaChart.Reset(bFullReset, bFullReset);
                PersonView.CitationManager.Reset();


                panelPageContainer.ChartOptions = _presenter.ChartOptions;
                metaChart.ChartPrintDocument = _presenter.ChartOptions.PublishPrintDocument;

                // This rectangle drives both gadget creation in DoWork and pagination once the
                // load completes.
                RectangleF TemplatePageContentRect = metaChart.CalculatePageLogicalContentTemplateRectangle();
                uint actualGenerations = (uint)_presenter.ChartOptions.Generations;
                if (_presenter.ChartOptions.ChartReportType != ChartReportType.MGA_COMPOSITE)
                {
                    // For charts other than MGA_COMPOSITE, the larger of the two counts is used;
                    // with 4 ancestor and 3 descendant generations the result is 4.
                    actualGenerations = Math.Max((uint)_presenter.ChartOptions.AncestorGenerations, (uint)_presenter.ChartOptions.DescendantsGenerations);
                }

                // A chart other than MGA_COMPOSITE with no layout lowers the threshold from 6 to 2
                // generations.
                if ((_presenter.ChartOptions.ChartReportType != ChartReportType.MGA_COMPOSITE) && (_presenter.ChartOptions.Layout == ChartLayoutTypes.NONE))
                {
                    requiredGenerations = 2;
                }
                // The inline worker is used while a command is executing, or for a small chart
                // (for example 4 generations against a threshold of 6) that has no unrelated
                // individuals and is neither a relationship map nor an extended family chart;
                // everything else takes the threaded worker.
                if (CommandManager.Executing ||
                    (((asyncGadgetLoad == false) || (actualGenerations < requiredGenerations)) && (_presenter.ChartOptions.IncludeUnrelatedIndividuals == false) &&
                    (_presenter.ChartOptions.ChartReportType != ChartReportType.RELATIONSHIP_MAP) && (_presenter.ChartOptions.ChartReportType != ChartReportType.EXTENDED_FAMILY)))
                {
                    _presenter.ChartOptions.BackgroundWorker = nonThreadedGadgetGetter;
                }
                else
                {
                    _presenter.ChartOptions.BackgroundWorker = threadedGadgetGetter;
                }
                StringDictionaryEventArgs args = new StringDictionaryEventArgs();
                args.Add("TemplatePageContentRect", TemplatePageContentRect);
                args.Add("ChartStateLevel", chartStateLevel);
                // The inline worker starts only when it is not busy, so a reload that arrives
                // during a run is dropped rather than queued.
                if (_presenter.ChartOptions.BackgroundWorker == nonThreadedGadgetGetter)
                {
                    if (_presenter.ChartOptions.BackgroundWorker.IsBusy == false)
                    {
                        _presenter.ChartOptions.BackgroundWorker.RunWorkerAsync(args);
                    }
                }
                else
                {
                    // For the threaded worker, the progress dialog is given the options, which now
                    // hold that worker, along with the argument dictionary.
                    ChartProgressDialog progress = new ChartProgressDialog();
                    progress.ChartOptions = _presenter.ChartOptions;
                    progress.ShowChartProgressDialog(args);
                }
            }
            finally
            {
                WeakEventManagerHelper.DisableCleanup(false);
            }
        }

        private void GadgetsLoading()
        {
            // Clearing the flag here means consumers see the chart as not loaded from the moment a
            // rebuild starts.
            this.GadgetsAreLoaded = false;
            if (this.GadgetsLoadingEventHandler != null)
            {
                GadgetsLoadingEventArgs args = new GadgetsLoadingEventArgs();
                this.GadgetsLoadingEventHandler(this, args);
            }
        }

        private void GadgetsLoaded()
        {
            // Gadgets are sorted by Z-order before listeners are told they have loaded.
            this.metaChart.Gadgets.SortGadgetsByZOrder();
            if (this.GadgetsLoadedEventHandler != null)
            {
                GadgetsLoadedEventArgs args = new GadgetsLoadedEventArgs();
                this.GadgetsLoadedEventHandler(this, args);
            }
        }

        private void GadgetsUnloading()
        {
            if (this.GadgetsUnloadingEventHandler != null)
            {
                GadgetsUnloadingEventArgs args = new GadgetsUnloadingEventArgs();
                this.GadgetsUnloadingEventHandler(this, args);
            }

        }

        private void GadgetsUnloaded()
        {
            if (this.GadgetsUnloadedEventHandler != null)
            {
                GadgetsUnloadedEventArgs args = new GadgetsUnloadedEventArgs();
                this.GadgetsUnloadedEventHandler(this, args);
            }
        }

        #region Events (declares, publishers, declaration + publication)
        /// <summary>
        /// Publishs an event that the PageInformation for the current report has been completed.
        /// </summary>
        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsPreviewView/PageInformation")]
        public event EventHandler<StringDictionaryEventArgs> PageInformationEvent;
        public void PublishPageInformation()
        {
            if (PageInformationEvent != null)
            {
                StringDictionaryEventArgs args = new StringDictionaryEventArgs();
                // The count is read after pagination, so it matches the pages now held in the meta
                // chart.
                args.Add("PAGECOUNT", Pages.Count);
                args.Add("CHARTSIZE", this.MetaChart.CalculateGadgetsBounds().Size);
                PageInformationEvent(this, args);
                // The presenter's page count is updated only when the event has a subscriber.
                this._presenter.ChartOptions.PageCount = this.Pages.Count;
            }
        }

        // During the SetData process, publish events to the host form here.
        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsPreviewView/GadgetsLoaded")]
        public event EventHandler<StringDictionaryEventArgs> GadgetsLoadedEvent;
        public void PublishGadgetsLoaded()
        {
            if (GadgetsLoadedEvent != null)
            {
                StringDictionaryEventArgs args = new StringDictionaryEventArgs();
                args.Add("PUBLISHMETACHART", metaChart);
                this.GadgetsLoadedEvent(this, args);
            }
        }

        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsPreviewView/ChartChanged")]
        public event EventHandler<StringDictionaryEventArgs> ChartChangedEvent;
        public void PublishChartChanged()
        {
            if (ChartChangedEvent != null)
            {
                StringDictionaryEventArgs args = new StringDictionaryEventArgs();
                args.Add("PUBLISHMETACHART", metaChart);
                this.ChartChangedEvent(this, args);
            }
        }

        /// <summary>
        /// Event Handler to notify the navigator that the current chart publication is not viable.
        /// </summary>
        [EventPublication( "PublicationGenerationFailed" )]
        public event EventHandler<EventArgs<PublicationCategory>> PublicationGenerationFailedEvent;

        /// <summary>
        /// Publish an event to notify the navigator that the current chart publication is not viable.
        /// This is used for the Customize only.
        /// </summary>
        public void PublicationGenerationFailed()
        {
            if (PublicationGenerationFailedEvent != null)
            {
                EventArgs<PublicationCategory> args =
                        new EventArgs<PublicationCategory>(PublicationCategory.Customize);

                PublicationGenerationFailedEvent(this, args);
            }
        }

        [EventSubscription( "topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsPreviewView/GadgetsLoaded", ThreadOption.UserInterface)]
        public void OnGadgetsLoaded(object sender, StringDictionaryEventArgs e)
        {
            // The hidden default chart is saved on each completed load and on each chart change.
            _presenter.PublicationManagerAssistant.SaveHiddenDefaultChart(this.MetaChart);
        }

        [EventSubscription("topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsPreviewView/ChartChanged", ThreadOption.UserInterface)]
        public void OnChartChangedEvent(object sender, StringDictionaryEventArgs e)
        {
            _presenter.PublicationManagerAssistant.SaveHiddenDefaultChart(this.MetaChart);
        }

        [EventSubscription("topic://TaldaTor/FTM/UI/PublishModule/GenerateChart", ThreadOption.UserInterface)]
        public void OnGenerateChartEvent(object sender, EventArgsWithKeyData<ChartStateLevel> eventArgs)
        {
            // A null argument means a full-chart rebuild with no modifier keys.
            ChartStateLevel chartStateLevel = ChartStateLevel.FULL_CHART;
            Keys keys = Keys.None;
            if (eventArgs != null)
            {
                chartStateLevel = eventArgs.Data;
                keys = eventArgs.Keys;
            }
            ReLoad(chartStateLevel, keys);
        }

        #endregion

        public GadgetSack Gadgets
        {
            get
            {
                return this.metaChart.Gadgets as GadgetSack;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The guard covers resizes that happen before SetupMetaChart runs and after Dispose.
            if (this.metaChart != null)
            {
                this.metaChart.RepositionPagesWithinParent(SCROLLBARHINT.SCROLLBARHINT_RECALCULATE);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }

        public List<Page> Pages
        {
            get
            {
                return metaChart.Tome;
            }
        }

        System.Drawing.Graphics IGraphicsGenerator.CreateGraphics()
        {
            // Graphics creation is forwarded to the meta chart's generator, so this view holds no
            // drawing surface of its own.
            return metaChart.GraphicsGenerator.CreateGraphics();
        }

        Graphics IGraphicsGenerator.CreateAndSetupGraphics()
        {
            return metaChart.GraphicsGenerator.CreateAndSetupGraphics();
        }

        public void StartWaitCursor()
        {
            // Invoke blocks until the UI thread has changed the cursor; the same pattern is used
            // in UseDefaultCursor.
            if (InvokeRequired)
            {
                UseWaitCursorDelegate method = new UseWaitCursorDelegate(StartWaitCursor);
                Invoke(method);
                return;
            }
            Cursor = Cursors.WaitCursor;
        }
        public void UseDefaultCursor()
        {
            if (InvokeRequired)
            {
                UseDefaultCursorDelegate method = new UseDefaultCursorDelegate(UseDefaultCursor);
                Invoke(method);
                return;
            }
            Cursor = Cursors.Default;
        }

        private void PublishDetailsPreviewView_Paint(object sender, PaintEventArgs e)
        {
            // The meta chart is activated on every paint of this view.
            metaChart.Activate();
        }

        public void CenterCharts()
        {
            this.metaChart.CenterCharts();
            Invalidate(true);
        }

        public void AvoidPageBreaks()
        {
            this.metaChart.AvoidPageBreaks();
            Invalidate(true);
        }

        public void SpacingChanged()
        {
            this.metaChart.SpacingChanged();
            Invalidate(true);
        }

        public bool CanShowContextualMenus
        {
            get
            {
                return this.panelPageContainer.CanShowContextualMenu;
            }
            set
            {
                this.panelPageContainer.CanShowContextualMenu = value;
            }
        }

        public bool MouseActionEnabled
        {
            get
            {
                return this.panelPageContainer.MouseActionEnabled;
            }
            set
            {
                this.panelPageContainer.MouseActionEnabled = value;
            }
        }

        #region Gadget Loading Notifications
        public event GadgetsLoadingEventHandler GadgetsLoadingEventHandler;
        public event GadgetsLoadedEventHandler GadgetsLoadedEventHandler;
        public event GadgetsUnloadingEventHandler GadgetsUnloadingEventHandler;
        public event GadgetsUnloadedEventHandler GadgetsUnloadedEventHandler;
        #endregion

        #region Designer Version
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                #region Event Detachments (dereference)
                // Each worker's handlers are detached before it is disposed, so the worker no
                // longer keeps this view reachable.
                if (threadedGadgetGetter != null)
                {
                    threadedGadgetGetter.DoWork -= new DoWorkEventHandler(gadgetGetter_DoWork);
                    threadedGadgetGetter.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(gadgetGetter_RunWorkerCompleted);
                    threadedGadgetGetter.ProgressChanged -= new ProgressChangedEventHandler(gadgetGetter_ProgressChanged);
                    ((IDisposable)threadedGadgetGetter).Dispose();
                    threadedGadgetGetter = null;
                }

                if (nonThreadedGadgetGetter != null)
                {
                    nonThreadedGadgetGetter.DoWork -= new DoWorkEventHandler(gadgetGetter_DoWork);
                    nonThreadedGadgetGetter.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(gadgetGetter_RunWorkerCompleted);
                    nonThreadedGadgetGetter.ProgressChanged -= new ProgressChangedEventHandler(gadgetGetter_ProgressChanged);
                    ((IDisposable)nonThreadedGadgetGetter).Dispose();
                    nonThreadedGadgetGetter = null;
                }

                #region Clean up generated objects

                if (metaChart != null)
                {
                    metaChart = null;
                }
                #endregion
                
                #region Clean up Work Item

                if ( _workItem != null )
                {
                    if (panelPageContainer != null)
                    {
                        // The panel is removed from the work item before it is disposed, which
                        // undoes the registration made in OnLoad.
                        _workItem.Items.Remove(panelPageContainer);
                        panelPageContainer.Dispose();
                        panelPageContainer = null;
                    }

                    if (publishDetailsHeaderView1 != null)
                    {
                        publishDetailsHeaderView1.Dispose();
                        publishDetailsHeaderView1 = null;
                    }

                    _workItem = null;
                }
                #endregion
                #region Clean up Presenter
                if (_presenter != null)
                {
                    _presenter.Dispose();
                    _presenter = null;
                }
                #endregion


                if (components != null)
                {
                    components.Dispose();
                }
                #endregion
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsPreviewView));
            this.panelPageContainer = new FTM.UI.PublishModule.Views.Controls.PageScrollster();
            this.publishDetailsHeaderView1 = new FTM.UI.PublishModule.Views.PublishDetailsHeaderView();
            this.SuspendLayout();
            // 
            // panelPageContainer
            // 
            this.panelPageContainer.ChartOptions = null;
            resources.ApplyResources(this.panelPageContainer, "panelPageContainer");
            this.panelPageContainer.HorizontalScrollMax = 100;
            this.panelPageContainer.Name = "panelPageContainer";
            this.panelPageContainer.ScrollHValue = 0;
            this.panelPageContainer.ScrollMax = new System.Drawing.Size(100, 100);
            this.panelPageContainer.ScrollValue = new System.Drawing.Point(0, 0);
            this.panelPageContainer.ScrollVValue = 0;
            this.panelPageContainer.VerticalScrollMax = 100;
            // 
            // publishDetailsHeaderView1
            // 
            this.publishDetailsHeaderView1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(228)))), ((int)(((byte)(208)))));
            resources.ApplyResources(this.publishDetailsHeaderView1, "publishDetailsHeaderView1");
            this.publishDetailsHeaderView1.Name = "publishDetailsHeaderView1";
            // 
            // PublishDetailsPreviewView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Controls.Add(this.panelPageContainer);
            this.Controls.Add(this.publishDetailsHeaderView1);
            this.Name = "PublishDetailsPreviewView";
            resources.ApplyResources(this, "$this");
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.PublishDetailsPreviewView_Paint);
            this.ResumeLayout(false);

        }
        #endregion

        private FTM.UI.PublishModule.Views.Controls.PageScrollster panelPageContainer;
        private PublishDetailsHeaderView publishDetailsHeaderView1;
        #endregion
    }
}
