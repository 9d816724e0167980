using System.ComponentModel;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
namespace FTM.UI.PublishModule
{
	[ToolboxItem(false)]
	[SmartPart]
	public class PublishDetailsEditRelationshipChartView : FTM.UI.PublishModule.Views.BasePublishDetailsEditReportView
	{
		private System.ComponentModel.IContainer components;
		private FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
		private System.Windows.Forms.ToolStripButton toolStripButtonFonts;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
		private System.Windows.Forms.ToolStripButton toolStripButtonSaveSettings;
		private System.Windows.Forms.ToolStripButton toolStripButtonSaveChart;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtRelationPerson1;
		private System.Windows.Forms.Button btnIndex;
		private System.Windows.Forms.CheckBox chkIncludeCivilCanon;
		private System.Windows.Forms.CheckBox chkDisplayRelationship;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.CheckBox chkShowThumbnail;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtRelationPerson2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ToolStripButton toolStripButtonHeaderFooter;
		private System.Windows.Forms.ToolStripButton toolStripButtonUseSettings;
		private System.Windows.Forms.Button buttonResetChartTitle;
		private System.Windows.Forms.CheckBox chkUseShortPlaceNames;
		private System.Windows.Forms.CheckBox chkAutoAdjustFonts;

		public PublishDetailsEditRelationshipChartView()
		{
			bInitializing = true;
			try
			{
				InitializeComponent();
				base.InitToolStripEx(toolStripExChartOptionsStrip, null, toolStripButtonFonts,
							toolStripButtonPageSetup, toolStripButtonSaveChart, null, toolStripButtonHeaderFooter, toolStripButtonSaveSettings, toolStripButtonUseSettings);
				toolTipResetReportTitle.SetToolTip(buttonResetChartTitle, Properties.Resources.ResetReportTitle);
				btnIndex.Image = FTM.Shared.GlobalResources.index_sm;
			} // try
			finally
			{
				bInitializing = false;
			} // finally
		} // PublishDetailsEditRelationshipChartView


		[CreateNew]
		public PublishDetailsEditRelationshipChartViewPresenter Presenter
		{
			protected get { return (PublishDetailsEditRelationshipChartViewPresenter)base.Presenter; }
			set { base.Presenter = value; }
		} // Presenter



		protected override void OnPresenterChanged()
		{
			base.OnPresenterChanged();
			watermarkControl.WorkItem = Presenter.WorkItem;
		} // OnPresenterChanged

		public override void UpdateUI(Models.ReportOptions.BaseReportOptions reportOptions)
		{
			bInitializing = true;
			if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"])
			{ 
				toolStripButtonSaveChart.Enabled = false; 
			}
			else
			{ 
				toolStripButtonSaveChart.Enabled = true; 
			}
			base.UpdateUI(reportOptions);

			UpdateUI(reportOptions as Models.ReportOptions.RelationshipReportOptions);
			bInitializing = false;
		} // UpdateUI

		void UpdateUI(Models.ReportOptions.RelationshipReportOptions rro)
		{
			if (rro.ToPerson != null)
			{
				txtRelationPerson2.Text = rro.ToPerson.Name.ToString();
				txtRelationPerson2.Tag = rro.ToPerson;
			}
			if (rro.FromPerson != null)
			{
				txtRelationPerson1.Text = rro.FromPerson.ToString();
				txtRelationPerson1.Tag = rro.FromPerson;
			}
			chkDisplayRelationship.Checked = rro.ShowLabel;
			chkShowThumbnail.Checked = rro.ShowThumbnail;
			chkUseShortPlaceNames.Checked = rro.UseShortPlaceNames; 
			chkAutoAdjustFonts.Checked = rro.AutoAdjustFonts;
			chkIncludeCivilCanon.Checked = rro.IncludeCivilCanon;
		} // UpdateUI

		public override void Activate()
		{
			Models.ReportOptions.RelationshipReportOptions rro = Presenter.ReportOptions;
			if (rro == null)
			{
				txtRelationPerson2.Text = Presenter.SelectedPerson.ToString();
				txtRelationPerson2.Tag = Presenter.SelectedPerson;
			} // if
			else
			{
				if (rro.ToPerson != null)
				{
					txtRelationPerson2.Text = rro.ToPerson.Name.ToString();
					txtRelationPerson2.Tag = rro.ToPerson;
				}
				if (rro.FromPerson != null)
				{
					txtRelationPerson1.Text = rro.FromPerson.ToString();
					txtRelationPerson1.Tag = rro.FromPerson;
				}
			}

			if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"])
			{ 
				toolStripButtonSaveChart.Enabled = false; 
			}
			else
			{ 
				toolStripButtonSaveChart.Enabled = true; 
			}

			base.Activate();
		} // Activate


		void btnIndex_Click(object sender, System.EventArgs e)
		{
			if (Presenter == null) return;
			if (!Presenter.HandlePersonFromChanged()) return;
			UpdateUI(Presenter.ReportOptions);
			GenerateReport();
		} // btnIndex_Click

		private void chkDisplayRelationship_CheckedChanged(object sender, System.EventArgs e)
		{
			if (bInitializing) return;
			Presenter.DisplayRelationshipChanged(chkDisplayRelationship.Checked);
			GenerateReport();
		} // chkDisplayRelationship_CheckedChanged

		

		private void chkShowThumbnail_CheckedChanged(object sender, System.EventArgs e)
		{
			if (bInitializing) return;
			Presenter.ShowThumbnailChanged(chkShowThumbnail.Checked);
			GenerateReport();
		} // chkShowThumbnail_CheckedChanged

		private void chkUseShortPlaceNames_CheckedChanged(object sender, System.EventArgs e)
		{
			if (bInitializing) return;
			Presenter.UserShortPlaceNames(chkUseShortPlaceNames.Checked);
			GenerateReport();
		} // chkUseShortPlaceNames_CheckedChanged

		private void chkAutoAdjustFonts_CheckedChanged(object sender, System.EventArgs e)
		{
			if (bInitializing) return;
			Presenter.AutoAdjustFonts(chkAutoAdjustFonts.Checked);
			GenerateReport();
		} // chkAutoAdjustFonts_CheckedChanged

		private void chkIncludeCivilCanon_CheckedChanged(object sender, System.EventArgs e)
		{
			if (bInitializing) return;
			Presenter.IncludeCivilCanonChanged(chkIncludeCivilCanon.Checked);
			GenerateReport();
		} // chkIncludeCivilCanon_CheckedChanged

		protected override void LoadReport()
		{
			bInitializing = true;

			if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"])
			{ 
				toolStripButtonSaveChart.Enabled = false; 
			}
			else
			{ 
				toolStripButtonSaveChart.Enabled = true;
			}


			UpdateUI(Presenter.ReportOptions);
			base.LoadReport();
			bInitializing = false;
		} // LoadReport

		private void toolStripButtonFonts_Click(object sender, System.EventArgs e)
		{
			OnSelectFonts();
		} // toolStripButtonFonts_Click

		private void toolStripButtonPageSetup_Click(object sender, System.EventArgs e)
		{
			OnPageSetup();
		} // toolStripButtonPageSetup_Click

		private void toolStripButtonSaveChart_Click(object sender, System.EventArgs e)
		{
			OnSave(txtReportTitle.Text);
		} // toolStripButtonSaveChart_Click

		private void toolStripButtonHeaderFooter_Click(object sender, System.EventArgs e)
		{
			OnChangeHeaderFooterOptions();
		} // toolStripButtonHeaderFooter_Click

		private void toolStripButtonUseSettings_Click(object sender, System.EventArgs e)
		{
			OnUseSavedSettings();
		} // toolStripButtonUseSettings_Click

		private void toolStripButtonSaveSettings_Click(object sender, System.EventArgs e)
		{
			OnSaveSettings();
		} // toolStripButtonSaveSettings_Click

		private void buttonResetChartTitle_Click(object sender, System.EventArgs e)
		{
			OnResetReportTitle();
		} // buttonResetChartTitle_Click

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			} // if
			base.Dispose(disposing);
		} // Dispose

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsEditRelationshipChartView));
			this.label1 = new System.Windows.Forms.Label();
			this.txtRelationPerson1 = new System.Windows.Forms.TextBox();
			this.btnIndex = new System.Windows.Forms.Button();
			this.toolStripExChartOptionsStrip = new FTM.Shared.Controls.ToolStripEx();
			this.toolStripButtonFonts = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonHeaderFooter = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonPageSetup = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonSaveSettings = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonUseSettings = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonSaveChart = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.chkIncludeCivilCanon = new System.Windows.Forms.CheckBox();
			this.chkDisplayRelationship = new System.Windows.Forms.CheckBox();
			this.chkShowThumbnail = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtRelationPerson2 = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.buttonResetChartTitle = new System.Windows.Forms.Button();
			this.chkUseShortPlaceNames = new System.Windows.Forms.CheckBox();
			this.chkAutoAdjustFonts = new System.Windows.Forms.CheckBox();
			this.toolStripExChartOptionsStrip.SuspendLayout();
			this.SuspendLayout();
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
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// txtRelationPerson1
			// 
			resources.ApplyResources(this.txtRelationPerson1, "txtRelationPerson1");
			this.txtRelationPerson1.Name = "txtRelationPerson1";
			this.txtRelationPerson1.ReadOnly = true;
			// 
			// btnIndex
			// 
			resources.ApplyResources(this.btnIndex, "btnIndex");
			this.btnIndex.Name = "btnIndex";
			this.btnIndex.UseVisualStyleBackColor = true;
			this.btnIndex.Click += new System.EventHandler(this.btnIndex_Click);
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
			// chkIncludeCivilCanon
			// 
			resources.ApplyResources(this.chkIncludeCivilCanon, "chkIncludeCivilCanon");
			this.chkIncludeCivilCanon.Name = "chkIncludeCivilCanon";
			this.chkIncludeCivilCanon.UseVisualStyleBackColor = true;
			this.chkIncludeCivilCanon.CheckedChanged += new System.EventHandler(this.chkIncludeCivilCanon_CheckedChanged);
			// 
			// chkDisplayRelationship
			// 
			resources.ApplyResources(this.chkDisplayRelationship, "chkDisplayRelationship");
			this.chkDisplayRelationship.Checked = true;
			this.chkDisplayRelationship.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkDisplayRelationship.Name = "chkDisplayRelationship";
			this.chkDisplayRelationship.UseVisualStyleBackColor = true;
			this.chkDisplayRelationship.CheckedChanged += new System.EventHandler(this.chkDisplayRelationship_CheckedChanged);
			// 
			// chkShowThumbnail
			// 
			resources.ApplyResources(this.chkShowThumbnail, "chkShowThumbnail");
			this.chkShowThumbnail.Checked = true;
			this.chkShowThumbnail.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkShowThumbnail.Name = "chkShowThumbnail";
			this.chkShowThumbnail.UseVisualStyleBackColor = true;
			this.chkShowThumbnail.CheckedChanged += new System.EventHandler(this.chkShowThumbnail_CheckedChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label2.Name = "label2";
			// 
			// txtRelationPerson2
			// 
			resources.ApplyResources(this.txtRelationPerson2, "txtRelationPerson2");
			this.txtRelationPerson2.Name = "txtRelationPerson2";
			this.txtRelationPerson2.ReadOnly = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// buttonResetChartTitle
			// 
			resources.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
			this.buttonResetChartTitle.Image = global::FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
			this.buttonResetChartTitle.Name = "buttonResetChartTitle";
			this.buttonResetChartTitle.UseVisualStyleBackColor = true;
			this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);
			// 
			// chkUseShortPlaceNames
			// 
			resources.ApplyResources(this.chkUseShortPlaceNames, "chkUseShortPlaceNames");
			this.chkUseShortPlaceNames.Name = "chkUseShortPlaceNames";
			this.chkUseShortPlaceNames.UseVisualStyleBackColor = true;
			this.chkUseShortPlaceNames.CheckedChanged += new System.EventHandler(this.chkUseShortPlaceNames_CheckedChanged);
			// 
			// chkAutoAdjustFonts
			// 
			resources.ApplyResources(this.chkAutoAdjustFonts, "chkAutoAdjustFonts");
			this.chkAutoAdjustFonts.Name = "chkAutoAdjustFonts";
			this.chkAutoAdjustFonts.UseVisualStyleBackColor = true;
			this.chkAutoAdjustFonts.CheckedChanged += new System.EventHandler(this.chkAutoAdjustFonts_CheckedChanged);
			// 
			// PublishDetailsEditRelationshipChartView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.buttonResetChartTitle);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.txtRelationPerson2);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btnRestart);
			this.Controls.Add(this.chkAutoAdjustFonts);
			this.Controls.Add(this.chkUseShortPlaceNames);
			this.Controls.Add(this.chkShowThumbnail);
			this.Controls.Add(this.formCreator);
			this.Controls.Add(this.chkDisplayRelationship);
			this.Controls.Add(this.chkIncludeCivilCanon);
			this.Controls.Add(this.watermarkControl);
			this.Controls.Add(this.chkPreparerInfo);
			this.Controls.Add(this.txtRelationPerson1);
			this.Controls.Add(this.btnIndex);
			this.Controls.Add(this.txtReportTitle);
			this.Controls.Add(this.toolStripExChartOptionsStrip);
			this.Controls.Add(this.labelBackground);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.labelChartTitle);
			this.Name = "PublishDetailsEditRelationshipChartView";
			resources.ApplyResources(this, "$this");
			this.Controls.SetChildIndex(this.labelChartTitle, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.labelBackground, 0);
			this.Controls.SetChildIndex(this.toolStripExChartOptionsStrip, 0);
			this.Controls.SetChildIndex(this.txtReportTitle, 0);
			this.Controls.SetChildIndex(this.btnIndex, 0);
			this.Controls.SetChildIndex(this.txtRelationPerson1, 0);
			this.Controls.SetChildIndex(this.chkPreparerInfo, 0);
			this.Controls.SetChildIndex(this.watermarkControl, 0);
			this.Controls.SetChildIndex(this.chkIncludeCivilCanon, 0);
			this.Controls.SetChildIndex(this.chkDisplayRelationship, 0);
			this.Controls.SetChildIndex(this.formCreator, 0);
			this.Controls.SetChildIndex(this.chkShowThumbnail, 0);
			this.Controls.SetChildIndex(this.chkUseShortPlaceNames, 0);
			this.Controls.SetChildIndex(this.chkAutoAdjustFonts, 0);
			this.Controls.SetChildIndex(this.btnRestart, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.txtRelationPerson2, 0);
			this.Controls.SetChildIndex(this.label3, 0);
			this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
			this.toolStripExChartOptionsStrip.ResumeLayout(false);
			this.toolStripExChartOptionsStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		} // InitializeComponent

	} // class PublishDetailsEditRelationshipChartView
} // namespace FTM.UI.PublishModule
