/*
 * Hosts the options panel for the media item report: a read-only media text box with a picker
 * button, show notes and show links check boxes, an image size list, and a toolbar of font, page
 * setup, header/footer, settings and save actions. User changes go to the typed presenter and then
 * trigger GenerateReport. The constructor, LoadReport and UpdateUI raise bInitializing, so filling
 * controls from code does not loop back into the presenter. The save button is disabled whenever
 * the root work item's BookMode flag is set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using FTM.Shared;
using FTM.Shared.Controls;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Views;
using FTM.Charting.Shared.Models;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.PublishModule.Constants;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports.MediaItem;

namespace FTM.UI.PublishModule
{
    [ToolboxItem(false)]
    [SmartPart]
    public partial class PublishDetailsEditMediaItemReportView : BasePublishDetailsEditReportView
    {
        public PublishDetailsEditMediaItemReportView()
        {
            // The flag stays raised while the designer code and the default combo index run, so
            // cbxImageHeight_SelectedIndexChanged ignores that change; finally lowers it even if
            // setup throws.
            bInitializing = true;
            try
            {
                InitializeComponent();

                InitToolStripEx(toolStripExChartOptionsStrip,
                    null,
                    toolStripButtonFonts,
                    toolStripButtonPageSetup,
                    toolStripButtonSaveChart,
                    null,
                    toolStripButtonHeaderFooter,
                    toolStripButtonSaveSettings,
                    toolStripButtonUseSettings);

                toolTipResetReportTitle.SetToolTip(buttonResetChartTitle, Properties.Resources.ResetReportTitle);
                toolTipResetReportTitle.SetToolTip(btnIndex, GlobalStrings.SelectMediaItem);
                btnIndex.Image = GlobalResources.media_small;

                // Index 0 selects the first of the seven image sizes listed in the designer
                // resources.
                cbxImageHeight.SelectedIndex = 0;
            }
            finally
            {
                bInitializing = false;
            }
        }

        /// <summary>
        /// Activates the form.
        /// </summary>
        public override void Activate()
        {
            // The state value is unboxed to bool; while BookMode is true, saving the report is
            // disabled, and UpdateUI repeats the same check on every refresh.
            if (((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"]))
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }

            base.Activate();
        }

        #region Properties
        /// <summary>
        /// Retrieves and configures the Presenter for the View.
        /// </summary>
        [CreateNew]
        public new PublishDetailsEditMediaItemReportViewPresenter Presenter
        {
            protected get
            {
                // Narrows the base presenter to the media item presenter; the cast throws
                // InvalidCastException if another presenter type was set.
                return (PublishDetailsEditMediaItemReportViewPresenter)base.Presenter;
            }
            set
            {
                base.Presenter = value;
            }
        }
        #endregion
        
        protected override void OnPresenterChanged()
        {
            base.OnPresenterChanged();

            // Each time a presenter is attached, the watermark control is pointed at its WorkItem.
            watermarkControl.WorkItem = Presenter.WorkItem;

        }

        private void btnIndex_Click(object sender, EventArgs e)
        {
            // FindMedia returns the current selection when the picker yields nothing, so with a
            // prior choice the box is rewritten and the report regenerated even on cancel; a null
            // result, from no choice at all, leaves everything untouched.
            var mo = Presenter.FindMedia();
            if (mo != null)
            {
                this.txtMediaItem.Text = mo.ToString();
                // Tag holds the IMedia object itself; Text is only its display string.
                this.txtMediaItem.Tag = mo;
                this.GenerateReport();
            }            
        }

        protected override void LoadReport()
        {
            // Guarded so that base.LoadReport filling controls does not fire the change handlers
            // back into the presenter.
            bInitializing = true;
            var mediaItem = Presenter.ReportOptions.SelectedMedia;
            this.txtMediaItem.Text = mediaItem == null ? string.Empty : mediaItem.ToString();
            this.txtMediaItem.Tag = mediaItem;
                        
            base.LoadReport();
            bInitializing = false;
        }

        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            bInitializing = true;
            var mediaItem = (reportOptions as MediaItemReportOptions).SelectedMedia;
            this.txtMediaItem.Text = mediaItem == null ? string.Empty : mediaItem.ToString();
            this.txtMediaItem.Tag = mediaItem;

            if (((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"]))
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }

            var mediaItemOptions = reportOptions as MediaItemReportOptions;
            if (mediaItemOptions != null)
            {
                chkShowNotes.Checked = mediaItemOptions.ShowNotes;
                chkShowLinks.Checked = mediaItemOptions.ShowLinks;
                // ImageSize is the stored combo index, e.g. 2 selects the third entry; a value
                // past the last index makes SelectedIndex throw ArgumentOutOfRangeException.
                cbxImageHeight.SelectedIndex = mediaItemOptions.ImageSize;
            }

            base.UpdateUI(reportOptions);
            bInitializing = false;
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
            OnSave(this.txtReportTitle.Text);
        }

        public override void PreferencesChanged(SettingsChanged settings)
        {
            // Preference changes only regenerate once a presenter exists and no control refresh is
            // in progress.
            if (Presenter != null && !bInitializing)
            {
                GenerateReport();
            }
        }

        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
        {
            OnChangeHeaderFooterOptions();
        }

        private void buttonResetChartTitle_Click(object sender, EventArgs e)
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

        private void chkShowNotes_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                // The option is stored on the presenter before regenerating; both steps are
                // skipped while controls are being filled from code.
                Presenter.ShowNotes(chkShowNotes.Checked);
                GenerateReport();
            }
        }

        private void chkShowLinks_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                Presenter.ShowLinks(chkShowLinks.Checked);
                GenerateReport();
            }
        }

        private void cbxImageHeight_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                // Passes the index, not a size value; MediaItemReportWrapper later casts it to
                // ImageSizeScaling.
                Presenter.ImageSize(cbxImageHeight.SelectedIndex);
                GenerateReport();
            }
        }
    }
}
