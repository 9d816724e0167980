/*
 * Code-behind for the parentage report options panel, built on the selected-individuals report
 * view for SelectedIndividualReportOptions. The constructor sets up the toolbar and the
 * reset-title tooltip under the bInitializing flag. The presenter is then injected and linked back
 * to this view, and each handler forwards to a base-class operation. Activation and injection both
 * enable or disable chart saving from the shared BookMode state.
 */
using System;
using System.Windows.Forms;

using FTM.UI.PublishModule.Views;
using FTM.UI.PublishModule.Models.ReportOptions;

using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.UI.PublishModule
{
	[SmartPart]
	public partial class PublishDetailsEditParentageReportView : SelectedIndividualsReportView<SelectedIndividualReportOptions>
	{

        public PublishDetailsEditParentageReportView() 
        {
            // Raised while designer code runs so handlers triggered by initial control values can
            // tell the changes came from setup.
            bInitializing = true;
            try
            {
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();

                // The null arguments leave those toolbar slots empty; the buttons must stay in the
                // positions InitToolStripEx expects.
                this.InitToolStripEx(this.toolStripExChartOptionsStrip, null, this.toolStripButtonFonts, this.toolStripButtonPageSetup, this.toolStripButtonSaveChart, null, 
                    this.toolStripButtonHeaderFooter, this.toolStripButtonSaveSettings, this.toolStripButtonUseSettings);

                this.toolTipResetReportTitle.SetToolTip(this.buttonResetChartTitle, Properties.Resources.ResetReportTitle);
            }
            finally 
            {
                bInitializing = false;
            }
        }

        /// <summary>
        /// Reads the presenter's work item, so the Presenter setter must run before the first
        /// activation; the BookMode check is repeated because the shared state may change between
        /// activations.
        /// </summary>
        public override void Activate()
        {
            if ((bool)this._presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                this.toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                this.toolStripButtonSaveChart.Enabled = true;
            }

            base.Activate();
        }

        /// <summary>
        /// ObjectBuilder creates a new presenter for this view because of CreateNew and assigns it
        /// here.
        /// </summary>
        [CreateNew]
        public FTM.UI.PublishModule.Views.PublishDetailsEditParentageReportView.ParentageReportViewPresenter Presenter
        {
            set 
            {
                _presenter = value; 
                _presenter.View = this;
                this.watermarkControl.WorkItem = this._presenter.WorkItem;

                // Unboxes the BookMode entry from the root work item's state, so it must exist as
                // a bool; while true, the save-chart button stays disabled.
                if ((bool)this._presenter.WorkItem.RootWorkItem.State["BookMode"])
                {
                    this.toolStripButtonSaveChart.Enabled = false;
                }
                else
                {
                    this.toolStripButtonSaveChart.Enabled = true;
                }

            }
        }


        #region Event handlers

        private void toolStripButtonFonts_Click(object sender, EventArgs e)
        {
            this.OnSelectFonts();
        }


        private void toolStripButtonPageSetup_Click(object sender, EventArgs e)
        {
            this.OnPageSetup();
        }

        //
        // LocalSave toolbar button click handler:
        //   - captures title name and calls base class method OnSave()
        //
        private void toolStripButtonSaveChart_Click(object sender, EventArgs e)
        {
            String title = this.txtReportTitle.Text;
            this.OnSave(title);
        }

        //
        // Show Divider checkbox click handler
        //
        private void chkShowDivider_CheckedChanged(object sender, EventArgs e)
        {
            this.OnShowDivider();
        }


        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
        {
            this.OnChangeHeaderFooterOptions();
        }

        //
        // "Reset Chart Title" button click handler
        //
        private void buttonResetChartTitle_Click(object sender, EventArgs e)
        {
            this.OnResetReportTitle();
        }

        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e)
        {
            this.OnSaveSettings();
        }

        private void toolStripButtonUseSettings_Click(object sender, EventArgs e)
        {
            this.OnUseSavedSettings();
        }

        #endregion

		#region Designer code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer-owned components are released only on explicit disposal, never from a
			// finalizer, before the base class cleans up.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion
	}
}
