/*
 * Lays out a report-options panel whose toolbar buttons, divider checkbox and title-reset button
 * each forward a click to an inherited handler on the selected-individuals report view base. The
 * constructor builds the controls, hands the toolbar buttons to InitToolStripEx and sets the reset
 * tooltip while bInitializing is true, clearing it in a finally block so the flag ends false even
 * if a step throws. The object builder fills the Presenter property, which links the presenter
 * back to this view and gives the watermark control the presenter's work item. Both that setter
 * and Activate read the root work item's BookMode state to enable or disable the save button.
 */
using System;
using System.Windows.Forms;
using FTM.UI.PublishModule.Views;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.UI.PublishModule
{
    /// <summary>
    /// Summary description for PublishDetailsEditCustomReportView.
    /// </summary>
    [SmartPart]
    public class PublishDetailsEditCustomReportView : SelectedIndividualsReportView<Models.ReportOptions.SelectedIndividualReportOptions>
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Toolbar items stay null until the constructor runs InitializeComponent, which creates
        /// them and adds them to toolStripExChartOptionsStrip.
        /// </summary>
        protected FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
        protected System.Windows.Forms.ToolStripButton toolStripButtonItemsToInclude;
        protected System.Windows.Forms.ToolStripButton toolStripButtonFonts;
        protected System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        protected System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
        protected System.Windows.Forms.ToolStripButton toolStripButtonSaveSettings;
        protected System.Windows.Forms.ToolStripButton toolStripButtonSaveChart;
        protected System.Windows.Forms.ToolStripSeparator toolStripSeparator2;

        public PublishDetailsEditCustomReportView()
            : base()
        {
            bInitializing = true;

            try
            {
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();
                // InitToolStripEx takes the buttons by position, so the order matters; the fifth
                // slot gets null, and header/footer, save-settings and use-settings fill the last
                // three.
                InitToolStripEx(toolStripExChartOptionsStrip,
                                toolStripButtonItemsToInclude,
                                toolStripButtonFonts,
                                toolStripButtonPageSetup,
                                toolStripButtonSaveChart,
                                null,
                                toolStripButtonHeaderFooter,
                                toolStripButtonSaveSettings,
                                toolStripButtonUseSettings);
                // The reset button's tooltip text comes from the module's resource strings, not
                // from the designer resources.
                toolTipResetReportTitle.SetToolTip(this.buttonResetChartTitle, FTM.UI.PublishModule.Properties.Resources.ResetReportTitle);
            }
            finally
            {
                bInitializing = false;
            }
        }

        //
        // Activate - view activated
        //
        public override void Activate()
        {
            //
            // Book Mode coming into play - disable save button if activated view is in bookmode
            //
            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                // In book mode the save-chart button is disabled; the unboxing cast throws if the
                // BookMode entry is missing or not a bool.
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }

            // Base activation runs only after the save button's state is set.
            base.Activate();
        }

        /// <summary>
        /// CreateNew makes the object builder build a fresh presenter and pass it through this
        /// write-only setter.
        /// </summary>
        [CreateNew]
        public FTM.UI.PublishModule.Views.PublishDetailsEditCustomReportView.CustomReportViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                // The presenter sees this view only through IBaseReportView.
                _presenter.View = this as IBaseReportView;
                // The watermark control shares the presenter's work item, so this must follow the
                // presenter assignment above.
                watermarkControl.WorkItem = _presenter.WorkItem;

                //
                // Book Mode coming into play - disable save button if activated view is in bookmode
                //
                if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"])
                {
                    toolStripButtonSaveChart.Enabled = false;
                }
                else
                {
                    toolStripButtonSaveChart.Enabled = true;
                }

            }
        }

        private void toolStripButtonFonts_Click(object sender, System.EventArgs e)
        {
            OnSelectFonts();
        }

        private void toolStripButtonPageSetup_Click(object sender, System.EventArgs e)
        {
            this.OnPageSetup();
        }

        private void toolStripButtonSaveChart_Click(object sender, System.EventArgs e)
        {
            // Saving passes the current report title text to the base OnSave.
            OnSave(txtReportTitle.Text);
        }

        private void chkShowDivider_CheckedChanged(object sender, System.EventArgs e)
        {
            this.OnShowDivider();
        }

        private void toolStripButtonItemsToInclude_Click(object sender, System.EventArgs e)
        {
            this.OnSelectItemsToInclude();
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

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only when disposing is true; base disposal runs in
            // both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsEditCustomReportView));
            this.toolStripExChartOptionsStrip = new FTM.Shared.Controls.ToolStripEx();
            this.toolStripButtonItemsToInclude = new System.Windows.Forms.ToolStripButton();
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
            this.rbtnImmediateFamily.Checked = true;
            this.rbtnImmediateFamily.TabStop = true;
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
            this.rbtnPersonList.Tag = "&All Individuals: {0}";
            this.rbtnPersonList.UseVisualStyleBackColor = true;
            // 
            // rbtnFilterList
            // 
            resources.ApplyResources(this.rbtnFilterList, "rbtnFilterList");
            this.rbtnFilterList.Tag = "Sele&cted individuals:  {0}";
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
            this.toolStripButtonItemsToInclude,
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
            // toolStripButtonItemsToInclude
            // 
            this.toolStripButtonItemsToInclude.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonItemsToInclude, "toolStripButtonItemsToInclude");
            this.toolStripButtonItemsToInclude.Name = "toolStripButtonItemsToInclude";
            this.toolStripButtonItemsToInclude.Click += new System.EventHandler(this.toolStripButtonItemsToInclude_Click);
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
            // PublishDetailsEditCustomReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.buttonResetChartTitle);
            this.Controls.Add(this.rbtnExtendedFamily);
            this.Controls.Add(this.rbtnImmediateFamily);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelIndToInclude);
            this.Controls.Add(this.btnFilter);
            this.Controls.Add(this.rbtnFilterList);
            this.Controls.Add(this.btnRestart);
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
            this.Name = "PublishDetailsEditCustomReportView";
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
            this.Controls.SetChildIndex(this.btnRestart, 0);
            this.Controls.SetChildIndex(this.rbtnFilterList, 0);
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

        /// <summary>
        /// These controls are built in InitializeComponent; toolStripButtonHeaderFooter and
        /// toolStripButtonUseSettings are also passed to InitToolStripEx by the constructor.
        /// </summary>
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolStripButton toolStripButtonHeaderFooter;
        private System.Windows.Forms.Button buttonResetChartTitle;
        private ToolStripButton toolStripButtonUseSettings;
    }
}
