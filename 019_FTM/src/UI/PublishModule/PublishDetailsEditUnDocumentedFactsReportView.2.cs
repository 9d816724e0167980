/*
 * A designer-built options panel for the undocumented-facts report. It adds a preferred-facts-only
 * checkbox, a reset-title button and a toolbar to the inherited selected-individuals report view.
 * The presenter arrives through an injected property setter, which links it to the view and sets
 * up the watermark control. UpdateUI and LoadReport copy the PreferredFactsOnly option into the
 * checkbox while bInitializing is set. Edits by the user go back to the presenter and regenerate
 * the report. The save button is disabled whenever the root work item's "BookMode" state is true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using FTM.Shared.Controls;
using FTM.UI.PublishModule.Views;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;

namespace FTM.UI.PublishModule
{
    [SmartPart]
    public class PublishDetailsEditUnDocumentedFactsReportView : SelectedIndividualsReportView
    {
        private IContainer components;
        private ToolStripEx toolStripExChartOptionsStrip;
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

        #region CTORs
        public PublishDetailsEditUnDocumentedFactsReportView()
        {
            // The flag stops CheckedChanged events raised while controls are built from
            // regenerating the report; the finally clears it even if setup throws.
            bInitializing = true;
            try
            {

                InitializeComponent();
                InitToolStripEx(toolStripExChartOptionsStrip, null,
                    toolStripButtonFonts, toolStripButtonPageSetup, toolStripButtonSaveChart, null, toolStripButtonHeaderFooter, toolStripButtonSaveSettings, toolStripButtonUseSettings);

                toolTipResetReportTitle.SetToolTip(buttonResetChartTitle, Resources.ResetReportTitle);

            }
            finally
            {
                bInitializing = false;
            }
        }
        #endregion

        #region ReportView Members
        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            bInitializing = true;
            // The "as" cast gives null for any other options type, and in that case the checkbox
            // keeps its current value.
            UnDocumentedFactsReportOptions gfroptions = reportOptions as UnDocumentedFactsReportOptions;
            if (gfroptions != null)
            {
                chkPreferredFactsOnly.Checked = gfroptions.PreferredFactsOnly;
            }

            // The "BookMode" entry must hold a boxed bool for this unboxing cast to succeed. The
            // Activate method and the Presenter setter repeat the same check.
            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }
            // The base update runs while the flag is still set, so checkbox changes it causes
            // don't trigger generation.
            base.UpdateUI(reportOptions);
            bInitializing = false;
        }
        #endregion

        #region Control overrides
        protected override void LoadReport()
        {
            bInitializing = true;
            // The options are cast with "as", and the next line reads them without a null check.
            UnDocumentedFactsReportOptions ropt = _presenter.ReportOptions as UnDocumentedFactsReportOptions;
            chkPreferredFactsOnly.Checked = ropt.PreferredFactsOnly;
            base.LoadReport();
            bInitializing = false;
        }

        public override void Activate()
        {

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

        /// <summary>
        /// ObjectBuilder's CreateNew attribute makes the builder create a new presenter and assign
        /// it through this setter.
        /// </summary>
        [CreateNew]
        public UnDocumentedFactsReportViewPresenter Presenter
        {
            set
            {
                // The link runs both ways: the view keeps the presenter, and the presenter's View
                // points back to this view.
                _presenter = value;
                _presenter.View = this;
                watermarkControl.WorkItem = _presenter.WorkItem;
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

        /// <summary>
        /// The checkbox can change before a presenter is set, and the null check ignores that case.
        /// After pushing the new value to the presenter, the report is regenerated only for user
        /// edits, not while options are being loaded.
        /// </summary>
        private void chkPreferredFactsOnly_CheckedChanged(object sender, EventArgs e)
        {
            if (_presenter != null)
            {
                ((UnDocumentedFactsReportViewPresenter)_presenter).PreferredFactsOnly(chkPreferredFactsOnly.Checked);
                if (!bInitializing) this.GenerateReport();
            }
        }

        #region Events
        private void chkShowDivider_CheckedChanged(object sender, EventArgs e)
        {
            OnShowDivider();
        }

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
            // Saving passes the report title as it is currently typed.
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

        private void buttonResetChartTitle_Click(object sender, EventArgs e)
        {
            OnResetReportTitle();
        }

        #endregion

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each SetChildIndex(x, 0) call moves x to the front. In this order, chkPreferredFactsOnly
        /// ends up in front of every control listed, and labelChartTitle ends up behind them.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PublishDetailsEditUnDocumentedFactsReportView));
            this.toolStripExChartOptionsStrip = new ToolStripEx();
            this.toolStripButtonFonts = new ToolStripButton();
            this.toolStripButtonHeaderFooter = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButtonPageSetup = new ToolStripButton();
            this.toolStripButtonSaveSettings = new ToolStripButton();
            this.toolStripButtonUseSettings = new ToolStripButton();
            this.toolStripButtonSaveChart = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.label2 = new Label();
            this.buttonResetChartTitle = new Button();
            this.chkPreferredFactsOnly = new CheckBox();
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
            this.chkShowDivider.CheckState = CheckState.Checked;
            this.chkShowDivider.UseVisualStyleBackColor = true;
            this.chkShowDivider.CheckedChanged += new EventHandler(this.chkShowDivider_CheckedChanged);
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
            this.txtReportTitle.MinimumSize = new Size(100, 48);
            // 
            // toolStripExChartOptionsStrip
            // 
            this.toolStripExChartOptionsStrip.ClickThrough = false;
            this.toolStripExChartOptionsStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripExChartOptionsStrip.Items.AddRange(new ToolStripItem[] {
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
            this.toolStripButtonFonts.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonFonts, "toolStripButtonFonts");
            this.toolStripButtonFonts.Name = "toolStripButtonFonts";
            this.toolStripButtonFonts.Click += new EventHandler(this.toolStripButtonFonts_Click);
            // 
            // toolStripButtonHeaderFooter
            // 
            this.toolStripButtonHeaderFooter.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHeaderFooter, "toolStripButtonHeaderFooter");
            this.toolStripButtonHeaderFooter.Name = "toolStripButtonHeaderFooter";
            this.toolStripButtonHeaderFooter.Click += new EventHandler(this.toolStripButtonHeaderFooter_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonPageSetup
            // 
            this.toolStripButtonPageSetup.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPageSetup, "toolStripButtonPageSetup");
            this.toolStripButtonPageSetup.Name = "toolStripButtonPageSetup";
            this.toolStripButtonPageSetup.Click += new EventHandler(this.toolStripButtonPageSetup_Click);
            // 
            // toolStripButtonSaveSettings
            // 
            this.toolStripButtonSaveSettings.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSaveSettings, "toolStripButtonSaveSettings");
            this.toolStripButtonSaveSettings.Name = "toolStripButtonSaveSettings";
            this.toolStripButtonSaveSettings.Click += new EventHandler(this.toolStripButtonSaveSettings_Click);
            // 
            // toolStripButtonUseSettings
            // 
            this.toolStripButtonUseSettings.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonUseSettings, "toolStripButtonUseSettings");
            this.toolStripButtonUseSettings.Name = "toolStripButtonUseSettings";
            this.toolStripButtonUseSettings.Click += new EventHandler(this.toolStripButtonUseSettings_Click);
            // 
            // toolStripButtonSaveChart
            // 
            this.toolStripButtonSaveChart.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSaveChart, "toolStripButtonSaveChart");
            this.toolStripButtonSaveChart.Name = "toolStripButtonSaveChart";
            this.toolStripButtonSaveChart.Click += new EventHandler(this.toolStripButtonSaveChart_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BorderStyle = BorderStyle.Fixed3D;
            this.label2.Name = "label2";
            // 
            // buttonResetChartTitle
            // 
            resources.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
            this.buttonResetChartTitle.Image = Resources.publish_reset_charttitle;
            this.buttonResetChartTitle.Name = "buttonResetChartTitle";
            this.buttonResetChartTitle.UseVisualStyleBackColor = true;
            this.buttonResetChartTitle.Click += new EventHandler(this.buttonResetChartTitle_Click);
            // 
            // chkPreferredFactsOnly
            // 
            resources.ApplyResources(this.chkPreferredFactsOnly, "chkPreferredFactsOnly");
            this.chkPreferredFactsOnly.Name = "chkPreferredFactsOnly";
            this.chkPreferredFactsOnly.UseVisualStyleBackColor = true;
            this.chkPreferredFactsOnly.CheckedChanged += new EventHandler(this.chkPreferredFactsOnly_CheckedChanged);
            // 
            // PublishDetailsEditUnDocumentedFactsReportView
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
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
            this.MinimumSize = new Size(150, 350);
            this.Name = "PublishDetailsEditUnDocumentedFactsReportView";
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
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }
}
