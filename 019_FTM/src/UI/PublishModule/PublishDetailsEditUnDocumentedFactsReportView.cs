/*
 * Provides the options panel for the undocumented facts report on top of
 * SelectedIndividualsReportView, adding a "preferred facts only" checkbox. While the constructor,
 * UpdateUI and LoadReport push option values into controls, bInitializing is raised. The checkbox
 * handler then still forwards the value to the presenter but skips regenerating the preview. The
 * save chart button is disabled whenever the root work item's "BookMode" state is true, and this
 * is rechecked in UpdateUI, Activate and OnPresenterChanged. The remaining toolbar and button
 * handlers forward directly to base class operations.
 */
using FTM.Shared.Controls;
using FTM.Shared;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using System;
using System.Windows.Forms;

using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Views;

namespace FTM.UI.PublishModule
{
    [SmartPart]
    public partial class PublishDetailsEditUnDocumentedFactsReportView : SelectedIndividualsReportView<UnDocumentedFactsReportOptions>
    {
        public PublishDetailsEditUnDocumentedFactsReportView() : base()
        {
            // The flag is raised before InitializeComponent so that CheckedChanged events fired
            // during setup do not generate a report, and the finally block lowers it even if setup
            // throws.
            bInitializing = true;
            try
            {
                InitializeComponent();

                // The buttons are passed in the positions the base method expects, with null in
                // the slots for which this view has no button.
                InitToolStripEx(
                    toolStripExChartOptionsStrip,
                    null,
                    toolStripButtonFonts,
                    toolStripButtonPageSetup,
                    toolStripButtonSaveChart,
                    null,
                    toolStripButtonHeaderFooter,
                    toolStripButtonSaveSettings,
                    toolStripButtonUseSettings);

                // Manage the tool tip texts
                toolTipResetReportTitle.SetToolTip(this.buttonResetChartTitle, Resources.ResetReportTitle);
            }
            finally
            {
                bInitializing = false;
            }
        }

        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            bInitializing = true;
            UnDocumentedFactsReportOptions objReportOptions = reportOptions as UnDocumentedFactsReportOptions;
            // If the options are of another type, the checkbox keeps its current value, but the
            // book mode check and the base update still run.
            if (objReportOptions != null)
            {
                chkPreferredFactsOnly.Checked = objReportOptions.PreferredFactsOnly;
            }
            //Book mode check
            if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }
            // The base update runs while bInitializing is still true, so any checkbox changes it
            // causes do not regenerate the preview.
            base.UpdateUI(reportOptions);
            bInitializing = false;
        }

        protected override void LoadReport()
        {
            bInitializing = true;
            UnDocumentedFactsReportOptions options = this.Presenter.ReportOptions;
            // Setting Checked raises CheckedChanged only when the value actually changes; the
            // handler then passes it to the presenter without regenerating.
            this.chkPreferredFactsOnly.Checked = options.PreferredFactsOnly;
            base.LoadReport();
            bInitializing = false;
        }

        public override void Activate()
        {
            //Book mode check
            if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }
            base.Activate();
        }


        [CreateNew]
        public new UnDocumentedFactsReportViewPresenter Presenter
        {
            // The getter casts the base presenter to this view's type, and [CreateNew] has
            // ObjectBuilder create a fresh presenter and inject it through the setter.
            protected get { return (UnDocumentedFactsReportViewPresenter)base.Presenter; }
            set { base.Presenter = value; }
        }

        protected override void OnPresenterChanged()
        {
            // The book mode check runs only after the base handling of the new presenter.
            base.OnPresenterChanged();

            //Book mode check
            if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }
        }

        private void chkPreferredFactsOnly_CheckedChanged(object sender, EventArgs e)
        {
            // The Presenter can still be null if the checkbox fires during InitializeComponent,
            // before a presenter has been injected.
            if (this.Presenter != null)
            {
                // The value is forwarded even while initializing; only the regeneration below is
                // suppressed.
                this.Presenter.PreferredFactsOnly(chkPreferredFactsOnly.Checked);

                //The main presenter deals with setting the 'dirty' flag, 
                //and here we regenerate the preview if not 'silent'
                if (!bInitializing)
                {
                    GenerateReport();
                }
            }
        }

        private void chkShowDivider_CheckedChanged(object sender, EventArgs e)
        {
            //Call the common book handling
            OnShowDivider();
        }

        private void toolStripButtonFonts_Click(object sender, EventArgs e)
        {
            OnSelectFonts();
        }

        private void toolStripButtonPageSetup_Click(object sender, EventArgs e)
        {
            OnPageSetup();
        }

        private void toolStripButtonSaveChart_Click(object sender, EventArgs e)
        {
            // The current title text is passed to the save, so unsaved edits to the title are
            // included.
            OnSave(txtReportTitle.Text);
        }

        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
        {
            OnChangeHeaderFooterOptions();
        }

        private void toolStripButtonUseSettings_Click(object sender, EventArgs e)
        {
            OnUseSavedSettings();
        }

        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e)
        {
            OnSaveSettings();
        }

        private void buttonResetChartTitle_Click(object sender, EventArgs e)
        {
            OnResetReportTitle();
        }
    }
}
