/*
 * Provides the calendar report options panel, a Windows Forms smart part built on the generic
 * selected-individuals report view. The constructor builds the controls and registers the toolbar
 * buttons with the base view. When a presenter is assigned, the panel resets its controls and
 * writes default calendar options into the presenter's report options and the page setup dialog.
 * UpdateUI copies stored options back into the controls. Control handlers forward changes to the
 * presenter and regenerate the report. While code sets control values, the inherited bInitializing
 * flag is raised so the change handlers ignore those events.
 */
namespace FTM.UI.PublishModule
{
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Windows.Forms;
    using FTM.Charting.Shared.Models;
    using FTM.Shared.Controls;
    using FTM.UI.PublishModule.Models.ReportOptions;
    using FTM.UI.PublishModule.Views;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using Microsoft.Practices.ObjectBuilder;

    /// <summary>
    /// Shared controls such as the individual-selection radio buttons, report title, divider and
    /// preparer checkboxes are not declared here but are laid out by InitializeComponent alongside
    /// the calendar-only controls.
    /// </summary>
    [SmartPart]
    public class PublishDetailsEditCalendarReportView : SelectedIndividualsReportView<CalendarReportOptions>
    {
        private System.ComponentModel.IContainer components = null;
        protected FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
        protected System.Windows.Forms.ToolStripButton toolStripButtonItemsToInclude;
        protected System.Windows.Forms.ToolStripButton toolStripButtonFonts;
        protected System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        protected System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
        protected System.Windows.Forms.ToolStripButton toolStripButtonSaveSettings;
        protected System.Windows.Forms.ToolStripButton toolStripButtonSaveChart;
        protected System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolStripButton toolStripButtonCalendarOptions;
        private System.Windows.Forms.ToolStripButton toolStripButtonUseSettings;
        private CheckBox chkIncludeFullEventList;
        private Label lblFontSize;
        /// <summary>
        /// Filled with five resource strings; its selected index goes to Presenter.FontSize and is
        /// read back from FontSizeIndex.
        /// </summary>
        private ComboBox cbFontSize;

        public PublishDetailsEditCalendarReportView()
        {
            // Raised so that property changes made while the controls are being built do not reach
            // the change handlers before a presenter exists.
            bInitializing = true;
            try
            {
                InitializeComponent();
                InitToolStripEx(toolStripExChartOptionsStrip,
                    toolStripButtonItemsToInclude,
                    toolStripButtonFonts,
                    toolStripButtonPageSetup,
                    toolStripButtonSaveChart,
                    null,
                    null,
                    toolStripButtonSaveSettings,
                    toolStripButtonUseSettings);

                toolStripButtonCalendarOptions.Image = (Image)FTM.Shared.GlobalResources.calendar_options;
            }
            finally
            {
                // Reset in finally so that a failed build cannot leave every change handler
                // switched off.
                bInitializing = false;
            }
        }

        #region Reports WPF integration

        public override void Activate()
        {
            // The root work item state must hold a bool under BookMode, because the cast is an
            // unboxing and throws otherwise; in book mode the save-chart button is disabled.
            if (((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"]))
            {
                this.toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                this.toolStripButtonSaveChart.Enabled = true;
            }
            base.Activate();
        }


        #endregion Reports WPF integration

        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            // Raised so that setting the checkbox and combo box below does not call the presenter
            // back and regenerate the report for values it already holds.
            bInitializing = true;

            chkIncludeFullEventList.Checked = ((CalendarReportOptions)reportOptions).IncludeFullEventList;
            // FontSizeIndex must be -1 or from 0 to 4, matching the five combo box items; any
            // other value makes the setter throw ArgumentOutOfRangeException.
            cbFontSize.SelectedIndex = ((CalendarReportOptions)reportOptions).FontSizeIndex;

            // The calendar-specific controls are filled first, then the base fills the shared
            // controls.
            base.UpdateUI(reportOptions);

            bInitializing = false;
        }

        #region Presenter

        // Create the Presenter object for this View.
        [CreateNew]
        public Views.PublishDetailsEditCalendarReportView.CalendarReportViewPresenter Presenter
        {
            protected get
            {
                return (Views.PublishDetailsEditCalendarReportView.CalendarReportViewPresenter)base.Presenter;
            }
            set
            {
                // Control changes made while the base stores the presenter must not fire the
                // change handlers.
                bInitializing = true;
                base.Presenter = value;
                bInitializing = false;
            }
        }

        protected override void OnPresenterChanged()
        {
            base.OnPresenterChanged();

            // Neither button is used by the calendar report, so both are hidden even though they
            // were registered with the toolbar.
            toolStripButtonItemsToInclude.Visible = false;
            toolStripButtonFonts.Visible = false;
            txtReportTitle.Enabled = false;
            txtReportTitle.Text = string.Empty;
            chkShowDivider.Enabled = false;
            chkIncludeFullEventList.Checked = false;
            // These resets normally run while the Presenter setter holds bInitializing, so they do
            // not call the presenter or regenerate the report.
            cbFontSize.SelectedIndex = 0;

            if (((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"]))
            {
                this.toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                this.toolStripButtonSaveChart.Enabled = true;
            }


            // Runs last because it writes into Presenter.ReportOptions, which the base has to set
            // up first.
            SetDefaultOptions();
        }

        private void SetDefaultOptions()
        {
            Presenter.ReportOptions.CalendarOptions = new FTM.Charting.Shared.Models.CalendarOptions();

            Presenter.ReportOptions.IncludeFullEventList = false;

            // Printing margins are in hundredths of an inch, so 35 on each side is 0.35 inch.
            Presenter.ReportOptions.Margins = new Margins(35, 35, 35, 35);
            Presenter.ReportOptions.Landscape = true;
            // Copied into the dialog so that it opens showing the same defaults the report uses.
            pageSetupDialog.PageSettings.Margins = Presenter.ReportOptions.Margins;
            pageSetupDialog.PageSettings.Landscape = Presenter.ReportOptions.Landscape;
        }
        #endregion

        #region Handle control events
        private void toolStripButtonItemsToInclude_Click_1(object sender, System.EventArgs e)
        {
            OnSelectItemsToInclude();
        }

        private void toolStripButtonFonts_Click(object sender, System.EventArgs e)
        {
            OnSelectFonts();
        }

        private void toolStripButtonPageSetup_Click(object sender, System.EventArgs e)
        {
            OnPageSetup();
        }

        private void toolStripButtonSaveChart_Click(object sender, System.EventArgs e)
        {
            OnSave(txtReportTitle.Text);
        }

        private void chkShowDivider_CheckedChanged(object sender, System.EventArgs e)
        {
            OnShowDivider();
        }

        private void chkIncFullList_CheckedChanged(object sender, System.EventArgs e)
        {
            // Skips events raised by UpdateUI and reset code, and events raised before a presenter
            // is attached.
            if (!bInitializing && Presenter != null)
            {
                Presenter.IncludeFullEventList(chkIncludeFullEventList.Checked);
                GenerateReport();
            }
        }

        private void cbFontSize_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!bInitializing && Presenter != null)
            {
                Presenter.FontSize(cbFontSize.SelectedIndex);
                GenerateReport();
            }
        }

        private void toolStripButtonCalendarOptions_Click(object sender, System.EventArgs e)
        {
            // The report is regenerated only when the dialog returns OK; a cancel leaves the
            // preview unchanged.
            if (!bInitializing && Presenter.LaunchCalendarOptionsDialog() == DialogResult.OK)
            {
                GenerateReport();
            }
        }

        private void toolStripButtonUseSettings_Click(object sender, System.EventArgs e)
        {
            OnUseSavedSettings();
        }

        private void toolStripButtonSaveSettings_Click(object sender, System.EventArgs e)
        {
            OnSaveSettings();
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsEditCalendarReportView));
            this.toolStripExChartOptionsStrip = new FTM.Shared.Controls.ToolStripEx();
            this.toolStripButtonItemsToInclude = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFonts = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCalendarOptions = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPageSetup = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonUseSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveChart = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.label2 = new System.Windows.Forms.Label();
            this.chkIncludeFullEventList = new System.Windows.Forms.CheckBox();
            this.lblFontSize = new System.Windows.Forms.Label();
            this.cbFontSize = new System.Windows.Forms.ComboBox();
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
            this.toolStripButtonItemsToInclude,
            this.toolStripButtonFonts,
            this.toolStripButtonCalendarOptions,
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
            this.toolStripButtonItemsToInclude.Click += new System.EventHandler(this.toolStripButtonItemsToInclude_Click_1);
            // 
            // toolStripButtonFonts
            // 
            this.toolStripButtonFonts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonFonts, "toolStripButtonFonts");
            this.toolStripButtonFonts.Name = "toolStripButtonFonts";
            this.toolStripButtonFonts.Click += new System.EventHandler(this.toolStripButtonFonts_Click);
            // 
            // toolStripButtonCalendarOptions
            // 
            this.toolStripButtonCalendarOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCalendarOptions, "toolStripButtonCalendarOptions");
            this.toolStripButtonCalendarOptions.Name = "toolStripButtonCalendarOptions";
            this.toolStripButtonCalendarOptions.Click += new System.EventHandler(this.toolStripButtonCalendarOptions_Click);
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
            // chkIncludeFullEventList
            // 
            resources.ApplyResources(this.chkIncludeFullEventList, "chkIncludeFullEventList");
            this.chkIncludeFullEventList.Name = "chkIncludeFullEventList";
            this.chkIncludeFullEventList.UseVisualStyleBackColor = true;
            this.chkIncludeFullEventList.CheckedChanged += new System.EventHandler(this.chkIncFullList_CheckedChanged);
            // 
            // lblFontSize
            // 
            this.lblFontSize.AutoEllipsis = true;
            resources.ApplyResources(this.lblFontSize, "lblFontSize");
            this.lblFontSize.Name = "lblFontSize";
            // 
            // cbFontSize
            // 
            this.cbFontSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFontSize.FormattingEnabled = true;
            this.cbFontSize.Items.AddRange(new object[] {
            resources.GetString("cbFontSize.Items"),
            resources.GetString("cbFontSize.Items1"),
            resources.GetString("cbFontSize.Items2"),
            resources.GetString("cbFontSize.Items3"),
            resources.GetString("cbFontSize.Items4")});
            resources.ApplyResources(this.cbFontSize, "cbFontSize");
            this.cbFontSize.Name = "cbFontSize";
            this.cbFontSize.SelectedIndexChanged += new System.EventHandler(this.cbFontSize_SelectedIndexChanged);
            // 
            // PublishDetailsEditCalendarReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.rbtnExtendedFamily);
            this.Controls.Add(this.rbtnImmediateFamily);
            this.Controls.Add(this.labelIndToInclude);
            this.Controls.Add(this.btnFilter);
            this.Controls.Add(this.lblFontSize);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.rbtnFilterList);
            this.Controls.Add(this.rbtnPersonList);
            this.Controls.Add(this.formCreator);
            this.Controls.Add(this.watermarkControl);
            this.Controls.Add(this.txtReportTitle);
            this.Controls.Add(this.chkPreparerInfo);
            this.Controls.Add(this.cbFontSize);
            this.Controls.Add(this.toolStripExChartOptionsStrip);
            this.Controls.Add(this.labelBackground);
            this.Controls.Add(this.labelChartTitle);
            this.Controls.Add(this.chkShowDivider);
            this.Controls.Add(this.btnRestart);
            this.Controls.Add(this.chkIncludeFullEventList);
            this.MinimumSize = new System.Drawing.Size(150, 350);
            this.Name = "PublishDetailsEditCalendarReportView";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.chkIncludeFullEventList, 0);
            this.Controls.SetChildIndex(this.btnRestart, 0);
            this.Controls.SetChildIndex(this.chkShowDivider, 0);
            this.Controls.SetChildIndex(this.labelChartTitle, 0);
            this.Controls.SetChildIndex(this.labelBackground, 0);
            this.Controls.SetChildIndex(this.toolStripExChartOptionsStrip, 0);
            this.Controls.SetChildIndex(this.cbFontSize, 0);
            this.Controls.SetChildIndex(this.chkPreparerInfo, 0);
            this.Controls.SetChildIndex(this.txtReportTitle, 0);
            this.Controls.SetChildIndex(this.watermarkControl, 0);
            this.Controls.SetChildIndex(this.formCreator, 0);
            this.Controls.SetChildIndex(this.rbtnPersonList, 0);
            this.Controls.SetChildIndex(this.rbtnFilterList, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.lblFontSize, 0);
            this.Controls.SetChildIndex(this.btnFilter, 0);
            this.Controls.SetChildIndex(this.labelIndToInclude, 0);
            this.Controls.SetChildIndex(this.rbtnImmediateFamily, 0);
            this.Controls.SetChildIndex(this.rbtnExtendedFamily, 0);
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
