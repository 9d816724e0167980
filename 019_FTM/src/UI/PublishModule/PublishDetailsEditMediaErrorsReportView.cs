/*
 * Edits the options of a media errors report: one check box includes media without errors and
 * another shows a divider, with a tool strip for fonts, page setup, header and footer, settings
 * and saving. Check box changes go to the presenter and then regenerate the report. LoadReport and
 * UpdateUI copy the presenter's options back into the controls. All of these paths share the
 * bInitializing flag, which is raised while code fills the controls so their change events do not
 * send values back to the presenter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Views;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using MediaErrorsReportViewPresenter = VELBELIO.UI.PublishModule.Views.MediaErrorsReportViewPresenter;

namespace FTM.UI.PublishModule
{
    [ToolboxItem(false)]
    [SmartPart]
    public partial class PublishDetailsEditMediaErrorsReportView : BasePublishDetailsEditReportView
    {
        #region Constructors
        public PublishDetailsEditMediaErrorsReportView()
        {
            // Raised before InitializeComponent so control events fired during designer setup are
            // ignored; the finally block clears it even if setup throws.
            bInitializing = true;

            try
            {
                InitializeComponent();

                InitToolStripEx(toolStripExChartOptionsStrip, null,
                                toolStripButtonFonts,
                                toolStripButtonPageSetup,
                                toolStripButtonSaveChart,
                                null, // no export
                                toolStripButtonHeaderFooter,
                                toolStripButtonSaveSettings, 
                                toolStripButtonUseSettings);
            }
            finally
            {
                bInitializing = false;
            }
        }
        #endregion
        #region Overrides
        public override void Activate()
        {
            // The root WorkItem's state must hold a bool under "BookMode"; when it is true, saving
            // the chart is disabled.
            if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"])
                toolStripButtonSaveChart.Enabled = false;
            else
                toolStripButtonSaveChart.Enabled = true;

            //we need to active/make visible this WorkItem:
            base.Activate();
        }

        #region Presenter
        /// <summary>
        /// The ObjectBuilder creates a new presenter for this attribute and assigns it through the
        /// setter into the base property; the getter casts it back to the media errors presenter
        /// type.
        /// </summary>
        [CreateNew]
        new public MediaErrorsReportViewPresenter Presenter
        {
            protected get
            {
                return (MediaErrorsReportViewPresenter)base.Presenter;
            }
            set
            {
                base.Presenter = value;
            }
        }

        protected override void OnPresenterChanged()
        {
            base.OnPresenterChanged();

            // Runs after the base handling so the watermark control uses the WorkItem of the newly
            // set presenter.
            watermarkControl.WorkItem = Presenter.WorkItem;
        }
        #endregion

        #region EventHandlers
        private void chkShowDivider_CheckedChanged(object sender, EventArgs e)
        {
            // Skipped while controls are filled from options or before a presenter exists;
            // otherwise the presenter gets the new value before the report is regenerated, so the
            // report reflects it.
            if (!bInitializing && Presenter != null)
            {
                Presenter.HandleShowDividerChanged(chkShowDivider.Checked);
                GenerateReport();
            }
        }

        private void chkIncMediaWithoutErrors_CheckedChanged(object sender, EventArgs e)
        {
            if (!bInitializing && Presenter != null)
            {
                Presenter.HandleIncludeMediaWithoutErrorsChanged(chkIncMediaWithoutErrors.Checked);
                GenerateReport();
            }
        }

        #endregion
        protected override void LoadReport()
        {
            bInitializing = true;

            DividedSectionsReportOptions options = Presenter.ReportOptions;

            // Dispatches to the UpdateUI override, which also sets the save button from book mode
            // and fills the two check boxes.
            UpdateUI(options);

            base.LoadReport();

            bInitializing = false;
        }

        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            bInitializing = true;

            if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"])
                toolStripButtonSaveChart.Enabled = false;
            else
                toolStripButtonSaveChart.Enabled = true;

            // The private overload reads reportOptions as MediaErrorsReportOptions, so callers are
            // expected to pass that type.
            UpdateUI(reportOptions as MediaErrorsReportOptions);
            base.UpdateUI(reportOptions);

            bInitializing = false;
        }

        private void UpdateUI(MediaErrorsReportOptions options)
        {
            // Setting Checked raises the CheckedChanged handlers, which return at once because
            // bInitializing is true here.
            chkIncMediaWithoutErrors.Checked = options.IncludeMediaWithoutErrors;
            chkShowDivider.Checked = options.ShowDivider;
        }

        #endregion

        private void toolStripButtonFonts_Click(object sender, System.EventArgs e)
        {
            OnSelectFonts();
        }

        private void toolStripButtonPageSetup_Click(object sender, System.EventArgs e)
        {
            OnPageSetup();
        }

        private void toolStripButtonSaveChart_Click(object sender, System.EventArgs e)
        {
            // Passes the title currently typed in the box.
            OnSave(txtReportTitle.Text);
        }

        private void toolStripButtonHeaderFooter_Click(object sender, System.EventArgs e)
        {
            OnChangeHeaderFooterOptions();
        }

        private void buttonResetChartTitle_Click(object sender, System.EventArgs e)
        {
            OnResetReportTitle();
        }

        private void toolStripButtonUseSettings_Click(object sender, EventArgs e)
        {
            OnUseSavedSettings();
        }

        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e)
        {
            OnSaveSettings();
        }
    }
}
