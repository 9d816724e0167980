/*
 * Binds descendant report options to the WinForms controls laid out by InitializeComponent and
 * passes each user edit on to a DescendantReportViewPresenter. The presenter is injected through
 * the write-only Presenter property. LoadReport and UpdateUI then copy a DescendantReportOptions
 * object into the controls with bInitializing set. Every change handler returns early while that
 * flag is set or no presenter exists, so filling controls from code never loops back into the
 * presenter. A real user edit updates the presenter and then calls GenerateReport. A "BookMode"
 * entry in the root WorkItem's state disables the save-chart button.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.UI.Extra.CompositeUI;
using FTM.UI.PublishModule.Events;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Presenters;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Views
{
    [SmartPart]
    [ToolboxItem(false)]
    public partial class DescendantReportView : BasePublishDetailsEditReportView
    {
        /// <summary>
        /// Filled by the CompositeUI builder with a new presenter instance. The setter links both
        /// ways: the presenter gets this view, and the watermark control shares the presenter's
        /// WorkItem.
        /// </summary>
        [CreateNew]
        public DescendantReportViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
                watermarkControl.WorkItem = _presenter.WorkItem;
            }
        }

        #region Constructor
        /// <summary>
        /// Builds the controls and applies the default selections. bInitializing stays set
        /// throughout so these assignments do not fire presenter calls or report generation.
        /// </summary>
        public DescendantReportView()
        {
            bInitializing = true;
            try
            {
                // This call is required by the Windows Form Designer.
                InitializeComponent();

                // The buttons are passed by position, so their order here must follow the
                // parameter order of InitToolStripEx, not their order on the strip.
                InitToolStripEx(toolStripExChartOptionsStrip,
                                toolStripButtonItemsToInclude,
                                toolStripButtonFonts,
                                toolStripButtonPageSetup,
                                toolStripButtonSaveChart,
                                null,
                                toolStripButtonHeaderFooter,
                                toolStripButtonSaveSettings,
                                toolStripButtonUseSettings);
                toolTipResetReportTitle.SetToolTip(buttonResetChartTitle, Properties.Resources.ResetReportTitle);

                // These defaults only matter until UpdateUI loads saved options, which overwrites
                // every one of them.
                ddlPhotoSize.SelectedIndex = 1;
                ddlPhotoPosition.SelectedIndex = 0;
                ddlChildPhotoSize.SelectedIndex = 0;
                ddlChildPhotoPosition.SelectedIndex = 0;
                chkShowGenerationDividerLine.Checked = true;
            }
            finally
            {
                // Cleared in finally so that an exception in InitializeComponent cannot leave
                // every change handler silenced.
                bInitializing = false;
            }
        }
        #endregion

        #region Base Report Overrides

        /// <summary>
        /// Sets the save-chart button from the root WorkItem's "BookMode" state each time the view
        /// is activated. The unboxing cast needs that entry to hold a bool.
        /// </summary>
        public override void Activate()
        {
            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }
            base.Activate();
        }

        /// <summary>
        /// Copies the presenter's current options into the controls before the base class loads the
        /// report. UpdateUI resets bInitializing to false itself before it returns, so the flag is
        /// not held while base.LoadReport runs.
        /// </summary>
        protected override void LoadReport()
        {
            bInitializing = true;
            UpdateUI(_presenter.ReportOptions);
            base.LoadReport();
            bInitializing = false;
        }
        /// <summary>
        /// Repeats the BookMode check from Activate, because UpdateUI can be called without
        /// activation.
        /// </summary>
        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            bInitializing = true;

            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }

            // Any other options type leaves the controls and the base class untouched after the
            // button update.
            DescendantReportOptions descOptions = reportOptions as DescendantReportOptions;
            if (descOptions == null)
            {
                return;
            }

            // NumericUpDown rejects values outside its 1 to 999 range with
            // ArgumentOutOfRangeException, so Generations must stay within that range.
            spinGenerations.Value = descOptions.Generations;
            checkBoxIncludeParentChildRelTypes.Checked = descOptions.IncludeParentChildRelationType;
            checkBoxListNonVitals.Checked = descOptions.ListNonVitalFacts;
            // The enum's integer values are used directly as list positions.
            // AncestorGenerationType must map to 0 to 2 and NumberingSystem to 0 to 3, in the same
            // order as the resource items.
            comboBoxAncGenerations.SelectedIndex = (int)descOptions.AncestorGenerationType;
            comboBoxNumberingSystem.SelectedIndex = (int)descOptions.NumberingSystem;
            chkIncludePhoto.Checked = descOptions.IncludePhoto;
            chkUseSilhouette.Checked = descOptions.UsePhotoSilhouette;
            // Converts a stored pixel width back to a position in the four-item size list, which
            // is the reverse of the index the size handler sends.
            ddlPhotoSize.SelectedIndex = ReportUtils.GetThumbnailIndexFromWidth(descOptions.PhotoSize.Width);
            // Left maps to index 1 and every other position maps to index 0. The position handlers
            // send this index back to the presenter.
            ddlPhotoPosition.SelectedIndex = descOptions.PhotoPosition == Charting.Shared.Models.ImagePosition.Left ? 1 : 0;
            chkIncludeChildPhoto.Checked = descOptions.IncludeChildPhoto;
            chkUseChildSilhouette.Checked = descOptions.UseChildPhotoSilhouette;
            ddlChildPhotoSize.SelectedIndex = ReportUtils.GetThumbnailIndexFromWidth(descOptions.ChildPhotoSize.Width);
            ddlChildPhotoPosition.SelectedIndex = descOptions.ChildPhotoPosition == Charting.Shared.Models.ImagePosition.Left ? 1 : 0;
            chkShowGenerationDividerLine.Checked = descOptions.ShowGenerationDividerLine;
            
            // The photo checkbox handlers were skipped while bInitializing was set, so the enabled
            // states must be recomputed here from the new checked values.
            EnablePhotoControls();

            // Cleared before base.UpdateUI so that the base class runs with the handlers active
            // again.
            bInitializing = false;

            base.UpdateUI(reportOptions);
        }

        /// <summary>
        /// The parent photo settings and the child photo settings are independent. Each silhouette,
        /// size and position control is usable only while its own include checkbox is checked.
        /// </summary>
        private void EnablePhotoControls()
        {
            chkUseSilhouette.Enabled = chkIncludePhoto.Checked;
            chkUseChildSilhouette.Enabled = chkIncludeChildPhoto.Checked;
            ddlPhotoSize.Enabled = chkIncludePhoto.Checked;
            ddlPhotoPosition.Enabled = chkIncludePhoto.Checked;
            ddlChildPhotoSize.Enabled = chkIncludeChildPhoto.Checked;
            ddlChildPhotoPosition.Enabled = chkIncludeChildPhoto.Checked;
        }

        /// <summary>
        /// The toolbar handlers hand each action to the matching base-class operation and do not
        /// regenerate the report here.
        /// </summary>
        private void toolStripButtonItemsToInclude_Click(object sender, EventArgs e)
        {
            OnSelectItemsToInclude();
        }
        private void toolStripButtonFonts_Click(object sender, EventArgs e)
        {
            OnSelectFonts();
        }
        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
        {
            OnChangeHeaderFooterOptions();
        }
        private void toolStripButtonPageSetup_Click(object sender, EventArgs e)
        {
            OnPageSetup();
        }
        private void toolStripButtonSaveChart_Click(object sender, EventArgs e)
        {
            // Passes the title currently in the text box, including any unsaved edits.
            OnSave(txtReportTitle.Text);
        }
        private void toolStripButtonUseSettings_Click(object sender, EventArgs e)
        {
            OnUseSavedSettings();
        }
        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e)
        {
            OnSaveSettings();
        }
        
        /// <summary>
        /// Every handler from here on follows the same pattern. It does nothing before a presenter
        /// is injected or while controls are being filled from code. Otherwise it pushes the new
        /// value to the presenter, then rebuilds the report.
        /// </summary>
        private void checkBoxIncludeParentChildRelTypes_CheckedChanged(object sender, EventArgs e)
        {
            if (_presenter == null || bInitializing)
            {
                return;
            }
            ((DescendantReportViewPresenter)_presenter).IncludeParentChildRelTypesChanged(checkBoxIncludeParentChildRelTypes.Checked);
            GenerateReport();
        }

        private void spinGenerations_ValueChanged(object sender, EventArgs e)
        {
            if (_presenter == null || bInitializing)
            {
                return;
            }
            ((DescendantReportViewPresenter)_presenter).HandleGenerationsChanged(spinGenerations.Value);
            GenerateReport();
        }

        private void checkBoxListNonVitals_CheckedChanged(object sender, EventArgs e)
        {
            if (_presenter == null || bInitializing)
            {
                return;
            }
            ((DescendantReportViewPresenter)_presenter).HandleListnonvitalsChanged(checkBoxListNonVitals.Checked);
            GenerateReport();
        }
        
        /// <summary>
        /// Regeneration is skipped when the presenter already holds this index. For example, if
        /// AncestorGenerations is 2 and index 2 is selected, nothing is rebuilt.
        /// </summary>
        private void comboBoxAncGenerations_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_presenter == null || bInitializing)
            {
                return;
            }
            int nIndex = comboBoxAncGenerations.SelectedIndex;

            var p = (DescendantReportViewPresenter)_presenter;
            if (p.AncestorGenerations == nIndex)
            {
                return;
            }
            p.AncestorGenerations = nIndex;
            GenerateReport();
        }
        /// <summary>
        /// Uses the same compare-then-assign guard as the ancestor list, with the numbering index
        /// stored on the presenter.
        /// </summary>
        private void comboBoxNumberingSystem_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_presenter == null || bInitializing)
            {
                return;
            }
            int nIndex = comboBoxNumberingSystem.SelectedIndex;

            var p = (DescendantReportViewPresenter)_presenter;
            if (p.NumberingSystem == nIndex)
            {
                return;
            }
            p.NumberingSystem = nIndex;
            GenerateReport();
        }
        
        #endregion

        
        #region UI Event Handlers

        /// <summary>
        /// Unlike the option handlers, this one does not call GenerateReport.
        /// </summary>
        private void buttonResetChartTitle_Click(object sender, EventArgs e)
        {
            OnResetReportTitle();
        }

        /// <summary>
        /// The dependent controls are enabled or disabled before the presenter call and
        /// GenerateReport, so the panel matches the new state while the report is rebuilt.
        /// </summary>
        private void chkIncludePhoto_CheckedChanged(object sender, EventArgs e)
        {
            if (bInitializing || _presenter == null)
            {
                return;
            }
            EnablePhotoControls();
            ((DescendantReportViewPresenter)_presenter).IncludePhotoChanged(chkIncludePhoto.Checked);
            GenerateReport();
        }

        private void chkUseSilhouette_CheckedChanged(object sender, EventArgs e)
        {
            if (bInitializing || _presenter == null)
            {
                return;
            }
            ((DescendantReportViewPresenter)_presenter).UseSilhouetteChanged(chkUseSilhouette.Checked);
            GenerateReport();
        }

        /// <summary>
        /// The raw list position goes to the presenter, which turns it back into a thumbnail size.
        /// </summary>
        private void ddlPhotoSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bInitializing || _presenter == null)
            {
                return;
            }
            ((DescendantReportViewPresenter)_presenter).PhotoSizeChanged(ddlPhotoSize.SelectedIndex);
            GenerateReport();
        }

        /// <summary>
        /// Index 1 stands for Left and index 0 for the other position, matching the mapping in
        /// UpdateUI.
        /// </summary>
        private void ddlPhotoPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bInitializing || _presenter == null)
            {
                return;
            }
            ((DescendantReportViewPresenter)_presenter).PhotoLocationChanged(ddlPhotoPosition.SelectedIndex);
            GenerateReport();
        }

        /// <summary>
        /// Toggles only the child silhouette, size and position controls; the parent photo controls
        /// are not affected.
        /// </summary>
        private void chkIncludeChildPhoto_CheckedChanged(object sender, EventArgs e)
        {
            if (bInitializing || _presenter == null)
            {
                return;
            }
            EnablePhotoControls();
            ((DescendantReportViewPresenter)_presenter).IncludeChildPhotoChanged(chkIncludeChildPhoto.Checked);
            GenerateReport();
        }

        private void chkUseChildSilhouette_CheckedChanged(object sender, EventArgs e)
        {
            if (bInitializing || _presenter == null)
            {
                return;
            }
            ((DescendantReportViewPresenter)_presenter).UseChildSilhouetteChanged(chkUseChildSilhouette.Checked);
            GenerateReport();
        }

        private void ddlChildPhotoSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bInitializing || _presenter == null)
            {
                return;
            }
            ((DescendantReportViewPresenter)_presenter).ChildPhotoSizeChanged(ddlChildPhotoSize.SelectedIndex);
            GenerateReport();
        }

        private void ddlChildPhotoPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bInitializing || _presenter == null)
            {
                return;
            }
            ((DescendantReportViewPresenter)_presenter).ChildPhotoLocationChanged(ddlChildPhotoPosition.SelectedIndex);
            GenerateReport();
        }

        /// <summary>
        /// Updates the presenter with the divider setting and rebuilds the report; the setting is
        /// checked by default in the constructor.
        /// </summary>
        private void chkShowGenerationDividerLineChanged_CheckedChanged(object sender, EventArgs e)
        {
            if (bInitializing ||_presenter == null)
            {
                return;
            }
            ((DescendantReportViewPresenter)_presenter).ShowGenerationDividerLineChanged(chkShowGenerationDividerLine.Checked);
            GenerateReport();
        }

        #endregion UI Event Handlers
    }
}
