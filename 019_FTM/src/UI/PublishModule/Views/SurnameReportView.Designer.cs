namespace FTM.UI.PublishModule.Views
{
    using System;
    using System.Windows.Forms;
    using FTM.Charting.Shared.Models;
    using FTM.Shared.Controls;
    using FTM.UI.PublishModule.Reports;

    /// <summary>
    /// Report View for Surname Report
    /// </summary>
    public class SurnameReportView : SelectedIndividualsReportView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region ToolBar Stuff

        private ToolStripEx toolStripExChartOptionsStrip;
        private ToolStripButton toolStripButtonItemsToInclude;
        private ToolStripButton toolStripButtonFonts;
        private ToolStripButton toolStripButtonHeaderFooter;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonPageSetup;
        private ToolStripButton toolStripButtonSave;
        #endregion ToolBar stuff

        private CheckBox checkBoxSortBySurnameCount;
        private Button buttonResetChartTitle;

        #region Constructors and Destructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public SurnameReportView()
        {
            this.bInitializing = true;
            try
            {
                this.InitializeComponent();

                // add the tool bar buttons to the base so they can be toggled visible or not depending on the report type
                this.InitToolStripEx(
                    this.toolStripExChartOptionsStrip,
                    this.toolStripButtonItemsToInclude,
                    this.toolStripButtonFonts,
                    this.toolStripButtonPageSetup,
                    this.toolStripButtonSave,
                    null,
                    this.toolStripButtonHeaderFooter,
                    this.toolStripButtonSaveSettings,
                    this.toolStripButtonUseSettings);

                this.toolTipResetReportTitle.SetToolTip(this.buttonResetChartTitle, global::FTM.UI.PublishModule.Properties.Resources.ResetReportTitle);
            }
            finally
            {
                this.bInitializing = false;
            }
        }
        #endregion Constructors and Destructors

        #region Overrides

        /// <summary>
        /// Overriden version is needed for enabling/disabling toolbar Save Icon for Read only databases
        /// </summary>
        public override void Activate()
        {
            if ((bool)this._presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                this.toolStripButtonSave.Enabled = false;
            }
            else
            {
                this.toolStripButtonSave.Enabled = true;
            }

            base.Activate();
        }

        /// <summary>
        /// Sets the presenter. Most of this is in the base class now /// CreateNewAttribute
        /// </summary>
        /// <value>The presenter.</value>
        [Microsoft.Practices.ObjectBuilder.CreateNew]
        public SurnameReportViewPresenter Presenter
        {
            set
            {
                this._presenter = value;
                this._presenter.View = this;
                this.watermarkControl.WorkItem = this._presenter.WorkItem;
                if ((bool)this._presenter.WorkItem.RootWorkItem.State["BookMode"])
                {
                    this.toolStripButtonSave.Enabled = false;
                }
                else
                {
                    this.toolStripButtonSave.Enabled = true;
                }
            }
        }
        #endregion Overrides

        #region ToolBar Callback Methods

        /// <summary>
        /// Callback for selecting items to include on the chart
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void toolStripButtonItemsToInclude_Click(object sender, EventArgs e)
        {
            this.OnSelectItemsToInclude();
        }

        /// <summary>
        /// Callback for Editing the Report Fonts
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void toolStripButtonFonts_Click(object sender, EventArgs e)
        {
            this.OnSelectFonts();
        }

        /// <summary>
        /// Callback for Editing the Report header/footer
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
        {
            this.OnChangeHeaderFooterOptions();
        }

        /// <summary>
        /// Callback for Editing the PageSetup
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void toolStripButtonPageSetup_Click(object sender, EventArgs e)
        {
            this.OnPageSetup();
        }

        /// <summary>
        /// Callback for Saving the Surname Report
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void toolStripButtonSave_Click(object sender, EventArgs e)
        {
            this.OnSave(this.txtReportTitle.Text);
        }
        #endregion ToolBar Callback Methods

        #region UI Callback Methods

        /// <summary>
        /// Callback for Showing Divider
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void chkShowDivider_CheckedChanged(object sender, EventArgs e)
        {
            this.OnShowDivider();
        }

        /// <summary>
        /// Checkbox toggel callback
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void checkBoxSortBySurnameCount_CheckedChanged(object sender, EventArgs e)
        {
            if (this._presenter != null && !this.bInitializing)
            {
                (this._presenter as SurnameReportViewPresenter).SortBySurnameCountChanged(this.checkBoxSortBySurnameCount.Checked);

                this.GenerateReport();
            }
        }

        /// <summary>
        /// Callback for clearing the CustomChartTitle 
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void buttonResetChartTitle_Click(object sender, EventArgs e)
        {
            this.OnResetReportTitle();
        }

        /// <summary>
        /// Callback for Save Settings 
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e)
        {
            this.OnSaveSettings();
        }

        /// <summary>
        /// Callback for Use Settings 
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void toolStripButtonUseSettings_Click(object sender, EventArgs e)
        {
            this.OnUseSavedSettings();
        }
        #endregion UI Callback Methods

        #region Helper Methods

        #region Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; 
        /// otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        /// <remarks>
        /// Designer generated, alter manually with Resource editor as little as possible
        /// </remarks>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SurnameReportView));
            this.toolStripExChartOptionsStrip = new FTM.Shared.Controls.ToolStripEx();
            this.toolStripButtonItemsToInclude = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFonts = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHeaderFooter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPageSetup = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonUseSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.checkBoxSortBySurnameCount = new System.Windows.Forms.CheckBox();
            this.buttonResetChartTitle = new System.Windows.Forms.Button();
            this.checkBoxCountOnlyIncInd = new System.Windows.Forms.CheckBox();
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
            this.rbtnImmediateFamily.TabStop = true;
            this.rbtnImmediateFamily.Tag = "I&mmediate family: {0}";
            // 
            // rbtnExtendedFamily
            // 
            resources.ApplyResources(this.rbtnExtendedFamily, "rbtnExtendedFamily");
            // 
            // rbtnPersonList
            // 
            resources.ApplyResources(this.rbtnPersonList, "rbtnPersonList");
            this.rbtnPersonList.Tag = "&All Individuals: {0}";
            // 
            // rbtnFilterList
            // 
            resources.ApplyResources(this.rbtnFilterList, "rbtnFilterList");
            this.rbtnFilterList.Tag = "Sele&cted individuals:  {0}";
            // 
            // btnFilter
            // 
            resources.ApplyResources(this.btnFilter, "btnFilter");
            this.btnFilter.UseVisualStyleBackColor = true;
            // 
            // chkShowDivider
            // 
            resources.ApplyResources(this.chkShowDivider, "chkShowDivider");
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
            // labelDivider
            // 
            resources.ApplyResources(this.labelDivider, "labelDivider");
            this.labelDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            // 
            // chkPreparerInfo
            // 
            resources.ApplyResources(this.chkPreparerInfo, "chkPreparerInfo");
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
            this.toolStripButtonSave,
            this.toolStripSeparator2});
            resources.ApplyResources(this.toolStripExChartOptionsStrip, "toolStripExChartOptionsStrip");
            this.toolStripExChartOptionsStrip.Name = "toolStripExChartOptionsStrip";
            this.toolStripExChartOptionsStrip.SuppressHighlighting = true;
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
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSave, "toolStripButtonSave");
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Click += new System.EventHandler(this.toolStripButtonSave_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // checkBoxSortBySurnameCount
            // 
            resources.ApplyResources(this.checkBoxSortBySurnameCount, "checkBoxSortBySurnameCount");
            this.checkBoxSortBySurnameCount.Name = "checkBoxSortBySurnameCount";
            this.checkBoxSortBySurnameCount.UseVisualStyleBackColor = true;
            this.checkBoxSortBySurnameCount.CheckedChanged += new System.EventHandler(this.checkBoxSortBySurnameCount_CheckedChanged);
            // 
            // buttonResetChartTitle
            // 
            resources.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
            this.buttonResetChartTitle.Image = global::FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
            this.buttonResetChartTitle.Name = "buttonResetChartTitle";
            this.buttonResetChartTitle.UseVisualStyleBackColor = true;
            this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);
            // 
            // checkBoxCountOnlyIncInd
            // 
            resources.ApplyResources(this.checkBoxCountOnlyIncInd, "checkBoxCountOnlyIncInd");
            this.checkBoxCountOnlyIncInd.Name = "checkBoxCountOnlyIncInd";
            this.checkBoxCountOnlyIncInd.UseVisualStyleBackColor = true;
            this.checkBoxCountOnlyIncInd.CheckedChanged += new System.EventHandler(this.checkBoxCountOnlyIncInd_CheckedChanged);
            // 
            // SurnameReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.checkBoxCountOnlyIncInd);
            this.Controls.Add(this.buttonResetChartTitle);
            this.Controls.Add(this.labelChartTitle);
            this.Controls.Add(this.toolStripExChartOptionsStrip);
            this.Controls.Add(this.labelBackground);
            this.Controls.Add(this.checkBoxSortBySurnameCount);
            this.Controls.Add(this.txtReportTitle);
            this.Controls.Add(this.chkPreparerInfo);
            this.Controls.Add(this.chkShowDivider);
            this.Controls.Add(this.rbtnPersonList);
            this.Controls.Add(this.rbtnFilterList);
            this.Controls.Add(this.labelIndToInclude);
            this.Controls.Add(this.formCreator);
            this.Controls.Add(this.watermarkControl);
            this.Controls.Add(this.rbtnExtendedFamily);
            this.Controls.Add(this.rbtnImmediateFamily);
            this.Controls.Add(this.btnFilter);
            this.Controls.Add(this.labelDivider);
            this.Controls.Add(this.btnRestart);
            this.MinimumSize = new System.Drawing.Size(150, 350);
            this.Name = "SurnameReportView";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.btnRestart, 0);
            this.Controls.SetChildIndex(this.labelDivider, 0);
            this.Controls.SetChildIndex(this.btnFilter, 0);
            this.Controls.SetChildIndex(this.rbtnImmediateFamily, 0);
            this.Controls.SetChildIndex(this.rbtnExtendedFamily, 0);
            this.Controls.SetChildIndex(this.watermarkControl, 0);
            this.Controls.SetChildIndex(this.formCreator, 0);
            this.Controls.SetChildIndex(this.labelIndToInclude, 0);
            this.Controls.SetChildIndex(this.rbtnFilterList, 0);
            this.Controls.SetChildIndex(this.rbtnPersonList, 0);
            this.Controls.SetChildIndex(this.chkShowDivider, 0);
            this.Controls.SetChildIndex(this.chkPreparerInfo, 0);
            this.Controls.SetChildIndex(this.txtReportTitle, 0);
            this.Controls.SetChildIndex(this.checkBoxSortBySurnameCount, 0);
            this.Controls.SetChildIndex(this.labelBackground, 0);
            this.Controls.SetChildIndex(this.toolStripExChartOptionsStrip, 0);
            this.Controls.SetChildIndex(this.labelChartTitle, 0);
            this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
            this.Controls.SetChildIndex(this.checkBoxCountOnlyIncInd, 0);
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Designer generated code.

        private ToolStripSeparator toolStripSeparator2;

        private ToolStripButton toolStripButtonSaveSettings;

        private ToolStripButton toolStripButtonUseSettings;

        private CheckBox checkBoxCountOnlyIncInd;
        #endregion Helper Methods

        #region Update UI Methods
        /// <summary>
        /// UI Code for updating the options panel and any other UI object
        /// </summary>
        /// <param name="reportOptions">New report options</param>
        public override void UpdateUI(FTM.UI.PublishModule.Models.ReportOptions.BaseReportOptions reportOptions)
        {
            this.bInitializing = true;

            if ((bool)this._presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                this.toolStripButtonSave.Enabled = false;
            }
            else
            {
                this.toolStripButtonSave.Enabled = true;
            }

            FTM.UI.PublishModule.Models.ReportOptions.SurnameReportOptions selectedIndOptions = reportOptions as FTM.UI.PublishModule.Models.ReportOptions.SurnameReportOptions;

            this.checkBoxCountOnlyIncInd.Checked = selectedIndOptions.CountOnlyIncludedIndividuals;
            this.checkBoxSortBySurnameCount.Checked = selectedIndOptions.SortBySurnameCount;

            this.bInitializing = false;

            base.UpdateUI(reportOptions);
        }
        #endregion Update UI Methods

        /// <summary>
        /// UI for toggeling whether only included individuals are counted
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void checkBoxCountOnlyIncInd_CheckedChanged(object sender, EventArgs e)
        {
            if (this._presenter != null && !this.bInitializing)
            {
                (this._presenter as SurnameReportViewPresenter).CountOnlyIncludedIndividualsChanged(this.checkBoxCountOnlyIncInd.Checked);

                this.GenerateReport();
            }
        }
    }
}
