/*
 * Options panel for the kinship report, built on a base view that shares the selected-individuals
 * controls, the presenter field and the bInitializing flag. Each option checkbox handler passes
 * its new value to the presenter and then regenerates the report, unless bInitializing is set.
 * UpdateUI and LoadReport copy stored options into the checkboxes with the flag raised. The
 * handlers they trigger therefore only sync the presenter, and the report is regenerated at most
 * by the base methods. Toolbar buttons forward to base-class actions, and the save button is
 * disabled while the root work item's "BookMode" state is true.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using pum = FTM.UI.PublishModule;
using Properties = FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Models.ReportOptions;




namespace FTM.UI.PublishModule
{
    [SmartPart]
    public class PublishDetailsEditKinshipReportView : FTM.UI.PublishModule.Views.SelectedIndividualsReportView<KinshipReportOptions>
    {
        private System.ComponentModel.IContainer components;
        private FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveSettings;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveChart;
        private System.Windows.Forms.ToolStripButton toolStripButtonFonts;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkShowCivilCanon;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Label label2;
        private CheckBox chkShowUnrelated;
        private CheckBox chkShowAKA;
        private CheckBox chkShowAlternates;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private ToolStripButton toolStripButtonHeaderFooter;
        private CheckBox checkBoxSortByKinship;
        private Button buttonResetChartTitle;
        private ToolStripButton toolStripButtonUseSettings;

        public PublishDetailsEditKinshipReportView()
        {
            // Raised for the whole constructor so that CheckedChanged events fired while controls
            // are built cannot trigger GenerateReport; the finally block clears it even if setup
            // throws.
            bInitializing = true;

            try
            {
                InitializeComponent();

                // The toolbar buttons go to the base helper in positional order, with null in two
                // positions.
                InitToolStripEx(toolStripExChartOptionsStrip, null, toolStripButtonFonts, toolStripButtonPageSetup, toolStripButtonSaveChart, null, toolStripButtonHeaderFooter, toolStripButtonSaveSettings, toolStripButtonUseSettings);
                // The tooltip text comes from resources at run time rather than from the designer
                // file.
                toolTipResetReportTitle.SetToolTip(buttonResetChartTitle, Properties.Resources.ResetReportTitle);
            }
            finally 
            {
                bInitializing = false;
            }
        }

        public override void Activate()
        {
            // The root work item must hold a bool under "BookMode". Casting a missing entry to
            // bool throws, so this precondition holds for Activate and UpdateUI alike.
            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                this.toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                this.toolStripButtonSaveChart.Enabled = true;
            }

            // Button state is set before the base activation runs.
            base.Activate();
        }

        [CreateNew]
        public FTM.UI.PublishModule.Views.PublishDetailsEditKinshipReportView.KinshipReportViewPresenter Presenter
        {
            set
            {
                // Filled by ObjectBuilder through CreateNew. The view links itself back and gives
                // the watermark control the same WorkItem, so both share one context.
                this._presenter = value;
                this._presenter.View = this;
                this.watermarkControl.WorkItem = this._presenter.WorkItem;
            }
        }

        private void chkShowCivilCanon_CheckedChanged(object sender, EventArgs e)
        {
            // Events can arrive before the presenter is injected; they are ignored until then.
            if (this._presenter != null)
            {
                (this._presenter as FTM.UI.PublishModule.Views.PublishDetailsEditKinshipReportView.KinshipReportViewPresenter).CivilCanonChanged(this.chkShowCivilCanon.Checked);
                // The presenter is updated even during initialization so options stay in step;
                // only regeneration is skipped.
                if (!bInitializing)
                {
                    this.GenerateReport();
                }
            }
        }

        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            bInitializing = true;

            // The `as` cast yields null for any other options type, and the next line would then
            // throw, so callers must pass KinshipReportOptions.
            KinshipReportOptions reportOptions2 = reportOptions as KinshipReportOptions;

            this.chkShowUnrelated.Checked = reportOptions2.ShowUnrelatedIndividuals;
            this.chkShowCivilCanon.Checked = reportOptions2.ShowCivilCanon;
            this.chkShowAKA.Checked = reportOptions2.ShowAKA;
            this.chkShowAlternates.Checked = reportOptions2.ShowMultiple;
            // Each assignment raises its CheckedChanged handler, which forwards the value to the
            // presenter while bInitializing suppresses GenerateReport.
            this.checkBoxSortByKinship.Checked = reportOptions2.SortByKinship;

            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                this.toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                this.toolStripButtonSaveChart.Enabled = true;
            }

            // The base update runs while the flag is still raised, so control changes it makes do
            // not regenerate either.
            base.UpdateUI(reportOptions);

            bInitializing = false;
        }

        protected override void LoadReport()
        {
            bInitializing = true;

            // Only the unrelated, civil/canon and AKA boxes are restored here; the alternates and
            // sort boxes keep their current state.
            KinshipReportOptions reportOptions = _presenter.ReportOptions as KinshipReportOptions;

            this.chkShowUnrelated.Checked = reportOptions.ShowUnrelatedIndividuals;
            this.chkShowCivilCanon.Checked = reportOptions.ShowCivilCanon;
            this.chkShowAKA.Checked = reportOptions.ShowAKA;

            base.LoadReport();

            bInitializing = false;
        }

        private void chkShowUnrelated_CheckedChanged(object sender, EventArgs e)
        {
            if (this._presenter != null)
            {
                (this._presenter as FTM.UI.PublishModule.Views.PublishDetailsEditKinshipReportView.KinshipReportViewPresenter).ShowUnrelatedChanged(this.chkShowUnrelated.Checked);
                if (!bInitializing)
                {
                    this.GenerateReport();
                }
            }
        }

        private void chkShowAKA_CheckedChanged(object sender, EventArgs e)
        {
            if (this._presenter != null)
            {
                (this._presenter as FTM.UI.PublishModule.Views.PublishDetailsEditKinshipReportView.KinshipReportViewPresenter).ShowAKAChanged(this.chkShowAKA.Checked);
                if (!bInitializing)
                {
                    this.GenerateReport();
                }
            }
        }

        private void toolStripButtonFonts_Click(object sender, EventArgs e)
        {
            this.OnSelectFonts();
        }

        private void toolStripButtonPageSetup_Click(object sender, EventArgs e)
        {
            this.OnPageSetup();
        }

        private void toolStripButtonSaveChart_Click(object sender, EventArgs e)
        {
            // The current report title text is passed to the base save.
            this.OnSave(this.txtReportTitle.Text);
        }

        private void chkShowDivider_CheckedChanged(object sender, EventArgs e)
        {
            this.OnShowDivider();
        }

        /// <summary>
        /// Display a prompt asking the user if they understand the performance impact of preparing multiple individuals.
        /// </summary>
        private void chkShowAlternates_CheckedChanged(object sender, EventArgs e)
        {
            // The prompt appears only when the box is being checked and the stored setting asks
            // for it. For example, checking the box and pressing Cancel sets Checked to false
            // here, which re-enters this handler. That inner call skips the prompt, sends false to
            // the presenter and may regenerate. The outer call then sends false again, and
            // bCancelled stops a second regeneration.
            if (_presenter != null)
            {
                bool bCancelled = false;

                if (this.chkShowAlternates.Checked && pum.Properties.Settings.Default.KinshipReport_PromptForMultiple)
                {
                    using (KinshipPerformancePromptDialog dlg = new KinshipPerformancePromptDialog())
                    {
                        dlg.PromptAgain = Properties.Settings.Default.KinshipReport_PromptForMultiple;
                        DialogResult dr = dlg.ShowDialog();

                        if (dr == DialogResult.Cancel)
                        {
                            bCancelled = true;
                            this.chkShowAlternates.Checked = false;
                        }

                        // The dialog's PromptAgain choice is written back whether the user
                        // accepted or cancelled.
                        Properties.Settings.Default.KinshipReport_PromptForMultiple = dlg.PromptAgain;
                    }
                }

                (this._presenter as FTM.UI.PublishModule.Views.PublishDetailsEditKinshipReportView.KinshipReportViewPresenter).ShowAlternatesChanged(this.chkShowAlternates.Checked);
                // A cancelled prompt never regenerates from this outer call.
                if (!bInitializing && !bCancelled)
                    this.GenerateReport();
            }
        }

        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
        {
            this.OnChangeHeaderFooterOptions();
        }

        private void checkBoxSortByKinship_CheckedChanged(object sender, EventArgs e)
        {
            if (this._presenter != null)
            {
                (this._presenter as FTM.UI.PublishModule.Views.PublishDetailsEditKinshipReportView.KinshipReportViewPresenter).SortByKinshipChanged(this.checkBoxSortByKinship.Checked);
                if (!bInitializing)
                    this.GenerateReport();
            }
        }

        private void buttonResetChartTitle_Click(object sender, EventArgs e)
        {
            this.OnResetReportTitle();
        }

        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e)
        {
            this.OnSaveSettings();
        }

        private void toolStripButtonUseSettings_Click(object sender, EventArgs e)
        {
            this.OnUseSavedSettings();
        }

        /// <summary>
        /// Immediate family excludes unrelated people. Unchecking the box fires its own handler,
        /// which updates the presenter and may regenerate before the box is disabled. Any other
        /// selection re-enables the box but leaves it unchecked.
        /// </summary>
        private void rbtnImmediateFamily_CheckedChanged_1(object sender, EventArgs e)
        {
            if (rbtnImmediateFamily.Checked)
            {
                chkShowUnrelated.Checked = false;
                chkShowUnrelated.Enabled = false;
            }
            else
            {
                chkShowUnrelated.Enabled = true;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components is null when nothing was added to the container, hence the check before
            // disposing it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The base class then releases the controls it owns.
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsEditKinshipReportView));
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
            this.chkShowCivilCanon = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkShowUnrelated = new System.Windows.Forms.CheckBox();
            this.chkShowAKA = new System.Windows.Forms.CheckBox();
            this.chkShowAlternates = new System.Windows.Forms.CheckBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.checkBoxSortByKinship = new System.Windows.Forms.CheckBox();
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
            this.rbtnImmediateFamily.CheckedChanged += new System.EventHandler(this.rbtnImmediateFamily_CheckedChanged_1);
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
            this.chkShowDivider.UseVisualStyleBackColor = true;
            this.chkShowDivider.CheckedChanged += new System.EventHandler(this.chkShowDivider_CheckedChanged);
            // 
            // labelBackground
            // 
            resources.ApplyResources(this.labelBackground, "labelBackground");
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
            this.txtReportTitle.MinimumSize = new System.Drawing.Size(100, 52);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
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
            // chkShowCivilCanon
            // 
            resources.ApplyResources(this.chkShowCivilCanon, "chkShowCivilCanon");
            this.chkShowCivilCanon.Name = "chkShowCivilCanon";
            this.chkShowCivilCanon.UseVisualStyleBackColor = true;
            this.chkShowCivilCanon.CheckedChanged += new System.EventHandler(this.chkShowCivilCanon_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Name = "label2";
            // 
            // chkShowUnrelated
            // 
            resources.ApplyResources(this.chkShowUnrelated, "chkShowUnrelated");
            this.chkShowUnrelated.Name = "chkShowUnrelated";
            this.chkShowUnrelated.UseVisualStyleBackColor = true;
            this.chkShowUnrelated.CheckedChanged += new System.EventHandler(this.chkShowUnrelated_CheckedChanged);
            // 
            // chkShowAKA
            // 
            resources.ApplyResources(this.chkShowAKA, "chkShowAKA");
            this.chkShowAKA.Name = "chkShowAKA";
            this.chkShowAKA.UseVisualStyleBackColor = true;
            this.chkShowAKA.CheckedChanged += new System.EventHandler(this.chkShowAKA_CheckedChanged);
            // 
            // chkShowAlternates
            // 
            resources.ApplyResources(this.chkShowAlternates, "chkShowAlternates");
            this.chkShowAlternates.Name = "chkShowAlternates";
            this.chkShowAlternates.UseVisualStyleBackColor = true;
            this.chkShowAlternates.CheckedChanged += new System.EventHandler(this.chkShowAlternates_CheckedChanged);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // checkBoxSortByKinship
            // 
            resources.ApplyResources(this.checkBoxSortByKinship, "checkBoxSortByKinship");
            this.checkBoxSortByKinship.Name = "checkBoxSortByKinship";
            this.checkBoxSortByKinship.UseVisualStyleBackColor = true;
            this.checkBoxSortByKinship.CheckedChanged += new System.EventHandler(this.checkBoxSortByKinship_CheckedChanged);
            // 
            // buttonResetChartTitle
            // 
            resources.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
            this.buttonResetChartTitle.Image = global::FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
            this.buttonResetChartTitle.Name = "buttonResetChartTitle";
            this.buttonResetChartTitle.UseVisualStyleBackColor = true;
            this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);
            // 
            // PublishDetailsEditKinshipReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.buttonResetChartTitle);
            this.Controls.Add(this.checkBoxSortByKinship);
            this.Controls.Add(this.chkShowAlternates);
            this.Controls.Add(this.chkShowAKA);
            this.Controls.Add(this.rbtnExtendedFamily);
            this.Controls.Add(this.rbtnImmediateFamily);
            this.Controls.Add(this.chkShowUnrelated);
            this.Controls.Add(this.labelIndToInclude);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnFilter);
            this.Controls.Add(this.btnRestart);
            this.Controls.Add(this.rbtnFilterList);
            this.Controls.Add(this.chkShowCivilCanon);
            this.Controls.Add(this.rbtnPersonList);
            this.Controls.Add(this.formCreator);
            this.Controls.Add(this.watermarkControl);
            this.Controls.Add(this.chkShowDivider);
            this.Controls.Add(this.txtReportTitle);
            this.Controls.Add(this.chkPreparerInfo);
            this.Controls.Add(this.toolStripExChartOptionsStrip);
            this.Controls.Add(this.labelBackground);
            this.Controls.Add(this.label1);
            this.Name = "PublishDetailsEditKinshipReportView";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.labelBackground, 0);
            this.Controls.SetChildIndex(this.toolStripExChartOptionsStrip, 0);
            this.Controls.SetChildIndex(this.chkPreparerInfo, 0);
            this.Controls.SetChildIndex(this.txtReportTitle, 0);
            this.Controls.SetChildIndex(this.chkShowDivider, 0);
            this.Controls.SetChildIndex(this.watermarkControl, 0);
            this.Controls.SetChildIndex(this.formCreator, 0);
            this.Controls.SetChildIndex(this.rbtnPersonList, 0);
            this.Controls.SetChildIndex(this.chkShowCivilCanon, 0);
            this.Controls.SetChildIndex(this.rbtnFilterList, 0);
            this.Controls.SetChildIndex(this.btnRestart, 0);
            this.Controls.SetChildIndex(this.btnFilter, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.labelIndToInclude, 0);
            this.Controls.SetChildIndex(this.chkShowUnrelated, 0);
            this.Controls.SetChildIndex(this.rbtnImmediateFamily, 0);
            this.Controls.SetChildIndex(this.rbtnExtendedFamily, 0);
            this.Controls.SetChildIndex(this.chkShowAKA, 0);
            this.Controls.SetChildIndex(this.chkShowAlternates, 0);
            this.Controls.SetChildIndex(this.checkBoxSortByKinship, 0);
            this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
