/*
 * Shows and edits the options held in LdsReportOptions, on top of the selected-individuals report
 * base view. A presenter is injected through the Presenter setter, which links it back to this
 * view. UpdateUI and LoadReport copy option values into two checkboxes and two dropdowns while
 * bInitializing is set. During that time the change handlers still pass values to the presenter
 * but skip GenerateReport. Later user edits are passed on and then regenerate the report. The
 * save-chart button follows the root work item's "BookMode" flag.
 */
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

using FTM.Shared;

using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;

namespace FTM.UI.PublishModule
{
	[SmartPart]
	public class PublishDetailsEditLdsReportView : Views.SelectedIndividualsReportView<LdsReportOptions>
	{
		#region Constructor
		public PublishDetailsEditLdsReportView()
		{
			// Raised for the whole of construction so that events fired while the designer sets up
			// controls cannot regenerate a report; the finally block clears it even if
			// InitializeComponent throws.
			bInitializing = true;

			try {
				
				InitializeComponent();

				// set some standard values
				this.InitToolStripEx(
					this.toolStripExChartOptionsStrip,
					null,
					this.toolStripButtonFonts,
					this.toolStripButtonPageSetup,
					this.toolStripButtonSaveChart,
					null,
					this.toolStripButtonHeaderFooter,
					this.toolStripButtonSaveSettings,
					this.toolStripButtonUseSettings);

				toolTipResetReportTitle.SetToolTip(buttonResetChartTitle, Resources.ResetReportTitle);

			} finally {

				bInitializing = false;

			}
		}
		#endregion

        #region Activate
        public override void Activate()
        {
            // The unboxing cast requires the "BookMode" state entry to exist and hold a bool; a
            // missing or null entry throws NullReferenceException. The same check is repeated in
            // the Presenter setter and UpdateUI so the button is right however the view is
            // reached.
            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"] == true)
            {
                this.toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                this.toolStripButtonSaveChart.Enabled = true;
            }
            base.Activate();
        }
        #endregion

		#region Presenter and Initialization
		/// <summary>
		/// ObjectBuilder builds a new presenter and injects it here; the setter points the
		/// presenter back at this view and shares its work item with the watermark control.
		/// </summary>
		[CreateNew]
		public Views.PublishDetailsEditLdsReportView.LdsReportViewPresenter Presenter
		{
			set
			{
				_presenter = value;
				_presenter.View = this;

				watermarkControl.WorkItem = _presenter.WorkItem;

                if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"] == true)
                {
                    this.toolStripButtonSaveChart.Enabled = false;
                }
                else
                {
                    this.toolStripButtonSaveChart.Enabled = true;
                }
			}
		}

        /// <summary>
        /// Maps a stored format code to a position in the fact-format dropdowns, so the order must
        /// match their four resource items: "d"→0, "DP"→1, "DPT"→2, "DT"→3. Any other code, null
        /// included, falls to 2.
        /// </summary>
        private int ConvertFactFormatToIndex(string factFormat)
        {
            switch (factFormat)
            {
                case "d":
                    return 0;
                case "DP":
                    return 1;
                case "DPT":
                    return 2;
                case "DT":
                    return 3;
                default: //default option
                    return 2;
            }
        }

        /// <summary>
        /// Options of any other type leave the four LDS controls untouched, but the button state
        /// and the base update still run.
        /// </summary>
        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            this.bInitializing = true;

            ///////update General Options/////////
            LdsReportOptions localReportOptions = reportOptions as LdsReportOptions;
            if (localReportOptions != null)
            {
                // Setting these controls fires their change handlers, which write the same values
                // back to the presenter; bInitializing keeps them from regenerating the report.
                this.chkShowThumbnails.Checked = localReportOptions.ShowThumbnails;
                this.chkIncludeMissingOnly.Checked = localReportOptions.IncludeMissingOnly;
                this.ddlFactFormatBMD.SelectedIndex = ConvertFactFormatToIndex(localReportOptions.FactFormatBMD);
                this.ddlFactFormatLDS.SelectedIndex = ConvertFactFormatToIndex(localReportOptions.FactFormatLDS);
            }
            ///////end update Options/////////

            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"] == true)
            {
                this.toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                this.toolStripButtonSaveChart.Enabled = true;
            }

            base.UpdateUI(reportOptions);
            bInitializing = false;
        }

        /// <summary>
        /// Same control refresh as UpdateUI, but reads the presenter's current options, before the
        /// base class loads the report.
        /// </summary>
        protected override void LoadReport()
        {
            this.bInitializing = true;

            ///////update General Options/////////
            LdsReportOptions localReportOptions = _presenter.ReportOptions as LdsReportOptions;
            if (localReportOptions != null)
            {
                this.chkShowThumbnails.Checked = localReportOptions.ShowThumbnails;
                this.chkIncludeMissingOnly.Checked = localReportOptions.IncludeMissingOnly;
                this.ddlFactFormatBMD.SelectedIndex = ConvertFactFormatToIndex(localReportOptions.FactFormatBMD);
                this.ddlFactFormatLDS.SelectedIndex = ConvertFactFormatToIndex(localReportOptions.FactFormatLDS);
            }
            ///////end update Options/////////

            base.LoadReport();
            

            bInitializing = false;

        }
		#endregion

		#region Event handling
		// toolstrip stuff
		private void toolStripButtonFonts_Click(object sender, System.EventArgs e)
		{
			this.OnSelectFonts();
		}

		private void toolStripButtonPageSetup_Click(object sender, System.EventArgs e)
		{
			this.OnPageSetup();
		}

		private void toolStripButtonSaveChart_Click(object sender, System.EventArgs e)
		{
			// The report is saved under whatever title is currently typed in the title box.
			this.OnSave(txtReportTitle.Text);
		}

		// other controls
		private void chkShowDivider_CheckedChanged(object sender, System.EventArgs e)
		{
			this.OnShowDivider();
		}

		private void toolStripButtonHeaderFooter_Click(object sender, System.EventArgs e)
		{
			this.OnChangeHeaderFooterOptions();
		}

		private void buttonResetChartTitle_Click(object sender, System.EventArgs e)
		{
			this.OnResetReportTitle();
		}

		private void toolStripButtonSaveSettings_Click(object sender, System.EventArgs e)
		{
			this.OnSaveSettings();
		}

		private void toolStripButtonUseSettings_Click(object sender, System.EventArgs e)
		{
			this.OnUseSavedSettings();
		}

		private void chkShowThumbnails_CheckChanged(object sender, System.EventArgs e)
		{
			// The handler can run before a presenter is injected, so it does nothing until one
			// exists.
			if (_presenter != null)
			{
				((Views.PublishDetailsEditLdsReportView.LdsReportViewPresenter)this._presenter).SetShowThumbnails(this.chkShowThumbnails.Checked);
				if (!this.bInitializing)
				{
					GenerateReport();
				}
			}
		}

		private void chkIncludeMissingOnly_CheckChanged(object sender, System.EventArgs e)
		{
			if (_presenter != null)
			{
				((Views.PublishDetailsEditLdsReportView.LdsReportViewPresenter)this._presenter).SetIncludeMissingOnly(this.chkIncludeMissingOnly.Checked);
				if (!this.bInitializing)
				{
					GenerateReport();
				}
			}
		}

		private void ddlFactFormatBMD_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (_presenter != null)
			{
				((Views.PublishDetailsEditLdsReportView.LdsReportViewPresenter)this._presenter).SetFactFormatBMD(ddlFactFormatBMD.SelectedIndex);
				if (!this.bInitializing)
				{
					GenerateReport();
				}
			}
		}

		private void ddlFactFormatLDS_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (_presenter != null)
			{
				((Views.PublishDetailsEditLdsReportView.LdsReportViewPresenter)this._presenter).SetFactFormatLDS(ddlFactFormatLDS.SelectedIndex);
				if (!this.bInitializing)
				{
					GenerateReport();
				}
			}
		}
		#endregion

		#region Component Designer generated code
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Releases the designer container's components before the base disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Controls such as the radio buttons, title box and watermark control are not created
		/// here; they only get resources and settings applied. Layout is suspended until every
		/// control is added. Each SetChildIndex(…, 0) moves a control to the front, so the last one
		/// called, chkIncludeMissingOnly, ends up on top of the z-order. The Tag strings hold a {0}
		/// placeholder for later formatting.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsEditLdsReportView));
			this.toolStripExChartOptionsStrip = new FTM.Shared.Controls.ToolStripEx();
			this.toolStripButtonFonts = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonHeaderFooter = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonPageSetup = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonSaveSettings = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonUseSettings = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonSaveChart = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonResetChartTitle = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.ddlFactFormatBMD = new System.Windows.Forms.ComboBox();
			this.chkShowThumbnails = new System.Windows.Forms.CheckBox();
			this.chkIncludeMissingOnly = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.ddlFactFormatLDS = new System.Windows.Forms.ComboBox();
			this.toolStripExChartOptionsStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelIndToInclude
			// 
			resources.ApplyResources(this.labelIndToInclude, "labelIndToInclude");
			// 
			// rbtnImmediateFamily
			// 
			resources.ApplyResources(this.rbtnImmediateFamily, "rbtnImmediateFamily");
			this.rbtnImmediateFamily.Tag = "I&mmediate family: {0}";
			this.rbtnImmediateFamily.UseVisualStyleBackColor = true;
			// 
			// rbtnExtendedFamily
			// 
			resources.ApplyResources(this.rbtnExtendedFamily, "rbtnExtendedFamily");
			// 
			// rbtnPersonList
			// 
			resources.ApplyResources(this.rbtnPersonList, "rbtnPersonList");
			this.rbtnPersonList.Checked = true;
			this.rbtnPersonList.TabStop = true;
			this.rbtnPersonList.UseVisualStyleBackColor = true;
			// 
			// rbtnFilterList
			// 
			resources.ApplyResources(this.rbtnFilterList, "rbtnFilterList");
			this.rbtnFilterList.Tag = "Sele&cted individuals: {0}";
			this.rbtnFilterList.UseVisualStyleBackColor = true;
			// 
			// btnFilter
			// 
			resources.ApplyResources(this.btnFilter, "btnFilter");
			this.btnFilter.UseVisualStyleBackColor = true;
			// 
			// chkShowDivider
			// 
			resources.ApplyResources(this.chkShowDivider, "chkShowDivider");
			this.chkShowDivider.Checked = true;
			this.chkShowDivider.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkShowDivider.UseVisualStyleBackColor = true;
			this.chkShowDivider.CheckedChanged += new System.EventHandler(this.chkShowDivider_CheckedChanged);
			// 
			// labelBackground
			// 
			resources.ApplyResources(this.labelBackground, "labelBackground");
			// 
			// labelChartTitle
			// 
			resources.ApplyResources(this.labelChartTitle, "labelChartTitle");
			// 
			// chkPreparerInfo
			// 
			resources.ApplyResources(this.chkPreparerInfo, "chkPreparerInfo");
			this.chkPreparerInfo.UseVisualStyleBackColor = true;
			// 
			// btnRestart
			// 
			resources.ApplyResources(this.btnRestart, "btnRestart");
			this.btnRestart.UseVisualStyleBackColor = true;
			// 
			// formCreator
			// 
			resources.ApplyResources(this.formCreator, "formCreator");
			// 
			// watermarkControl
			// 
			resources.ApplyResources(this.watermarkControl, "watermarkControl");
			// 
			// txtReportTitle
			// 
			resources.ApplyResources(this.txtReportTitle, "txtReportTitle");
			this.txtReportTitle.MinimumSize = new System.Drawing.Size(100, 48);
			// 
			// toolStripExChartOptionsStrip
			// 
			this.toolStripExChartOptionsStrip.ClickThrough = false;
			this.toolStripExChartOptionsStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripExChartOptionsStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripButtonFonts,
				this.toolStripButtonHeaderFooter,
				this.toolStripSeparator1,
				this.toolStripButtonPageSetup,
				this.toolStripButtonSaveSettings,
				this.toolStripButtonUseSettings,
				this.toolStripButtonSaveChart,
				this.toolStripSeparator2});
			resources.ApplyResources(this.toolStripExChartOptionsStrip, "toolStripExChartOptionsStrip");
			this.toolStripExChartOptionsStrip.Name = "toolStripExChartOptionsStrip";
			this.toolStripExChartOptionsStrip.SuppressHighlighting = true;
			this.toolStripExChartOptionsStrip.TabStop = true;
			// 
			// toolStripButtonFonts
			// 
			this.toolStripButtonFonts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonFonts, "toolStripButtonFonts");
			this.toolStripButtonFonts.Name = "toolStripButtonFonts";
			this.toolStripButtonFonts.Click += new System.EventHandler(this.toolStripButtonFonts_Click);
			// 
			// toolStripButtonHeaderFooter
			// 
			this.toolStripButtonHeaderFooter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonHeaderFooter, "toolStripButtonHeaderFooter");
			this.toolStripButtonHeaderFooter.Name = "toolStripButtonHeaderFooter";
			this.toolStripButtonHeaderFooter.Click += new System.EventHandler(this.toolStripButtonHeaderFooter_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// toolStripButtonPageSetup
			// 
			this.toolStripButtonPageSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonPageSetup, "toolStripButtonPageSetup");
			this.toolStripButtonPageSetup.Name = "toolStripButtonPageSetup";
			this.toolStripButtonPageSetup.Click += new System.EventHandler(this.toolStripButtonPageSetup_Click);
			// 
			// toolStripButtonSaveSettings
			// 
			this.toolStripButtonSaveSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonSaveSettings, "toolStripButtonSaveSettings");
			this.toolStripButtonSaveSettings.Name = "toolStripButtonSaveSettings";
			this.toolStripButtonSaveSettings.Click += new System.EventHandler(this.toolStripButtonSaveSettings_Click);
			// 
			// toolStripButtonUseSettings
			// 
			this.toolStripButtonUseSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonUseSettings, "toolStripButtonUseSettings");
			this.toolStripButtonUseSettings.Name = "toolStripButtonUseSettings";
			this.toolStripButtonUseSettings.Click += new System.EventHandler(this.toolStripButtonUseSettings_Click);
			// 
			// toolStripButtonSaveChart
			// 
			this.toolStripButtonSaveChart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonSaveChart, "toolStripButtonSaveChart");
			this.toolStripButtonSaveChart.Name = "toolStripButtonSaveChart";
			this.toolStripButtonSaveChart.Click += new System.EventHandler(this.toolStripButtonSaveChart_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label2.Name = "label2";
			// 
			// buttonResetChartTitle
			// 
			resources.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
			this.buttonResetChartTitle.Image = global::FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
			this.buttonResetChartTitle.Name = "buttonResetChartTitle";
			this.buttonResetChartTitle.UseVisualStyleBackColor = true;
			this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// ddlFactFormatBMD
			// 
			resources.ApplyResources(this.ddlFactFormatBMD, "ddlFactFormatBMD");
			this.ddlFactFormatBMD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ddlFactFormatBMD.FormattingEnabled = true;
			this.ddlFactFormatBMD.Items.AddRange(new object[] {
				resources.GetString("ddlFactFormatBMD.Items"),
				resources.GetString("ddlFactFormatBMD.Items1"),
				resources.GetString("ddlFactFormatBMD.Items2"),
				resources.GetString("ddlFactFormatBMD.Items3")});
			this.ddlFactFormatBMD.Name = "ddlFactFormatBMD";
			this.ddlFactFormatBMD.SelectedIndexChanged += new System.EventHandler(this.ddlFactFormatBMD_SelectedIndexChanged);
			// 
			// chkShowThumbnails
			// 
			resources.ApplyResources(this.chkShowThumbnails, "chkShowThumbnails");
			this.chkShowThumbnails.Name = "chkShowThumbnails";
			this.chkShowThumbnails.UseVisualStyleBackColor = true;
			this.chkShowThumbnails.CheckedChanged += new System.EventHandler(this.chkShowThumbnails_CheckChanged);
			// 
			// chkIncludeMissingOnly
			// 
			resources.ApplyResources(this.chkIncludeMissingOnly, "chkIncludeMissingOnly");
			this.chkIncludeMissingOnly.Name = "chkIncludeMissingOnly";
			this.chkIncludeMissingOnly.UseVisualStyleBackColor = true;
			this.chkIncludeMissingOnly.CheckedChanged += new System.EventHandler(this.chkIncludeMissingOnly_CheckChanged);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// ddlFactFormatLDS
			// 
			resources.ApplyResources(this.ddlFactFormatLDS, "ddlFactFormatLDS");
			this.ddlFactFormatLDS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ddlFactFormatLDS.FormattingEnabled = true;
			this.ddlFactFormatLDS.Items.AddRange(new object[] {
				resources.GetString("ddlFactFormatLDS.Items"),
				resources.GetString("ddlFactFormatLDS.Items1"),
				resources.GetString("ddlFactFormatLDS.Items2"),
				resources.GetString("ddlFactFormatLDS.Items3")});
			this.ddlFactFormatLDS.Name = "ddlFactFormatLDS";
			this.ddlFactFormatLDS.SelectedIndexChanged += new System.EventHandler(this.ddlFactFormatLDS_SelectedIndexChanged);
			// 
			// PublishDetailsEditLdsReportView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.chkIncludeMissingOnly);
			this.Controls.Add(this.chkShowThumbnails);
			this.Controls.Add(this.ddlFactFormatLDS);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.ddlFactFormatBMD);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonResetChartTitle);
			this.Controls.Add(this.rbtnExtendedFamily);
			this.Controls.Add(this.rbtnImmediateFamily);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.labelIndToInclude);
			this.Controls.Add(this.btnFilter);
			this.Controls.Add(this.btnRestart);
			this.Controls.Add(this.rbtnFilterList);
			this.Controls.Add(this.chkShowDivider);
			this.Controls.Add(this.rbtnPersonList);
			this.Controls.Add(this.formCreator);
			this.Controls.Add(this.watermarkControl);
			this.Controls.Add(this.chkPreparerInfo);
			this.Controls.Add(this.txtReportTitle);
			this.Controls.Add(this.toolStripExChartOptionsStrip);
			this.Controls.Add(this.labelChartTitle);
			this.Controls.Add(this.labelBackground);
			this.MinimumSize = new System.Drawing.Size(150, 350);
			this.Name = "PublishDetailsEditLdsReportView";
			resources.ApplyResources(this, "$this");
			this.Controls.SetChildIndex(this.labelBackground, 0);
			this.Controls.SetChildIndex(this.labelChartTitle, 0);
			this.Controls.SetChildIndex(this.toolStripExChartOptionsStrip, 0);
			this.Controls.SetChildIndex(this.txtReportTitle, 0);
			this.Controls.SetChildIndex(this.chkPreparerInfo, 0);
			this.Controls.SetChildIndex(this.watermarkControl, 0);
			this.Controls.SetChildIndex(this.formCreator, 0);
			this.Controls.SetChildIndex(this.rbtnPersonList, 0);
			this.Controls.SetChildIndex(this.chkShowDivider, 0);
			this.Controls.SetChildIndex(this.rbtnFilterList, 0);
			this.Controls.SetChildIndex(this.btnRestart, 0);
			this.Controls.SetChildIndex(this.btnFilter, 0);
			this.Controls.SetChildIndex(this.labelIndToInclude, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.rbtnImmediateFamily, 0);
			this.Controls.SetChildIndex(this.rbtnExtendedFamily, 0);
			this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.ddlFactFormatBMD, 0);
			this.Controls.SetChildIndex(this.label3, 0);
			this.Controls.SetChildIndex(this.ddlFactFormatLDS, 0);
			this.Controls.SetChildIndex(this.chkShowThumbnails, 0);
			this.Controls.SetChildIndex(this.chkIncludeMissingOnly, 0);
			this.toolStripExChartOptionsStrip.ResumeLayout(false);
			this.toolStripExChartOptionsStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Controls created in InitializeComponent; the rest used there come from the base view.
		/// </summary>
		private FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
		private System.Windows.Forms.ToolStripButton toolStripButtonFonts;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
		private System.Windows.Forms.ToolStripButton toolStripButtonSaveSettings;
		private System.Windows.Forms.ToolStripButton toolStripButtonSaveChart;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ToolStripButton toolStripButtonHeaderFooter;
		private System.Windows.Forms.Button buttonResetChartTitle;
		private System.Windows.Forms.ToolStripButton toolStripButtonUseSettings;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Its four items must stay in the order ConvertFactFormatToIndex assumes; ddlFactFormatLDS
		/// below follows the same rule.
		/// </summary>
		private System.Windows.Forms.ComboBox ddlFactFormatBMD;
		private System.Windows.Forms.CheckBox chkShowThumbnails;
		private System.Windows.Forms.CheckBox chkIncludeMissingOnly;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox ddlFactFormatLDS;
		#endregion

	}
}
