/*
 * Windows Forms panel for editing descendant report options, sitting on the shared publish edit
 * view and talking to a DescendantReportViewPresenter. The constructor builds the controls and
 * sets default selections. UpdateUI copies a DescendantReportOptions object into the controls.
 * Each change handler sends the new value to the presenter and then calls GenerateReport. The
 * shared bInitializing flag, along with a null presenter check, keeps handlers silent while the
 * code itself is setting controls, so loading options does not echo back to the presenter or
 * trigger repeated report builds.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Presenters;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using FTM.Shared.Controls;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Views
{
    [ToolboxItem(false)]
    [SmartPart]
    public partial class DescendantReportView : BasePublishDetailsEditReportView
    {
        /// <summary>
        /// CreateNew asks the object builder to inject a fresh presenter. The getter casts the base
        /// presenter, so an InvalidCastException results if the base holds any other presenter
        /// type.
        /// </summary>
        [CreateNew]
        public new DescendantReportViewPresenter Presenter
        {
            protected get { return (DescendantReportViewPresenter)base.Presenter; }
            set { base.Presenter = value; }
        }

        /// <summary>
        /// Any time the presenter is set, events that the presenter needs to get back to the view need to be set up
        /// </summary>
        protected override void OnPresenterChanged()
        {
            // Runs after the base handling, so the watermark control uses the WorkItem of the
            // presenter just assigned.
            base.OnPresenterChanged();
            watermarkControl.WorkItem = Presenter.WorkItem;
        }

        public DescendantReportView()
        {
            // The flag is raised before InitializeComponent and the default selections below, and
            // the finally block clears it even if setup throws.
            bInitializing = true;
            try
            {
                InitializeComponent();

                InitToolStripEx(toolStripExChartOptionsStrip,
                                toolStripButtonItemsToInclude,
                                toolStripButtonFonts,
                                toolStripButtonPageSetup,
                                toolStripButtonSaveChart,
                                null,
                                toolStripButtonHeaderFooter,
                                toolStripButtonSaveSettings,
                                toolStripButtonUseSettings);

                // The tooltip component comes from the base view, since this partial class does
                // not declare it.
                toolTipResetReportTitle.SetToolTip(buttonResetChartTitle, Properties.Resources.ResetReportTitle);

                // Defaults are the second size entry for the main photo, the first size for child
                // photos, the first position for both, and the divider line on. UpdateUI later
                // replaces them with the stored options.
                ddlPhotoSize.SelectedIndex = 1;
                ddlPhotoPosition.SelectedIndex = 0;
                ddlChildPhotoSize.SelectedIndex = 0;
                ddlChildPhotoPosition.SelectedIndex = 0;
                chkShowGenerationDividerLine.Checked = true;
            }
            finally
            {
                bInitializing = false;
            }
        }

        public override void Activate()
        {
            // Saving a chart is disabled in book mode. UpdateUI repeats the same check, so the
            // button state is also refreshed whenever options are reloaded.
            if ((Boolean)(Presenter.WorkItem.RootWorkItem.State["BookMode"]))
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }
            base.Activate();
        }

        protected override void LoadReport()
        {
            // UpdateUI clears the flag itself once it has applied descendant options, so
            // base.LoadReport runs with the flag still set only when UpdateUI returned early.
            bInitializing = true;
            UpdateUI(Presenter.ReportOptions);
            base.LoadReport();
            bInitializing = false;
        }

        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            bInitializing = true;

            if ((Boolean)(Presenter.WorkItem.RootWorkItem.State["BookMode"]))
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }

            // Options of any other type stop here: no control changes, EnablePhotoControls is not
            // called, and base.UpdateUI is skipped.
            var opts = reportOptions as DescendantReportOptions;
            if (opts == null)
            {
                return;
            }

            // The designer limits the spinner to 1 through 999, and NumericUpDown throws
            // ArgumentOutOfRangeException for a value outside that range.
            spinGenerations.Value = opts.Generations;
            checkBoxIncludeParentChildRelTypes.Checked = opts.IncludeParentChildRelationType;
            checkBoxListNonVitals.Checked = opts.ListNonVitalFacts;
            // Enum values are used directly as item indexes, so the enum order must match the item
            // order in the designer (three ancestor entries and four numbering entries).
            comboBoxAncGenerations.SelectedIndex = (int)opts.AncestorGenerationType;
            comboBoxNumberingSystem.SelectedIndex = (int)opts.NumberingSystem;
            chkIncludePhoto.Checked = opts.IncludePhoto;
            chkUseSilhouette.Checked = opts.UsePhotoSilhouette;
            // ReportUtils converts the stored pixel width to a size list index. The handler sends
            // only the index back, so the presenter performs the reverse mapping.
            ddlPhotoSize.SelectedIndex = ReportUtils.GetThumbnailIndexFromWidth(
                opts.PhotoSize.Width);
            // Top maps to index 1 and every other position maps to 0. The position handlers send
            // this index back unchanged.
            ddlPhotoPosition.SelectedIndex = (opts.PhotoPosition == ImagePosition.Top) ? 1 : 0;
            chkIncludeChildPhoto.Checked = opts.IncludeChildPhoto;
            chkUseChildSilhouette.Checked = opts.UseChildPhotoSilhouette;
            ddlChildPhotoSize.SelectedIndex = ReportUtils.GetThumbnailIndexFromWidth(
                opts.ChildPhotoSize.Width);
            ddlChildPhotoPosition.SelectedIndex = (opts.ChildPhotoPosition == ImagePosition.Top) ? 1 : 0;
            chkShowGenerationDividerLine.Checked = opts.ShowGenerationDividerLine;

            // Called explicitly because the handlers that normally refresh enabled states are
            // suppressed while the flag is set.
            EnablePhotoControls();

            // Cleared before base.UpdateUI so that base handling does not run with this view's
            // suppression still active.
            bInitializing = false;

            base.UpdateUI(reportOptions);
        }

        /// <summary>
        /// Each photo group's silhouette, size and position controls are usable only while that
        /// group's include box is checked. The main and child groups are independent.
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
            // The current title text is passed as-is, so any edits not yet applied elsewhere are
            // still used.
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

        private void checkBoxIncludeParentChildRelTypes_CheckedChanged(object sender, EventArgs e)
        {
            // Shared pattern for the option handlers: ignore changes made during initialisation or
            // before a presenter exists, otherwise update the presenter and rebuild the whole
            // report.
            if (Presenter == null || bInitializing) return;
            Presenter.IncludeParentChildRelTypesChanged(checkBoxIncludeParentChildRelTypes.Checked);
            GenerateReport();
        }

        private void spinGenerations_ValueChanged(object sender, EventArgs e)
        {
            if (Presenter == null || bInitializing) return;
            // The decimal spinner value is passed unconverted.
            Presenter.HandleGenerationsChanged(spinGenerations.Value);
            GenerateReport();
        }

        private void checkBoxListNonVitals_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter == null || bInitializing) return;
            Presenter.HandleListnonvitalsChanged(checkBoxListNonVitals.Checked);
            GenerateReport();
        }

        private void comboBoxAncGenerations_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Presenter == null || bInitializing) return;

            var generationType = comboBoxAncGenerations.SelectedIndex;
            // The report is rebuilt only when the index differs from the presenter's current
            // value, so reselecting the same item triggers no regeneration.
            if (Presenter.AncestorGenerations != generationType)
            {
                Presenter.AncestorGenerations = generationType;
                GenerateReport();
            }
        }

        private void comboBoxNumberingSystem_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Presenter == null || bInitializing) return;

            var system = comboBoxNumberingSystem.SelectedIndex;
            // Same comparison as above, so an unchanged numbering choice does not rebuild the
            // report.
            if (Presenter.NumberingSystem != system)
            {
                Presenter.NumberingSystem = system;
                GenerateReport();
            }
        }

        private void buttonResetChartTitle_Click(object sender, EventArgs e)
        {
            OnResetReportTitle();
        }

        private void chkIncludePhoto_CheckedChanged(object sender, EventArgs e)
        {
            if (bInitializing || Presenter == null) return;

            // Dependent controls are enabled or disabled before the presenter call, so the panel
            // matches the checkbox before the report is regenerated.
            EnablePhotoControls();
            Presenter.IncludePhotoChanged(chkIncludePhoto.Checked);
            GenerateReport();
        }

        private void chkUseSilhouette_CheckedChanged(object sender, EventArgs e)
        {
            if (bInitializing || Presenter == null) return;

            Presenter.UseSilhouetteChanged(chkUseSilhouette.Checked);
            GenerateReport();
        }

        private void ddlPhotoSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bInitializing || Presenter == null) return;

            // Sends the list index rather than a width; for example, the second entry sends 1.
            Presenter.PhotoSizeChanged(ddlPhotoSize.SelectedIndex);
            GenerateReport();
        }

        private void ddlPhotoPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bInitializing || Presenter == null) return;

            // Following UpdateUI's mapping, index 1 stands for Top and index 0 for the other
            // position.
            Presenter.PhotoLocationChanged(ddlPhotoPosition.SelectedIndex);
            GenerateReport();
        }

        private void chkIncludeChildPhoto_CheckedChanged(object sender, EventArgs e)
        {
            if (bInitializing || Presenter == null) return;

            // Refreshes both photo groups' enabled states, though only the child group depends on
            // this checkbox.
            EnablePhotoControls();
            Presenter.IncludeChildPhotoChanged(chkIncludeChildPhoto.Checked);
            GenerateReport();
        }

        private void chkUseChildSilhouette_CheckedChanged(object sender, EventArgs e)
        {
            if (bInitializing || Presenter == null) return;

            Presenter.UseChildSilhouetteChanged(chkUseChildSilhouette.Checked);
            GenerateReport();
        }

        private void ddlChildPhotoSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bInitializing || Presenter == null) return;

            Presenter.ChildPhotoSizeChanged(ddlChildPhotoSize.SelectedIndex);
            GenerateReport();
        }

        private void ddlChildPhotoPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bInitializing || Presenter == null) return;

            Presenter.ChildPhotoLocationChanged(ddlChildPhotoPosition.SelectedIndex);
            GenerateReport();
        }

        private void chkShowGenerationDividerLineChanged_CheckedChanged(object sender, EventArgs e)
        {
            if (bInitializing || Presenter == null) return;

            // This handler's name differs from the checkbox's own naming, and the designer wires
            // it to the checkbox by exactly that name.
            Presenter.ShowGenerationDividerLineChanged(chkShowGenerationDividerLine.Checked);
            GenerateReport();
        }
    }
}
