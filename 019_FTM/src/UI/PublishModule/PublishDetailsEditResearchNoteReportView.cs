/*
 * Binds the option controls of the research note report to a presenter and rebuilds the report
 * when the user changes one. The presenter arrives through the write-only Presenter property,
 * which links it back to this view and gives the watermark control its work item. UpdateUI copies
 * a ResearchNoteReportOptions object into the five note checkboxes. Each CheckedChanged handler
 * pushes the new value to the presenter and calls GenerateReport unless bInitializing is set. The
 * save button is turned off while the root work item's "BookMode" state is true, and toolbar
 * clicks are forwarded to the base class.
 */
using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Views;
using ResearchNoteReportViewPresenter = FTM.UI.PublishModule.Views.PublishDetailsEditResearchNoteReportView.ResearchNoteReportViewPresenter;

namespace FTM.UI.PublishModule
{
    /// <summary>
    /// Shows the parameters of the Research Note report
    /// </summary>
    [SmartPart]
    public partial class PublishDetailsEditResearchNoteReportView : SelectedIndividualsReportView<ResearchNoteReportOptions>
    {
        public PublishDetailsEditResearchNoteReportView()
        {
            // Set before the designer code runs so that no CheckedChanged raised while the
            // controls are built can regenerate the report; the finally clears it even if
            // construction throws.
            bInitializing = true;
            try
            {
                InitializeComponent();

                // Hands this view's toolbar and buttons to the base class; the argument order must
                // match InitToolStripEx, and two positions are given null here.
                InitToolStripEx(toolStripExChartOptionsStrip, null, toolStripButtonFonts, toolStripButtonPageSetup, toolStripButtonSaveChart,
                    null, toolStripButtonHeaderFooter, toolStripButtonSaveSettings, toolStripButtonUseSettings);

                //init tooltip text for reset button
                toolTipResetReportTitle.SetToolTip(buttonResetChartTitle, Properties.Resources.ResetReportTitle);
            }
            finally
            {
                bInitializing = false;
            }
        }

        /// <summary>
        /// enable/disable save chart button
        /// </summary>
        public override void Activate()
        {
            // The "BookMode" entry is unboxed as bool, so it must exist and hold a bool; while it
            // is true the report can't be saved from this view.
            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"] == true)
                toolStripButtonSaveChart.Enabled = false;
            else
                toolStripButtonSaveChart.Enabled = true;
            // The button state is settled before the base activation runs.
            base.Activate();
        }

        #region Properties
        /// <summary>
        /// Gets or sets the presenter.
        /// </summary>
        /// <value>The presenter.</value>
        [CreateNew]
        public ResearchNoteReportViewPresenter Presenter
        {
            // [CreateNew] has ObjectBuilder build a fresh presenter and inject it through this
            // setter; there is no getter.
            set
            {
                _presenter = value;
                // The back link lets the presenter reach this view.
                _presenter.View = this;

                // The watermark control works against the same work item as the presenter.
                watermarkControl.WorkItem = _presenter.WorkItem;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Show or hide private notes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkShowPrivate_CheckedChanged(object sender, EventArgs e)
        {
            // Handlers can fire before the presenter is injected; in that case the change stays in
            // the control only.
            if (_presenter != null)
            {
                (_presenter as ResearchNoteReportViewPresenter).ShowPrivateChanged(chkShowPrivate.Checked);
                // During the constructor or UpdateUI the presenter is still updated, but the
                // report is not rebuilt once per checkbox.
                if (!bInitializing)
                    GenerateReport();
            }
        }

        /// <summary>
        /// load report options
        /// </summary>
        protected override void LoadReport()
        {
            // Only the private-notes flag is copied here, before base.LoadReport runs.
            ResearchNoteReportOptions researchNoteReportConfig = _presenter.ReportOptions as ResearchNoteReportOptions;
            // Setting Checked raises CheckedChanged only if the value changes, and because
            // bInitializing isn't set here that handler also regenerates the report.
            chkShowPrivate.Checked = researchNoteReportConfig.ShowPrivateNotes;
            base.LoadReport();
        }

        /// <summary>
        /// Load and display UI according to reportOption's property value
        /// </summary>
        /// <param name="reportOptions"></param>
        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            // Keeps the checkbox handlers below from regenerating while five flags are loaded at
            // once.
            bInitializing = true;

            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"] == true)
                toolStripButtonSaveChart.Enabled = false;
            else
                toolStripButtonSaveChart.Enabled = true;


            // A direct cast, so passing any other options type throws InvalidCastException.
            ResearchNoteReportOptions researchNoteReportConfig = (ResearchNoteReportOptions)reportOptions;
            chkShowPrivate.Checked = researchNoteReportConfig.ShowPrivateNotes;
            // Example: if ShowFactNotes is false and the box is checked, clearing it calls
            // ShowFactNotesChanged(false) but skips GenerateReport.
            checkBoxShowFactNotes.Checked = researchNoteReportConfig.ShowFactNotes;
            checkBoxShowPersonNotes.Checked = researchNoteReportConfig.ShowPersonNotes;
            checkBoxShowRelNotes.Checked = researchNoteReportConfig.ShowRelationshipNotes;
            checkBoxResearchNotes.Checked = researchNoteReportConfig.ShowResearchNotes;

            // The flag is cleared only after base.UpdateUI returns, so any handler the base update
            // triggers also sees it set.
            base.UpdateUI(reportOptions);
            bInitializing = false;
        }

        /// <summary>
        /// show fonts form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonFonts_Click(object sender, EventArgs e)
        {
            OnSelectFonts();
        }

        /// <summary>
        /// show paper size form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonPageSetup_Click(object sender, EventArgs e)
        {
            OnPageSetup();
        }

        /// <summary>
        /// Saves chart
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonSaveChart_Click(object sender, EventArgs e)
        {
            // The save receives the report title box's current text.
            OnSave(txtReportTitle.Text);
        }

        /// <summary>
        /// Show or hide report divider
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkShowDivider_CheckedChanged(object sender, EventArgs e)
        {
            // The divider setting is handled entirely by the base class.
            OnShowDivider();
        }

        /// <summary>
        /// Change Header/Footer options
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
        {
            OnChangeHeaderFooterOptions();
        }

        /// <summary>
        /// Reset report title
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonResetChartTitle_Click(object sender, System.EventArgs e)
        {
            OnResetReportTitle();
        }

        /// <summary>
        /// Save chart options
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e)
        {
            OnSaveSettings();
        }

        /// <summary>
        /// Use saved options for chart
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonUseSettings_Click(object sender, EventArgs e)
        {
            OnUseSavedSettings();
        }

        /// <summary>
        /// Same pattern as the private-notes handler: the person-notes flag goes to the presenter
        /// first, then the report is rebuilt if not initializing.
        /// </summary>
        private void checkBoxShowPersonNotes_CheckedChanged(object sender, EventArgs e)
        {
            if (_presenter != null)
            {
                (_presenter as ResearchNoteReportViewPresenter).ShowPersonNotesChanged(checkBoxShowPersonNotes.Checked);
                if (!bInitializing)
                    GenerateReport();
            }
        }

        /// <summary>
        /// Fact-notes flag, handled the same way.
        /// </summary>
        private void checkBoxShowFactNotes_CheckedChanged(object sender, EventArgs e)
        {
            if (_presenter != null)
            {
                (_presenter as ResearchNoteReportViewPresenter).ShowFactNotesChanged(checkBoxShowFactNotes.Checked);
                if (!bInitializing)
                    GenerateReport();
            }
        }

        /// <summary>
        /// Relationship-notes flag; the presenter method is ShowRelationshipNotesChanged.
        /// </summary>
        private void checkBoxShowRelNotes_CheckedChanged(object sender, EventArgs e)
        {
            if (_presenter != null)
            {
                (_presenter as ResearchNoteReportViewPresenter).ShowRelationshipNotesChanged(checkBoxShowRelNotes.Checked);
                if (!bInitializing)
                    GenerateReport();
            }
        }

        /// <summary>
        /// Research-notes flag; clearing every box still sends each false value to the presenter.
        /// </summary>
        private void checkBoxResearchNotes_CheckedChanged(object sender, EventArgs e)
        {
            if (_presenter != null)
            {
                (_presenter as ResearchNoteReportViewPresenter).ShowResearchNotesChanged(checkBoxResearchNotes.Checked);
                if (!bInitializing)
                    GenerateReport();
            }
        }
        #endregion
    }
}
