/*
 * Drives the options panel for the surname report: a toolbar strip tied to base-class actions, a
 * reset-title button, and two check boxes for sort-by-count and count-only-included. A check box
 * change writes the new value into the presenter's options and then redraws the report. UpdateUI
 * works the other way, copying saved options into the check boxes. The shared bInitializing flag
 * keeps those programmatic changes from echoing back into the presenter. The save button follows
 * the root work item's "BookMode" state, which is re-read on activation, on presenter change and
 * on each UI update.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.Common;
using FTM.UI.Common.Constants;
using FTM.Shared.Controls;

namespace FTM.UI.PublishModule.Views
{
    public class SurnameReportView : SelectedIndividualsReportView<SurnameReportOptions>
    {
        private System.ComponentModel.IContainer components;
        private ToolStripEx toolStripExChartOptionsStrip;
        private ToolStripButton toolStripButtonItemsToInclude;
        private ToolStripButton toolStripButtonFonts;
        private ToolStripButton toolStripButtonHeaderFooter;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonPageSetup;
        private ToolStripButton toolStripButtonSave;
        private CheckBox checkBoxSortBySurnameCount;
        private Button buttonResetChartTitle;
        private ToolStripButton toolStripButtonSaveSettings;
        private ToolStripButton toolStripButtonUseSettings;
        private ToolStripSeparator toolStripSeparator2;
        private CheckBox checkBoxCountOnlyIncInd;

        public SurnameReportView() : base()
        {
            // Raised before InitializeComponent so CheckedChanged events fired while resources are
            // applied are ignored by the handlers; the finally block clears it even if setup
            // throws.
            this.bInitializing = true;
            try
            {
                InitializeComponent();
                // Hands the strip and its buttons to the base class in a fixed order; the fifth
                // position is passed as null because this view has no control for it.
                InitToolStripEx(this.toolStripExChartOptionsStrip, this.toolStripButtonItemsToInclude,
                                this.toolStripButtonFonts, this.toolStripButtonPageSetup,
                                this.toolStripButtonSave, null, this.toolStripButtonHeaderFooter, this.toolStripButtonSaveSettings,
                                this.toolStripButtonUseSettings);

                //Tool tip for button
                this.toolTipResetReportTitle.SetToolTip(this.buttonResetChartTitle, global::FTM.UI.PublishModule.Properties.Resources.ResetReportTitle);
            }
            finally
            {
                this.bInitializing = false;
            }
        }

        public override void Activate()
        {
            // The "BookMode" entry must hold a boxed bool, otherwise the unboxing cast throws;
            // true disables saving, false enables it.
            if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"] == true)
            { //Reports aren't savable in Book Mode
                this.toolStripButtonSave.Enabled = false;
            }
            else
            { //Project pub mode
                this.toolStripButtonSave.Enabled = true;
            }

            // Base activation runs only after the save button state is settled.
            base.Activate();
        }

        /// <summary>
        /// ObjectBuilder creates a new presenter and injects it through this setter; the getter
        /// narrows the base presenter to SurnameReportViewPresenter.
        /// </summary>
        [CreateNew] // Dependency injection.
        public SurnameReportViewPresenter Presenter
        {
            protected get { return (SurnameReportViewPresenter)base.Presenter; }
            set { base.Presenter = value; }
        }

        protected override void OnPresenterChanged()
        {
            base.OnPresenterChanged();
            // Checked again here because BookMode is read through the presenter's work item, which
            // changes with the presenter.
            if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"] == true)
            { //Reports aren't savable in Book Mode
                this.toolStripButtonSave.Enabled = false;
            }
            else
            { //Project pub mode
                this.toolStripButtonSave.Enabled = true;
            }
        }
        #region Events (displayed on screen)

        private void toolStripButtonItemsToInclude_Click(object sender, System.EventArgs e)
        {
            OnSelectItemsToInclude();
        }

        private void toolStripButtonFonts_Click(object sender, System.EventArgs e)
        {
            OnSelectFonts();
        }

        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
        {
            OnChangeHeaderFooterOptions();
        }

        private void toolStripButtonPageSetup_Click(object sender, EventArgs e)
        {
            OnPageSetup();
        }

        private void toolStripButtonSave_Click(object sender, EventArgs e)
        {
            // The current title text is passed to the base save routine.
            OnSave(this.txtReportTitle.Text);
        }

        private void chkShowDivider_CheckedChanged(object sender, EventArgs e)
        {
            OnShowDivider();
        }

        private void checkBoxSortBySurnameCount_CheckedChanged(object sender, EventArgs e)
        {
            // Skipped while bInitializing is set or no presenter exists; the option is stored
            // before GenerateReport so the redraw uses the new value.
            if (this.Presenter != null && !bInitializing)
            {
                Presenter.SortBySurnameCountChanged(checkBoxSortBySurnameCount.Checked);
                //Redraw report with new option setting.
                GenerateReport();
            }
        }

        private void buttonResetChartTitle_Click(object sender, EventArgs e)
        {
            OnResetReportTitle();
        }


        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e)
        {
            OnSaveSettings();
        }

        private void toolStripButtonUseSettings_Click(object sender, EventArgs e)
        {
            OnUseSavedSettings();
        }

        private void checkBoxCountOnlyIncInd_CheckedChanged(object sender, EventArgs e)
        {
            // Same guard and order as the sort check box: store the option, then redraw.
            if (this.Presenter != null && !bInitializing)
            {
                Presenter.CountOnlyIncludedIndividualsChanged(checkBoxCountOnlyIncInd.Checked);
                //Redraw report with new option setting.
                GenerateReport();
            }
        }
        #endregion

        #region ReportView Members

        /// <summary>
        /// Expects a SurnameReportOptions; with any other type the as-cast yields null and reading
        /// its flags throws.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed")]
        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            // Held true while the check boxes are set so their CheckedChanged handlers neither
            // call the presenter nor regenerate; it is cleared before base.UpdateUI runs.
            this.bInitializing = true;
            if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"] == true)
            { //Reports aren't savable in Book Mode
                this.toolStripButtonSave.Enabled = false;
            }
            else
            { //Project pub mode
                this.toolStripButtonSave.Enabled = true;
            }
            var options = reportOptions as SurnameReportOptions;
            this.checkBoxCountOnlyIncInd.Checked = options.CountOnlyIncludedIndividuals;
            this.checkBoxSortBySurnameCount.Checked = options.SortBySurnameCount;
            this.bInitializing = false;

            base.UpdateUI(reportOptions);
        }
        #endregion ReportView Members

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the toolbar strip and the view's own controls, applies localized resources to
        /// them and to inherited controls, and wires the click and CheckedChanged handlers. Radio
        /// button Tags hold format strings with a {0} slot. Each SetChildIndex(…, 0) call moves a
        /// control to the front, so the last one called, checkBoxCountOnlyIncInd, ends up topmost.
        /// </summary>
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
    }
}
