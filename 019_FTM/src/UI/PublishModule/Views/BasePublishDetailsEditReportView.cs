/*
 * Base Windows Forms view for a publication report: it shows the report options as controls,
 * forwards each user change to a presenter, and regenerates the preview. GenerateReport cancels
 * any pending run, swaps the restart button for formCreator, and hands GenerateReportThread to
 * formCreator; the thread method sends its UI-bound steps back through Invoke. formCreator's
 * ReportCreated and ReportCanceled events end a run and restore the restart button. The
 * bInitializing flag is shared by every handler, so filling controls from options (UpdateUI,
 * LoadReport) never feeds back into the presenter or starts a run. lockObject keeps two generation
 * runs from overlapping and makes the Initializing setter wait for a running one. The presenter
 * must be assigned through Presenter, which also sets its View, before any handler fires outside
 * initialization.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Drawing.Printing;
using System.Xml.Serialization;

using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;

using FTM;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.UI.PublishModule.Views.Controls;

using TaldaTor.Shared.Interfaces;

using ChartModels = FTM.Charting.Shared.Models;


using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraPrinting;

namespace FTM.UI.PublishModule.Views
{
	/// <summary>
	/// User control that derived report views build on; they reach the presenter through the
	/// protected On* methods and set up their toolbars with InitToolStripEx.
	/// </summary>
	[ToolboxItem(false)]
	[SmartPart]
	public class BasePublishDetailsEditReportView: System.Windows.Forms.UserControl, IBaseReportView, Controls.IPublishDetailsEditReportView
	{
		#region Data Members
		protected System.Windows.Forms.Label labelBackground;
		protected System.Windows.Forms.Label labelChartTitle;
		protected System.Windows.Forms.Label labelDivider;
		protected System.Windows.Forms.CheckBox chkPreparerInfo;
		protected System.Windows.Forms.PageSetupDialog pageSetupDialog;
		protected System.Windows.Forms.Button btnRestart;
        /// <summary>
        /// Shows generation progress and runs the generation method; while a run is in progress it
        /// is visible and btnRestart is hidden, and the reverse holds once the run ends.
        /// </summary>
        protected ReportCreatorControl formCreator;
		protected WatermarkEx watermarkControl;
        protected System.Windows.Forms.TextBox txtReportTitle;

		/// <summary>
		/// Set only through the Presenter property; most handlers use it without a null check.
		/// </summary>
		protected BasePublishDetailsEditReportViewPresenter _presenter;
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.ToolTip toolTipResetReportTitle;

		/// <summary>
		/// True while controls are filled from report options; every handler checks it, so setting
		/// a control from code (for example chkPreparerInfo.Checked) neither updates the presenter
		/// nor regenerates. It starts true, so events raised during construction are ignored.
		/// </summary>
		protected bool bInitializing = true;

		/// <summary>
		/// Restarted when a run begins and stopped when the run is created or canceled, so it
		/// measures one run.
		/// </summary>
		protected Stopwatch loadTimer = new Stopwatch();
		/// <summary>
		/// GenerateReportThread holds this for its whole run and the Initializing setter takes it,
		/// so runs are serialized and setting Initializing blocks until the current run ends.
		/// </summary>
		protected object lockObject = new object();
		/// <summary>
		/// Cleared once the first run ends, whether it was created or canceled.
		/// </summary>
		protected bool bFirstRun = true;

		#endregion

		#region Construction and Finalization

		public BasePublishDetailsEditReportView()
		{
			// Raised before the controls are built so that events fired while resources are
			// applied are ignored.
			bInitializing = true;
			InitializeComponent();

			// register event handlers
			watermarkControl.WatermarkChanged += new EventHandler<FTM.Shared.EventArgs<XRWatermark>>(watermarkControl_WatermarkChanged);

            // Both events are unsubscribed again in Dispose.
            formCreator.ReportCreated += new EventHandler<System.EventArgs>(form_ReportCreated);
            formCreator.ReportCanceled += new EventHandler<System.EventArgs>(form_ReportCanceled);

			bInitializing = false;
		}

		/// <summary>
		/// Creates the child controls and applies localized resources; the page setup dialog gets
		/// fresh PageSettings and PrinterSettings, which OnPageSetup and UpdateUI later read and
		/// overwrite.
		/// </summary>
		private void InitializeComponent()
		{
            // need to call this to work around a bug in windows forms
            // designer and in spite of the warnings, injecting the page setup
            // dialog's page settings and printer settings does create valid
            // pagesettings and printerSettings objects.
            components = new global::System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(BasePublishDetailsEditReportView));
            this.chkPreparerInfo = new System.Windows.Forms.CheckBox();
            this.pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
            pageSetupDialog.PageSettings = new PageSettings();
            pageSetupDialog.PrinterSettings = new PrinterSettings();
            this.btnRestart = new System.Windows.Forms.Button();
            this.formCreator = new ReportCreatorControl();
            this.watermarkControl = new Controls.WatermarkEx();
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
            this.btnRestart.Click += new System.EventHandler(this.btnRestart_Click);
            // 
            // formCreator
            // 
            resources.ApplyResources(this.formCreator, "formCreator");
            this.formCreator.Name = "formCreator";
            // 
            // watermarkControl
            // 
            this.watermarkControl.LayoutPosition = FTM.Charting.Shared.Models.LayoutPosition.STRETCH;
            resources.ApplyResources(this.watermarkControl, "watermarkControl");
            this.watermarkControl.Name = "watermarkControl";
            this.watermarkControl.SpinnerTransparency = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.watermarkControl.SuppressUpdatingTheImage = false;
            resources.ApplyResources(this.txtReportTitle, "txtReportTitle");
            this.txtReportTitle.Name = "txtReportTitle";
            this.txtReportTitle.Leave += new System.EventHandler(this.textBoxChartTitle_Leave);
            this.txtReportTitle.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            resources.ApplyResources(this.labelBackground, "labelBackground");
            this.labelBackground.Name = "labelBackground";
            resources.ApplyResources(this.labelChartTitle, "labelChartTitle");
            this.labelChartTitle.Name = "labelChartTitle";
            resources.ApplyResources(this.labelDivider, "labelDivider");
            this.labelDivider.Name = "labelDivider";
            // 
            // BasePublishDetailsEditReportView
            // 
            this.Name = "BasePublishDetailsEditReportView";
            this.ResumeLayout(false);
        }

		/// <summary>
		/// Gives the toolbar a renderer with square edges and assigns the publish icons. fonts and
		/// pageSetup are required because they are used without a check; every other button may be
		/// null and is then skipped.
		/// </summary>
		protected void InitToolStripEx(ToolStripEx toolStripEx, ToolStripButton itemsToInc, ToolStripButton fonts, ToolStripButton pageSetup, ToolStripButton save,  ToolStripButton reset, ToolStripButton headerFooter, ToolStripButton saveSettings, ToolStripButton useSettings)
		{
			ToolStripProfessionalRenderer renderer = new ToolStripProfessionalRenderer(new Common.BottomViewProfessionalColorTable());
			renderer.RoundedEdges = false;

			toolStripEx.Renderer = renderer;

            if (itemsToInc != null)
            {
                itemsToInc.Image = GlobalResources.publish_itemsToInclude;
            }
            fonts.Image = GlobalResources.publish_fonts;
            pageSetup.Image = GlobalResources.publish_pageSetup;
            if (save != null)
            {
                save.Image = GlobalResources.publish_saveChartReport;
            }
            if (reset != null)
            {
                reset.Image = GlobalResources.publish_reset;
            }
            if (headerFooter != null)
            {
                headerFooter.Image = GlobalResources.publish_headerFooter;
            }
            if (saveSettings != null)
            {
                saveSettings.Image = GlobalResources.publish_saveSettings;
            }
            if (useSettings != null)
            {
                useSettings.Image = GlobalResources.use_savedSettings;
            }
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        /// 
		protected override void Dispose( bool disposing )
		{
			// Managed cleanup runs only on explicit disposal: child components first, then the
			// handlers are detached, then the presenter, which this view owns, is disposed.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}

                Load -=  new EventHandler(this.BasePublishDetailsEditReportView_Load);
                chkPreparerInfo.CheckedChanged -= new EventHandler(this.chkPreparerInfo_CheckedChanged);
                txtReportTitle.Leave -= new EventHandler(this.textBoxChartTitle_Leave);
                btnRestart.Click -= new EventHandler(this.btnRestart_Click);
                watermarkControl.WatermarkChanged -= new EventHandler<FTM.Shared.EventArgs<XRWatermark>>(watermarkControl_WatermarkChanged);

                formCreator.ReportCreated -= new EventHandler<System.EventArgs>(form_ReportCreated);
                formCreator.ReportCanceled -= new EventHandler<System.EventArgs>(form_ReportCanceled);

                if(_presenter != null)
				    _presenter.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Presenter Bindings
		/// <summary>
		/// Notifies the presenter that the view is ready and fills the
		/// controls from the presenter's report options.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> object containing the
		/// event data.</param>
		protected override void OnLoad(EventArgs e)
		{
            // Without a presenter, setup is skipped but base.OnLoad still runs. UpdateUI raises
            // bInitializing itself, so filling the controls here does not start a run.
            if (_presenter != null)
            {
                _presenter.OnViewReady();
                UpdateUI(_presenter.ReportOptions);
            }
            base.OnLoad(e);
        }

        protected override void OnParentChanged(EventArgs e)
        {
            // A run starts only when the view is placed under a parent, not when it is removed
            // (Parent is null) or while it is still initializing.
            if (Parent != null && _presenter != null && !bInitializing)
            {
                GenerateReport();
            }

            base.OnParentChanged(e);
        }

        private bool _isActive = true;
        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        /// <summary>
        /// Only the setter locks: it waits for any run in GenerateReportThread to finish, while the
        /// getter reads the flag at once.
        /// </summary>
        public bool Initializing
        {
            get { return bInitializing; }
            set
            {
                lock (lockObject)
                {
                    bInitializing = value;
                }
            }
        }
		#endregion

		#region Assembling UI
		#endregion

		#region Events
		/// <summary>
		/// The presenter copies the watermark control's current state before the run, so the new
		/// preview uses it.
		/// </summary>
		protected virtual void watermarkControl_WatermarkChanged(object sender, FTM.Shared.EventArgs<XRWatermark> e)
		{
			if (!bInitializing)
			{
				_presenter.WatermarkChanged(watermarkControl);
				GenerateReport();
			}
		}
		/// <summary>
		/// Event that indicates that a report generation has failed
		/// </summary>
		[EventPublication("PublicationGenerationFailed", PublicationScope.Global)]
		public event EventHandler<FTM.Shared.EventArgs<PublicationCategory>> PublicationGenerationFailedEvent;
		/// <summary>
		/// handles an event from the background thread signaling that the publication generation has failed
		/// </summary>
		public void PublicationGenerationFailed()
		{
			// Raises the global failure publication, always with the IndividualPublication
			// category; with no subscribers nothing happens.
			if (PublicationGenerationFailedEvent != null)
			{
				FTM.Shared.EventArgs<PublicationCategory> args = new FTM.Shared.EventArgs<PublicationCategory>(PublicationCategory.IndividualPublication);
				PublicationGenerationFailedEvent(this, args);
			}
		}

		#region FormCreator EventHandling
		/// <summary>
		/// event that indicates that the user canceled report generation
		/// </summary>
		protected void form_ReportCanceled(object sender, EventArgs e)
		{
			// This may be raised off the UI thread; BeginInvoke only queues the control changes,
			// so the failure publication below can reach subscribers before the buttons are reset.
			if (InvokeRequired)
				BeginInvoke(new CancelReportGenerationDelegate(this.CancelReportGeneration));
			else
				CancelReportGeneration();
			PublicationGenerationFailed();
		}
		/// <summary>
		/// Execute this on the UI thread to safely set report control buttons to cancel
		/// </summary>
		private void CancelReportGeneration()
		{
			// Besides resetting the buttons, this sets the presenter's cancel flag, which
			// GenerateReportThread reads between its steps.
			btnRestart.Visible = true;
			formCreator.Visible = false;
			loadTimer.Stop();
			bFirstRun = false;
			_presenter.CancelReportGeneration = true;
		}

		/// <summary>
		/// event that indicates that a report was successfully generated
		/// </summary>
		protected void form_ReportCreated(object sender, EventArgs e)
		{
            // invalidate the preview in case the user switched options while
            // the report was (re)generating.
            _presenter.OnPublishUpdatePreview();
			
            // Unlike the cancel path, this runs on whatever thread raises ReportCreated.
            btnRestart.Visible = true;
			formCreator.Visible = false;

			loadTimer.Stop();
			bFirstRun = false;
		}
		#endregion

		#endregion

		#region Report Generation
		/// <summary>
		/// regenerate the report using the automatic generation type.
		/// </summary>
		protected void GenerateReport()
		{
            // Auto keeps the presenter's report items; only Complete asks for them to be
            // invalidated.
            GenerateReport(ReportGenerationType.Auto);
		}

		/// <summary>
		/// regenerate the report using the given generation type
		/// </summary>
		protected void GenerateReport(ReportGenerationType type)
		{
			// No run is started while controls are being filled.
			if (bInitializing)
				return;
			// Jira bug #5378
			// we set the cancelReport property to true in the bg thread right
			// before assigning the statusReportGenerationComplete value.  This
			// is to cover a rare case where the user has clicked on a new report
			// before the autogenerate has finished the prior report and so a new
			// thread will be created using the old _cncelReportGenerationValue.  With
			// this value being false, we will generate 2 reports in parallel the old
			// one and then the newly selected report, and so end up with the wrong
			// report being shown.  To get around this, we must call 
			// CancelReportGeneration() before we check the value of cancelReport
			// to make sure that we wait until any bg thread to finish generation,
			// even the prior one for a different report.  This behavior may not keep
			// us from regenerating the ChartReport, but the next report will not be
			// the wrong report type.  (Previous to this fix, new IndividualDataReports
			// were being genearted before Charts were autogenerated, resulting in
			// an IndividualDataReport being displayed when the user selected a new
			// chart report.)
			CancelReportGeneration();
			// Complete is used by the restart button, so a restart asks the presenter to
			// invalidate its report items before building again.
			if (type == ReportGenerationType.Complete)
				_presenter.InvalidateReportItems();

			btnRestart.Visible = false;
			formCreator.Visible = true;
			// formCreator runs GenerateReportThread; the timer is restarted right after so it
			// measures this run.
			formCreator.GenerateReport
				(new ReportCreatorControl.GenerateReportMethod(GenerateReportThread));



			loadTimer.Reset();
			loadTimer.Start();
        }

        /// <summary>
        /// thread that is created to generate the report
        /// </summary>
        protected virtual void GenerateReportThread()
        {
            // Sends an action to the UI thread and waits for it to finish when called from another
            // thread; otherwise it runs the action directly.
            void InvokeAction(Action action)
            {
                if (InvokeRequired)
                {
                    Invoke(action);
                    return;
                }
                action();
            }

            // A second run waits here until the first one leaves the lock.
            lock (lockObject)
            {
                // Checked again inside the lock because Initializing may have been set after the
                // run was queued.
                if (bInitializing)
                    return;

                // Clears the flag that GenerateReport set through CancelReportGeneration, so this
                // run goes ahead unless it is canceled again.
                _presenter.CancelReportGeneration = false;

                // totalSW times the whole run and lastSW times each step.
                Stopwatch totalSW = new Stopwatch();
                Stopwatch lastSW = new Stopwatch();
                totalSW.Start();

                string status = GlobalStrings.InitializingReport;
                try
                {
                    // The status text is posted to the UI thread without waiting, so the label can
                    // lag behind the step that is running.
                    UpdateReportStatus(status);

                    lastSW.Reset();
                    lastSW.Start();
                    // InitReport runs on the UI thread, and the worker waits until it returns.
                    InvokeAction(() =>
                    {
                        _presenter.InitReport();
                    });

                    lastSW.Stop();

                    status = GlobalStrings.GatheringReportData;
                    UpdateReportStatus(status);

                    lastSW.Reset();
                    lastSW.Start();
                    // This step runs on the worker thread itself.
                    _presenter.SetupReportSpecificSettings();

                    // The cancel flag is checked between setup and layout, so a cancel that
                    // arrives during setup skips the layout step, which does the data access.
                    if (_presenter.CancelReportGeneration)
                    {
                        Trace.WriteLine("*** Report Cancelled ***");
                    }
                    else
                    {
                        // the next call is what does the data access and report generation.
                        _presenter.GenerateReportLayout();

                        lastSW.Stop();
                    }
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is only traced. The user sees no error, and the preview keeps
                    // whatever state it reached.
                    Trace.WriteLine("*** Exception Thrown - Operation canceled ***");
                }
                catch (Exception)
                {
                    // Any other failure is traced and published as a failed generation; the
                    // exception itself is not passed on.
                    Trace.WriteLine("*** Exception Thrown ***");
                    PublicationGenerationFailed();
                }
                // signal that bg thread is done... we use this rather than killing
                // the thread every time
                _presenter.CancelReportGeneration = false;
            }
        }

		/// <summary>
		/// some exception happened while generating the report.  Display it to the user.
		/// </summary>
		private void DisplayReportError(Exception ex, string status)
		{
			// it is possible that we were generating a report when the user selected a new
			// report resulting in the view being disposed.
			try
			{
				// The message box is posted only when a window handle exists; every exception is
				// swallowed because the view may already be disposed by the time it runs.
				if(IsHandleCreated)
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        try
                        {
							string caption = "Report Generation Error";
							MessageBox.Show(string.Format("The following exception occured during report generation:\n\nStatus: {0}\n\n{1}",
								status, ex), caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        catch
                        {
                            // can throw because still in Init at this point
                            // still worth trying
                        }
                    }));
			}
			catch{}
		}

		private void UpdateReportStatus(string status)
		{
			// it is possible that we were generating a report when the user selected a new
			// report resulting in the view being disposed.
			try
			{
				// The same guarded pattern as DisplayReportError: post the label update only if a
				// handle exists, and swallow all exceptions.
				if (IsHandleCreated)
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        try
                        {
							formCreator.ProgressLabel = status;
                        }
                        catch
                        {
                            // can throw because still in Init at this point
                            // still worth trying
                        }
                    }));
			}
			catch{}
		}

		/// <summary>
		/// A restart always does a full regeneration.
		/// </summary>
		protected virtual void btnRestart_Click(object sender, EventArgs e)
		{
			GenerateReport(ReportGenerationType.Complete);
		}
		#endregion

		#region IIndividualPublicationView Members

		/// <summary>
		/// Interface entry point; it repeats the initialization guard that GenerateReport also
		/// applies.
		/// </summary>
		void IBaseReportView.GenerateReport(ReportGenerationType tp)
        {
            if (!bInitializing)
            {
                GenerateReport(tp);
            }
        }

        /// <summary>
        /// UpdateUI clears bInitializing when it finishes, so the GenerateReport call after it is
        /// not suppressed.
        /// </summary>
        public virtual void PersonSelected(IPerson person)
        {
            if (!bInitializing)
            {
                UpdateUI(_presenter.ReportOptions);
                GenerateReport();
            }
        }

        public virtual void PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged settings)
        {
        }

		#endregion

		#region IBaseOptionsDisplay Members
		/// <summary>
		/// The title is committed when the text box loses focus, not on every keystroke.
		/// </summary>
		protected virtual void textBoxChartTitle_Leave(object sender, EventArgs e)
		{
			OnReportTitleChanged();
		}

		/// <summary>
		/// The presenter's TitleChanged decides whether the text differs; only then is the title
		/// stored and the report regenerated.
		/// </summary>
		protected virtual void OnReportTitleChanged()
		{
			if (!bInitializing)
			{
				if (_presenter.TitleChanged(txtReportTitle.Text))
				{
					_presenter.ReportTitle=txtReportTitle.Text;
					GenerateReport();
				}
			}
		}

        /// <summary>
        /// The checkbox state goes to the presenter first, so the new run sees it.
        /// </summary>
        protected virtual void chkPreparerInfo_CheckedChanged(object sender, EventArgs e)
        {
            if (!bInitializing)
            {
                _presenter.ShowPreparerInfoChanged(chkPreparerInfo.Checked);

                GenerateReport();
            }
        }
		#endregion

		#region Private Delegates
		protected delegate void CancelReportGenerationDelegate();
		#endregion

		/// <summary>
		/// In design mode nothing runs, so the designer never touches the presenter. The flag is
		/// raised around UpdateUI so the refresh does not start a run, and afterwards the presenter
		/// is asked to update the preview.
		/// </summary>
		protected void BasePublishDetailsEditReportView_Load(object sender, EventArgs e)
		{
			if (!DesignMode)
			{
				bInitializing=true;
				UpdateUI(_presenter.ReportOptions);
				bInitializing=false;
				_presenter.OnPublishUpdatePreview();
			}
		}

        #region IReportView Members

        /// <summary>
        /// Becoming active always starts an Auto run.
        /// </summary>
        public virtual void Activate()
        {
            GenerateReport();
        }

        /// <summary>
        /// Aborts formCreator and then reuses the cancel handler, which resets the buttons and
        /// raises the failure publication.
        /// </summary>
        public void Deactivate()
        {
            formCreator.Abort();
            form_ReportCanceled(this, null);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The presenter loads the saved options first; LoadReport then copies them into the
        /// controls.
        /// </summary>
        public void LoadSavedReport(IPublication publication)
        {
            _presenter.LoadSavedReport(publication);

            LoadReport();
        }

        public void LoadSavedReport(string xml)
        {
            _presenter.LoadSavedReport(xml);

            LoadReport();
        }
        #endregion

        #region Presenter

        /// <summary>
        /// The CreateNew attribute has the object builder inject a new presenter instance. The
        /// setter links the presenter back to this view before OnPresenterChanged runs.
        /// </summary>
        [CreateNew]
        public BasePublishDetailsEditReportViewPresenter Presenter
        {
            protected get { return _presenter; }
            set 
            { 
                _presenter = value;
                _presenter.View = this;

                OnPresenterChanged();
            }
        }

        /// <summary>
        /// Empty hook that runs after a presenter is assigned; derived views may override it.
        /// </summary>
        protected virtual void OnPresenterChanged()
        {

        }

        protected ChartModels.IncludedItemOptions NameOptions
        {
            get { return _presenter.NameOptions; }
        }

        /// <summary>
        /// Regenerates only when the dialog returns OK; any other result leaves the report as it
        /// is.
        /// </summary>
        protected virtual void OnSelectItemsToInclude()
        {
            if (!bInitializing)
            {
                DialogResult result = _presenter.LaunchItemsToIncludeDialog();

                if (result == DialogResult.OK)
                {
                    GenerateReport();
                }
            }
        }

        /// <summary>
        /// Same pattern as OnSelectItemsToInclude, but for the header and footer dialog.
        /// </summary>
        protected virtual void OnChangeHeaderFooterOptions()
        {
            if (!bInitializing)
            {
                DialogResult result = _presenter.LaunchHeaderFooterDialog();

                if (result == DialogResult.OK)
                {
                    GenerateReport();
                }
            }
        }

		/// <summary>
		/// Same pattern as OnSelectItemsToInclude, but for the fonts dialog.
		/// </summary>
		protected virtual void OnSelectFonts()
		{
            if (!bInitializing)
            {
                DialogResult result = _presenter.LaunchFontsDialog();

                if (result == DialogResult.OK)
                {
                    GenerateReport();
                }
            }
 		}

        protected virtual void OnPageSetup()
        {
            if (!bInitializing)
            {
                // Metric units are switched on for metric regions; nothing here switches them back
                // off.
                if (RegionInfo.CurrentRegion.IsMetric)
                {
                    pageSetupDialog.EnableMetric = true;
                }
                try
                {
                    // Saved so that an unsupported choice can be put back.
                    PaperSize oldPaperSize = pageSetupDialog.PageSettings.PaperSize;
                    if (pageSetupDialog.ShowDialog() != DialogResult.Cancel)
                    {
                        //A5 size is not supported and will terminate the application
                        //it must be captured in the OK button event handler before the exception is thrown
                        if (pageSetupDialog.PageSettings.PaperSize.Kind == PaperKind.A5 && this is FTM.UI.PublishModule.PublishDetailsEditCalendarReportView)
                        {
                            pageSetupDialog.PageSettings.PaperSize = oldPaperSize;
                            MessageBox.Show(GlobalStrings.A5PaperSizeNotSupported, GlobalStrings.Warning, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        //if selected paper size is not in a given list, the two dimension values
                        //must be different, two same values will cause the app to close (exception)
                        //this must be caught in the OK button event handler before the exception is thrown
                        else if (pageSetupDialog.PageSettings.PaperSize.Kind == PaperKind.Custom)
                        {
                            // For example, a custom size of 850 by 850 or one with width 0 is
                            // reverted, while 850 by 1100 is kept. Even after a revert, the print
                            // options are still sent and the report regenerated with the restored
                            // size.
                            if (pageSetupDialog.PageSettings.PaperSize.Width == 0 || pageSetupDialog.PageSettings.PaperSize.Height == 0
                                || pageSetupDialog.PageSettings.PaperSize.Width == pageSetupDialog.PageSettings.PaperSize.Height)
                            {
                                pageSetupDialog.PageSettings.PaperSize = oldPaperSize;
                                MessageBox.Show(GlobalStrings.CustomPaperSizeRequiresDimensions, GlobalStrings.Warning, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }

                        _presenter.PrintOptionsChanged(pageSetupDialog.PrinterSettings.PrinterName,
                            pageSetupDialog.PageSettings.Margins, pageSetupDialog.PageSettings.Landscape, pageSetupDialog.PageSettings.PaperSize);

                        GenerateReport();
                    }
                }
                catch (InvalidPrinterException)
                {
                    // This covers a missing or invalid printer, whether it shows up when the
                    // dialog opens or when its settings are read.
                    MessageBox.Show(GlobalStrings.PrinterErrorMakeSureYouHaveAPrinterInstalledAndSelectedAsYourDefaultPrinter);
                }
            }
        }

        protected virtual void OnSave(string reportTitle)
        {
            _presenter.SaveReport(reportTitle);
        }

        protected virtual void OnSaveSettings()
        {
            _presenter.SaveSettings();
        }

        protected virtual void OnResetReportTitle()
		{
			if (!bInitializing && _presenter != null)
			{
                _presenter.ResetReportTitle();
                txtReportTitle.Text = _presenter.ReportTitle;
                GenerateReport();
			}
		}

        protected virtual void OnUseSavedSettings()
        {
            // if the user chose some
            if (_presenter.LaunchSavedSettingsDialog() == DialogResult.OK)
            {
                GenerateReport();
            }
        }

        /// <summary>
        /// Copies the options of a just-loaded saved report into the controls while bInitializing
        /// is raised. A background image that cannot be read is ignored, and the watermark is then
        /// reset.
        /// </summary>
        protected virtual void LoadReport()
        {
            bInitializing = true;

            Image background = null;
            if (!String.IsNullOrEmpty(_presenter.ReportOptions.BackgroundImagePath))
            {
                try
                {
                    background = Image.FromFile(_presenter.ReportOptions.BackgroundImagePath);
                }
                catch (Exception)
                {

                }
            }
            if (background != null)
            {
                ChartModels.ImageGadgetMetaData metadata = new ChartModels.ImageGadgetMetaData();
                metadata.BackgroundColor = Color.White;
                // Turns the percentage into a fraction: an ImageTransparency of 30 gives 1 - 0.3 =
                // 0.7.
                metadata.Transparency = 1F - (_presenter.ReportOptions.ImageTransparency / 100F);

                metadata.FileName = _presenter.ReportOptions.BackgroundImagePath;
                FTM.Charting.Shared.Gadgets.BackgroundImageGadget imageGadget = new FTM.Charting.Shared.Gadgets.BackgroundImageGadget(background, metadata, String.Empty);



                watermarkControl.Watermark.Image = imageGadget.Image;
                watermarkControl.SetImageName(Utils.FileNameWithoutExtension(_presenter.ReportOptions.BackgroundImagePath), metadata);
                watermarkControl.SetLayout(_presenter.ReportOptions.BackgroundImageLayout);
                watermarkControl.SetTransparency(_presenter.ReportOptions.ImageTransparency);
                watermarkControl.LayoutPosition = _presenter.ReportOptions.BackgroundImageLayout;
                // Unlike UpdateUI, this also stores the processed image back into the report
                // options.
                _presenter.ReportOptions.WatermarkImage = watermarkControl.Watermark.Image;
                // STRETCH fills the page from the top-left corner; other layouts are centered,
                // with the view mode mapped by ReportUtils.
                if (_presenter.ReportOptions.BackgroundImageLayout == FTM.Charting.Shared.Models.LayoutPosition.STRETCH)
                {
                    watermarkControl.Watermark.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
                    watermarkControl.Watermark.ImageViewMode = ImageViewMode.Stretch;
                }
                else
                {
                    watermarkControl.Watermark.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    watermarkControl.Watermark.ImageViewMode = ReportUtils.GetImageViewMode(_presenter.ReportOptions.BackgroundImageLayout);
                }

                watermarkControl.Watermark.ImageTiling = _presenter.ReportOptions.TiledImage;
            }
            else
            {
                watermarkControl.ResetControl();
            }

            // A new PageSettings drops the previous paper size; only margins and orientation are
            // restored here.
            pageSetupDialog.PageSettings = new PageSettings();
            pageSetupDialog.PageSettings.Margins = _presenter.ReportOptions.Margins;
            pageSetupDialog.PageSettings.Landscape = _presenter.ReportOptions.Landscape;

            txtReportTitle.Text = _presenter.ReportOptions.ReportTitle;
            chkPreparerInfo.Checked = _presenter.ReportOptions.IncludePreparerInfo;

            bInitializing = false;
        }

        /// <summary>
        /// Fills every control from reportOptions with bInitializing raised. Unlike LoadReport, the
        /// layout, transparency and tiling are applied even when there is no readable image.
        /// </summary>
        public virtual void UpdateUI(BaseReportOptions reportOptions)
        {
            bInitializing = true;

            txtReportTitle.Text = reportOptions.ReportTitle;
            chkPreparerInfo.Checked = reportOptions.IncludePreparerInfo;

            Image background = null;
            if (!String.IsNullOrEmpty(reportOptions.BackgroundImagePath))
            {
                try
                {
                    background = Image.FromFile(reportOptions.BackgroundImagePath);
                }
                catch (Exception)
                {

                }
            }
            if (background != null)
            {
                ChartModels.ImageGadgetMetaData metadata = new ChartModels.ImageGadgetMetaData();
                metadata.BackgroundColor = Color.White;
                metadata.Transparency = 1F - (reportOptions.ImageTransparency / 100F);

                metadata.FileName = reportOptions.BackgroundImagePath;
                FTM.Charting.Shared.Gadgets.BackgroundImageGadget imageGadget = new FTM.Charting.Shared.Gadgets.BackgroundImageGadget(background, metadata, String.Empty);



                watermarkControl.Watermark.Image = imageGadget.Image;
                watermarkControl.SetImageName(Utils.FileNameWithoutExtension(reportOptions.BackgroundImagePath), metadata);
                watermarkControl.SetLayout(reportOptions.BackgroundImageLayout);
                watermarkControl.SetTransparency(reportOptions.ImageTransparency);
                watermarkControl.LayoutPosition = reportOptions.BackgroundImageLayout;
                if (reportOptions.BackgroundImageLayout == FTM.Charting.Shared.Models.LayoutPosition.STRETCH)
                {
                    watermarkControl.Watermark.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
                    watermarkControl.Watermark.ImageViewMode = ImageViewMode.Stretch;
                }
                else
                {
                    watermarkControl.Watermark.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    watermarkControl.Watermark.ImageViewMode = ReportUtils.GetImageViewMode(reportOptions.BackgroundImageLayout);
                }

                watermarkControl.Watermark.ImageTiling = reportOptions.TiledImage;
            }
            else
            {
                watermarkControl.ResetControl();

                watermarkControl.SetLayout(reportOptions.BackgroundImageLayout);
                watermarkControl.SetTransparency(reportOptions.ImageTransparency);
                watermarkControl.LayoutPosition = reportOptions.BackgroundImageLayout;
                if (reportOptions.BackgroundImageLayout == FTM.Charting.Shared.Models.LayoutPosition.STRETCH)
                {
                    watermarkControl.Watermark.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
                    watermarkControl.Watermark.ImageViewMode = ImageViewMode.Stretch;
                }
                else
                {
                    watermarkControl.Watermark.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    watermarkControl.Watermark.ImageViewMode = ReportUtils.GetImageViewMode(reportOptions.BackgroundImageLayout);
                }

                watermarkControl.Watermark.ImageTiling = reportOptions.TiledImage;
            }

            // The page values come from the presenter's ReportOptions, not from the reportOptions
            // argument, and unlike LoadReport this also sets the paper size.
            if (pageSetupDialog != null && pageSetupDialog.PageSettings != null)
            {
                pageSetupDialog.PageSettings.Margins = _presenter.ReportOptions.Margins;
                pageSetupDialog.PageSettings.Landscape = _presenter.ReportOptions.Landscape;
                pageSetupDialog.PageSettings.PaperSize = _presenter.ReportOptions.PrintOptions.PaperSize;
            }

             bInitializing = false;
        }
		#endregion
		#region Progress
		/// <summary>
		/// Forwards progress to formCreator; if formCreator is null, the call does nothing.
		/// </summary>
		public void OnPaginatorProgress(ReportWPFProgressInfo info)
		{
			formCreator?.OnPaginatorProgress(info);
		}
		#endregion
	}
}
