/*
 * Edits the options of a source bibliography report. UpdateUI copies a
 * SourceBibliographyReportOptions object into the designer-built controls. When a checkbox
 * changes, the new value goes back through the presenter and the report is regenerated. The
 * bInitializing flag is raised around each programmatic change of the controls, so CheckedChanged
 * events caused by those changes do not reach the presenter. Toolbar and reset-title clicks go
 * straight to the base view's OnSelectFonts, OnPageSetup, OnSave and related methods. The
 * save-chart button is enabled only when the root work item's BookMode state is false, and this is
 * checked on Activate and on every UpdateUI.
 */
using System;
using System.ComponentModel;

using Microsoft.Practices.CompositeUI.SmartParts;

using Microsoft.Practices.ObjectBuilder;
using FTM.UI.PublishModule;
using System.Windows.Forms;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using System.Resources;
using FTM.UI.PublishModule.Models.ReportOptions;
using Newtonsoft.Json;

namespace FTM.UI.PublishModule.Views {

    [ToolboxItem(false)]
    [SmartPart]
    public partial class PublishDetailsEditSourceBibliographyReportView : BasePublishDetailsEditReportView {

        public PublishDetailsEditSourceBibliographyReportView()
            : base() {

            // InitializeComponent sets both checkboxes to Checked, which raises CheckedChanged;
            // the flag makes those handlers skip the presenter call and report generation during
            // construction.
            this.bInitializing = true;

            try {

                InitializeComponent();

                InitToolStripEx(this.toolStripExChartOptionsStrip,
                    null,
                    this.toolStripButtonFonts,
                    this.toolStripButtonPageSetup,
                    this.toolStripButtonSaveChart,
                    null,
                    this.toolStripButtonHeaderFooter,
                    this.toolStripButtonSaveSettings,
                    this.toolStripButtonUseSettings);
            }
            finally {

                // Cleared in finally so an exception during setup cannot leave the view ignoring
                // every later checkbox change.
                this.bInitializing = false;
            }
        }   // end constructor

        /// <summary>
        /// The BookMode entry is unboxed with a direct cast, so it must exist in the root work
        /// item's state and hold a Boolean, or the cast throws.
        /// </summary>
        public override void Activate() {

            // we set this here to fix a bug that was crashing the screen
            // if the person navigates to a new person before the initial report generates

            if ((Boolean)(this.Presenter.WorkItem.RootWorkItem.State["BookMode"])) {
                
                this.toolStripButtonSaveChart.Enabled = false;

            } else {

                this.toolStripButtonSaveChart.Enabled = true;

            }

            base.Activate();

        }   // end Activate

        #region Public Properties

        /// <summary>
        /// CreateNew has the ObjectBuilder create and inject a new presenter; the getter casts the
        /// base presenter, so it must be a SourceBibliographyReportViewPresenter.
        /// </summary>
        [CreateNew]
        public SourceBibliographyReportViewPresenter Presenter {

            protected get { 
                return (SourceBibliographyReportViewPresenter) base.Presenter; 
            }
            set { base.Presenter = value; }

        }   // end Presenter

        protected override void OnPresenterChanged() {

            base.OnPresenterChanged();
            // The watermark control needs the presenter's work item, so it is handed over again
            // each time the presenter changes.
            this.watermarkControl.WorkItem = Presenter.WorkItem; 
        }

        /// <summary>
        /// event handlers 
        /// </summary>

        private void chkShowDivider_CheckedChanged(object sender, EventArgs e) {
            
            // Ignored while the controls are being set in code or before a presenter has been
            // injected; otherwise the presenter is updated first so the regenerated report uses
            // the new value.
            if (!this.bInitializing && (this.Presenter != null)) {

                this.Presenter.HandleShowDividerChanged(chkShowDivider.Checked);

                this.GenerateReport();

            }
        }

        protected override void LoadReport() {

            // Raised so that setting the controls from the stored options does not trigger
            // regeneration from the checkbox handlers.
            this.bInitializing = true;

            DividedSectionsReportOptions options = this.Presenter.ReportOptions;

            this.UpdateUI((BaseReportOptions)options);

            base.LoadReport();

            this.bInitializing = false;

        } // end LoadReport

        /// <summary>
        /// reportOptions must be a SourceBibliographyReportOptions, because the private overload
        /// receives the result of an as cast and reads its properties directly.
        /// </summary>
        public override void UpdateUI(BaseReportOptions reportOptions) {

            this.bInitializing = true;

            if ((Boolean)(this.Presenter.WorkItem.RootWorkItem.State["BookMode"])) {
                
                this.toolStripButtonSaveChart.Enabled = false;

            } else {

                this.toolStripButtonSaveChart.Enabled = true;

            }
            
            
            this.UpdateUI(reportOptions as SourceBibliographyReportOptions);

            base.UpdateUI(reportOptions);
            
            this.bInitializing = false;

        }   // end UpdateUI

        /// <summary>
        /// Writing Checked here raises CheckedChanged, which the caller's bInitializing flag makes
        /// the handlers ignore.
        /// </summary>
        private void UpdateUI(SourceBibliographyReportOptions options) {

            this.chkShowDivider.Checked = options.ShowDivider;
            this.checkBoxUseAnnotatedFormat.Checked = options.UseAnnotatedFormat;

        }   // end UpdateUI

        #endregion
        
        #region ToolStrip

        private void toolStripButtonFonts_Click(object sender, EventArgs e) {

            this.OnSelectFonts();

        }   // end toolStripButtonFonts_Click

        private void toolStripButtonPageSetup_Click(object sender, EventArgs e) {

            this.OnPageSetup();

        }   // end toolStripButtonPageSetup_Click

        private void toolStripButtonSaveChart_Click(object sender, EventArgs e) {

            this.OnSave(this.txtReportTitle.Text);

        }   // end toolStripButtonSaveChart_Click

        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e) {

            this.OnChangeHeaderFooterOptions();

        }   // end toolStripButtonHeaderFooter_Click

        #endregion

        private void buttonResetChartTitle_Click(object sender, EventArgs e) {

            this.OnResetReportTitle();

        }   // end buttonResetChartTitle_Click

        #region Save/Load Custom Settings

        private void toolStripButtonUseSettings_Click(object sender, EventArgs e) {

            this.OnUseSavedSettings();

        }   // end toolStripButtonUseSettings_Click

        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e) {

            this.OnSaveSettings();

        }   // end toolStripButtonSaveSettings_Click
        #endregion

        #region Included Sections

        private void checkBoxUseAnnotatedFormat_CheckedChanged(object sender, EventArgs e) {
            
            // Same guard and order as the divider checkbox: presenter first, then regeneration.
            if (!this.bInitializing && (this.Presenter != null)) {
                this.Presenter.UseAnnotatedFormatChanged(checkBoxUseAnnotatedFormat.Checked);
                this.GenerateReport();
            }
        }

        #endregion

    }   // end PublishDetailsEditSourceBibliographyReportView
}
