using FTM.UI.PublishModule.Views;
using Microsoft.Practices.ObjectBuilder;
using FTM.UI.PublishModule.Models.ReportOptions;
using PlaceUsageReportViewPresenter = FTM.UI.PublishModule.Views.PublishDetailsEditPlaceUsageReportView.PlaceUsageReportViewPresenter;
namespace FTM.UI.PublishModule
{
	[Microsoft.Practices.CompositeUI.SmartParts.SmartPartAttribute()]
	public class PublishDetailsEditPlaceUsageReportView : SelectedIndividualsReportView
	{
		private System.ComponentModel.IContainer components;
		private FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
		private System.Windows.Forms.ToolStripButton toolStripButtonFonts;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
		private System.Windows.Forms.ToolStripButton toolStripButtonSaveSettings;
		private System.Windows.Forms.ToolStripButton toolStripButtonSaveChart;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.CheckBox chkShowFacts;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ToolStripButton toolStripButtonHeaderFooter;
		private System.Windows.Forms.Button buttonResetChartTitle;
		private System.Windows.Forms.ToolStripButton toolStripButtonUseSettings;
		public PublishDetailsEditPlaceUsageReportView()
		{
			this.bInitializing = true;
			try
			{
				InitializeComponent();
				
				this.InitToolStripEx(this.toolStripExChartOptionsStrip, null, this.toolStripButtonFonts, this.toolStripButtonPageSetup, this.toolStripButtonSaveChart, null, this.toolStripButtonHeaderFooter, this.toolStripButtonSaveSettings, toolStripButtonUseSettings);
				
				this.toolTipResetReportTitle.SetToolTip(this.buttonResetChartTitle, FTM.UI.PublishModule.Properties.Resources.ResetReportTitle);
			}
			finally
			{
				this.bInitializing = false;
			}
		}
		public override void Activate()
		{
			if ((bool) this._presenter.WorkItem.RootWorkItem.State["BookMode"])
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
		public PlaceUsageReportViewPresenter Presenter
		{
			set
			{
				this._presenter = value;
                this._presenter.View = this;
				this.watermarkControl.WorkItem = this._presenter.WorkItem;
			}
		}
		private void chkShowFacts_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this._presenter != null)
			{
				(this._presenter as PlaceUsageReportViewPresenter).ShowFactsChanged(chkShowFacts.Checked);
				if (!this.bInitializing)
					this.GenerateReport();
			}	
		}
		protected override void LoadReport()
		{
			bInitializing = true;
			PlaceUsageReportOptions opt = (_presenter.ReportOptions as PlaceUsageReportOptions);
			this.chkShowFacts.Checked = opt.ShowFacts;
			
			base.LoadReport();
			bInitializing = false;
		}
		public override void UpdateUI(BaseReportOptions reportOptions)
		{
			bInitializing = true;
			this.chkShowFacts.Checked = (reportOptions as PlaceUsageReportOptions).ShowFacts;
			if ((bool) this._presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSaveChart.Enabled = false;
            }
			else
            {
                toolStripButtonSaveChart.Enabled = true;
            }

			base.UpdateUI(reportOptions);
			bInitializing = false;
		}
		private void chkShowDivider_CheckedChanged(object sender, System.EventArgs e)
		{
			OnShowDivider();
		}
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
			OnSave(this.txtReportTitle.Text);
		}
		private void toolStripButtonHeaderFooter_Click(object sender, System.EventArgs e)
		{
			OnChangeHeaderFooterOptions();
		}
		private void buttonResetChartTitle_Click(object sender, System.EventArgs e)
		{
			OnResetReportTitle();
		}
		private void toolStripButtonSaveSettings_Click(object sender, System.EventArgs e)
		{
			OnSaveSettings();
		}
		private void toolStripButtonUseSettings_Click(object sender, System.EventArgs e)
		{
			OnUseSavedSettings();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Component Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsEditPlaceUsageReportView));
			this.chkShowFacts = new System.Windows.Forms.CheckBox();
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
			// chkShowFacts
			// 
			resources.ApplyResources(this.chkShowFacts, "chkShowFacts");
			this.chkShowFacts.Checked = true;
			this.chkShowFacts.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkShowFacts.Name = "chkShowFacts";
			this.chkShowFacts.UseVisualStyleBackColor = true;
			this.chkShowFacts.CheckedChanged += new System.EventHandler(this.chkShowFacts_CheckedChanged);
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
			// PublishDetailsEditPlaceUsageReportView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.buttonResetChartTitle);
			this.Controls.Add(this.rbtnExtendedFamily);
			this.Controls.Add(this.rbtnImmediateFamily);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.labelIndToInclude);
			this.Controls.Add(this.btnFilter);
			this.Controls.Add(this.btnRestart);
			this.Controls.Add(this.rbtnFilterList);
			this.Controls.Add(this.chkShowFacts);
			this.Controls.Add(this.rbtnPersonList);
			this.Controls.Add(this.chkShowDivider);
			this.Controls.Add(this.formCreator);
			this.Controls.Add(this.watermarkControl);
			this.Controls.Add(this.chkPreparerInfo);
			this.Controls.Add(this.txtReportTitle);
			this.Controls.Add(this.toolStripExChartOptionsStrip);
			this.Controls.Add(this.labelBackground);
			this.Controls.Add(this.labelChartTitle);
			this.MinimumSize = new System.Drawing.Size(150, 350);
			this.Name = "PublishDetailsEditPlaceUsageReportView";
			resources.ApplyResources(this, "$this");
			this.Controls.SetChildIndex(this.labelChartTitle, 0);
			this.Controls.SetChildIndex(this.labelBackground, 0);
			this.Controls.SetChildIndex(this.toolStripExChartOptionsStrip, 0);
			this.Controls.SetChildIndex(this.txtReportTitle, 0);
			this.Controls.SetChildIndex(this.chkPreparerInfo, 0);
			this.Controls.SetChildIndex(this.watermarkControl, 0);
			this.Controls.SetChildIndex(this.formCreator, 0);
			this.Controls.SetChildIndex(this.chkShowDivider, 0);
			this.Controls.SetChildIndex(this.rbtnPersonList, 0);
			this.Controls.SetChildIndex(this.chkShowFacts, 0);
			this.Controls.SetChildIndex(this.rbtnFilterList, 0);
			this.Controls.SetChildIndex(this.btnRestart, 0);
			this.Controls.SetChildIndex(this.btnFilter, 0);
			this.Controls.SetChildIndex(this.labelIndToInclude, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.rbtnImmediateFamily, 0);
			this.Controls.SetChildIndex(this.rbtnExtendedFamily, 0);
			this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
			this.toolStripExChartOptionsStrip.ResumeLayout(false);
			this.toolStripExChartOptionsStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

	}
}
