using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;
using FTM.Shared.Controls;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.IO;
using FTM.Workspace.Publish.Reports.FamilyGroup;
using FTM.UI.PublishModule.Views;

namespace FTM.UI.PublishModule
{

    /// <summary>
    /// Designed specifically for use with the Family Group Sheet report
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    [Microsoft.Practices.CompositeUI.SmartParts.SmartPart()]
    public class PublishDetailsEditFamilyGroupSheetView
        : BasePublishDetailsEditReportView
    {
        System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveSettings;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveChart;
        private System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.CheckBox chkBlankRows;
        private System.Windows.Forms.ToolStripButton toolStripButtonItemsToInclude;
        private System.Windows.Forms.ToolStripButton toolStripButtonFonts;
        private ToolStripEx toolStripExChartOptionsStrip;
        private System.Windows.Forms.ComboBox cbxSpouses;
        private System.Windows.Forms.Label label8;
        private ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkShowDividers;
        private System.Windows.Forms.CheckBox chkShowBeps;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown spinExtraChildren;
        private System.Windows.Forms.CheckBox chkIncludeOtherspouses;
        private ToolStripButton toolStripButtonHeaderFooter;
        private System.Windows.Forms.ComboBox comboBoxFamilyPic;
        private System.Windows.Forms.Label labelFamPic;
        private System.Windows.Forms.CheckBox checkBoxUseSilhouettes;
        private System.Windows.Forms.CheckBox chkShowThumbnails;
        private System.Windows.Forms.Label labelPictures;
        private System.Windows.Forms.Button buttonResetChartTitle;
        private ToolStripButton toolStripButtonUseSettings;
        private System.Windows.Forms.CheckBox checkBoxShowBlended;
        private System.Windows.Forms.CheckBox chkChronologicalOrder;

        public PublishDetailsEditFamilyGroupSheetView()
        {
            bInitializing = true;
            try
            {
                InitializeComponent();
                InitToolStripEx(toolStripExChartOptionsStrip, toolStripButtonItemsToInclude, toolStripButtonFonts, toolStripButtonPageSetup, toolStripButtonSaveChart, null, toolStripButtonHeaderFooter, toolStripButtonSaveSettings, toolStripButtonUseSettings);
                toolTipResetReportTitle.SetToolTip(buttonResetChartTitle, Resources.ResetReportTitle);
            }
            finally
            {
                bInitializing = false;
            }
        }

        /// <summary>
        /// Gets and sets the presenter
        /// </summary>
        [Microsoft.Practices.ObjectBuilder.CreateNew()]
        public new PublishDetailsEditFamilyGroupSheetViewPresenter Presenter
        {
            protected get { return (PublishDetailsEditFamilyGroupSheetViewPresenter)base.Presenter; }
            set { base.Presenter = value; }
        }

        protected override void OnPresenterChanged()
        {
            base.OnPresenterChanged();
            watermarkControl.WorkItem = Presenter.WorkItem;
        }


        /// <summary>
        /// Notification that the user's preferences changed
        /// </summary>
        public override void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged settings)
        {

            if ((settings & ProgramSettingsInfoChanged.SettingsChanged.LDS) != 0)
            {
                Presenter.ReportOptions.IncludeLDSSection = FTM.Shared.Settings.Default.LDSSupport;
                UpdateUI(Presenter.ReportOptions);
                GenerateReport();
            }

            // Post the event to the bas class
            base.PreferencesChanged(settings);
        }

        public override void Activate()
        {
            UpdateUI(Presenter.ReportOptions);
            base.Activate();
        }

        #region Chart Options - include thumbnails

        private void chkShowThumbnails_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                Presenter.ShowThumbnailsChanged(chkShowThumbnails.Checked);

                // when we show or hide thumbnails, enable/disable the silhouettes checkbox
                checkBoxUseSilhouettes.Enabled = chkShowThumbnails.Checked;

                GenerateReport();
            }
        }

        private void cbxSpouses_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                Presenter.SelectedSpouseChanged((string)cbxSpouses.Items[cbxSpouses.SelectedIndex]);
                GenerateReport();
            }
        }

        private void chkShowDividers_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                Presenter.ShowDividersChanged(chkShowDividers.Checked);
                GenerateReport();
            }
        }

        private void chkShowBeps_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                Presenter.ShowBepsChanged(chkShowBeps.Checked);
                GenerateReport();
            }
        }

        private void chkBlankRows_CheckedChanged(object sender, EventArgs e)
        {
            // Notify presenter
            if (Presenter != null && !bInitializing)
            {
                Presenter.IncludeBlankRowsChanged(chkBlankRows.Checked);
                GenerateReport();
            }
        }

        #endregion

        protected override void LoadReport()
        {
            bInitializing = true;

            var reportOptions = Presenter.ReportOptions;
            chkChronologicalOrder.Checked = reportOptions.UseChronologicalOrder;

            // Load options
            spinExtraChildren.Value = reportOptions.ExtraChildren;
            chkBlankRows.Checked = reportOptions.IncludeBlankRows;
            chkShowBeps.Checked = reportOptions.IncludeLDSSection;
            chkIncludeOtherspouses.Checked = reportOptions.IncludeOtherSpouses;
            chkShowThumbnails.Checked = reportOptions.IncludeThumbnails;
            chkShowDividers.Checked = reportOptions.IncludeSectionDividers;
            checkBoxUseSilhouettes.Checked = reportOptions.UseSilhouettes;
            checkBoxUseSilhouettes.Enabled = chkShowThumbnails.Checked;

            if (reportOptions.SpouseId != 0)
            {
                IPerson p = Presenter.DataManager.People.Get(reportOptions.SpouseId);
                if (p != null)
                    reportOptions.Spouse = p;
            }

            // Load report (in base class)
            base.LoadReport();
            bInitializing = false;
        }


        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            bInitializing = true;
            FamilyGroupSheetReportOptions options = reportOptions as FamilyGroupSheetReportOptions;

            // Update the UI to show the report options
            chkChronologicalOrder.Checked = options.UseChronologicalOrder;
            spinExtraChildren.Value = options.ExtraChildren;
            chkShowThumbnails.Checked = options.IncludeThumbnails;
            chkIncludeOtherspouses.Checked = options.IncludeOtherSpouses;
            chkShowDividers.Checked = options.IncludeSectionDividers;
            chkShowBeps.Checked = options.IncludeLDSSection;
            checkBoxUseSilhouettes.Checked = options.UseSilhouettes;
            checkBoxUseSilhouettes.Enabled = chkShowThumbnails.Checked;
            checkBoxShowBlended.Checked = options.ShowBlendedFamilies;


            // Populate the list of possible spouses
            cbxSpouses.Items.Clear();

            if( (bool) Presenter.WorkItem.RootWorkItem.State["BookMode"] == true )
                toolStripButtonSaveChart.Enabled = false;
            else
                toolStripButtonSaveChart.Enabled = true;

            if (options.SpouseList == null || options.SpouseList.Count == 0)
            {
                cbxSpouses.Text = GlobalStrings.UnknownSpouseLabel;
                cbxSpouses.Enabled = false;
            }
            else
            {
                foreach (IPerson p in options.SpouseList)
                    cbxSpouses.Items.Add(p.Name.ToString());

                // Set the chosen selection
                if (options.Spouse != null)
                {
                    cbxSpouses.SelectedIndex = cbxSpouses.FindString(options.Spouse.Name.ToString());
                    cbxSpouses.Enabled = true;
                    options.SpouseId = (int)options.Spouse.ID;
                }
                else
                {
                    cbxSpouses.Text = GlobalStrings.UnknownSpouseLabel;
                    cbxSpouses.Enabled = false;
                }
            }

            comboBoxFamilyPic.Items.Clear();
            foreach (string pic_name in Presenter.RelationshipMedia)
                comboBoxFamilyPic.Items.Add(pic_name);

            comboBoxFamilyPic.SelectedIndex = (options.FamilyPicture != null) ?
                comboBoxFamilyPic.FindString(options.FamilyPicture.ToString()) :
                comboBoxFamilyPic.FindString(GlobalStrings.None);

            chkShowBeps.Visible = FTM.Shared.Settings.Default.LDSSupport;

            // Update base UI
            bInitializing = false;
            base.UpdateUI(reportOptions);
        }

        private void chkChronologicalOrder_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                Presenter.UseChronologicalOrderChanged(chkChronologicalOrder.Checked);
                GenerateReport();
            }
        }

        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                Presenter.ExtraChildrenValueChanged(spinExtraChildren.Value);
                GenerateReport();
            }
        }

        private void cbxIncludeOtherspouses_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                Presenter.IncludeOtherSpousesChanged(chkIncludeOtherspouses.Checked);
                GenerateReport();
            }
        }
        #region ToolStrip Events - Chart Options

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
            OnSave(txtReportTitle.Text);
        }

       protected  void toolStripButtonItemsToInclude_Click(object sender, EventArgs e)
        {
            OnSelectItemsToInclude();
        }

    #endregion


        private void comboBoxFamilyPic_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                Presenter.SelectedFamilyPicChanged(comboBoxFamilyPic.SelectedIndex);
                GenerateReport();
            }
        }

        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
        {
            OnChangeHeaderFooterOptions();
        }

        private void checkBoxUseSilhouettes_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                Presenter.UseSilhouettesChanged(checkBoxUseSilhouettes.Checked);
                GenerateReport();
            }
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

        private void checkBoxShowBlended_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                Presenter.HandleShowBlendedChanged(checkBoxShowBlended.Checked);
                GenerateReport();
            }
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsEditFamilyGroupSheetView));
            this.chkBlankRows = new System.Windows.Forms.CheckBox();
            this.cbxSpouses = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.chkShowDividers = new System.Windows.Forms.CheckBox();
            this.chkShowBeps = new System.Windows.Forms.CheckBox();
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
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.chkChronologicalOrder = new System.Windows.Forms.CheckBox();
            this.chkIncludeOtherspouses = new System.Windows.Forms.CheckBox();
            this.checkBoxShowBlended = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.spinExtraChildren = new System.Windows.Forms.NumericUpDown();
            this.comboBoxFamilyPic = new System.Windows.Forms.ComboBox();
            this.labelFamPic = new System.Windows.Forms.Label();
            this.checkBoxUseSilhouettes = new System.Windows.Forms.CheckBox();
            this.chkShowThumbnails = new System.Windows.Forms.CheckBox();
            this.labelPictures = new System.Windows.Forms.Label();
            this.buttonResetChartTitle = new System.Windows.Forms.Button();
            this.toolStripExChartOptionsStrip.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinExtraChildren)).BeginInit();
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
            // chkBlankRows
            // 
            resources.ApplyResources(this.chkBlankRows, "chkBlankRows");
            this.chkBlankRows.Name = "chkBlankRows";
            this.chkBlankRows.UseVisualStyleBackColor = true;
            this.chkBlankRows.CheckedChanged += new System.EventHandler(this.chkBlankRows_CheckedChanged);
            // 
            // cbxSpouses
            // 
            resources.ApplyResources(this.cbxSpouses, "cbxSpouses");
            this.cbxSpouses.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSpouses.FormattingEnabled = true;
            this.cbxSpouses.Items.AddRange(new object[] {
            resources.GetString("cbxSpouses.Items"),
            resources.GetString("cbxSpouses.Items1")});
            this.cbxSpouses.Name = "cbxSpouses";
            this.cbxSpouses.SelectedIndexChanged += new System.EventHandler(this.cbxSpouses_SelectedIndexChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Name = "label1";
            // 
            // chkShowDividers
            // 
            resources.ApplyResources(this.chkShowDividers, "chkShowDividers");
            this.chkShowDividers.Name = "chkShowDividers";
            this.chkShowDividers.UseVisualStyleBackColor = true;
            this.chkShowDividers.CheckedChanged += new System.EventHandler(this.chkShowDividers_CheckedChanged);
            // 
            // chkShowBeps
            // 
            resources.ApplyResources(this.chkShowBeps, "chkShowBeps");
            this.chkShowBeps.Name = "chkShowBeps";
            this.chkShowBeps.UseVisualStyleBackColor = true;
            this.chkShowBeps.CheckedChanged += new System.EventHandler(this.chkShowBeps_CheckedChanged);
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
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.chkChronologicalOrder);
            this.flowLayoutPanel1.Controls.Add(this.chkIncludeOtherspouses);
            this.flowLayoutPanel1.Controls.Add(this.chkShowDividers);
            this.flowLayoutPanel1.Controls.Add(this.chkShowBeps);
            this.flowLayoutPanel1.Controls.Add(this.chkBlankRows);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxShowBlended);
            this.flowLayoutPanel1.Controls.Add(this.chkPreparerInfo);
            this.flowLayoutPanel1.Controls.Add(this.btnRestart);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Controls.SetChildIndex(this.btnRestart, 0);
            this.flowLayoutPanel1.Controls.SetChildIndex(this.chkPreparerInfo, 0);
            this.flowLayoutPanel1.Controls.SetChildIndex(this.checkBoxShowBlended, 0);
            this.flowLayoutPanel1.Controls.SetChildIndex(this.chkBlankRows, 0);
            this.flowLayoutPanel1.Controls.SetChildIndex(this.chkShowBeps, 0);
            this.flowLayoutPanel1.Controls.SetChildIndex(this.chkShowDividers, 0);
            this.flowLayoutPanel1.Controls.SetChildIndex(this.chkIncludeOtherspouses, 0);
            this.flowLayoutPanel1.Controls.SetChildIndex(this.chkChronologicalOrder, 0);
            // 
            // chkChronologicalOrder
            // 
            resources.ApplyResources(this.chkChronologicalOrder, "chkChronologicalOrder");
            this.chkChronologicalOrder.Name = "chkChronologicalOrder";
            this.chkChronologicalOrder.UseVisualStyleBackColor = true;
            this.chkChronologicalOrder.CheckedChanged += new System.EventHandler(this.chkChronologicalOrder_CheckedChanged);
            // 
            // chkIncludeOtherspouses
            // 
            resources.ApplyResources(this.chkIncludeOtherspouses, "chkIncludeOtherspouses");
            this.chkIncludeOtherspouses.Name = "chkIncludeOtherspouses";
            this.chkIncludeOtherspouses.UseVisualStyleBackColor = true;
            this.chkIncludeOtherspouses.CheckedChanged += new System.EventHandler(this.cbxIncludeOtherspouses_CheckedChanged);
            // 
            // checkBoxShowBlended
            // 
            resources.ApplyResources(this.checkBoxShowBlended, "checkBoxShowBlended");
            this.checkBoxShowBlended.Name = "checkBoxShowBlended";
            this.checkBoxShowBlended.UseVisualStyleBackColor = true;
            this.checkBoxShowBlended.CheckedChanged += new System.EventHandler(this.checkBoxShowBlended_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // spinExtraChildren
            // 
            resources.ApplyResources(this.spinExtraChildren, "spinExtraChildren");
            this.spinExtraChildren.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinExtraChildren.Name = "spinExtraChildren";
            this.spinExtraChildren.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // comboBoxFamilyPic
            // 
            resources.ApplyResources(this.comboBoxFamilyPic, "comboBoxFamilyPic");
            this.comboBoxFamilyPic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFamilyPic.FormattingEnabled = true;
            this.comboBoxFamilyPic.Name = "comboBoxFamilyPic";
            this.comboBoxFamilyPic.SelectedIndexChanged += new System.EventHandler(this.comboBoxFamilyPic_SelectedIndexChanged);
            // 
            // labelFamPic
            // 
            resources.ApplyResources(this.labelFamPic, "labelFamPic");
            this.labelFamPic.Name = "labelFamPic";
            // 
            // checkBoxUseSilhouettes
            // 
            resources.ApplyResources(this.checkBoxUseSilhouettes, "checkBoxUseSilhouettes");
            this.checkBoxUseSilhouettes.Name = "checkBoxUseSilhouettes";
            this.checkBoxUseSilhouettes.UseVisualStyleBackColor = true;
            this.checkBoxUseSilhouettes.CheckedChanged += new System.EventHandler(this.checkBoxUseSilhouettes_CheckedChanged);
            // 
            // chkShowThumbnails
            // 
            resources.ApplyResources(this.chkShowThumbnails, "chkShowThumbnails");
            this.chkShowThumbnails.Name = "chkShowThumbnails";
            this.chkShowThumbnails.UseVisualStyleBackColor = true;
            this.chkShowThumbnails.CheckedChanged += new System.EventHandler(this.chkShowThumbnails_CheckedChanged);
            // 
            // labelPictures
            // 
            resources.ApplyResources(this.labelPictures, "labelPictures");
            this.labelPictures.Name = "labelPictures";
            // 
            // buttonResetChartTitle
            // 
            resources.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
            this.buttonResetChartTitle.Image = global::FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
            this.buttonResetChartTitle.Name = "buttonResetChartTitle";
            this.buttonResetChartTitle.UseVisualStyleBackColor = true;
            this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);
            // 
            // PublishDetailsEditFamilyGroupSheetView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.buttonResetChartTitle);
            this.Controls.Add(this.checkBoxUseSilhouettes);
            this.Controls.Add(this.comboBoxFamilyPic);
            this.Controls.Add(this.chkShowThumbnails);
            this.Controls.Add(this.labelPictures);
            this.Controls.Add(this.labelFamPic);
            this.Controls.Add(this.spinExtraChildren);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.formCreator);
            this.Controls.Add(this.watermarkControl);
            this.Controls.Add(this.cbxSpouses);
            this.Controls.Add(this.txtReportTitle);
            this.Controls.Add(this.toolStripExChartOptionsStrip);
            this.Controls.Add(this.labelBackground);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.labelChartTitle);
            this.MinimumSize = new System.Drawing.Size(150, 410);
            this.Name = "PublishDetailsEditFamilyGroupSheetView";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.labelChartTitle, 0);
            this.Controls.SetChildIndex(this.label8, 0);
            this.Controls.SetChildIndex(this.labelBackground, 0);
            this.Controls.SetChildIndex(this.toolStripExChartOptionsStrip, 0);
            this.Controls.SetChildIndex(this.txtReportTitle, 0);
            this.Controls.SetChildIndex(this.cbxSpouses, 0);
            this.Controls.SetChildIndex(this.watermarkControl, 0);
            this.Controls.SetChildIndex(this.formCreator, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.flowLayoutPanel1, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.spinExtraChildren, 0);
            this.Controls.SetChildIndex(this.labelFamPic, 0);
            this.Controls.SetChildIndex(this.labelPictures, 0);
            this.Controls.SetChildIndex(this.chkShowThumbnails, 0);
            this.Controls.SetChildIndex(this.comboBoxFamilyPic, 0);
            this.Controls.SetChildIndex(this.checkBoxUseSilhouettes, 0);
            this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinExtraChildren)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
