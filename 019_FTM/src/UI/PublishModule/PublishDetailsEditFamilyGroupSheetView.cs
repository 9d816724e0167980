/*
 * Edits the options of a family group sheet report. Values flow from the presenter's
 * FamilyGroupSheetReportOptions into the checkboxes, spinner and combo boxes through LoadReport
 * and UpdateUI. Each control's change handler sends the new value back to the presenter and calls
 * GenerateReport to rebuild the preview. A shared bInitializing flag is raised while the code
 * fills controls itself, so the change events those assignments raise are ignored. The Presenter
 * setter must run before UpdateUI, LoadReport or Activate, which use _presenter without a null
 * check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Views;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;
using FTM.UI.PublishModule.Properties;
using FTM.UI.Common;

namespace FTM.UI.PublishModule {
    /// <summary>
    /// ToolboxItem(false) keeps the view out of the designer toolbox, and SmartPart lets
    /// CompositeUI place it in a workspace.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    public class PublishDetailsEditFamilyGroupSheetView : BasePublishDetailsEditReportView {
        public PublishDetailsEditFamilyGroupSheetView() : base() {
            // Raised during setup so change events that fire while the designer code builds the
            // controls are ignored; the finally block clears it even if setup throws.
            bInitializing = true;
            try {
                InitializeComponent();
                // The base class takes the strip and its buttons by position, so the order
                // matters; the null fills a slot this view passes no button for.
                InitToolStripEx(this.toolStripExChartOptionsStrip,
                    this.toolStripButtonItemsToInclude,
                    this.toolStripButtonFonts,
                    this.toolStripButtonPageSetup,
                    this.toolStripButtonSaveChart,
                    null,
                    this.toolStripButtonHeaderFooter,
                    this.toolStripButtonSaveSettings,
                    this.toolStripButtonUseSettings);

                this.toolTipResetReportTitle.SetToolTip(this.buttonResetChartTitle, Resources.ResetReportTitle);
            }
            finally { bInitializing = false; }
        }

        /// <summary>
        /// ObjectBuilder creates a new presenter and assigns it here; the setter links the
        /// presenter back to this view and gives the watermark control the presenter's WorkItem.
        /// </summary>
        [CreateNew()]
        public PublishDetailsEditFamilyGroupSheetViewPresenter Presenter {
            set {
                _presenter = value;
                _presenter.View = this;
                this.watermarkControl.WorkItem = _presenter.WorkItem;
            }
        }

        /// <summary>
        /// Acts only when the LDSSupport bit is set in the flags. It copies the current setting
        /// into IncludeLDSSection, refreshes the controls (which also shows or hides chkShowBeps)
        /// and regenerates, then lets the base handle the flags.
        /// </summary>
        public override void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged settings) {
            if ((settings & ProgramSettingsInfoChanged.SettingsChanged.LDSSupport) != 0) {
                (_presenter.ReportOptions as FamilyGroupSheetReportOptions).IncludeLDSSection = Shared.Settings.Default.LDSSupport;
                this.UpdateUI(_presenter.ReportOptions);
                GenerateReport();
            }
            base.PreferencesChanged(settings);
        }

        /// <summary>
        /// Refreshes every control from the presenter's current options before the base activation
        /// runs.
        /// </summary>
        public override void Activate() {
            this.UpdateUI(_presenter.ReportOptions);
            base.Activate();
        }

        /// <summary>
        /// Silhouettes apply only to thumbnails, so that checkbox is enabled only while thumbnails
        /// are on.
        /// </summary>
        private void chkShowThumbnails_CheckedChanged(object sender, EventArgs e) {
            if (_presenter != null && !this.bInitializing) {
                (_presenter as PublishDetailsEditFamilyGroupSheetViewPresenter).ShowThumbnailsChanged(this.chkShowThumbnails.Checked);
                this.checkBoxUseSilhouettes.Enabled = this.chkShowThumbnails.Checked;
                GenerateReport();
            }
        }

        /// <summary>
        /// Passes the selected spouse's display name, not an object. UpdateUI may set SelectedIndex
        /// to -1 when no name matches, but bInitializing is raised then, so this handler returns
        /// before indexing Items.
        /// </summary>
        private void cbxSpouses_SelectedIndexChanged(object sender, EventArgs e) {
            if (_presenter != null && !this.bInitializing) {
                (_presenter as PublishDetailsEditFamilyGroupSheetViewPresenter).SelectedSpouseChanged(this.cbxSpouses.Items[this.cbxSpouses.SelectedIndex] as string);
                GenerateReport();
            }
        }

        private void chkShowDividers_CheckedChanged(object sender, EventArgs e) {
            if (_presenter != null && !this.bInitializing) {
                (_presenter as PublishDetailsEditFamilyGroupSheetViewPresenter).ShowDividersChanged(this.chkShowDividers.Checked);
                GenerateReport();
            }
        }

        private void chkShowBeps_CheckedChanged(object sender, EventArgs e) {
            if (_presenter != null && !this.bInitializing) {
                (_presenter as PublishDetailsEditFamilyGroupSheetViewPresenter).ShowBepsChanged(this.chkShowBeps.Checked);
                GenerateReport();
            }
        }

        private void chkBlankRows_CheckedChanged(object sender, EventArgs e) {
            if (_presenter != null && !this.bInitializing) {
                (_presenter as PublishDetailsEditFamilyGroupSheetViewPresenter).IncludeBlankRowsChanged(this.chkBlankRows.Checked);
                GenerateReport();
            }
        }

        /// <summary>
        /// Copies the stored options into the controls with events suppressed. bInitializing is
        /// cleared only after base.LoadReport, so control changes made by the base are also
        /// ignored. The spouse combo, family picture combo and blended checkbox are not set here;
        /// UpdateUI fills them.
        /// </summary>
        protected override void LoadReport() {
            bInitializing = true;

            FamilyGroupSheetReportOptions familyGroupSheetReportOptions = _presenter.ReportOptions as FamilyGroupSheetReportOptions;

            this.chkChronologicalOrder.Checked = familyGroupSheetReportOptions.UseChronologicalOrder;
            this.spinExtraChildren.Value = familyGroupSheetReportOptions.ExtraChildren;
            this.chkBlankRows.Checked = familyGroupSheetReportOptions.IncludeBlankRows;
            this.chkShowBeps.Checked = familyGroupSheetReportOptions.IncludeLDSSection;
            this.chkIncludeOtherspouses.Checked = familyGroupSheetReportOptions.IncludeOtherSpouses;
            this.chkShowThumbnails.Checked = familyGroupSheetReportOptions.IncludeThumbnails;
            this.chkShowDividers.Checked = familyGroupSheetReportOptions.IncludeSectionDividers;
            this.checkBoxUseSilhouettes.Checked = familyGroupSheetReportOptions.UseSilhouettes;
            this.checkBoxUseSilhouettes.Enabled = this.chkShowThumbnails.Checked;

            // A SpouseId of 0 is treated as no stored spouse; when an ID is found in the data
            // manager the Spouse object is rebuilt from it, otherwise Spouse keeps its current
            // value.
            if (familyGroupSheetReportOptions.SpouseId != 0) {
                IPerson spouse = _presenter.DataManager.People.Get(familyGroupSheetReportOptions.SpouseId);
                if (spouse != null) {
                    familyGroupSheetReportOptions.Spouse = spouse;
                }
            }
            base.LoadReport();
            bInitializing = false;
        }

        /// <summary>
        /// Rebuilds the spouse and family picture lists from scratch on each call. bInitializing is
        /// cleared before base.UpdateUI, so control changes made by the base do reach the handlers.
        /// </summary>
        public override void UpdateUI(BaseReportOptions reportOptions) {
            bInitializing = true;

            FamilyGroupSheetReportOptions familyGroupSheetReportOptions = reportOptions as FamilyGroupSheetReportOptions;

            this.chkChronologicalOrder.Checked = familyGroupSheetReportOptions.UseChronologicalOrder;
            this.spinExtraChildren.Value = familyGroupSheetReportOptions.ExtraChildren;
            this.chkShowThumbnails.Checked = familyGroupSheetReportOptions.IncludeThumbnails;
            this.chkIncludeOtherspouses.Checked = familyGroupSheetReportOptions.IncludeOtherSpouses;
            this.chkShowDividers.Checked = familyGroupSheetReportOptions.IncludeSectionDividers;
            this.chkShowBeps.Checked = familyGroupSheetReportOptions.IncludeLDSSection;
            this.checkBoxUseSilhouettes.Checked = familyGroupSheetReportOptions.UseSilhouettes;
            this.checkBoxUseSilhouettes.Enabled = this.chkShowThumbnails.Checked;
            this.checkBoxShowBlended.Checked = familyGroupSheetReportOptions.ShowBlendedFamilies;

            this.cbxSpouses.Items.Clear();

            // Requires the root WorkItem state to hold a bool under BookMode; in book mode the
            // save button is disabled.
            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"])
                this.toolStripButtonSaveChart.Enabled = false;
            else
                this.toolStripButtonSaveChart.Enabled = true;

            // The combo lists spouse names in SpouseList order. FindString returns the first item
            // that starts with the current spouse's name, or -1 if none does. SpouseId is then
            // synced from Spouse.ID so a later LoadReport can restore it. A null or empty list, or
            // no current spouse, shows the unknown-spouse label and disables the combo.
            if (familyGroupSheetReportOptions.SpouseList != null && familyGroupSheetReportOptions.SpouseList.Count != 0) {
                foreach (IPerson p in familyGroupSheetReportOptions.SpouseList) {
                    cbxSpouses.Items.Add(p.Name.ToString());
                }
                if (familyGroupSheetReportOptions.Spouse != null) {
                    cbxSpouses.SelectedIndex = cbxSpouses.FindString(familyGroupSheetReportOptions.Spouse.Name.ToString());
                    this.cbxSpouses.Enabled = true;
                    familyGroupSheetReportOptions.SpouseId = (int)familyGroupSheetReportOptions.Spouse.ID;
                } else {
                    this.cbxSpouses.Text = GlobalStrings.UnknownSpouseLabel;
                    this.cbxSpouses.Enabled = false;
                }
            } else {
                this.cbxSpouses.Text = GlobalStrings.UnknownSpouseLabel;
                this.cbxSpouses.Enabled = false;
            }

            // Items are added in RelationshipMedia order, so an index here matches the same
            // position in that list.
            this.comboBoxFamilyPic.Items.Clear();
            foreach (string item in (_presenter as PublishDetailsEditFamilyGroupSheetViewPresenter).RelationshipMedia) {
                this.comboBoxFamilyPic.Items.Add(item);
            }
            // Selects the item whose text starts with the stored picture's string, or the None
            // entry when no picture is stored; -1 if neither is found.
            this.comboBoxFamilyPic.SelectedIndex = (familyGroupSheetReportOptions.FamilyPicture != null) ? this.comboBoxFamilyPic.FindString(familyGroupSheetReportOptions.FamilyPicture.ToString()) : comboBoxFamilyPic.FindString(GlobalStrings.None);

            // The LDS section checkbox is shown only while LDS support is on in the program
            // settings.
            this.chkShowBeps.Visible = Shared.Settings.Default.LDSSupport;

            bInitializing = false;

            base.UpdateUI(reportOptions);
        }

        private void chkChronologicalOrder_CheckedChanged(object sender, EventArgs e) {
            if (_presenter != null && !this.bInitializing) {
                (_presenter as PublishDetailsEditFamilyGroupSheetViewPresenter).UseChronologicalOrderChanged(this.chkChronologicalOrder.Checked);
                GenerateReport();
            }
        }


        /// <summary>
        /// The value is a decimal between 0 and 10, the spinner's default minimum and designer
        /// maximum.
        /// </summary>
        private void numericUpDown1_ValueChanged(object sender, EventArgs e) {
            if (_presenter != null && !this.bInitializing) {
                (_presenter as PublishDetailsEditFamilyGroupSheetViewPresenter).ExtraChildrenValueChanged(this.spinExtraChildren.Value);
                GenerateReport();
            }
        }

        private void cbxIncludeOtherspouses_CheckedChanged(object sender, EventArgs e) {
            if (_presenter != null && !this.bInitializing) {
                (_presenter as PublishDetailsEditFamilyGroupSheetViewPresenter).IncludeOtherSpousesChanged(this.chkIncludeOtherspouses.Checked);
                GenerateReport();
            }
        }

        private void toolStripButtonFonts_Click(object sender, EventArgs e) {
            OnSelectFonts();
        }

        private void toolStripButtonPageSetup_Click(object sender, EventArgs e) {
            OnPageSetup();
        }

        private void toolStripButtonSaveChart_Click(object sender, EventArgs e) {
            // Saves the report under the title currently typed in the title box.
            OnSave(this.txtReportTitle.Text);
        }

        protected void toolStripButtonItemsToInclude_Click(object sender, EventArgs e) {
            OnSelectItemsToInclude();
        }

        /// <summary>
        /// Sends the index, not the text; it lines up with the presenter's RelationshipMedia list
        /// because the combo was filled from it in order.
        /// </summary>
        private void comboBoxFamilyPic_SelectedIndexChanged(object sender, EventArgs e) {
            if (_presenter != null && !this.bInitializing) {
                (_presenter as PublishDetailsEditFamilyGroupSheetViewPresenter).SelectedFamilyPicChanged(this.comboBoxFamilyPic.SelectedIndex);
                GenerateReport();
            }
        }

        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e) {
            OnChangeHeaderFooterOptions();
        }

        private void checkBoxUseSilhouettes_CheckedChanged(object sender, EventArgs e) {
            if (_presenter != null && !this.bInitializing) {
                (_presenter as PublishDetailsEditFamilyGroupSheetViewPresenter).UseSilhouettesChanged(this.checkBoxUseSilhouettes.Checked);
                GenerateReport();
            }
        }

        private void buttonResetChartTitle_Click(object sender, EventArgs e) {
            OnResetReportTitle();
        }

        private void toolStripButtonUseSettings_Click(object sender, EventArgs e) {
            OnUseSavedSettings();
        }

        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e) {
            OnSaveSettings();
        }

        private void checkBoxShowBlended_CheckedChanged(object sender, EventArgs e) {
            if (_presenter != null && !this.bInitializing) {
                (_presenter as PublishDetailsEditFamilyGroupSheetViewPresenter).HandleShowBlendedChanged(this.checkBoxShowBlended.Checked);
                GenerateReport();
            }
        }

        /// <summary>
        /// components is never assigned in InitializeComponent, so the null check skips it and only
        /// the base disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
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
        #endregion

        private IContainer components;
        private ToolStripButton toolStripButtonSaveSettings;
        private ToolStripButton toolStripButtonSaveChart;
        private ToolStripButton toolStripButtonPageSetup;
        private ToolStripSeparator toolStripSeparator1;
        private CheckBox chkBlankRows;
        private ToolStripButton toolStripButtonItemsToInclude;
        private ToolStripButton toolStripButtonFonts;
        private FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
        /// <summary>
        /// Holds spouse display names, so a selection is mapped back to a person by name.
        /// </summary>
        private ComboBox cbxSpouses;
        private Label label8;
        private ToolStripSeparator toolStripSeparator2;
        private Label label1;
        private CheckBox chkShowDividers;
        /// <summary>
        /// Bound to IncludeLDSSection and hidden when LDS support is off.
        /// </summary>
        private CheckBox chkShowBeps;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label label2;
        /// <summary>
        /// Number of extra child rows, limited to 0 through 10.
        /// </summary>
        private NumericUpDown spinExtraChildren;
        private CheckBox chkIncludeOtherspouses;
        private ToolStripButton toolStripButtonHeaderFooter;
        private ComboBox comboBoxFamilyPic;
        private Label labelFamPic;
        /// <summary>
        /// Enabled only while chkShowThumbnails is checked.
        /// </summary>
        private CheckBox checkBoxUseSilhouettes;
        private CheckBox chkShowThumbnails;
        private Label labelPictures;
        private Button buttonResetChartTitle;
        private ToolStripButton toolStripButtonUseSettings;
        private CheckBox checkBoxShowBlended;
        private CheckBox chkChronologicalOrder;
    }
}
