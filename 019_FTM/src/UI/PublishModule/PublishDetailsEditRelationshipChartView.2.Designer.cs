using System;
using System.ComponentModel;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;

using FTM.UI.BaseModule;
using FTM.UI.Common;
using FTM.UI.PublishModule.Controls;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.ReportTemplates;
using FTM.UI.PublishModule.Reports;
using FTM.Shared;
using FTM.UI.PublishModule.Views;
using FTM.UI.ReportModule.Controls;

namespace FTM.UI.PublishModule
{
    [ToolboxItem(false)]
    [SmartPart]
    public class PublishDetailsEditRelationshipChartView : BasePublishDetailsEditReportView
    {
        #region Fields

        private System.ComponentModel.IContainer components = null;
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

        #endregion

        #region Constructor

        public PublishDetailsEditRelationshipChartView()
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
								    toolStripButtonUseSettings
							    );

                toolTipResetReportTitle.SetToolTip(buttonResetChartTitle, Properties.Resources.ResetReportTitle);

                btnIndex.Image = GlobalResources.index_sm;
            }
            finally
            {
                bInitializing = false;
            }
        }
        #endregion
        #region Properties
        [CreateNew]
        public PublishDetailsEditRelationshipChartViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
                watermarkControl.WorkItem = this._presenter.WorkItem;
            }
        }
        #endregion
        #region Events

        #region Overridden Methods
        public override void UpdateUI(ReportOptions.BaseReportOptions reportOptions)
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


            // Update UI to use this report's options
            base.UpdateUI(reportOptions);
            UpdateUI(reportOptions as RelationshipReportOptions);
            bInitializing = false;
        }

        private void UpdateUI(RelationshipReportOptions rro)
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
        }

        public override void Activate()
        {
            RelationshipReportOptions rro = _presenter.ReportOptions as RelationshipReportOptions;

            if (rro == null)
            {
                txtRelationPerson2.Text = _presenter.SelectedPerson.ToString();
                txtRelationPerson2.Tag = _presenter.SelectedPerson;
            }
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

        #endregion
        private void btnIndex_Click(object sender, EventArgs e)
        {
            PublishDetailsEditRelationshipChartViewPresenter presenter = _presenter as PublishDetailsEditRelationshipChartViewPresenter;
            if (presenter == null)
            {
                return;
            }

            if (!presenter.HandlePersonFromChanged())
            {
                return;
            }

            UpdateUI(_presenter.ReportOptions);
            GenerateReport();
        }

        private void chkDisplayRelationship_CheckedChanged(object sender, EventArgs e)
        {
            if (bInitializing)
                return;
            
            ((PublishDetailsEditRelationshipChartViewPresenter)_presenter).DisplayRelationshipChanged(chkDisplayRelationship.Checked);
            GenerateReport();
        }

        private void chkShowThumbnail_CheckedChanged(object sender, EventArgs e)
        {
            if (bInitializing) 
                return;
            
            ((PublishDetailsEditRelationshipChartViewPresenter)_presenter).ShowThumbnailChanged(chkShowThumbnail.Checked);
            GenerateReport();
        }

        private void chkUseShortPlaceNames_CheckedChanged(object sender, EventArgs e)
        {
            if (bInitializing)
                return;

            ((PublishDetailsEditRelationshipChartViewPresenter)_presenter).UserShortPlaceNames(chkUseShortPlaceNames.Checked);
            GenerateReport();
        }

        private void chkAutoAdjustFonts_CheckedChanged(object sender, EventArgs e)
        {
            if (!bInitializing)
            {
                ((PublishDetailsEditRelationshipChartViewPresenter)_presenter).AutoAdjustFonts(chkAutoAdjustFonts.Checked);
                GenerateReport();
            }
        }

        private void chkIncludeCivilCanon_CheckedChanged(object sender, EventArgs e)
        {
            if (bInitializing) 
                return;
            
            ((PublishDetailsEditRelationshipChartViewPresenter)_presenter).IncludeCivilCanonChanged(chkIncludeCivilCanon.Checked);
            GenerateReport();
        }

        protected override void LoadReport()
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

            UpdateUI(_presenter.ReportOptions as RelationshipReportOptions);
            base.LoadReport();
            bInitializing = false;
        }
        #endregion

        #region Toolstrip Events
        /// <summary>
        /// Handles the Click event of the toolStripButtonFonts control.
        /// </summary>
        private void toolStripButtonFonts_Click(object sender, EventArgs e)
        {
            OnSelectFonts();
        }

        /// <summary>
        /// Handles the Click event of the toolStripButtonPageSetup control.
        /// </summary>
        private void toolStripButtonPageSetup_Click(object sender, EventArgs e)
        {
            OnPageSetup();
        }

        private void toolStripButtonSaveChart_Click(object sender, EventArgs e)
        {
            OnSave(txtReportTitle.Text);
        }

        private void toolStripButtonHeaderFooter_Click(object sender, System.EventArgs e)
        {
            OnChangeHeaderFooterOptions();
        }

        private void toolStripButtonUseSettings_Click(object sender, System.EventArgs e)
        {
            OnUseSavedSettings();
        }

        private void toolStripButtonSaveSettings_Click(object sender, System.EventArgs e)
        {
            OnSaveSettings();
        }

        private void buttonResetChartTitle_Click(object sender, EventArgs e)
        {
            OnResetReportTitle();
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsEditRelationshipChartView));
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
            this.txtReportTitle.MinimumSize = new System.Drawing.Size(100, 48);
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
            this.buttonResetChartTitle.Image = Properties.Resources.publish_reset_charttitle;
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
        }

        #endregion
    }
}
