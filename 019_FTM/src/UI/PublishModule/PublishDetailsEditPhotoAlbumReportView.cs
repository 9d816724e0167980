/*
 * Edits the options of a photo album report and pushes each change to a
 * PhotoAlbumReportViewPresenter, which is injected through the Presenter setter. UpdateUI copies a
 * PhotoAlbumReportOptions object into the controls while the shared bInitializing flag is set, so
 * the control change handlers stay silent. Once the flag is clear, each handler forwards its new
 * value to the presenter and calls GenerateReport to rebuild the report. The root work item's
 * "BookMode" state decides whether the save-chart button is enabled, both on activation and after
 * each UI refresh.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Views.PublishDetailsEditPhotoAlbumlReportView;
using FTM.UI.PublishModule.Properties;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.UI.PublishModule
{
    [SmartPart]
    [ToolboxItem(false)]
    public partial class PublishDetailsEditPhotoAlbumReportView : FTM.UI.PublishModule.Views.BasePublishDetailsEditReportView
    {
        #region Initialization

        public PublishDetailsEditPhotoAlbumReportView()
        {
            // Setting the flag first means designer-set values such as the spinner's default of 4
            // do not reach a presenter that is not assigned yet.
            bInitializing = true;

            // The finally block clears the flag even if designer setup throws, so later user edits
            // are still handled.
            try
            {
                InitializeComponent();

                InitToolStripEx
                (
                    toolStripExChartOptionsStrip,
                    null,
                    toolStripButtonFonts,
                    toolStripButtonPageSetup,
                    toolStripButtonSaveChart,
                    null,
                    toolStripButtonHeaderFooter,
                    toolStripButtonSaveSettings,
                    toolStripButtonUseSettings
                );

                toolTipResetReportTitle.SetToolTip(buttonResetChartTitle, Resources.ResetReportTitle);
            }
            finally
            {
                bInitializing = false;
            }
        }

        public override void Activate()
        {
            // The cast requires "BookMode" to hold a boxed bool; a missing or non-bool entry
            // throws here.
            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"])
                toolStripButtonSaveChart.Enabled = false;
            else
                toolStripButtonSaveChart.Enabled = true;

            base.Activate();
        }

        /// <summary>
        /// ObjectBuilder creates a fresh presenter for each view through this attribute, rather
        /// than reusing one from the work item.
        /// </summary>
        [CreateNew]
        public PhotoAlbumReportViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                // The back-reference lets the presenter call back into this view.
                _presenter.View = this;
                
                // Since this user control was added to the view late, it wasn't 
                // provided with the presenter instance.

                watermarkControl.WorkItem = _presenter.WorkItem;
                }
        }

        /// <summary>
        /// The flag is set before UpdateUI so that filling the controls does not feed values back
        /// to the presenter.
        /// </summary>
        protected override void LoadReport()
        {
            bInitializing = true;
            UpdateUI(_presenter.ReportOptions);
            base.LoadReport();
            bInitializing = false;
        }

        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            bInitializing = true;

            // A direct cast, so options of any other report type throw InvalidCastException.
            PhotoAlbumReportOptions po = (PhotoAlbumReportOptions)reportOptions;
            // The spinner only accepts values from 1 to 6; a stored value outside that range makes
            // NumericUpDown throw.
            spinPhotosPerRow.Value = po.PhotosPerRow;
            checkBoxUsePersonPhotos.Checked = po.UsePersonPhotos;
            checkBoxIncludePrivateMedia.Checked = po.IncludePrivateMedia;
            checkBoxIncludeMediaDate.Checked = po.IncludeMediaDate;
            checkBoxIncludeMediaDescription.Checked = po.IncludeMediaDescription;
            // The enum value is used directly as the combo index, so the enum order must match the
            // three combo items.
            comboBoxReportType.SelectedIndex = (int)po.ReportType;

            // The checkbox caption follows the report type: Person and Relationship each get their
            // own text, and any other type gets the combined text.
            if (po.ReportType == PhotoAlbumReportType.Person)
                checkBoxUsePersonPhotos.Text = Resources.PhotoAlbumShowPersonPhotosOnly;
            else if (po.ReportType == PhotoAlbumReportType.Relationship)
                checkBoxUsePersonPhotos.Text = Resources.PhotoAlbumShowRelationshipPhotosOnly;
            else
                checkBoxUsePersonPhotos.Text = Resources.PhotoAlbumShowPersonRelationshipPhotosOnly;

            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"])
                toolStripButtonSaveChart.Enabled = false;
            else
                toolStripButtonSaveChart.Enabled = true;

            // bInitializing is cleared before base.UpdateUI runs, so that base call runs with the
            // handlers active.
            base.LoadReport();
            bInitializing = false;

            base.UpdateUI(reportOptions);
        }
        #endregion

        #region Events

        /// <summary>
        /// Each option handler here follows the same pattern: it ignores programmatic changes and a
        /// missing presenter, forwards the control's value, then regenerates the report.
        /// </summary>
        private void spinPhotosPerRow_ValueChanged(object sender, EventArgs e)
        {
            if (!bInitializing && _presenter != null)
            {
                // The "as" cast yields null if the injected presenter is some other type, and the
                // next line would then throw NullReferenceException.
                PhotoAlbumReportViewPresenter presenter = _presenter as PhotoAlbumReportViewPresenter;
                presenter.PhotosPerRowChanged(spinPhotosPerRow.Value);
                GenerateReport();
            }
        }

        /// <summary>
        /// The title is committed only when focus leaves the box, not on every keystroke.
        /// </summary>
        protected override void textBoxChartTitle_Leave(object sender, EventArgs e)
        {
            OnReportTitleChanged();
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
            // The current text of the title box is passed as the save name, even if it has not
            // been committed by leaving the box.
            OnSave(txtReportTitle.Text);
        }

        private void checkBoxUsePersonPhotos_CheckedChanged(object sender, EventArgs e)
        {
            if (!bInitializing && _presenter != null)
            {
                PhotoAlbumReportViewPresenter presenter = _presenter as PhotoAlbumReportViewPresenter;
                presenter.UsePersonPhotosChanged(checkBoxUsePersonPhotos.Checked);
                GenerateReport();
            }
        }

        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
        {
            OnChangeHeaderFooterOptions();
        }

        private void checkBoxIncludeMediaDescription_CheckedChanged(object sender, EventArgs e)
        {
            if (!bInitializing && _presenter != null)
            {
                PhotoAlbumReportViewPresenter presenter = _presenter as PhotoAlbumReportViewPresenter;
                presenter.IncludeMediaDescriptionChanged(checkBoxIncludeMediaDescription.Checked);
                GenerateReport();
            }
        }

        private void checkBoxIncludePrivateMedia_CheckedChanged(object sender, EventArgs e)
        {
          if (!bInitializing && _presenter != null)
          {
            PhotoAlbumReportViewPresenter presenter = _presenter as PhotoAlbumReportViewPresenter;
            presenter.IncludePrivateMediaChanged(checkBoxIncludePrivateMedia.Checked);
            GenerateReport();
          }
        }

        private void checkBoxIncludeMediaDate_CheckedChanged(object sender, EventArgs e)
        {
            if (!bInitializing && _presenter != null)
            {
                PhotoAlbumReportViewPresenter presenter = _presenter as PhotoAlbumReportViewPresenter;
                presenter.IncludeMediaDateChanged(checkBoxIncludeMediaDate.Checked);
                GenerateReport();
            }
        }

        private void comboBoxReportType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Unlike the other handlers, this one has no null check on the presenter.
            if (!this.bInitializing)
            {
                int selectedIndex = this.comboBoxReportType.SelectedIndex;
                PhotoAlbumReportViewPresenter albumReportViewPresenter = this._presenter as PhotoAlbumReportViewPresenter;
                // Re-selecting the same index does nothing, so the report is not regenerated
                // needlessly. For example, going from index 0 to 2 stores 2, sets the combined
                // caption and regenerates the report.
                if (albumReportViewPresenter.ReportType != selectedIndex)
                {
                    albumReportViewPresenter.ReportType = selectedIndex;
                    // The caption logic mirrors UpdateUI but works on the index: 0 gives the
                    // person text, 1 the relationship text, and any other index the combined text.
                    if (albumReportViewPresenter.ReportType == 0)
                        checkBoxUsePersonPhotos.Text = Resources.PhotoAlbumShowPersonPhotosOnly;
                    else
                        checkBoxUsePersonPhotos.Text = albumReportViewPresenter.ReportType != 1 ? Resources.PhotoAlbumShowPersonRelationshipPhotosOnly : Resources.PhotoAlbumShowRelationshipPhotosOnly;
                    this.GenerateReport();
                }
            }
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
        #endregion
    }
}
