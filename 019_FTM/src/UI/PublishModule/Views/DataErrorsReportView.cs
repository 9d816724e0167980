/*
 * Options panel and toolbar for the data errors report. Two checkboxes mirror the report options
 * and push changes to DataErrorsReportViewPresenter. Toolbar clicks route to base-class
 * operations. The bInitializing flag lets code set controls without regenerating the report.
 * Whenever options are loaded, the view is activated or a presenter is assigned, the save button
 * is re-enabled or disabled from the root work item's "BookMode" state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;


namespace FTM.UI.PublishModule.Views
{
    [SmartPart]
    public class DataErrorsReportView : SelectedIndividualsReportView<DataErrorsReportOptions>
    {
        private System.ComponentModel.IContainer components;
        private FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonItemsToInclude;
        private System.Windows.Forms.ToolStripButton toolStripButtonFonts;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveSettings;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveChart;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButtonHeaderFooter;
        private System.Windows.Forms.Button buttonResetChartTitle;
        private System.Windows.Forms.ToolStripButton toolStripButtonUseSettings;
        private System.Windows.Forms.CheckBox chkPreferredFactsOnly;
        private System.Windows.Forms.CheckBox chkIncIndvidualsWithoutErrors;

        public DataErrorsReportView()
        {
            // The flag stays set while the designer code runs, so any change handlers fired during
            // setup skip report generation.
            bInitializing = true;

            try
            {
                InitializeComponent();

                // The toolbar and its buttons are handed to the base class; one slot gets null, so
                // no button fills that role in this view.
                InitToolStripEx(toolStripExChartOptionsStrip, toolStripButtonItemsToInclude, toolStripButtonFonts, toolStripButtonPageSetup, toolStripButtonSaveChart, null, toolStripButtonHeaderFooter, toolStripButtonSaveSettings, toolStripButtonUseSettings);
            }
            finally
            {
                bInitializing = false;
            }
        }

        /// <summary>
        /// Pushes the given options into the checkboxes and then into the base controls. The
        /// argument must be DataErrorsReportOptions; any other type gives null here, and the next
        /// line throws.
        /// </summary>
        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            // Setting Checked fires CheckedChanged. With the flag set, the handlers still forward
            // the value to the presenter but skip GenerateReport.
            bInitializing = true;

            DataErrorsReportOptions options = reportOptions as DataErrorsReportOptions;
            chkPreferredFactsOnly.Checked = options.PreferredFactsOnly;
            chkIncIndvidualsWithoutErrors.Checked = options.IncludeIndividualsWithoutErrors;

            // "BookMode" is read and unboxed from the root work item's state. When it is true, the
            // save button is disabled.
            if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }

            // The base update runs after this view's own controls are set, still under the
            // initializing flag.
            base.UpdateUI(reportOptions);

            bInitializing = false;
        }

        /// <summary>
        /// Like UpdateUI, but it reads the options from the presenter rather than from an argument.
        /// </summary>
        protected override void LoadReport()
        {
            bInitializing = true;

            DataErrorsReportOptions options = Presenter.ReportOptions;

            chkPreferredFactsOnly.Checked = options.PreferredFactsOnly;
            chkIncIndvidualsWithoutErrors.Checked = options.IncludeIndividualsWithoutErrors;
            base.LoadReport();

            bInitializing = false;
        }

        /// <summary>
        /// The BookMode check repeats here, so the save button follows the flag each time the view
        /// is activated.
        /// </summary>
        public override void Activate()
        {
            if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }

            base.Activate();
        }

        /// <summary>
        /// [CreateNew] makes ObjectBuilder build a fresh presenter and inject it. The getter casts
        /// the base presenter, so it must be a DataErrorsReportViewPresenter.
        /// </summary>
        [CreateNew]
        public DataErrorsReportViewPresenter Presenter
        {
            protected get { return (DataErrorsReportViewPresenter)base.Presenter; }
            set { base.Presenter = value; }
        }

        /// <summary>
        /// The base runs first, so the presenter and its WorkItem are in place before BookMode is
        /// read.
        /// </summary>
        protected override void OnPresenterChanged()
        {
            base.OnPresenterChanged();

            if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }
        }

        protected void toolStripButtonItemsToInclude_Click(object sender, EventArgs e)
        {
            OnSelectItemsToInclude();
        }

        /// <summary>
        /// The report is regenerated only when the dialog returns OK and the view is not
        /// initializing; a cancelled dialog changes nothing.
        /// </summary>
        protected override void OnSelectItemsToInclude()
        {
            if (Presenter.LaunchErrorsToIncludeDialog() == DialogResult.OK && !bInitializing)
            {
                GenerateReport();
            }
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
        	// Saves under the title currently typed in the title box.
        	OnSave(txtReportTitle.Text);
        }

        private void chkPreferredFactsOnly_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged can fire before a presenter has been injected; the null check skips
            // that case.
            if (Presenter != null)
            {
                Presenter.PreferredFactsOnly(chkPreferredFactsOnly.Checked);

                // Update the chart
                if (!bInitializing)
                {
                    GenerateReport();
                }
            }
        }

        private void chkIncIndvidualsWithoutErrors_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null)
            {
                Presenter.IncludeIndividualsWithoutErrors(chkIncIndvidualsWithoutErrors.Checked);

                // Update the chart
                if (!bInitializing)
                {
                    GenerateReport();
                }
            }
        }
        
        /// <summary>
        /// Wired in InitializeComponent to the inherited divider checkbox.
        /// </summary>
        private void chkShowDivider_CheckedChanged(object sender, EventArgs e)
        {
            OnShowDivider();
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
        

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            
            base.Dispose(disposing);
        }
        
        #region Windows Form Designer generated code

        /// <summary>
        /// Besides creating this view's own toolbar and checkboxes, it applies resources to
        /// controls inherited from the base view. The Tag strings with {0} are format templates.
        /// Each SetChildIndex(…, 0) moves a control to the front, so the last control set ends up
        /// on top.
        /// </summary>
        private void InitializeComponent()
        {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataErrorsReportView));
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
        	this.buttonResetChartTitle = new System.Windows.Forms.Button();
        	this.chkPreferredFactsOnly = new System.Windows.Forms.CheckBox();
        	this.chkIncIndvidualsWithoutErrors = new System.Windows.Forms.CheckBox();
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
        	// labelDivider
        	// 
        	resources.ApplyResources(this.labelDivider, "labelDivider");
        	this.labelDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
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
        	// chkIncIndvidualsWithoutErrors
        	// 
        	resources.ApplyResources(this.chkIncIndvidualsWithoutErrors, "chkIncIndvidualsWithoutErrors");
        	this.chkIncIndvidualsWithoutErrors.Name = "chkIncIndvidualsWithoutErrors";
        	this.chkIncIndvidualsWithoutErrors.UseVisualStyleBackColor = true;
        	this.chkIncIndvidualsWithoutErrors.CheckedChanged += new System.EventHandler(this.chkIncIndvidualsWithoutErrors_CheckedChanged);
        	// 
        	// DataErrorsReportView
        	// 
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        	this.Controls.Add(this.chkIncIndvidualsWithoutErrors);
        	this.Controls.Add(this.chkPreferredFactsOnly);
        	this.Controls.Add(this.buttonResetChartTitle);
        	this.Controls.Add(this.rbtnExtendedFamily);
        	this.Controls.Add(this.rbtnImmediateFamily);
        	this.Controls.Add(this.labelDivider);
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
        	this.Name = "DataErrorsReportView";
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
        	this.Controls.SetChildIndex(this.labelDivider, 0);
        	this.Controls.SetChildIndex(this.rbtnImmediateFamily, 0);
        	this.Controls.SetChildIndex(this.rbtnExtendedFamily, 0);
        	this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
        	this.Controls.SetChildIndex(this.chkPreferredFactsOnly, 0);
        	this.Controls.SetChildIndex(this.chkIncIndvidualsWithoutErrors, 0);
        	this.toolStripExChartOptionsStrip.ResumeLayout(false);
        	this.toolStripExChartOptionsStrip.PerformLayout();
        	this.ResumeLayout(false);
        	this.PerformLayout();
        }
        #endregion
    }
}
