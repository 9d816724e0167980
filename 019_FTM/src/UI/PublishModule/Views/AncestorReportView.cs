using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FTM.UI.PublishModule.Utilities;
using Microsoft.Practices.ObjectBuilder;

using FTM.Shared.Controls;
using System.Drawing.Printing;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.Extra;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    ///     Class that make use of abstract class for creating Ancestor report.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class AncestorReportView : BasePublishDetailsEditReportView
    {
        // Fields
        #region Fields

        private System.ComponentModel.IContainer components;
        private ToolStripEx toolStripExChartOptionsStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonItemsToInclude;
        private System.Windows.Forms.ToolStripButton toolStripButtonFonts;
        private System.Windows.Forms.ToolStripButton toolStripButtonHeaderFooter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveChart;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Label labelGenerations;
        private System.Windows.Forms.NumericUpDown spinGenerations;
        private System.Windows.Forms.CheckBox checkBoxListNonVitals;
        private System.Windows.Forms.CheckBox checkBoxIncludeParentChildRelTypes;
        private System.Windows.Forms.CheckBox checkBoxExcludeChildren;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveSettings;
        private System.Windows.Forms.ToolStripButton toolStripButtonUseSettings;
        private System.Windows.Forms.Button buttonResetChartTitle;
        private System.Windows.Forms.CheckBox chkIncludePhoto;
        private System.Windows.Forms.ComboBox ddlPhotoSize;
        private System.Windows.Forms.ComboBox ddlPhotoPosition;
        private System.Windows.Forms.CheckBox chkUsePhotoSilhouette;
        private System.Windows.Forms.CheckBox chkIncludeChildPhoto;
        private System.Windows.Forms.CheckBox chkUseChildPhotoSilhouette;
        private System.Windows.Forms.ComboBox ddlChildPhotoSize;
        private System.Windows.Forms.ComboBox ddlChildPhotoPosition;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelDivider2;
        private System.Windows.Forms.CheckBox chkShowGenerationDividerLine;

        #endregion

        // Properties
        #region Properties

        [CreateNew]
        public AncestorReportViewPresenter Presenter
        {
            // The setter's order matters. The view and the watermark control both read from the
            // presenter, so it must be stored first.
            set
            {
                this._presenter = value;
                this._presenter.View = this;
                this.watermarkControl.WorkItem = this._presenter.WorkItem;
            }
        }

        #endregion


        ///<summary>
        /// Default Constructor
        ///</summary>

        // Constructors
        #region Constructors

        public AncestorReportView()
        {
            // The flag makes every change handler return early, so the defaults set below neither
            // reach the presenter nor rebuild the report. The presenter has not been injected yet
            // at this point anyway.
            this.bInitializing = true;
            try
            {
                this.InitializeComponent();

                // The null fills the one button slot this view does not provide. The other buttons
                // are passed in the order the base method expects, not in toolbar order.
                this.InitToolStripEx(this.toolStripExChartOptionsStrip, this.toolStripButtonItemsToInclude, this.toolStripButtonFonts, this.toolStripButtonPageSetup,
                                     this.toolStripButtonSaveChart, null, this.toolStripButtonHeaderFooter, this.toolStripButtonSaveSettings,
                                     this.toolStripButtonUseSettings);

                this.toolTipResetReportTitle.SetToolTip(this.buttonResetChartTitle, FTM.UI.PublishModule.Properties.Resources.ResetReportTitle);

                // Index 1 is the default for the main photo size, while the child photo size
                // starts at index 0. UpdateUI later overwrites both from the saved options.
                this.ddlPhotoSize.SelectedIndex = 1;
                this.ddlPhotoPosition.SelectedIndex = 0;
                this.ddlChildPhotoSize.SelectedIndex = 0;
                this.ddlChildPhotoPosition.SelectedIndex = 0;
                this.chkShowGenerationDividerLine.Checked = true;
            }
            finally
            {
                // This is reset in finally, so if InitializeComponent throws, handlers on a
                // surviving instance are not silenced for good.
                this.bInitializing = false;
            }
        }

        #endregion

        // Methods
        #region Methods


        public override void Activate()
        {


            // The BookMode state entry is unboxed to Boolean. A missing entry or a non-Boolean
            // value throws instead of falling back to a default.
            if ((Boolean)_presenter.WorkItem.RootWorkItem.State["BookMode"] == true)
            {
                // Saving the chart is disabled while in book mode and enabled in every other case.
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }
            // The button state is set before the base activation runs.
            base.Activate();
        }

        protected override void LoadReport()
        {
            // UpdateUI clears this flag itself before it returns. So base.LoadReport runs with the
            // handlers live again, and this line only covers the start of the call.
            this.bInitializing = true;
            this.UpdateUI(this._presenter.ReportOptions);
            base.LoadReport();
            this.bInitializing = false;
        }

        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            // Options of any other type are ignored entirely. In that case neither these controls
            // nor the base part of the view are updated.
            var options = reportOptions as AncestorReportOptions;
            if (options == null)
                return;

            // Each assignment below can raise a change event. With the flag set, the handlers
            // return early, so loading saved options does not write them back or rebuild the
            // report once per control.
            this.bInitializing = true;

            // NumericUpDown throws if options.Generations is outside the 1 to 999 range set in
            // InitializeComponent.
            this.spinGenerations.Value = options.Generations;
            if ((Boolean)_presenter.WorkItem.RootWorkItem.State["BookMode"] == true)
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }
            this.checkBoxListNonVitals.Checked = options.ListNonVitalFacts;
            this.checkBoxExcludeChildren.Checked = options.ExcludeChildren;
            this.checkBoxIncludeParentChildRelTypes.Checked = options.IncludeParentChildRelationType;

            this.chkIncludePhoto.Checked = options.IncludePhoto;
            this.chkUsePhotoSilhouette.Checked = options.UsePhotoSilhouette;
            // The stored width is turned back into a list index. The size lists hold four entries,
            // so the index must be 0 to 3.
            this.ddlPhotoSize.SelectedIndex = ReportUtils.GetThumbnailIndexFromWidth(options.PhotoSize.Width);
            // Only Left maps to index 1. Every other ImagePosition is shown as index 0.
            this.ddlPhotoPosition.SelectedIndex = options.PhotoPosition == ImagePosition.Left ? 1 : 0;

            this.chkIncludeChildPhoto.Checked = options.IncludeChildPhoto;
            this.chkUseChildPhotoSilhouette.Checked = options.UseChildPhotoSilhouette;
            this.ddlChildPhotoSize.SelectedIndex = ReportUtils.GetThumbnailIndexFromWidth(options.ChildPhotoSize.Width);
            this.ddlChildPhotoPosition.SelectedIndex = options.ChildPhotoPosition == ImagePosition.Left ? 1 : 0;

            this.chkShowGenerationDividerLine.Checked = options.ShowGenerationDividerLine;

            // This runs after both include checkboxes are set, so the enabled state matches the
            // loaded values.
            this.EnablePhotoControls();

            base.UpdateUI(reportOptions);
            this.bInitializing = false;
        }

        // Implementation
        #region Implementation

        private void EnablePhotoControls()
        {
            // Each photo's sub-options are usable only while that photo is included. Their values
            // are kept while they are disabled.
            this.chkUsePhotoSilhouette.Enabled = this.chkIncludePhoto.Checked;
            this.chkUseChildPhotoSilhouette.Enabled = this.chkIncludeChildPhoto.Checked;
            this.ddlPhotoSize.Enabled = this.chkIncludePhoto.Checked;
            this.ddlPhotoPosition.Enabled = this.chkIncludePhoto.Checked;
            this.ddlChildPhotoSize.Enabled = this.chkIncludeChildPhoto.Checked;
            this.ddlChildPhotoPosition.Enabled = this.chkIncludeChildPhoto.Checked;
        }

        private void toolStripButtonItemsToInclude_Click(object sender, EventArgs e)
        {
            this.OnSelectItemsToInclude();
        }

        private void toolStripButtonFonts_Click(object sender, EventArgs e)
        {
            this.OnSelectFonts();
        }

        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
        {
            this.OnChangeHeaderFooterOptions();
        }

        private void toolStripButtonPageSetup_Click(object sender, EventArgs e)
        {
            this.OnPageSetup();
        }

        private void toolStripButtonSaveChart_Click(object sender, EventArgs e)
        {
            this.OnSave(this.txtReportTitle.Text);
        }

        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e)
        {
            this.OnSaveSettings();
        }

        private void toolStripButtonUseSettings_Click(object sender, EventArgs e)
        {
            this.OnUseSavedSettings();
        }

        private void buttonResetChartTitle_Click(object sender, EventArgs e)
        {
            this.OnResetReportTitle();
        }

        /// <summary>
        /// Every handler below follows the same rule. It does nothing while the view is
        /// initializing or before a presenter is set. Otherwise it passes the new value to the
        /// presenter first and regenerates the report second, so the report reads the updated
        /// options.
        /// </summary>
        private void spinGenerations_ValueChanged(Object sender, EventArgs e)
        {
            if (this.bInitializing || this._presenter == null)
                return;

            ((AncestorReportViewPresenter)this._presenter).HandleGenerationsChanged(this.spinGenerations.Value);
            this.GenerateReport();
        }

        private void checkBoxListNonVitals_CheckedChanged(object sender, EventArgs e)
        {
            if (this.bInitializing || this._presenter == null)
                return;

            ((AncestorReportViewPresenter)this._presenter).HandleListnonvitalsChanged(this.checkBoxListNonVitals.Checked);
            this.GenerateReport();
        }

        private void checkBoxIncludeParentChildRelTypes_CheckedChanged(object sender, EventArgs e)
        {
            if (this.bInitializing || this._presenter == null)
                return;

            ((GenealogyReportViewPresenter)this._presenter).IncludeParentChildRelTypesChanged(this.checkBoxIncludeParentChildRelTypes.Checked);
            this.GenerateReport();
        }

        private void checkBoxExcludeChildren_CheckedChanged(object sender, EventArgs e)
        {
            if (this.bInitializing || this._presenter == null)
                return;

            ((AncestorReportViewPresenter)this._presenter).ExcludeChildrenChanged(this.checkBoxExcludeChildren.Checked);
            this.GenerateReport();
        }

        private void chkIncludePhoto_CheckedChanged(object sender, EventArgs e)
        {
            if (this.bInitializing || this._presenter == null)
                return;

            // The dependent photo controls are enabled or disabled before the report is rebuilt,
            // so the panel reflects the new choice right away.
            this.EnablePhotoControls();
            ((AncestorReportViewPresenter)this._presenter).IncludePhotoChanged(this.chkIncludePhoto.Checked);
            this.GenerateReport();
        }

        private void chkUsePhotoSilhouette_CheckedChanged(object sender, EventArgs e)
        {
            if (this.bInitializing || this._presenter == null)
                return;

            ((AncestorReportViewPresenter)this._presenter).UseSilhouetteChanged(this.chkUsePhotoSilhouette.Checked);
            this.GenerateReport();
        }

        private void ddlPhotoSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.bInitializing || this._presenter == null)
                return;

            ((AncestorReportViewPresenter)this._presenter).PhotoSizeChanged(this.ddlPhotoSize.SelectedIndex);
            this.GenerateReport();
        }

        private void ddlPhotoPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.bInitializing || this._presenter == null)
                return;

            ((AncestorReportViewPresenter)this._presenter).PhotoLocationChanged(this.ddlPhotoPosition.SelectedIndex);
            this.GenerateReport();
        }

        private void chkIncludeChildPhoto_CheckedChanged(object sender, EventArgs e)
        {
            if (this.bInitializing || this._presenter == null)
                return;

            this.EnablePhotoControls();
            ((AncestorReportViewPresenter)this._presenter).IncludeChildPhotoChanged(this.chkIncludeChildPhoto.Checked);
            this.GenerateReport();
        }

        private void chkUseChildPhotoSilhouette_CheckedChanged(object sender, EventArgs e)
        {
            if (this.bInitializing || this._presenter == null)
                return;

            ((AncestorReportViewPresenter)this._presenter).UseChildSilhouetteChanged(this.chkUseChildPhotoSilhouette.Checked);
            this.GenerateReport();
        }

        private void ddlChildPhotoSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.bInitializing || this._presenter == null)
                return;

            ((AncestorReportViewPresenter)this._presenter).ChildPhotoSizeChanged(this.ddlChildPhotoSize.SelectedIndex);
            this.GenerateReport();
        }

        private void ddlChildPhotoPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.bInitializing || this._presenter == null)
                return;

            ((AncestorReportViewPresenter)this._presenter).ChildPhotoLocationChanged(this.ddlChildPhotoPosition.SelectedIndex);
            this.GenerateReport();
        }

        private void chkShowGenerationDividerLineChanged_CheckedChanged(object sender, EventArgs e)
        {
            if (this.bInitializing || this._presenter == null)
                return;

            ((AncestorReportViewPresenter)this._presenter).ShowGenerationDividerLineChanged(this.chkShowGenerationDividerLine.Checked);
            this.GenerateReport();
        }

        protected override void Dispose(bool disposing)
        {
            // Only managed components are disposed here, and only when called from Dispose rather
            // than a finalizer. The base class handles the rest.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AncestorReportView));
            this.toolStripExChartOptionsStrip = new ToolStripEx();
            this.toolStripButtonItemsToInclude = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFonts = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHeaderFooter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPageSetup = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonUseSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveChart = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.labelGenerations = new System.Windows.Forms.Label();
            this.spinGenerations = new System.Windows.Forms.NumericUpDown();
            this.checkBoxListNonVitals = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeParentChildRelTypes = new System.Windows.Forms.CheckBox();
            this.checkBoxExcludeChildren = new System.Windows.Forms.CheckBox();
            this.buttonResetChartTitle = new System.Windows.Forms.Button();
            this.chkIncludePhoto = new System.Windows.Forms.CheckBox();
            this.ddlPhotoSize = new System.Windows.Forms.ComboBox();
            this.ddlPhotoPosition = new System.Windows.Forms.ComboBox();
            this.chkUsePhotoSilhouette = new System.Windows.Forms.CheckBox();
            this.chkIncludeChildPhoto = new System.Windows.Forms.CheckBox();
            this.chkUseChildPhotoSilhouette = new System.Windows.Forms.CheckBox();
            this.ddlChildPhotoSize = new System.Windows.Forms.ComboBox();
            this.ddlChildPhotoPosition = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labelDivider2 = new System.Windows.Forms.Label();
            this.chkShowGenerationDividerLine = new System.Windows.Forms.CheckBox();
            this.toolStripExChartOptionsStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinGenerations)).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.labelBackground, "labelBackground");
            resources.ApplyResources(this.labelChartTitle, "labelChartTitle");
            resources.ApplyResources(this.labelDivider, "labelDivider");
            this.labelDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.chkPreparerInfo, "chkPreparerInfo");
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
            this.toolStripExChartOptionsStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripExChartOptionsStrip.Items.AddRange(new ToolStripItem[] {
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
            // 
            // toolStripButtonItemsToInclude
            // 
            this.toolStripButtonItemsToInclude.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonItemsToInclude, "toolStripButtonItemsToInclude");
            this.toolStripButtonItemsToInclude.Name = "toolStripButtonItemsToInclude";
            this.toolStripButtonItemsToInclude.Click += new System.EventHandler(this.toolStripButtonItemsToInclude_Click);
            // 
            // toolStripButtonFonts
            // 
            this.toolStripButtonFonts.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonFonts, "toolStripButtonFonts");
            this.toolStripButtonFonts.Name = "toolStripButtonFonts";
            this.toolStripButtonFonts.Click += new System.EventHandler(this.toolStripButtonFonts_Click);
            // 
            // toolStripButtonHeaderFooter
            // 
            this.toolStripButtonHeaderFooter.DisplayStyle = ToolStripItemDisplayStyle.Image;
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
            this.toolStripButtonPageSetup.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPageSetup, "toolStripButtonPageSetup");
            this.toolStripButtonPageSetup.Name = "toolStripButtonPageSetup";
            this.toolStripButtonPageSetup.Click += new System.EventHandler(this.toolStripButtonPageSetup_Click);
            // 
            // toolStripButtonSaveSettings
            // 
            this.toolStripButtonSaveSettings.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSaveSettings, "toolStripButtonSaveSettings");
            this.toolStripButtonSaveSettings.Name = "toolStripButtonSaveSettings";
            this.toolStripButtonSaveSettings.Click += new System.EventHandler(this.toolStripButtonSaveSettings_Click);
            // 
            // toolStripButtonUseSettings
            // 
            this.toolStripButtonUseSettings.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonUseSettings, "toolStripButtonUseSettings");
            this.toolStripButtonUseSettings.Name = "toolStripButtonUseSettings";
            this.toolStripButtonUseSettings.Click += new System.EventHandler(this.toolStripButtonUseSettings_Click);
            // 
            // toolStripButtonSaveChart
            // 
            this.toolStripButtonSaveChart.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSaveChart, "toolStripButtonSaveChart");
            this.toolStripButtonSaveChart.Name = "toolStripButtonSaveChart";
            this.toolStripButtonSaveChart.Click += new System.EventHandler(this.toolStripButtonSaveChart_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // labelGenerations
            // 
            resources.ApplyResources(this.labelGenerations, "labelGenerations");
            this.labelGenerations.Name = "labelGenerations";
            // 
            // spinGenerations
            // 
            resources.ApplyResources(this.spinGenerations, "spinGenerations");
            this.spinGenerations.Maximum = new Decimal(new Int32[] {
                                                                    999,
                                                                    0,
                                                                    0,
                                                                    0});
            this.spinGenerations.Minimum = new Decimal(new Int32[] {
                                                                    1,
                                                                    0,
                                                                    0,
                                                                    0});
            this.spinGenerations.Name = "spinGenerations";
            this.spinGenerations.Value = new Decimal(new Int32[] {
                                                                  1,
                                                                  0,
                                                                  0,
                                                                  0});
            this.spinGenerations.ValueChanged += new EventHandler(this.spinGenerations_ValueChanged);
            // 
            // checkBoxListNonVitals
            // 
            resources.ApplyResources(this.checkBoxListNonVitals, "checkBoxListNonVitals");
            this.checkBoxListNonVitals.Name = "checkBoxListNonVitals";
            this.checkBoxListNonVitals.UseVisualStyleBackColor = true;
            this.checkBoxListNonVitals.CheckedChanged += new EventHandler(this.checkBoxListNonVitals_CheckedChanged);
            // 
            // checkBoxIncludeParentChildRelTypes
            // 
            resources.ApplyResources(this.checkBoxIncludeParentChildRelTypes, "checkBoxIncludeParentChildRelTypes");
            this.checkBoxIncludeParentChildRelTypes.Name = "checkBoxIncludeParentChildRelTypes";
            this.checkBoxIncludeParentChildRelTypes.UseVisualStyleBackColor = true;
            this.checkBoxIncludeParentChildRelTypes.CheckedChanged += new EventHandler(this.checkBoxIncludeParentChildRelTypes_CheckedChanged);
            // 
            // checkBoxExcludeChildren
            // 
            resources.ApplyResources(this.checkBoxExcludeChildren, "checkBoxExcludeChildren");
            this.checkBoxExcludeChildren.Name = "checkBoxExcludeChildren";
            this.checkBoxExcludeChildren.UseVisualStyleBackColor = true;
            this.checkBoxExcludeChildren.CheckedChanged += new EventHandler(this.checkBoxExcludeChildren_CheckedChanged);
            // 
            // buttonResetChartTitle
            // 
            resources.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
            this.buttonResetChartTitle.Image = FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
            this.buttonResetChartTitle.Name = "buttonResetChartTitle";
            this.buttonResetChartTitle.UseVisualStyleBackColor = true;
            this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);
            // 
            // chkIncludePhoto
            // 
            resources.ApplyResources(this.chkIncludePhoto, "chkIncludePhoto");
            this.chkIncludePhoto.Name = "chkIncludePhoto";
            this.chkIncludePhoto.UseVisualStyleBackColor = true;
            this.chkIncludePhoto.CheckedChanged += new System.EventHandler(this.chkIncludePhoto_CheckedChanged);
            // 
            // ddlPhotoSize
            // 
            this.ddlPhotoSize.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.ddlPhotoSize, "ddlPhotoSize");
            this.ddlPhotoSize.FormattingEnabled = true;
            this.ddlPhotoSize.Items.AddRange(new object[] {
                                                           resources.GetString("ddlPhotoSize.Items"),
                                                           resources.GetString("ddlPhotoSize.Items1"),
                                                           resources.GetString("ddlPhotoSize.Items2"),
                                                           resources.GetString("ddlPhotoSize.Items3")});
            this.ddlPhotoSize.Name = "ddlPhotoSize";
            this.ddlPhotoSize.SelectedIndexChanged += new System.EventHandler(this.ddlPhotoSize_SelectedIndexChanged);
            // 
            // ddlPhotoPosition
            // 
            this.ddlPhotoPosition.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.ddlPhotoPosition, "ddlPhotoPosition");
            this.ddlPhotoPosition.FormattingEnabled = true;
            this.ddlPhotoPosition.Items.AddRange(new object[] {
                                                               resources.GetString("ddlPhotoPosition.Items"),
                                                               resources.GetString("ddlPhotoPosition.Items1")});
            this.ddlPhotoPosition.Name = "ddlPhotoPosition";
            this.ddlPhotoPosition.SelectedIndexChanged += new System.EventHandler(this.ddlPhotoPosition_SelectedIndexChanged);
            // 
            // chkUsePhotoSilhouette
            // 
            resources.ApplyResources(this.chkUsePhotoSilhouette, "chkUsePhotoSilhouette");
            this.chkUsePhotoSilhouette.Checked = true;
            this.chkUsePhotoSilhouette.CheckState = CheckState.Checked;
            this.chkUsePhotoSilhouette.Name = "chkUsePhotoSilhouette";
            this.chkUsePhotoSilhouette.UseVisualStyleBackColor = true;
            this.chkUsePhotoSilhouette.CheckedChanged += new System.EventHandler(this.chkUsePhotoSilhouette_CheckedChanged);
            // 
            // chkIncludeChildPhoto
            // 
            resources.ApplyResources(this.chkIncludeChildPhoto, "chkIncludeChildPhoto");
            this.chkIncludeChildPhoto.Name = "chkIncludeChildPhoto";
            this.chkIncludeChildPhoto.UseVisualStyleBackColor = true;
            this.chkIncludeChildPhoto.CheckedChanged += new System.EventHandler(this.chkIncludeChildPhoto_CheckedChanged);
            // 
            // chkUseChildPhotoSilhouette
            // 
            resources.ApplyResources(this.chkUseChildPhotoSilhouette, "chkUseChildPhotoSilhouette");
            this.chkUseChildPhotoSilhouette.Checked = true;
            this.chkUseChildPhotoSilhouette.CheckState = CheckState.Checked;
            this.chkUseChildPhotoSilhouette.Name = "chkUseChildPhotoSilhouette";
            this.chkUseChildPhotoSilhouette.UseVisualStyleBackColor = true;
            this.chkUseChildPhotoSilhouette.CheckedChanged += new System.EventHandler(this.chkUseChildPhotoSilhouette_CheckedChanged);
            // 
            // ddlChildPhotoSize
            // 
            this.ddlChildPhotoSize.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.ddlChildPhotoSize, "ddlChildPhotoSize");
            this.ddlChildPhotoSize.FormattingEnabled = true;
            this.ddlChildPhotoSize.Items.AddRange(new object[] {
                                                                resources.GetString("ddlChildPhotoSize.Items"),
                                                                resources.GetString("ddlChildPhotoSize.Items1"),
                                                                resources.GetString("ddlChildPhotoSize.Items2"),
                                                                resources.GetString("ddlChildPhotoSize.Items3")});
            this.ddlChildPhotoSize.Name = "ddlChildPhotoSize";
            this.ddlChildPhotoSize.SelectedIndexChanged += new System.EventHandler(this.ddlChildPhotoSize_SelectedIndexChanged);
            // 
            // ddlChildPhotoPosition
            // 
            this.ddlChildPhotoPosition.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.ddlChildPhotoPosition, "ddlChildPhotoPosition");
            this.ddlChildPhotoPosition.FormattingEnabled = true;
            this.ddlChildPhotoPosition.Items.AddRange(new object[] {
                                                                    resources.GetString("ddlChildPhotoPosition.Items"),
                                                                    resources.GetString("ddlChildPhotoPosition.Items1")});
            this.ddlChildPhotoPosition.Name = "ddlChildPhotoPosition";
            this.ddlChildPhotoPosition.SelectedIndexChanged += new System.EventHandler(this.ddlChildPhotoPosition_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelDivider2
            // 
            resources.ApplyResources(this.labelDivider2, "labelDivider2");
            this.labelDivider2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelDivider2.Name = "labelDivider2";
            // 
            // chkShowGenerationDividerLine
            // 
            resources.ApplyResources(this.chkShowGenerationDividerLine, "chkShowGenerationDividerLine");
            this.chkShowGenerationDividerLine.Name = "chkShowGenerationDividerLine";
            this.chkShowGenerationDividerLine.UseVisualStyleBackColor = true;
            this.chkShowGenerationDividerLine.CheckedChanged += new System.EventHandler(this.chkShowGenerationDividerLineChanged_CheckedChanged);
            // 
            // AncestorReportView
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelDivider2);
            this.Controls.Add(this.buttonResetChartTitle);
            this.Controls.Add(this.checkBoxExcludeChildren);
            this.Controls.Add(this.checkBoxIncludeParentChildRelTypes);
            this.Controls.Add(this.checkBoxListNonVitals);
            this.Controls.Add(this.spinGenerations);
            this.Controls.Add(this.labelGenerations);
            this.Controls.Add(this.toolStripExChartOptionsStrip);
            this.Controls.Add(this.btnRestart);
            this.Controls.Add(this.labelDivider);
            this.Controls.Add(this.labelChartTitle);
            this.Controls.Add(this.chkPreparerInfo);
            this.Controls.Add(this.txtReportTitle);
            this.Controls.Add(this.watermarkControl);
            this.Controls.Add(this.formCreator);
            this.Controls.Add(this.labelBackground);
            this.Controls.Add(this.ddlChildPhotoPosition);
            this.Controls.Add(this.ddlPhotoPosition);
            this.Controls.Add(this.ddlChildPhotoSize);
            this.Controls.Add(this.ddlPhotoSize);
            this.Controls.Add(this.chkUseChildPhotoSilhouette);
            this.Controls.Add(this.chkUsePhotoSilhouette);
            this.Controls.Add(this.chkIncludeChildPhoto);
            this.Controls.Add(this.chkIncludePhoto);
            this.Controls.Add(this.chkShowGenerationDividerLine);
            this.MinimumSize = new System.Drawing.Size(150, 350);
            this.Name = "AncestorReportView";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.chkShowGenerationDividerLine, 0);
            this.Controls.SetChildIndex(this.chkIncludePhoto, 0);
            this.Controls.SetChildIndex(this.chkIncludeChildPhoto, 0);
            this.Controls.SetChildIndex(this.chkUsePhotoSilhouette, 0);
            this.Controls.SetChildIndex(this.chkUseChildPhotoSilhouette, 0);
            this.Controls.SetChildIndex(this.ddlPhotoSize, 0);
            this.Controls.SetChildIndex(this.ddlChildPhotoSize, 0);
            this.Controls.SetChildIndex(this.ddlPhotoPosition, 0);
            this.Controls.SetChildIndex(this.ddlChildPhotoPosition, 0);
            this.Controls.SetChildIndex(this.labelBackground, 0);
            this.Controls.SetChildIndex(this.formCreator, 0);
            this.Controls.SetChildIndex(this.watermarkControl, 0);
            this.Controls.SetChildIndex(this.txtReportTitle, 0);
            this.Controls.SetChildIndex(this.chkPreparerInfo, 0);
            this.Controls.SetChildIndex(this.labelChartTitle, 0);
            this.Controls.SetChildIndex(this.labelDivider, 0);
            this.Controls.SetChildIndex(this.btnRestart, 0);
            this.Controls.SetChildIndex(this.toolStripExChartOptionsStrip, 0);
            this.Controls.SetChildIndex(this.labelGenerations, 0);
            this.Controls.SetChildIndex(this.spinGenerations, 0);
            this.Controls.SetChildIndex(this.checkBoxListNonVitals, 0);
            this.Controls.SetChildIndex(this.checkBoxIncludeParentChildRelTypes, 0);
            this.Controls.SetChildIndex(this.checkBoxExcludeChildren, 0);
            this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
            this.Controls.SetChildIndex(this.labelDivider2, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinGenerations)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #endregion
    }
}
