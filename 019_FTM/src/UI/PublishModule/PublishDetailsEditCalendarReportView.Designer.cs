namespace FTM.UI.PublishModule
{
    using System.Windows.Forms;
    using FTM.Shared;
    using FTM.UI.PublishModule.Views;
    using CalendarReportViewPresenter = FTM.UI.PublishModule.Views.PublishDetailsEditCalendarReportView.CalendarReportViewPresenter;

    [Microsoft.Practices.CompositeUI.SmartParts.SmartPart]
    public class PublishDetailsEditCalendarReportView : SelectedIndividualsReportView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public PublishDetailsEditCalendarReportView()
        {
            bInitializing = true;
            try
            {
                //
                // The InitializeComponent() call is required for Windows Forms designer support.
                //
                InitializeComponent();

                InitToolStripEx(toolStripExChartOptionsStrip,
                        this.toolStripButtonItemsToInclude,
                        toolStripButtonFonts, this.toolStripButtonPageSetup,
                        this.toolStripButtonSaveChart, null, null,
                        this.toolStripButtonSaveSettings, toolStripButtonUseSettings);
                this.toolStripButtonCalendarOptions.Image = GlobalResources.calendar_options; 
                
            }
            finally
            {
                bInitializing = false;
            }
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

        public override void UpdateUI(Models.ReportOptions.BaseReportOptions reportOptions)
        {
            bInitializing = true;

            Models.ReportOptions.CalendarReportOptions settings =
                (Models.ReportOptions.CalendarReportOptions)reportOptions;
            chkIncludeFullEventList.Checked = settings.IncludeFullEventList;
            cbFontSize.SelectedIndex = settings.FontSizeIndex;
            base.UpdateUI(reportOptions);

            bInitializing = false;
        }

        [Microsoft.Practices.ObjectBuilder.CreateNew]
        public CalendarReportViewPresenter Presenter
        {
            set
            {
                bInitializing = true;
                _presenter = value;
                _presenter.View = (IBaseReportView)this;
                watermarkControl.WorkItem = _presenter.WorkItem;

                toolStripButtonItemsToInclude.Visible = false; // we don't use this feature in calendar reports
                toolStripButtonFonts.Visible = false; // calendar reports don't have embedded text so there's no need to allow setting fonts.
                txtReportTitle.Enabled = false;
                txtReportTitle.Text = string.Empty;
                chkShowDivider.Enabled = false;
                chkIncludeFullEventList.Checked = false;
                cbFontSize.SelectedIndex = 0;

                if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"])
                {
                    toolStripButtonSaveChart.Enabled = false;
                }
                else
                {
                    toolStripButtonSaveChart.Enabled = true;
                }

                SetDefaultOptions();

                bInitializing = false;
            }
        }

        private void SetDefaultOptions()
        {
            ((Models.ReportOptions.CalendarReportOptions)_presenter.ReportOptions).CalendarOptions =
                new FTM.Charting.Shared.Models.CalendarOptions();
            ((Models.ReportOptions.CalendarReportOptions)_presenter.ReportOptions).IncludeFullEventList = false;
            _presenter.ReportOptions.Margins = new System.Drawing.Printing.Margins(35, 35, 35, 35);
            _presenter.ReportOptions.Landscape = true;
            pageSetupDialog.PageSettings.Margins = _presenter.ReportOptions.Margins;
            pageSetupDialog.PageSettings.Landscape = _presenter.ReportOptions.Landscape;
        }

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
            if (!bInitializing && _presenter != null)
            {
                (_presenter as CalendarReportViewPresenter).IncludeFullEventList(chkIncludeFullEventList.Checked);
                GenerateReport();
            }
        }

        private void cbFontSize_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!bInitializing && _presenter != null)
            {
                (_presenter as CalendarReportViewPresenter).FontSize(cbFontSize.SelectedIndex);
                GenerateReport();
            }
        }

        private void toolStripButtonCalendarOptions_Click(object sender, System.EventArgs e)
        {
            CalendarReportViewPresenter presenter =
                (CalendarReportViewPresenter)_presenter;
            if (!bInitializing && presenter.LaunchCalendarOptionsDialog() == DialogResult.OK) {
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

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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

            resources.ApplyResources(this.labelIndToInclude, "labelIndToInclude");

            resources.ApplyResources(this.rbtnImmediateFamily, "rbtnImmediateFamily");
            this.rbtnImmediateFamily.Checked = true;
            this.rbtnImmediateFamily.TabStop = true;
            this.rbtnImmediateFamily.Tag = "I&mmediate family: {0}";
            this.rbtnImmediateFamily.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.rbtnExtendedFamily, "rbtnExtendedFamily");

            resources.ApplyResources(this.rbtnPersonList, "rbtnPersonList");
            this.rbtnPersonList.Tag = "&All Individuals: {0}";
            this.rbtnPersonList.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.rbtnFilterList, "rbtnFilterList");
            this.rbtnFilterList.Tag = "Sele&cted individuals: {0}";
            this.rbtnFilterList.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.btnFilter, "btnFilter");
            this.btnFilter.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.chkShowDivider, "chkShowDivider");
            this.chkShowDivider.Checked = true;
            this.chkShowDivider.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowDivider.UseVisualStyleBackColor = true;
            this.chkShowDivider.CheckedChanged += new System.EventHandler(this.chkShowDivider_CheckedChanged);

            resources.ApplyResources(this.labelBackground, "labelBackground");

            resources.ApplyResources(this.labelChartTitle, "labelChartTitle");

            resources.ApplyResources(this.chkPreparerInfo, "chkPreparerInfo");
            this.chkPreparerInfo.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.btnRestart, "btnRestart");
            this.btnRestart.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.formCreator, "formCreator");

            resources.ApplyResources(this.watermarkControl, "watermarkControl");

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

            resources.ApplyResources(this.chkIncludeFullEventList, "chkIncludeFullEventList");
            this.chkIncludeFullEventList.Name = "chkIncludeFullEventList";
            this.chkIncludeFullEventList.UseVisualStyleBackColor = true;
            this.chkIncludeFullEventList.CheckedChanged += new System.EventHandler(this.chkIncFullList_CheckedChanged);

            this.lblFontSize.AutoEllipsis = true;
            resources.ApplyResources(this.lblFontSize, "lblFontSize");
            this.lblFontSize.Name = "lblFontSize";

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

        protected Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
        protected ToolStripButton toolStripButtonItemsToInclude;
        protected System.Windows.Forms.ToolStripButton toolStripButtonFonts;
        protected System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        protected System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
        protected ToolStripButton toolStripButtonSaveSettings;
        protected ToolStripButton toolStripButtonSaveChart;
        protected ToolStripSeparator toolStripSeparator2;
        private Label label2;
        private ToolStripButton toolStripButtonCalendarOptions;
        private ToolStripButton toolStripButtonUseSettings;
        private CheckBox chkIncludeFullEventList;
        private Label lblFontSize;
        private ComboBox cbFontSize;
    }
}
