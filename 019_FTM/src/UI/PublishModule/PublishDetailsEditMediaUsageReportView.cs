/*
 * Shows the options for the media usage report and keeps the report in step with them. Each
 * checkbox handler passes its new value to a presenter method and then calls GenerateReport to
 * redraw the report. The bInitializing flag is shared by the constructor, LoadReport and UpdateUI.
 * While it is set, the handlers do nothing, so filling the controls from code never reaches the
 * presenter. The save-chart button is turned off whenever the root work item's "BookMode" state is
 * true, and both Activate and UpdateUI check this.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.SmartParts;
using FTM.UI.PublishModule.Views;
using FTM.UI.PublishModule.Views.PublishDetailsEditMediaUsageReportView;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Properties;

namespace FTM.UI.PublishModule
{
    /// <summary>
    /// This View is for the User to input the options for the MediaUsage presentation for the Edit Publish Process.
    /// </summary>
    [SmartPart]
    public partial class PublishDetailsEditMediaUsageReportView : SelectedIndividualsReportView<MediaUsageReportOptions>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PublishDetailsEditMediaUsageReportView class.
        /// </summary>
        public PublishDetailsEditMediaUsageReportView()
        {
            // Set before InitializeComponent so that any CheckedChanged raised while the controls
            // are built and given their starting values is ignored by the handlers, which test
            // this flag.
            bInitializing = true;

            // The finally block clears the flag even if setup throws.
            try
            {
                InitializeComponent();
                // The base method takes its buttons by position, so a swapped argument would wire
                // the wrong button. The landscape and preview slots get null because this view has
                // no such buttons.
                InitToolStripEx(toolStripExChartOptionsStrip,
                                null,                           // toolStripButtonLandscape
                                toolStripButtonFonts,           // toolStripButtonFonts
                                toolStripButtonPageSetup,       // toolStripButtonPageSetup
                                toolStripButtonSaveChart,       // toolStripButtonSaveChart
                                null,   // toolStripButtonPreview
                                toolStripButtonHeaderFooter,    // toolStripButtonHeaderFooter
                                toolStripButtonSaveSettings,    // toolStripButtonSaveSettings
                                toolStripButtonUseSettings);    // toolStripButtonUseSettings

                toolTipResetReportTitle.SetToolTip(this.buttonResetChartTitle, Resources.ResetReportTitle);
            }
            finally
            {
                bInitializing = false;
            }
        }

        #endregion

        #region Activate

        /// <summary>
        /// Save-chart is disabled while the root work item's "BookMode" state is true. UpdateUI
        /// repeats the same test, so refreshing the options cannot leave the button in the wrong
        /// state.
        /// </summary>
        public override void Activate()
        {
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

        #endregion

        /// <summary>
        /// This is necessary to create the Presenter Object- it must be created in the Controller
        /// </summary>
        [CreateNew]
        public MediaUsageReportViewPresenter Presenter
        {
            // The getter casts the base presenter to the concrete type. Values set through this
            // property are already of that type, so the cast holds for them.
            protected get { return (MediaUsageReportViewPresenter)base.Presenter; }
            set { base.Presenter = value; }
        }

        //Events

        #region OnPresenterChanged

        /// <summary>
        /// Do stuff when the Presenter changed
        /// </summary>
        protected override void OnPresenterChanged()
        {
            // Base handling runs first, then the margins are overridden. SetDefaultOptions reads
            // Presenter.ReportOptions, so it needs a presenter to be present here.
            base.OnPresenterChanged();
            SetDefaultOptions();
        }

        #endregion

        #region LoadReport

        /// <summary>
        /// The flag is raised so that setting chkShowDivider from the stored options does not call
        /// ShowDividerChanged and regenerate before base.LoadReport runs.
        /// </summary>
        protected override void LoadReport()
        {
            bInitializing = true;
            chkShowDivider.Checked = Presenter.ReportOptions.ShowDivider;
            base.LoadReport();
            bInitializing = false;
        }

        #endregion

        #region SetDefaultOptions
        /// <summary>
        /// Set Default Options in the MediaUsageReportOptions object overriding options in the classes it inherits from
        /// </summary>
        private void SetDefaultOptions()
        {
            // Change the margins from defaults for this report to hardcoded options
            Margins m = Presenter.ReportOptions.Margins;
            // Only the left and right margins are replaced, with 75 each; top and bottom are kept.
            // Margins are in hundredths of an inch, so for example 100, 100, 50, 60 becomes 75,
            // 75, 50, 60, which gives 0.75 inch at each side.
            Presenter.ReportOptions.Margins = new Margins(75, 75, m.Top, m.Bottom);
            // The page setup dialog is given the same margins, so it opens showing the values the
            // report uses.
            pageSetupDialog.PageSettings.Margins = Presenter.ReportOptions.Margins;
        }

        #endregion

        #region UpdateUI

        /// <summary>
        /// Update the user interface to confirm options that the presenter has cleared
        /// </summary>
        /// <param name="reportOptions"></param>
        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            // Raised for the whole update, so none of the checkbox assignments below sends a
            // change back to the presenter.
            bInitializing = true;

            // Get a reference to the Report Options
            MediaUsageReportOptions reportOptionsLocal = (MediaUsageReportOptions)reportOptions;

            chkShowDivider.Checked = reportOptionsLocal.ShowDivider;

            if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }

            // Eleven report-specific checkboxes are filled from the options object. Without the
            // flag, each assignment that changed a box would call a presenter handler and
            // regenerate the report once per box.
            chkIncludePrivateMedia.Checked = reportOptionsLocal.IncludePrivateMedia;
            chkShowDate.Checked = reportOptionsLocal.ShowDate;
            chkShowDescription.Checked = reportOptionsLocal.ShowDescription;
            chkShowCategories.Checked = reportOptionsLocal.ShowCategories;
            chkShowNotes.Checked = reportOptionsLocal.ShowNotes;
            checkBoxShowUnlinked.Checked = reportOptionsLocal.ShowUnlinkedMedia;
            checkBoxShowSource.Checked = reportOptionsLocal.ShowSourceMedia;
            checkBoxShowRelationship.Checked = reportOptionsLocal.ShowRelationshipMedia;
            checkBoxShowPerson.Checked = reportOptionsLocal.ShowPersonMedia;
            checkBoxShowFact.Checked = reportOptionsLocal.ShowFactMedia;
            checkBoxShowCitation.Checked = reportOptionsLocal.ShowCitationMedia;


            // The base update runs while the flag is still set, so controls it updates are guarded
            // the same way.
            base.UpdateUI(reportOptions);

            bInitializing = false;
        }

        #endregion

        #region toolStripButtonFonts_Click

        private void toolStripButtonFonts_Click(object sender, EventArgs e)
        {
            OnSelectFonts();
        }

        #endregion

        #region toolStripButtonPageSetup_Click

        private void toolStripButtonPageSetup_Click(object sender, EventArgs e)
        {
            OnPageSetup();
        }

        #endregion

        #region toolStripButtonSaveChart_Click

        private void toolStripButtonSaveChart_Click(object sender, EventArgs e)
        {
            // The current title text is passed to the save call.
            OnSave(txtReportTitle.Text);
        }

        #endregion

        #region toolStripButtonHeaderFooter_Click

        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
        {
            OnChangeHeaderFooterOptions();
        }

        #endregion

        #region buttonResetChartTitle_Click

        private void buttonResetChartTitle_Click(object sender, EventArgs e)
        {
            OnResetReportTitle();
        }

        #endregion

        #region toolStripButtonSaveSettings_Click

        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e)
        {
            OnSaveSettings();
        }

        #endregion

        #region toolStripButtonUseSettings_Click

        private void toolStripButtonUseSettings_Click(object sender, EventArgs e)
        {
            OnUseSavedSettings();
        }

        #endregion

        #region Checkbox: CheckedChanged

        #region checkBoxIncludePrivateMedia_CheckedChanged

        /// <summary>
        /// Every checkbox handler below follows this pattern. It does nothing until a presenter
        /// exists or while code is filling the controls. Otherwise the presenter records the new
        /// value first, then the report is regenerated, so the redraw sees the updated option.
        /// </summary>
        private void checkBoxIncludePrivateMedia_CheckedChanged(object sender, EventArgs e)
        {
            if (this.Presenter != null && !bInitializing)
            {
                Presenter.HandleIncludePrivateMediaChanged(chkIncludePrivateMedia.Checked);
                GenerateReport();
            }
        }

        #endregion

        #region checkBoxShowDate_CheckedChanged

        private void checkBoxShowDate_CheckedChanged(object sender, EventArgs e)
        {
            if (this.Presenter != null && !bInitializing)
            {
                // Date display is turned on or off in the options, then the report is redrawn.
                Presenter.HandleShowDateChanged(chkShowDate.Checked);
                GenerateReport();
            }
        }

        #endregion

        #region checkBoxShowDescription_CheckedChanged

        private void checkBoxShowDescription_CheckedChanged(object sender, EventArgs e)
        {
            if (this.Presenter != null && !bInitializing)
            {
                Presenter.HandleShowDescriptionChanged(chkShowDescription.Checked);
                GenerateReport();
            }
        }

        #endregion

        #region checkBoxShowCategories_CheckedChanged

        private void checkBoxShowCategories_CheckedChanged(object sender, EventArgs e)
        {
            if (this.Presenter != null && !bInitializing)
            {
                // The category option goes through the presenter method of this name, then the
                // report is redrawn.
                Presenter.HandleShowCategoryChanged(chkShowCategories.Checked);
                GenerateReport();
            }
        }

        #endregion

        #region checkBoxShowNotes_CheckedChanged

        private void checkBoxShowNotes_CheckedChanged(object sender, EventArgs e)
        {
            if (this.Presenter != null && !bInitializing)
            {
                Presenter.HandleShowNotesChanged(chkShowNotes.Checked);
                GenerateReport();
            }
        }

        #endregion

        #region checkBoxShowSource_CheckedChanged

        private void checkBoxShowSource_CheckedChanged(object sender, EventArgs e)
        {
            if (this.Presenter != null && !bInitializing)
            {
                // Source media inclusion is recorded, then the report is rebuilt.
                Presenter.HandleShowSourceMediaChanged(checkBoxShowSource.Checked);
                GenerateReport();
            }
        }

        #endregion

        #region checkBoxShowCitation_CheckedChanged

        private void checkBoxShowCitation_CheckedChanged(object sender, EventArgs e)
        {
            if (this.Presenter != null && !bInitializing)
            {
                // Citation media inclusion is recorded, then the report is rebuilt.
                Presenter.HandleShowCitationMediaChanged(checkBoxShowCitation.Checked);
                GenerateReport();
            }
        }

        #endregion

        #region checkBoxShowRelationship_CheckedChanged

        private void checkBoxShowRelationship_CheckedChanged(object sender, EventArgs e)
        {
            if (this.Presenter != null && !bInitializing)
            {
                Presenter.HandleShowRelationshipMediaChanged(checkBoxShowRelationship.Checked);
                GenerateReport();
            }
        }

        #endregion

        #region checkBoxShowFact_CheckedChanged

        private void checkBoxShowFact_CheckedChanged(object sender, EventArgs e)
        {
            if (this.Presenter != null && !bInitializing)
            {
                // Fact media inclusion is recorded, then the report is rebuilt.
                Presenter.HandleShowFactMediaChanged(checkBoxShowFact.Checked);
                GenerateReport();
            }
        }

        #endregion

        #region checkBoxShowPerson_CheckedChanged

        private void checkBoxShowPerson_CheckedChanged(object sender, EventArgs e)
        {
            if (this.Presenter != null && !bInitializing)
            {
                Presenter.HandleShowPersonMediaChanged(checkBoxShowPerson.Checked);
                GenerateReport();
            }
        }


        #endregion

        #region checkBoxShowUnlinked_CheckedChanged

        private void checkBoxShowUnlinked_CheckedChanged(object sender, EventArgs e)
        {
            if (this.Presenter != null && !bInitializing)
            {
                // Unlinked media inclusion is recorded, then the report is rebuilt.
                Presenter.HandleShowUnlinkedMediaChanged(checkBoxShowUnlinked.Checked);
                GenerateReport();
            }
        }


        #endregion

        #region chkShowDivider_CheckedChanged

        private void chkShowDivider_CheckedChanged(object sender, EventArgs e)
        {
            // The two tests are in the opposite order from the other handlers; both must hold, so
            // the result is the same. This checkbox starts checked in InitializeComponent, and
            // LoadReport and UpdateUI also set it from the options.
            if (!bInitializing && this.Presenter != null)
            {
                // The presenter method for this option has a different name pattern from the
                // Handle methods, but it is used in the same way before the redraw.
                Presenter.ShowDividerChanged(chkShowDivider.Checked);
                GenerateReport();
            }
        }

        #endregion


        #endregion
    }
}
