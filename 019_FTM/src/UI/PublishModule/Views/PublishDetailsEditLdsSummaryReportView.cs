using System;
using System.Windows.Forms;
using Microsoft.Practices.ObjectBuilder;
using FTM.Shared.Controls;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Views.PublishDetailsEditLdsReportView;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// LDS ordinance status summary report view. It adds one option to the selected-individuals
    /// view: listing only the people with missing ordinances.
    /// </summary>
    public class PublishDetailsEditLdsSummaryReportView : SelectedIndividualsReportView<LdsSummaryReportOptions>
    {
        private System.ComponentModel.IContainer components;
        private ToolStripEx toolStripExChartOptionsStrip;
        private ToolStripButton toolStripButtonFonts;
        private ToolStripButton toolStripButtonHeaderFooter;
        private ToolStripButton toolStripButtonPageSetup;
        private ToolStripButton toolStripButtonSave;
        private ToolStripButton toolStripButtonSaveSettings;
        private ToolStripButton toolStripButtonUseSettings;
        private Button buttonResetChartTitle;
        private CheckBox chkIncludeMissingOnly;

        public PublishDetailsEditLdsSummaryReportView() : base()
        {
            // Set while the controls are built, so CheckedChanged neither pushes options nor
            // regenerates the report.
            this.bInitializing = true;
            try
            {
                InitializeComponent();
                InitToolStripEx(this.toolStripExChartOptionsStrip, null,
                                this.toolStripButtonFonts, this.toolStripButtonPageSetup,
                                this.toolStripButtonSave, null, this.toolStripButtonHeaderFooter, this.toolStripButtonSaveSettings,
                                this.toolStripButtonUseSettings);
                this.toolTipResetReportTitle.SetToolTip(this.buttonResetChartTitle, global::FTM.UI.PublishModule.Properties.Resources.ResetReportTitle);
            }
            finally
            {
                this.bInitializing = false;
            }
        }

        [CreateNew] // Dependency injection.
        public LdsSummaryReportViewPresenter Presenter
        {
            protected get { return (LdsSummaryReportViewPresenter)base.Presenter; }
            set { base.Presenter = value; }
        }

        /// <summary>
        /// Reports aren't savable in book mode.
        /// </summary>
        protected override void OnPresenterChanged()
        {
            base.OnPresenterChanged();
            this.toolStripButtonSave.Enabled = !(bool)Presenter.WorkItem.RootWorkItem.State["BookMode"];
        }

        private void toolStripButtonFonts_Click(object sender, EventArgs e)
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
            OnSave(this.txtReportTitle.Text);
        }

        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e)
        {
            OnSaveSettings();
        }

        private void toolStripButtonUseSettings_Click(object sender, EventArgs e)
        {
            OnUseSavedSettings();
        }

        private void buttonResetChartTitle_Click(object sender, EventArgs e)
        {
            OnResetReportTitle();
        }

        private void chkIncludeMissingOnly_CheckedChanged(object sender, EventArgs e)
        {
            if (this.Presenter != null && !bInitializing)
            {
                // The option is stored before GenerateReport so the redraw uses it.
                Presenter.IncludeMissionOnly(this.chkIncludeMissingOnly.Checked);
                GenerateReport();
            }
        }

        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            this.bInitializing = true;
            this.toolStripButtonSave.Enabled = !(bool)Presenter.WorkItem.RootWorkItem.State["BookMode"];
            this.chkIncludeMissingOnly.Checked = ((LdsSummaryReportOptions)reportOptions).IncludeMissingOnly;
            this.bInitializing = false;

            base.UpdateUI(reportOptions);
        }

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
            this.components = new System.ComponentModel.Container();
            this.toolStripExChartOptionsStrip = new ToolStripEx();
            this.toolStripButtonFonts = new ToolStripButton();
            this.toolStripButtonHeaderFooter = new ToolStripButton();
            this.toolStripButtonPageSetup = new ToolStripButton();
            this.toolStripButtonSaveSettings = new ToolStripButton();
            this.toolStripButtonUseSettings = new ToolStripButton();
            this.toolStripButtonSave = new ToolStripButton();
            this.buttonResetChartTitle = new Button();
            this.chkIncludeMissingOnly = new CheckBox();
            this.toolStripExChartOptionsStrip.SuspendLayout();
            this.SuspendLayout();
            this.toolStripExChartOptionsStrip.Items.AddRange(new ToolStripItem[] {
                this.toolStripButtonFonts, this.toolStripButtonHeaderFooter, this.toolStripButtonPageSetup,
                this.toolStripButtonSaveSettings, this.toolStripButtonUseSettings, this.toolStripButtonSave});
            this.toolStripExChartOptionsStrip.Name = "toolStripExChartOptionsStrip";
            this.toolStripButtonFonts.Name = "toolStripButtonFonts";
            this.toolStripButtonFonts.Text = "Fonts";
            this.toolStripButtonFonts.Click += new EventHandler(this.toolStripButtonFonts_Click);
            this.toolStripButtonHeaderFooter.Name = "toolStripButtonHeaderFooter";
            this.toolStripButtonHeaderFooter.Text = "Header Footer";
            this.toolStripButtonHeaderFooter.Click += new EventHandler(this.toolStripButtonHeaderFooter_Click);
            this.toolStripButtonPageSetup.Name = "toolStripButtonPageSetup";
            this.toolStripButtonPageSetup.Text = "Page Setup";
            this.toolStripButtonPageSetup.Click += new EventHandler(this.toolStripButtonPageSetup_Click);
            this.toolStripButtonSaveSettings.Name = "toolStripButtonSaveSettings";
            this.toolStripButtonSaveSettings.Text = "Save Settings";
            this.toolStripButtonSaveSettings.Click += new EventHandler(this.toolStripButtonSaveSettings_Click);
            this.toolStripButtonUseSettings.Name = "toolStripButtonUseSettings";
            this.toolStripButtonUseSettings.Text = "Use Settings";
            this.toolStripButtonUseSettings.Click += new EventHandler(this.toolStripButtonUseSettings_Click);
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Text = "Save";
            this.toolStripButtonSave.Click += new EventHandler(this.toolStripButtonSave_Click);
            this.buttonResetChartTitle.Name = "buttonResetChartTitle";
            this.buttonResetChartTitle.UseVisualStyleBackColor = true;
            this.buttonResetChartTitle.Click += new EventHandler(this.buttonResetChartTitle_Click);
            this.chkIncludeMissingOnly.Name = "chkIncludeMissingOnly";
            this.chkIncludeMissingOnly.Text = "Include missing ordinances only";
            this.chkIncludeMissingOnly.AutoSize = true;
            this.chkIncludeMissingOnly.UseVisualStyleBackColor = true;
            this.chkIncludeMissingOnly.CheckedChanged += new EventHandler(this.chkIncludeMissingOnly_CheckedChanged);
            this.Controls.Add(this.chkIncludeMissingOnly);
            this.Controls.Add(this.buttonResetChartTitle);
            this.Controls.Add(this.toolStripExChartOptionsStrip);
            this.Name = "PublishDetailsEditLdsSummaryReportView";
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
