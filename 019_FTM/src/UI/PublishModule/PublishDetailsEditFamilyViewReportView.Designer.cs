using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using DevExpress.XtraReports;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule;
using FTM.Data;
using FTM.Data.DB;
using FTM.UI.PublishModule.Properties;
using DevExpress.Utils;
using DevExpress.XtraReports.UI;
using System.Drawing;
using Microsoft.Practices.ObjectBuilder;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.Shared;
using TaldaTor.Shared;
using DevExpress.XtraPrinting;
using FTM.UI.PublishModule.Models.ReportOptions;

namespace FTM.UI.PublishModule
{
	/// <summary>
	/// This class is used to add an Editable instance of a Family View Report as a Smart Part.
	/// </summary>
	[ToolboxItem(false), SmartPart]
	public class PublishDetailsEditFamilyViewReportView : FTM.UI.PublishModule.Views.BasePublishDetailsEditReportView
	{
		#region Variables

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStripButton toolStripButtonSaveSettings;
		private ToolStripButton toolStripButtonSaveChart;
		private System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton toolStripButtonFonts;
		private FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
		private System.Windows.Forms.ComboBox cbxSpouses;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown spinExtraChildren;
		private System.Windows.Forms.ToolStripButton toolStripButtonHeaderFooter;
		private System.Windows.Forms.CheckBox chkShowThumbnails;
		private System.Windows.Forms.Button buttonResetChartTitle;
		private ToolStripButton toolStripButtonUseSettings;
        private System.Windows.Forms.CheckBox chkShowBlended;
        private System.Windows.Forms.CheckBox chkAutoAdjustFonts;
		#endregion

		#region Constructor

		public PublishDetailsEditFamilyViewReportView()
		{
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

                toolTipResetReportTitle.SetToolTip(buttonResetChartTitle, Resources.ResetReportTitle);
            }
			finally
			{
				bInitializing = false;
			}
		}

		#endregion

		#region SmartPartInitialize

		[CreateNew]
		public PublishDetailsEditFamilyViewReportViewPresenter Presenter
		{
			set
			{
				_presenter = value;
				_presenter.View = this;

                watermarkControl.WorkItem = _presenter.WorkItem;
			}
		}

		#endregion

		#region Overrides

		#region PreferencesChanged

		public override void PreferencesChanged(SettingsChanged settings)
		{
			UpdateUI(_presenter.ReportOptions);
			GenerateReport();

			base.PreferencesChanged(settings);
		}

		#endregion

		#region Activate
		public override void Activate()
		{
			UpdateUI(_presenter.ReportOptions);

			base.Activate();
		}
		#endregion

        #region LoadReport

        protected override void LoadReport()
        {
            UpdateUI(_presenter.ReportOptions);

            base.LoadReport();
        }

        #endregion

		#region UpdateUI

		public override void UpdateUI(BaseReportOptions reportOptions)
		{
			bInitializing = true;

			if ((bool) _presenter.WorkItem.RootWorkItem.State["BookMode"] == true)
			{
				toolStripButtonSaveChart.Enabled = false;
			}
			else
			{
				toolStripButtonSaveChart.Enabled = true;
			}

			FamilyViewReportOptions chartReportOptions = reportOptions as FamilyViewReportOptions;

			if (chartReportOptions != null)
			{
				cbxSpouses.Items.Clear();

				spinExtraChildren.Value = chartReportOptions.ExtraChildren;
				chkShowThumbnails.Checked = chartReportOptions.IncludeThumbnails;
				chkAutoAdjustFonts.Checked = chartReportOptions.AutoAdjustFonts;

                // Show blended relationships?
				//-------------------------------------------
				chkShowBlended.Checked = chartReportOptions.ShowBlendedFamilies;

				// Add spouses to combo box
				//--------------------------
                ((PublishDetailsEditFamilyViewReportViewPresenter)_presenter).LoadSpouseList();

				if (chartReportOptions.RelationshipList == null || chartReportOptions.RelationshipList.Count == 0)
				{
					cbxSpouses.Text = GlobalStrings.UnknownSpouseLabel;
					cbxSpouses.Enabled = false;
				}
				else
				{
					foreach (IRelationship relationship in chartReportOptions.RelationshipList)
					{
						if (relationship.Primary != null && relationship.Primary.ID == chartReportOptions.RootPerson.ID && relationship.Secondary != null)
						{
							cbxSpouses.Items.Add(relationship.Secondary.ToString());
						}
						else if (relationship.Secondary != null && relationship.Secondary.ID == chartReportOptions.RootPerson.ID && relationship.Primary != null)
						{
							cbxSpouses.Items.Add(relationship.Primary.ToString());
						}
						else
						{
							cbxSpouses.Items.Add(GlobalStrings.UnknownSpouseLabel);
						}
					}

					if (chartReportOptions.RelationshipID != RelationshipID.None)
					{
						IRelationship spouseRelationship = _presenter.DataManager.Relationships.Get(chartReportOptions.RelationshipID);

						if (spouseRelationship != null)
						{
							chartReportOptions.Relationship = spouseRelationship;
						}

						cbxSpouses.SelectedIndex = chartReportOptions.RelationshipList.IndexOf(chartReportOptions.Relationship);
						cbxSpouses.Enabled = true;
					}
					else
					{
						cbxSpouses.Text = GlobalStrings.UnknownSpouseLabel;
						cbxSpouses.Enabled = false;
					}
				}
			}

			bInitializing = false;

			base.UpdateUI(reportOptions);
		}

		#endregion

		#endregion

		#region Event Handlers

		private void toolStripButtonFonts_Click(object sender, EventArgs e)
		{
			OnSelectFonts();
		}

		private void toolStripButtonPageSetup_Click(object sender, System.EventArgs e)
		{
			OnPageSetup();
		}

		private void toolStripButtonSaveChart_Click(object sender, EventArgs e)
		{
			OnSave(txtReportTitle.Text);
		}

		protected void toolStripButtonItemsToInclude_Click(object sender, EventArgs e)
		{
			OnSelectItemsToInclude();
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

		private void cbxSpouses_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_presenter != null && !bInitializing)
			{
                ((PublishDetailsEditFamilyViewReportViewPresenter)_presenter).HandleSelectedSpouseChanged(cbxSpouses.SelectedIndex);
				GenerateReport();
			}
		}

		private void spinExtraChildren_ValueChanged(object sender, EventArgs e)
		{
			if (_presenter != null && !bInitializing)
			{
                ((PublishDetailsEditFamilyViewReportViewPresenter)_presenter).HandleExtraChildrenChanged(spinExtraChildren.Value);
				GenerateReport();
			}
		}

		private void chkShowThumbnails_CheckedChanged(object sender, EventArgs e)
		{
			if (_presenter != null && !bInitializing)
			{
                ((PublishDetailsEditFamilyViewReportViewPresenter)_presenter).HandleIncludeThumbnailsChanged(chkShowThumbnails.Checked);
				GenerateReport();
			}
		}

		private void chkAutoAdjustFonts_CheckedChanged(object sender, EventArgs e)
		{
			if (_presenter != null && !bInitializing)
			{
                ((PublishDetailsEditFamilyViewReportViewPresenter)_presenter).HandleAutoAdjustFontsChanged(chkAutoAdjustFonts.Checked);
				GenerateReport();
			}
		}

		private void chkShowBlended_CheckedChanged(object sender, EventArgs e)
		{
			if (_presenter != null && !bInitializing)
			{
                ((PublishDetailsEditFamilyViewReportViewPresenter)_presenter).HandleShowBlendedChanged(chkShowBlended.Checked);
				GenerateReport();
			}
		}
		#endregion

		#region Local Methods

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region InitializeComponent

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsEditFamilyViewReportView));
            this.cbxSpouses = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.toolStripExChartOptionsStrip = new FTM.Shared.Controls.ToolStripEx();
            this.toolStripButtonFonts = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHeaderFooter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPageSetup = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonUseSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveChart = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.chkShowBlended = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.spinExtraChildren = new System.Windows.Forms.NumericUpDown();
            this.chkShowThumbnails = new System.Windows.Forms.CheckBox();
            this.buttonResetChartTitle = new System.Windows.Forms.Button();
            this.chkAutoAdjustFonts = new System.Windows.Forms.CheckBox();
            this.toolStripExChartOptionsStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinExtraChildren)).BeginInit();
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
            this.txtReportTitle.MinimumSize = new System.Drawing.Size(100, 48);
            // 
            // cbxSpouses
            // 
            resources.ApplyResources(this.cbxSpouses, "cbxSpouses");
            this.cbxSpouses.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSpouses.FormattingEnabled = true;
            this.cbxSpouses.Items.AddRange(new object[] {
            resources.GetString("cbxSpouses.Items"),
            resources.GetString("cbxSpouses.Items1")});
            this.cbxSpouses.Name = "cbxSpouses";
            this.cbxSpouses.SelectedIndexChanged += new System.EventHandler(this.cbxSpouses_SelectedIndexChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Name = "label1";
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
            // chkShowBlended
            // 
            resources.ApplyResources(this.chkShowBlended, "chkShowBlended");
            this.chkShowBlended.Name = "chkShowBlended";
            this.chkShowBlended.UseVisualStyleBackColor = true;
            this.chkShowBlended.CheckedChanged += new System.EventHandler(this.chkShowBlended_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // spinExtraChildren
            // 
            resources.ApplyResources(this.spinExtraChildren, "spinExtraChildren");
            this.spinExtraChildren.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinExtraChildren.Name = "spinExtraChildren";
            this.spinExtraChildren.ValueChanged += new System.EventHandler(this.spinExtraChildren_ValueChanged);
            // 
            // chkShowThumbnails
            // 
            resources.ApplyResources(this.chkShowThumbnails, "chkShowThumbnails");
            this.chkShowThumbnails.Name = "chkShowThumbnails";
            this.chkShowThumbnails.UseVisualStyleBackColor = true;
            this.chkShowThumbnails.CheckedChanged += new System.EventHandler(this.chkShowThumbnails_CheckedChanged);
            // 
            // buttonResetChartTitle
            // 
            resources.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
            this.buttonResetChartTitle.Image = global::FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
            this.buttonResetChartTitle.Name = "buttonResetChartTitle";
            this.buttonResetChartTitle.UseVisualStyleBackColor = true;
            this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);
            // 
            // chkAutoAdjustFonts
            // 
            resources.ApplyResources(this.chkAutoAdjustFonts, "chkAutoAdjustFonts");
            this.chkAutoAdjustFonts.Name = "chkAutoAdjustFonts";
            this.chkAutoAdjustFonts.UseVisualStyleBackColor = true;
            this.chkAutoAdjustFonts.CheckedChanged += new System.EventHandler(this.chkAutoAdjustFonts_CheckedChanged);
            // 
            // PublishDetailsEditFamilyViewReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.chkAutoAdjustFonts);
            this.Controls.Add(this.buttonResetChartTitle);
            this.Controls.Add(this.chkShowThumbnails);
            this.Controls.Add(this.spinExtraChildren);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.formCreator);
            this.Controls.Add(this.watermarkControl);
            this.Controls.Add(this.cbxSpouses);
            this.Controls.Add(this.txtReportTitle);
            this.Controls.Add(this.toolStripExChartOptionsStrip);
            this.Controls.Add(this.labelBackground);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.labelChartTitle);
            this.Controls.Add(this.chkShowBlended);
            this.Controls.Add(this.chkPreparerInfo);
            this.Controls.Add(this.btnRestart);
            this.MinimumSize = new System.Drawing.Size(150, 410);
            this.Name = "PublishDetailsEditFamilyViewReportView";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.btnRestart, 0);
            this.Controls.SetChildIndex(this.chkPreparerInfo, 0);
            this.Controls.SetChildIndex(this.chkShowBlended, 0);
            this.Controls.SetChildIndex(this.labelChartTitle, 0);
            this.Controls.SetChildIndex(this.label8, 0);
            this.Controls.SetChildIndex(this.labelBackground, 0);
            this.Controls.SetChildIndex(this.toolStripExChartOptionsStrip, 0);
            this.Controls.SetChildIndex(this.txtReportTitle, 0);
            this.Controls.SetChildIndex(this.cbxSpouses, 0);
            this.Controls.SetChildIndex(this.watermarkControl, 0);
            this.Controls.SetChildIndex(this.formCreator, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.spinExtraChildren, 0);
            this.Controls.SetChildIndex(this.chkShowThumbnails, 0);
            this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
            this.Controls.SetChildIndex(this.chkAutoAdjustFonts, 0);
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinExtraChildren)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        #endregion
    }
}
