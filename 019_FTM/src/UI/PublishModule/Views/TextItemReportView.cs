/*
 * Shows a text item report. It owns a progress control that is registered as the presenter work
 * item's IProgressEx<int> service while a presenter is attached. On presenter change it docks the
 * presenter's StoryOptionsPanel into the view, except for calendar reports. It also enables or
 * disables itself from the data service's read-only flag. The progress display is hidden whenever
 * the view becomes invisible, and Dispose removes the service registration.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.Common;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.Common.Constants;

namespace FTM.UI.PublishModule.Views
{
    [SmartPart]
    public class TextItemReportView : BasePublishDetailsEditReportView
    {
        FTM.Shared.Controls.PublishDetailsProgressControl publishDetailsProgress;
        private System.ComponentModel.IContainer components;

        public TextItemReportView() : base()
        {
            this.bInitializing = true;
            InitializeComponent();
            ToolStripProfessionalRenderer renderer = new ToolStripProfessionalRenderer(new BottomViewProfessionalColorTable());
            renderer.RoundedEdges = false;
            // The restart control inherited from the base view is hidden here.
            this.btnRestart.Visible = false;
            this.bInitializing = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Takes the progress service out of the presenter's work item before the control
                // holding it is disposed.
                UnregisterProgressService(Presenter);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public override void PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged settings)
        {
            //Called by presenter to let this reportView know that the preferences have changed.  So we can change how
            //the reports are displayed.
            if (this.Presenter != null)
            {
                // Only the read-only flag matters here; the settings argument is not read.
                if (Presenter.IsReadOnly())
                {
                    this.Enabled = false;
                }
                else
                {
                    this.Enabled = true;
                }
            }
        }

        [CreateNew] // Dependency injection.
        public TextItemReportViewPresenter Presenter
        {
            protected get { return (TextItemReportViewPresenter)base.Presenter; }
            // Order matters: unregister from the old presenter, swap, then register on the new
            // one; a null presenter leaves nothing registered.
            set 
            {
                UnregisterProgressService(base.Presenter);
                base.Presenter = value;
                RegisterProgressService(base.Presenter, publishDetailsProgress);
            }
        }

        protected override void OnPresenterChanged()
        {
            base.OnPresenterChanged();
            InitOptionPanel();
            if (this.Presenter != null)
            {
                if (Presenter.IsReadOnly())
                {
                    this.Enabled = false;
                }
                else
                {
                    this.Enabled = true;
                }
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (!this.Visible)
            {
                publishDetailsProgress.HideProgress();
            }
        }

        #region private
        private void InitOptionPanel()
        {
            // Calendar reports get no story panel; every other type docks the presenter's cached
            // panel to fill the view.
            if (Presenter.ReportOptions.ChartReportType == FTM.Charting.Shared.Models.ChartReportType.CalendarReportChartType)
            {
                return;
            }

            StoryOptionsPanel storyOptionsPanel = Presenter.GetStoryOptionsPanel();
            storyOptionsPanel.Dock = DockStyle.Fill;
            this.Controls.Add(storyOptionsPanel);
        }

        private static void RegisterProgressService(BasePublishDetailsEditReportViewPresenter presenter, FTM.Shared.Interfaces.IProgressEx<int> impl)
        {
            // Registration is skipped when either the presenter or the progress control is null.
            if (presenter == null || impl == null)
            {
                return;
            }
            var services = presenter.WorkItem.Services;
            // Any existing IProgressEx<int> is removed first so this control replaces it rather
            // than sitting beside it.
            if (services.Contains<FTM.Shared.Interfaces.IProgressEx<int>>())
            {
                services.Remove<FTM.Shared.Interfaces.IProgressEx<int>>();
            }

            services.Add<FTM.Shared.Interfaces.IProgressEx<int>>(impl);
        }

        private static void UnregisterProgressService(BasePublishDetailsEditReportViewPresenter presenter)
        {
            if (presenter != null)
            {
                presenter.WorkItem.Services.Remove<FTM.Shared.Interfaces.IProgressEx<int>>();
            }
        }

        #endregion private

        /// <summary>
        /// Places the progress control near the bottom, anchored to the bottom and both sides,
        /// hidden and cancelable; SetChildIndex(…, 0) brings it to the front.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextItemReportView));
            this.publishDetailsProgress = new FTM.Shared.Controls.PublishDetailsProgressControl();
            this.SuspendLayout();
            // 
            // publishDetailsProgress
            // 
            this.publishDetailsProgress.Name = "publishDetailsProgress";
            this.publishDetailsProgress.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.publishDetailsProgress.Location = new System.Drawing.Point(8, 416);
            this.publishDetailsProgress.Size = new System.Drawing.Size(240, 56);
            this.publishDetailsProgress.Visible = false;
            this.publishDetailsProgress.Cancelable = true;
            // 
            // TextItemReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "TextItemReportView";
            this.Controls.Add(publishDetailsProgress);

            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.publishDetailsProgress, 0);

            this.ResumeLayout(false);

        }
    }
}
