/*
 * Hosts the editing panel for a publish report: a title box, a preparer-info check box, a
 * watermark picker, page setup, and a progress control that runs report generation. User changes
 * are handed to the presenter, which owns the report options. GenerateReport then restarts the
 * build, whose stages run in GenerateReportThread through the presenter and end in
 * form_ReportCreated or form_ReportCanceled. The shared bInitializing flag is raised by UpdateUI
 * and LoadReport while they fill controls, so the resulting change events neither feed back into
 * the presenter nor trigger a rebuild. The Presenter property must be injected before load,
 * because most handlers use it without a null check.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Services.Data;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Views.Controls;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Utilities;
using DevExpress.XtraPrinting.Drawing;



namespace FTM.UI.PublishModule.Views {
    /// <summary>
    /// Base view for the report editors: most protected On... handlers rebuild the preview when
    /// their dialog returns OK, and InitToolStripEx styles a tool strip passed in by the caller.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    public class BasePublishDetailsEditReportView : UserControl, IBaseReportView, IPublishDetailsEditReportView {
        // ====================================================================================================
        #region --- Private members ---

        protected Label labelBackground;
        protected Label labelChartTitle;
        protected Label labelDivider;
        protected CheckBox chkPreparerInfo;
        protected PageSetupDialog pageSetupDialog;
        protected Button btnRestart;
        protected ReportCreatorControl formCreator;
        protected WatermarkEx watermarkControl;
        protected TextBox txtReportTitle;
        protected BasePublishDetailsEditReportViewPresenter _presenter;
        private System.ComponentModel.IContainer components;
        protected ToolTip toolTipResetReportTitle;

        /// <summary>
        /// True while controls are filled from code; the change handlers and GenerateReport return
        /// early while it is set. It starts true so events raised during construction are ignored
        /// until the constructor clears it.
        /// </summary>
        protected bool bInitializing = true;
        /// <summary>
        /// Reset and started in GenerateReport, and stopped in form_ReportCreated and
        /// CancelReportGeneration.
        /// </summary>
        protected Stopwatch loadTimer = new Stopwatch(); // to cover both first draw and the frustratingly long re-draw we get from switching tabs
        /// <summary>
        /// Held by GenerateReportThread for the whole build and by the Initializing setter, so
        /// setting Initializing waits until a running build has finished.
        /// </summary>
        protected object lockObject = new object();
        /// <summary>
        /// Passed to the presenter's OnPublishUpdatePreviewDX and cleared after the first build
        /// finishes or is canceled. GenerateReport preserves it across its own internal cancel.
        /// </summary>
        protected bool bFirstRun = true;

        private bool _isActive = true;
        #endregion ================================================================================================




        // ====================================================================================================
        #region --- Constructor ---
        public BasePublishDetailsEditReportView() {
            // The watermark and progress-control handlers are attached only after
            // InitializeComponent has created those controls; the flag stays raised until all
            // wiring is done.
            bInitializing = true;
            
            InitializeComponent();

            // add event handlers
            watermarkControl.WatermarkChanged += watermarkControl_WatermarkChanged;
            formCreator.ReportCreated += form_ReportCreated;
            formCreator.ReportCanceled += form_ReportCanceled;
            
            bInitializing = false;
        }
        #endregion ================================================================================================



        // --------------------------------------------------------------------------------------------------------
        #region --- InitializeComponent ---
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BasePublishDetailsEditReportView));
            this.chkPreparerInfo = new System.Windows.Forms.CheckBox();
            this.pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
            this.pageSetupDialog.PageSettings = new System.Drawing.Printing.PageSettings();
            this.pageSetupDialog.PrinterSettings = new System.Drawing.Printing.PrinterSettings();
            this.btnRestart = new System.Windows.Forms.Button();
            this.formCreator = new ReportCreatorControl();
            this.watermarkControl = new WatermarkEx();
            this.txtReportTitle = new System.Windows.Forms.TextBox();
            this.labelBackground = new System.Windows.Forms.Label();
            this.labelChartTitle = new System.Windows.Forms.Label();
            this.labelDivider = new System.Windows.Forms.Label();
            this.toolTipResetReportTitle = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // chkPreparerInfo
            // 
            resources.ApplyResources(this.chkPreparerInfo, "chkPreparerInfo");
            this.chkPreparerInfo.Name = "chkPreparerInfo";
            this.chkPreparerInfo.CheckedChanged += new System.EventHandler(this.chkPreparerInfo_CheckedChanged);
            // 
            // btnRestart
            // 
            resources.ApplyResources(this.btnRestart, "btnRestart");
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.Click += this.btnRestart_Click;
            // 
            // formCreator
            // 
            resources.ApplyResources(this.formCreator, "formCreator");
            this.formCreator.Name = "formCreator";
            // 
            // watermarkControl
            // 
            this.watermarkControl.LayoutPosition = FTM.Charting.Shared.Models.LayoutPosition.MaxKeepAspectRatio;
            resources.ApplyResources(this.watermarkControl, "watermarkControl");
            this.watermarkControl.Name = "watermarkControl";
            this.watermarkControl.SpinnerTransparency = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.watermarkControl.SuppressUpdatingTheImage = false;
            // 
            // txtReportTitle
            // 
            resources.ApplyResources(this.txtReportTitle, "txtReportTitle");
            this.txtReportTitle.Name = "txtReportTitle";
            this.txtReportTitle.Leave += new System.EventHandler(this.textBoxChartTitle_Leave);
            this.txtReportTitle.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            // 
            // labelBackground
            // 
            resources.ApplyResources(this.labelBackground, "labelBackground");
            this.labelBackground.Name = "labelBackground";
            // 
            // labelChartTitle
            // 
            resources.ApplyResources(this.labelChartTitle, "labelChartTitle");
            this.labelChartTitle.Name = "labelChartTitle";
            // 
            // labelDivider
            // 
            resources.ApplyResources(this.labelDivider, "labelDivider");
            this.labelDivider.Name = "labelDivider";
            // 
            // BasePublishDetailsEditReportView
            // 
            this.Name = "BasePublishDetailsEditReportView";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Applies the shared renderer and icons to a tool strip. fonts and pageSetup are
        /// dereferenced directly, so they must not be null; every other button may be null when a
        /// view lacks it.
        /// </summary>
        protected void InitToolStripEx(ToolStripEx toolStripEx, ToolStripButton itemsToInc, ToolStripButton fonts, ToolStripButton pageSetup, ToolStripButton save, ToolStripButton reset, ToolStripButton headerFooter, ToolStripButton saveSettings, ToolStripButton useSettings) {
            ToolStripProfessionalRenderer renderer = new ToolStripProfessionalRenderer(new FTM.UI.Common.BottomViewProfessionalColorTable());
            renderer.RoundedEdges = false;
            toolStripEx.Renderer = renderer;
            if (itemsToInc != null) {
                itemsToInc.Image = GlobalResources.publish_itemsToInclude;
            }
            fonts.Image = GlobalResources.publish_fonts;
            pageSetup.Image = GlobalResources.publish_pageSetup;
            if (save != null) {
                save.Image = GlobalResources.publish_saveChartReport;
            }
            if (reset != null) {
                reset.Image = GlobalResources.publish_reset;
            }
            if (headerFooter != null) {
                headerFooter.Image = GlobalResources.publish_headerFooter;
            }
            if (saveSettings != null) {
                saveSettings.Image = GlobalResources.publish_saveSettings;
            }
            if(useSettings != null) {
                useSettings.Image = GlobalResources.use_savedSettings;
            }
        }
        
        #endregion


        #region ---- Dispose -----
        /// <summary>
        /// Detaches the handlers wired in the constructor and in InitializeComponent, then disposes
        /// the presenter, which this view treats as its own.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }

                this.Load -= new EventHandler(this.BasePublishDetailsEditReportView_Load);

                this.chkPreparerInfo.CheckedChanged -= chkPreparerInfo_CheckedChanged;
                this.txtReportTitle.Leave -= textBoxChartTitle_Leave;
                this.btnRestart.Click -= btnRestart_Click;

                watermarkControl.WatermarkChanged -= watermarkControl_WatermarkChanged;
                formCreator.ReportCreated -= form_ReportCreated;
                formCreator.ReportCanceled -= form_ReportCanceled;

                if (_presenter != null) {
                    _presenter.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
                
        /// <summary>
        /// Lets the presenter finish its setup, pushes its options into the controls, then builds
        /// the preview. UpdateUI as written here always clears bInitializing, so the build runs
        /// unless an override leaves the flag set. GenerateReport still skips it while the view is
        /// hidden, and nothing at all happens without a presenter.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            if (_presenter != null) {
                _presenter.OnViewReady();
                UpdateUI(_presenter.ReportOptions);
                if (!bInitializing) {
                    GenerateReport();
                }
            }
            base.OnLoad(e);
        }

        #region --- Public Properties ---
        public bool IsActive {
            get { return _isActive; }
            set { _isActive = value; }
        }

        /// <summary>
        /// The setter takes lockObject, so an outside caller cannot flip the flag while
        /// GenerateReportThread holds the lock.
        /// </summary>
        public bool Initializing {
            get { return bInitializing; }
            set {
                lock (lockObject) {
                    bInitializing = value;
                }
            }
        }
        #endregion ================================================================================================



        #region --- Event Handlers - Controls ---
        /// <summary>
        /// Used to update the preview anytime the watermark changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void watermarkControl_WatermarkChanged(object sender, FTM.Shared.EventArgs<DevExpress.XtraReports.UI.XRWatermark> e) {
            // The new watermark is stored in the presenter's options before the rebuild, so the
            // build reads the updated value.
            if (!bInitializing) {
                _presenter.WatermarkChanged(watermarkControl);
                GenerateReport();
            }
        }
        #endregion

        #region --- Event Publications for SmartPart ---
        /// <summary>
        /// Raised when the report could not be generated
        /// </summary>
        [EventPublication("PublicationGenerationFailed", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<PublicationCategory>> PublicationGenerationFailedEvent;
        /// <summary>
        /// Publishes a global event-broker notification with category Unknown; does nothing when no
        /// handler is subscribed.
        /// </summary>
        public void PublicationGenerationFailed() {
            if (PublicationGenerationFailedEvent != null) {
                EventArgs<PublicationCategory> e = new EventArgs<PublicationCategory>(PublicationCategory.Unknown);
                PublicationGenerationFailedEvent(this, e);
            }
        }
        #endregion



        #region --- Methods - Report Generation ---
        /// <summary>
        /// The UI reset is posted to the control's thread when called from another thread, but the
        /// failure event is raised at once on the calling thread. Subscribers can therefore see it
        /// before the buttons switch.
        /// </summary>
        protected void form_ReportCanceled(object sender, EventArgs e) {
            if (this.InvokeRequired) {
                this.BeginInvoke(new CancelReportGenerationDelegate(CancelReportGeneration));
            } else {
                CancelReportGeneration();
            }
            PublicationGenerationFailed();
        }

        /// <summary>
        /// Restores the idle UI by showing the restart button and hiding the progress control. It
        /// stops the timer and sets the presenter's cancel flag, which GenerateReportThread checks
        /// between stages. It also clears bFirstRun, which is why GenerateReport saves and restores
        /// that flag around its call.
        /// </summary>
        private void CancelReportGeneration() {
            btnRestart.Visible = true;
            formCreator.Visible = false;

            loadTimer.Stop();

            bFirstRun = false;
            _presenter.CancelReportGeneration = true;
        }

        /// <summary>
        /// The presenter refreshes the preview and is told whether this was the first build; only
        /// after that is bFirstRun cleared.
        /// </summary>
        protected void form_ReportCreated(object sender, EventArgs e) {
            _presenter.OnPublishUpdatePreviewDX(null, bFirstRun);

            btnRestart.Visible = true;
            formCreator.Visible = false;

            loadTimer.Stop();
            bFirstRun = false;
        }

        /// <summary>
        /// Cancels any build in progress, shows the progress control and hands it
        /// GenerateReportThread to run. It is skipped while the view is hidden or initializing, so
        /// changes made then are picked up only by a later call such as OnLoad, Activate or another
        /// edit.
        /// </summary>
        protected virtual void GenerateReport() {
            if (!Visible || bInitializing) {
                return;
            }

            // Example: on the first load bFirstRun is true, the cancel below sets it to false, and
            // this copy puts true back, so form_ReportCreated still reports the first build as
            // first.
            bool firstRun = bFirstRun;
            CancelReportGeneration();
            bFirstRun = firstRun;

            Trace.WriteLine("------------------------------------");
            Trace.WriteLine("Report Generation Times - BEGIN");
            Trace.WriteLine(">>> " + txtReportTitle.Text);
            Trace.WriteLine("------------------------------------");

            btnRestart.Visible = false;
            formCreator.Visible = true;

            // The progress control decides how and where GenerateReportThread runs; its outcome
            // comes back through ReportCreated or ReportCanceled.
            formCreator.GenerateReport(GenerateReportThread);

            // initialize our "long running report timer"
            loadTimer.Reset();
            loadTimer.Start();
        }

        // Report Generation - Step 1
        protected virtual void GenerateReportThread() {
            // Builds in four stages: initialise, gather data, prepare, and render. The lock
            // serialises builds against each other and against the Initializing setter. The
            // presenter's cancel flag is cleared first and checked after each of the two data
            // steps; a cancel found there skips the remaining stages, and the method still returns
            // normally.
            lock (lockObject) {
                if (bInitializing) {
                    return;
                }

                _presenter.CancelReportGeneration = false;

                var reportStopwatch = new Stopwatch();
                var stopwatch = new Stopwatch();
                reportStopwatch.Start();

                // status names the stage reached, so an error message reports the stage that
                // failed.
                string status = GlobalStrings.InitializingReport;
                try {
                    // Note: disabling the cleanup for weak event listeners increases
                    //       performance by 2x
                    WeakEventManagerHelper.DisableCleanup(true);

                    // Status text is posted rather than sent, so the build never waits for the UI
                    // thread.
                    UpdateReportStatus(status);

                    stopwatch.Reset();
                    stopwatch.Start();

                    _presenter.InitReport();
                    _presenter.SetupPageSettings();
                    _presenter.SetupWatermark();

                    stopwatch.Stop();
                    Trace.WriteLine(string.Format("1) InitReport ...... {0}", stopwatch.Elapsed));

                    // --- Gathering Data
                    status = GlobalStrings.GatheringReportData;
                    UpdateReportStatus(status);

                    stopwatch.Reset();
                    stopwatch.Start();

                    _presenter.SetupReportSpecificSettings();

                    // Checked after the data step, so a cancel that arrived while it ran skips
                    // both preparation and rendering.
                    if (_presenter.CancelReportGeneration) {
                        Trace.WriteLine("*** Report Cancelled ***");
                    } else {
                        _presenter.SetupReportForRender();
                        stopwatch.Stop();
                        Trace.WriteLine(string.Format("2) GatheringData ... {0}", stopwatch.Elapsed));
                        if (_presenter.CancelReportGeneration) {
                            Trace.WriteLine("*** Report Cancelled ***");
                        } else {
                            // --- Rendering Report
                            status = GlobalStrings.RenderingReport;
                            UpdateReportStatus(status);

                            stopwatch.Reset();
                            stopwatch.Start();

                            _presenter.RenderReport();

                            stopwatch.Stop();
                            Trace.WriteLine(string.Format("3) RenderReport .... {0}", stopwatch.Elapsed));
                        }
                    }
                } catch (Exception ex) {
                    // Errors are shown asynchronously and reported as a failed publication; they
                    // are not rethrown, so the method returns normally.
                    Trace.WriteLine("*** Exception Thrown ***");
                    DisplayReportError(ex, status);
                    PublicationGenerationFailed();
                } finally {
                    // Cleanup is switched back on in finally, so neither an exception nor a cancel
                    // leaves it disabled.
                    WeakEventManagerHelper.DisableCleanup(false);

                    Trace.WriteLine(string.Format("Total Time ......... {0}", reportStopwatch.Elapsed));
                    Trace.WriteLine("------------------------------------");
                    Trace.WriteLine("Report Generation Times - END");
                    Trace.WriteLine("------------------------------------");
                }

                // Cleared again while the lock is still held, so the next build starts with no
                // stale cancel request.
                _presenter.CancelReportGeneration = false;
            }
        }

        /// <summary>
        /// Posts a message box with the stage and the full exception text to the control's thread.
        /// Both the posting and the display swallow their own errors, for example when the window
        /// handle no longer exists.
        /// </summary>
        private void DisplayReportError(Exception ex, string status) {
            try {
                // Show Exception in UI thread
                this.BeginInvoke(new MethodInvoker(() => {
                    try {
                        string msg = string.Format("The following exception occured during report generation:\n\nStatus: {0}\n\n{1}", status, ex);
                        string caption = "Report Generation Error";
                        MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    } catch {
                        // Don't let a MessageBox display error shutdown the application...
                    }
                }));
            } catch {
                // Ignore exceptions in the exception logic...
            }
        }

        /// <summary>
        /// Posts the stage text to the progress label on the control's thread. Failures are ignored
        /// because the label is only a progress hint.
        /// </summary>
        private void UpdateReportStatus(string status) {
            try {
                // This will update the report status in the UI thread
                this.BeginInvoke(new MethodInvoker(() => {
                    try {
                        formCreator.ProgressLabel = status;
                    } catch {
                        // Don't let an error while updating the status cause a crash
                    }
                }));
            } catch {
                // Ignore exceptions while posting the status update...
            }
        }

        /// <summary>
        /// The restart button is visible only after a build has finished or been canceled, so
        /// clicking it always starts a fresh build.
        /// </summary>
        protected virtual void btnRestart_Click(object sender, EventArgs e) {
            GenerateReport();
        }

        /// <summary>
        /// Used by some parts of the presenter to update the preview  
        /// when required on stuff from outside this view.
        /// </summary>
        void IBaseReportView.GenerateReport() {
            // Entry point for the presenter; the flag check repeats the one inside GenerateReport.
            if (!bInitializing) {
                GenerateReport();
            }
        }
            
        #endregion

        #region --- Event Handlers - Global ---
        /// <summary>
        /// Global handler for a new person: it reloads the controls from the presenter's options
        /// and then rebuilds.
        /// </summary>
        public virtual void PersonSelected(IPerson person) {
            if (!bInitializing) {
                UpdateUI(_presenter.ReportOptions);
                GenerateReport();
            }
        }

        /// <summary>
        /// Does nothing here; it is virtual so a derived view can react to settings changes.
        /// </summary>
        public virtual void PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged settings) { }
        #endregion



        #region --- Event Handlers - Controls ---
        /// <summary>
        /// The title is taken when the box loses focus rather than on each keystroke, so typing
        /// does not restart the build.
        /// </summary>
        protected virtual void textBoxChartTitle_Leave(object sender, EventArgs e) {
            OnReportTitleChanged();
        }

        /// <summary>
        /// The presenter's TitleChanged decides whether the text is accepted; only then is it
        /// stored and the report rebuilt.
        /// </summary>
        protected virtual void OnReportTitleChanged() {
            if (!bInitializing) {
                bool bShouldRunNextStep = _presenter.TitleChanged(txtReportTitle.Text);
                if (bShouldRunNextStep) {
                    _presenter.ReportTitle = txtReportTitle.Text;
                    GenerateReport();
                }
            }
        }

        protected virtual void chkPreparerInfo_CheckedChanged(object sender, EventArgs e) {
            if (!bInitializing) {
                _presenter.ShowPreparerInfoChanged(chkPreparerInfo.Checked);
                GenerateReport();
            }
        }

        /// <summary>
        /// Fills the controls with change events suppressed, then asks the presenter to refresh the
        /// preview without starting a build. Skipped at design time.
        /// </summary>
        protected void BasePublishDetailsEditReportView_Load(object sender, EventArgs e) {
            if (!DesignMode) {
                bInitializing = true;
                UpdateUI(_presenter.ReportOptions);
                bInitializing = false;
                _presenter.OnPublishUpdatePreviewDX(null, bFirstRun);
            }
        }
        #endregion











        
        #region --- Methods - Properties ---
        #region --- Presenter ---
        /// <summary>
        /// [CreateNew] makes the ObjectBuilder container create and inject a new presenter. The
        /// setter links the presenter back to this view and gives the watermark control its
        /// WorkItem. It must run before load, because the handlers use _presenter without a null
        /// check.
        /// </summary>
        [CreateNew]
        public virtual BasePublishDetailsEditReportViewPresenter Presenter {
            set {
                _presenter = value;
                _presenter.View = this;
                watermarkControl.WorkItem = _presenter.WorkItem;
            }
        }
        #endregion
                  
        #region --- NameOptions ---
        /// <summary>
        /// Reads through to the presenter each time; no copy is kept in the view.
        /// </summary>
        protected IncludedItemOptions NameOptions {
            get {
                return _presenter.NameOptions;
            }
        }
        #endregion
        #endregion



        #region --- Methods - Control Events ---
        /// <summary>
        /// Rebuilds only when the dialog returns OK, so a cancel leaves the preview untouched; the
        /// header/footer and fonts handlers below follow the same pattern.
        /// </summary>
        protected virtual void OnSelectItemsToInclude() {
            if (!bInitializing && _presenter.LaunchItemsToIncludeDialog() == DialogResult.OK) {
                GenerateReport();
            }
        }

        protected virtual void OnChangeHeaderFooterOptions() {
            if (!bInitializing && _presenter.LaunchHeaderFooterDialog() == DialogResult.OK) {
                GenerateReport();
            }
        }

        protected virtual void OnSelectFonts() {
            if (!bInitializing && _presenter.LaunchFontsDialog() == DialogResult.OK) {
                GenerateReport();
            }
        }

        /// <summary>
        /// Passes the chosen printer, margins, orientation and paper size to the presenter, then
        /// rebuilds. The paper size in effect before the dialog is kept so that rejected choices
        /// can be undone.
        /// </summary>
        protected virtual void OnPageSetup() {
            if (!bInitializing) {
                // Note: 'EnableMetric' has to be turned on before we setup a PageSettings object to work properly
                if (RegionInfo.CurrentRegion.IsMetric) {
                    pageSetupDialog.EnableMetric = true;
                }
                try {
                    // Captured before ShowDialog, because the dialog writes the user's choice into
                    // this same PageSettings object.
                    var defaultPaperSize = pageSetupDialog.PageSettings.PaperSize;
                    if (pageSetupDialog.ShowDialog() != DialogResult.Cancel) {
                        // A5 paper size is not supported by the calendar report
                        if (pageSetupDialog.PageSettings.PaperSize.Kind == PaperKind.A5 && this is PublishDetailsEditCalendarReportView)
                        {
                            // A5 is rejected only for the calendar view; other views keep it.
                            pageSetupDialog.PageSettings.PaperSize = defaultPaperSize;
                            MessageBox.Show(GlobalStrings.A5PaperSizeNotSupported, GlobalStrings.Warning, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        // Custom Paper is not applied when 0 is used for either dimensions.
                        // If Kind==custom, force warning to user to populate dimensions (width and height are populated)
                        else if (pageSetupDialog.PageSettings.PaperSize.Kind == PaperKind.Custom)
                        {
                            // A custom size with zero width or height, or a square one, is reverted to the previous
                            // size. PaperSize dimensions are in hundredths of an inch.
                            if (pageSetupDialog.PageSettings.PaperSize.Width == 0 || pageSetupDialog.PageSettings.PaperSize.Height == 0
                                || pageSetupDialog.PageSettings.PaperSize.Width == pageSetupDialog.PageSettings.PaperSize.Height)
                            {
                                // Sizes are in hundredths of an inch: 850 by 1100 is kept, while 0
                                // by 1100 or 1000 by 1000 is replaced by the earlier size.
                                pageSetupDialog.PageSettings.PaperSize = defaultPaperSize;
                                MessageBox.Show(GlobalStrings.CustomPaperSizeRequiresDimensions, GlobalStrings.Warning, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        // Runs after any revert, so the presenter gets the restored size and the
                        // preview is rebuilt even when the user's choice was undone.
                        _presenter.PrintOptionsChanged(pageSetupDialog.PrinterSettings.PrinterName, pageSetupDialog.PageSettings.Margins, pageSetupDialog.PageSettings.Landscape, pageSetupDialog.PageSettings.PaperSize);
                        GenerateReport();
                    }
                } catch (InvalidPrinterException) {
                    // An InvalidPrinterException from the dialog or from the calls after it only
                    // shows a message; no rebuild follows.
                    MessageBox.Show(GlobalStrings.PrinterErrorMakeSureYouHaveAPrinterInstalledAndSelectedAsYourDefaultPrinter);
                }
            }
        }

        /// <summary>
        /// Saving the report and saving settings go straight to the presenter and do not rebuild
        /// the preview.
        /// </summary>
        protected virtual void OnSave(string reportTitle) {
            _presenter.SaveReport(reportTitle);
        }

        protected virtual void OnSaveSettings() {
            _presenter.SaveSettings();
        }
        
        /// <summary>
        /// The type test also rejects a null presenter. The title box is refilled from the
        /// presenter before the rebuild so that it shows the reset text.
        /// </summary>
        protected virtual void OnResetReportTitle() {
            if (!bInitializing && _presenter is BasePublishDetailsEditReportViewPresenter) {
                _presenter.ResetReportTitle();
                txtReportTitle.Text = _presenter.ReportTitle;
                GenerateReport();
            }
        }

        /// <summary>
        /// Unlike the other dialog handlers, this one does not test bInitializing itself;
        /// GenerateReport still returns early while the flag is set.
        /// </summary>
        protected virtual void OnUseSavedSettings() {
            if (_presenter.LaunchSavedSettingsDialog() == DialogResult.OK) {
                GenerateReport();
            }
        }
        
        /// <summary>
        /// Mirrors a just-loaded saved report into the controls with change events suppressed.
        /// Unlike UpdateUI, it replaces PageSettings with a fresh object that gets only margins and
        /// orientation, and it stores the built watermark image back into the options. It does not
        /// start a build.
        /// </summary>
        protected virtual void LoadReport() {
            bInitializing = true;

            Image image = null; 
            FTM.Charting.Shared.Models.ImageGadgetMetaData imgMetaData = null;
            if (!String.IsNullOrEmpty(_presenter.ReportOptions.BackgroundImagePath)) {
                try {
                    // A missing or unreadable file leaves image null, so the watermark is reset
                    // below.
                    image = Image.FromFile(_presenter.ReportOptions.BackgroundImagePath);
                } catch (Exception) { /* bad image data */ }
            }

            if (image != null) {
                //Background Image...
                imgMetaData = new FTM.Charting.Shared.Models.ImageGadgetMetaData();
                imgMetaData.BackgroundColor = Color.White;
                // The option is divided by 100 and inverted: 30 gives 1.0 - 0.30 = 0.7, and 0
                // gives 1.0.
                imgMetaData.Transparency = 1.0F - (float)_presenter.ReportOptions.ImageTransparency / 100.0F;
                imgMetaData.FileName = _presenter.ReportOptions.BackgroundImagePath;
                var ig = new BackgroundImageGadget(image, imgMetaData, string.Empty);
                watermarkControl.Watermark.Image = ig.Image;
                watermarkControl.SetImageName(FTM.Shared.Utils.FileNameWithoutExtension(_presenter.ReportOptions.BackgroundImagePath), imgMetaData);
                watermarkControl.SetLayout(_presenter.ReportOptions.BackgroundImageLayout);
                watermarkControl.SetTransparency(_presenter.ReportOptions.ImageTransparency); 
                watermarkControl.LayoutPosition = _presenter.ReportOptions.BackgroundImageLayout;
                _presenter.ReportOptions.WatermarkImage = watermarkControl.Watermark.Image;

                // Stretched is drawn from the top left and clipped; every other layout is centred
                // and its value is used directly as the view mode.
                if (_presenter.ReportOptions.BackgroundImageLayout == FTM.Charting.Shared.Models.LayoutPosition.Stretched) {
                    watermarkControl.Watermark.ImageAlign = ContentAlignment.TopLeft;
                    watermarkControl.Watermark.ImageViewMode = ImageViewMode.Clip;
                } else {
                    watermarkControl.Watermark.ImageAlign = ContentAlignment.MiddleCenter;
                    watermarkControl.Watermark.ImageViewMode = _presenter.ReportOptions.BackgroundImageLayout;
                }
                watermarkControl.Watermark.ImageTiling = _presenter.ReportOptions.TiledImage;
            } else {
                watermarkControl.ResetControl();
            }

            pageSetupDialog.PageSettings = new PageSettings();
            pageSetupDialog.PageSettings.Margins = _presenter.ReportOptions.Margins;
            pageSetupDialog.PageSettings.Landscape = _presenter.ReportOptions.Landscape;

            txtReportTitle.Text = _presenter.ReportOptions.ReportTitle;
            chkPreparerInfo.Checked = _presenter.ReportOptions.IncludePreparerInfo;
            
            bInitializing = false;
        }
        #endregion


        #region --- Methods - UpdateUI ---
        /// <summary>
        /// Refills the controls from the given options with bInitializing raised, so their change
        /// events are ignored. Text and watermark come from the argument, but the page settings
        /// come from the presenter's own options.
        /// </summary>
        public virtual void UpdateUI(BaseReportOptions reportOptions) {
            bInitializing = true;

            txtReportTitle.Text = reportOptions.ReportTitle;
            chkPreparerInfo.Checked = reportOptions.IncludePreparerInfo;

            Image image = null;
            if (!String.IsNullOrEmpty(reportOptions.BackgroundImagePath)) {
                try {
                    // If a path is set but the file cannot be loaded, the watermark control keeps
                    // what it showed before; only an empty path resets it.
                    image = Image.FromFile(reportOptions.BackgroundImagePath);
                } catch (Exception) { /* bad image data */ }
                if (image != null) {
                    //Background Image...
                    FTM.Charting.Shared.Models.ImageGadgetMetaData imgMetaData = new FTM.Charting.Shared.Models.ImageGadgetMetaData();
                    imgMetaData.BackgroundColor = Color.White;
                    imgMetaData.Transparency = 1.0F - (float)reportOptions.ImageTransparency / 100.0F;
                    imgMetaData.FileName = reportOptions.BackgroundImagePath;
                    var ig = new BackgroundImageGadget(image, imgMetaData, string.Empty);
                    this.watermarkControl.Watermark.Image = ig.Image;
                    watermarkControl.SetImageName(FTM.Shared.Utils.FileNameWithoutExtension(reportOptions.BackgroundImagePath), imgMetaData);
                    watermarkControl.SetLayout(reportOptions.BackgroundImageLayout);
                    watermarkControl.SetTransparency(reportOptions.ImageTransparency);
                    watermarkControl.LayoutPosition = reportOptions.BackgroundImageLayout;
                    if (reportOptions.BackgroundImageLayout == FTM.Charting.Shared.Models.LayoutPosition.Stretched) {
                        watermarkControl.Watermark.ImageAlign = ContentAlignment.TopLeft;
                        watermarkControl.Watermark.ImageViewMode = ImageViewMode.Clip;
                    } else {
                        watermarkControl.Watermark.ImageAlign = ContentAlignment.MiddleCenter;
                        watermarkControl.Watermark.ImageViewMode = reportOptions.BackgroundImageLayout;
                    }

                    watermarkControl.Watermark.ImageTiling = reportOptions.TiledImage;
                }
            } else {
                // With no image the control is still reset, and it still receives layout,
                // transparency and tiling, so those settings stay in step with the options.
                watermarkControl.ResetControl();
                watermarkControl.SetLayout(reportOptions.BackgroundImageLayout);
                watermarkControl.SetTransparency(reportOptions.ImageTransparency);
                watermarkControl.LayoutPosition = reportOptions.BackgroundImageLayout;
                if (reportOptions.BackgroundImageLayout == FTM.Charting.Shared.Models.LayoutPosition.Stretched) {
                    watermarkControl.Watermark.ImageAlign = ContentAlignment.TopLeft;
                    watermarkControl.Watermark.ImageViewMode = ImageViewMode.Clip;
                } else {
                    watermarkControl.Watermark.ImageAlign = ContentAlignment.MiddleCenter;
                    watermarkControl.Watermark.ImageViewMode = reportOptions.BackgroundImageLayout;
                }

                watermarkControl.Watermark.ImageTiling = reportOptions.TiledImage;
            }

            // Both null checks guard the page settings before they are copied from the presenter.
            if (pageSetupDialog != null && pageSetupDialog.PageSettings != null) {
                pageSetupDialog.PageSettings.Margins = _presenter.ReportOptions.Margins;
                pageSetupDialog.PageSettings.Landscape = _presenter.ReportOptions.Landscape;
                pageSetupDialog.PageSettings.PaperSize = _presenter.ReportOptions.PrintOptions.PaperSize;
            }

            bInitializing = false;
        }
        #endregion




        #region --- Public Methods ---
        /// <summary>
        /// Rebuilds when the view becomes active; GenerateReport returns early while the view is
        /// hidden.
        /// </summary>
        public virtual void Activate() {
            GenerateReport();
        }

        /// <summary>
        /// Stops the progress control, then runs the normal cancel path, which also raises the
        /// failed-publication event.
        /// </summary>
        public void Deactivate() {
            formCreator.Abort();
            form_ReportCanceled(this, null);
        }

        /// <summary>
        /// The presenter loads the saved report and LoadReport mirrors its options into the
        /// controls; both overloads do this without starting a build.
        /// </summary>
        public void LoadSavedReport(IPublication publication) {
            _presenter.LoadSavedReport(publication);
            LoadReport();
        }

        public void LoadSavedReport(string xml) {
            _presenter.LoadSavedReport(xml);
            LoadReport();
        }
        #endregion




        #region --- Delegates ---
        /// <summary>
        /// Lets form_ReportCanceled post CancelReportGeneration to the control's thread.
        /// </summary>
        protected delegate void CancelReportGenerationDelegate();
        #endregion
    }
}
