using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Views;

namespace FTM.UI.PublishModule
{
	[SmartPart]
	public class PublishDetailsEditDocumentedFactsReportView : SelectedIndividualsReportView<DocumentedFactsReportOptions>
    {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsEditDocumentedFactsReportView));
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
            this.chkPreferredFactsOnly = new System.Windows.Forms.CheckBox();
            this.chkIncludeCitationNotes = new System.Windows.Forms.CheckBox();
            this.chkIncludeCitationRating = new System.Windows.Forms.CheckBox();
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
            // chkPreferredFactsOnly
            // 
            resources.ApplyResources(this.chkPreferredFactsOnly, "chkPreferredFactsOnly");
            this.chkPreferredFactsOnly.Name = "chkPreferredFactsOnly";
            this.chkPreferredFactsOnly.UseVisualStyleBackColor = true;
            this.chkPreferredFactsOnly.CheckedChanged += new System.EventHandler(this.chkPreferredFactsOnly_CheckedChanged);
            // 
            // chkIncludeCitationNotes
            // 
            resources.ApplyResources(this.chkIncludeCitationNotes, "chkIncludeCitationNotes");
            this.chkIncludeCitationNotes.Name = "chkIncludeCitationNotes";
            this.chkIncludeCitationNotes.UseVisualStyleBackColor = true;
            this.chkIncludeCitationNotes.CheckedChanged += new System.EventHandler(this.chkIncludeCitationNotes_CheckedChanged);
            // 
            // chkIncludeCitationRating
            // 
            resources.ApplyResources(this.chkIncludeCitationRating, "chkIncludeCitationRating");
            this.chkIncludeCitationRating.Name = "chkIncludeCitationRating";
            this.chkIncludeCitationRating.UseVisualStyleBackColor = true;
            this.chkIncludeCitationRating.CheckedChanged += new System.EventHandler(this.chkIncludeCitationRating_CheckedChanged);
            // 
            // PublishDetailsEditDocumentedFactsReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.chkIncludeCitationRating);
            this.Controls.Add(this.chkIncludeCitationNotes);
            this.Controls.Add(this.chkPreferredFactsOnly);
            this.Controls.Add(this.buttonResetChartTitle);
            this.Controls.Add(this.rbtnExtendedFamily);
            this.Controls.Add(this.rbtnImmediateFamily);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelIndToInclude);
            this.Controls.Add(this.btnFilter);
            this.Controls.Add(this.btnRestart);
            this.Controls.Add(this.rbtnFilterList);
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
            this.Name = "PublishDetailsEditDocumentedFactsReportView";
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
            this.Controls.SetChildIndex(this.rbtnFilterList, 0);
            this.Controls.SetChildIndex(this.btnRestart, 0);
            this.Controls.SetChildIndex(this.btnFilter, 0);
            this.Controls.SetChildIndex(this.labelIndToInclude, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.rbtnImmediateFamily, 0);
            this.Controls.SetChildIndex(this.rbtnExtendedFamily, 0);
            this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
            this.Controls.SetChildIndex(this.chkPreferredFactsOnly, 0);
            this.Controls.SetChildIndex(this.chkIncludeCitationNotes, 0);
            this.Controls.SetChildIndex(this.chkIncludeCitationRating, 0);
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
        private ToolStripButton toolStripButtonFonts;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonPageSetup;
        private ToolStripButton toolStripButtonSaveSettings;
        private ToolStripButton toolStripButtonSaveChart;
        private ToolStripSeparator toolStripSeparator2;
        private Label label2;
        private ToolStripButton toolStripButtonHeaderFooter;
        private ToolStripButton toolStripButtonUseSettings;
        private Button buttonResetChartTitle;
		private CheckBox chkPreferredFactsOnly;
		private CheckBox chkIncludeCitationNotes;
		private CheckBox chkIncludeCitationRating;

        public PublishDetailsEditDocumentedFactsReportView()
		{
			bInitializing = true;
			try
			{
				InitializeComponent();
				InitToolStripEx(toolStripExChartOptionsStrip, null,
					toolStripButtonFonts, toolStripButtonPageSetup, toolStripButtonSaveChart, null,
					toolStripButtonHeaderFooter, toolStripButtonSaveSettings, toolStripButtonUseSettings);
                toolTipResetReportTitle.SetToolTip(buttonResetChartTitle, Properties.Resources.ResetReportTitle);
			}
			finally
			{
				bInitializing = false;
			}
        }

        public override void UpdateUI(Models.ReportOptions.BaseReportOptions reportOptions)
		{
			bInitializing = true;

			var newOptions = reportOptions as Models.ReportOptions.DocumentedFactsReportOptions;
			if (newOptions != null)
			{
				chkIncludeCitationNotes.Checked = newOptions.IncludeCitationNotes;
				chkIncludeCitationRating.Checked = newOptions.IncludeCitationRating;
				chkPreferredFactsOnly.Checked = newOptions.PreferredFactsOnly;
			}

			//Bug #9424 Export successfully with no error message after detail is updated
			if((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"])
			{
				toolStripButtonSaveChart.Enabled = false;
			}
			else
				toolStripButtonSaveChart.Enabled = true;

			base.UpdateUI(reportOptions);

			bInitializing = false; 
		}

        protected override void LoadReport()
		{
			bInitializing = true;

			var options = Presenter.ReportOptions; 
			chkIncludeCitationNotes.Checked = options.IncludeCitationNotes;
			chkIncludeCitationRating.Checked = options.IncludeCitationRating;
			chkPreferredFactsOnly.Checked = options.PreferredFactsOnly;

			base.LoadReport();

			bInitializing = false; 
        }

        public override void Activate()
        {
            // Bug #9424 Export successfully with no error message after detail is updated
            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
                toolStripButtonSaveChart.Enabled = true;

            base.Activate();
        }

        [CreateNew]
        public new DocumentedFactsReportViewPresenter Presenter
        {
            protected get { return (DocumentedFactsReportViewPresenter)base.Presenter; }
            set { base.Presenter = value; }
        }

        protected override void OnPresenterChanged()
        {
            base.OnPresenterChanged();
                //Bug #9424 Export successfully with no error message after detail is updated
                if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"])
                {
                    toolStripButtonSaveChart.Enabled = false;
                }
                else
                    toolStripButtonSaveChart.Enabled = true;
        }

		private void chkIncludeCitationNotes_CheckedChanged(object sender, EventArgs e)
		{
			if (_presenter != null)
			{
				(_presenter as DocumentedFactsReportViewPresenter).IncludeCitationNotes(chkIncludeCitationNotes.Checked);

				if (!bInitializing)
				{
					// regenerate report
					GenerateReport();
				}
			}
		}

		private void chkIncludeCitationRating_CheckedChanged(object sender, EventArgs e)
		{
			if (_presenter != null)
			{
				(_presenter as DocumentedFactsReportViewPresenter).IncludeCitationRating(chkIncludeCitationRating.Checked);

				if (!bInitializing)
				{
					// regenerate report
					GenerateReport();
				}
			}
		}

		private void chkPreferredFactsOnly_CheckedChanged(object sender, EventArgs e)
		{
			if (_presenter != null)
			{
				(_presenter as DocumentedFactsReportViewPresenter).PreferredFactsOnly(chkPreferredFactsOnly.Checked);

				if (!bInitializing)
				{
					// regenerate report
					GenerateReport();
				}
			}
		}

		#region Event procedures

		private void chkShowDivider_CheckedChanged(object sender, EventArgs e)
		{
			OnShowDivider();
		}

		#region Tool Strip button events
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
			OnSave(txtReportTitle.Text);
		}

		private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
		{
			OnChangeHeaderFooterOptions();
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

		private void buttonResetChartTitle_Click(object sender, EventArgs e)
		{
		    OnResetReportTitle();
		}
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
    }
}
