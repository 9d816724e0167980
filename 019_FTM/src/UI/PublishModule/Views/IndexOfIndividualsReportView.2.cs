/*
 * Options panel for the list-of-individuals report. While control values are being set from code,
 * bInitializing stays true, so the change handlers still copy values into the options but do not
 * regenerate the report. Each control's handler forwards its value to a presenter setter and calls
 * GenerateReport only outside initialization. Choosing a list type also resets the title and
 * applies that type's defaults to the other controls. The Save button is disabled whenever the
 * root work item state reports book mode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FTM.Charting.Shared.Interfaces;
using FTM.Shared.Win.Extra;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Presenters;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Reports;
using DevExpress.XtraPrinting;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;
using IQuestionService = TaldaTor.Shared.Interfaces.IQuestionService;

namespace FTM.UI.PublishModule.Views
{
    public class IndexOfIndividualsReportView : SelectedIndividualsReportView
    {
        private System.ComponentModel.IContainer components = null;

        #region Constructor, Init
        public IndexOfIndividualsReportView()
        {
            // The presenter is injected only after construction, so while this runs the change
            // handlers see a null _presenter and return. The flag is reset in finally even if
            // setup throws.
            this.bInitializing = true;
            try
            {
                this.InitializeComponent();

                this.InitToolStripEx(this.toolStripExChartOptionsStrip, this.toolStripButtonItemsToInclude, this.toolStripButtonFonts, this.toolStripButtonPageSetup, this.toolStripButtonSave, null, this.toolStripButtonHeaderFooter, this.toolStripButtonSaveSettings, this.toolStripButtonUseSettings);

                this.toolTipResetReportTitle.SetToolTip(this.buttonResetChartTitle, Resources.ResetReportTitle);

                // Selecting index 0 raises SelectedIndexChanged, which has no effect yet. The
                // title then starts as the first list type's text.
                this.cbxListType.SelectedIndex = 0;
                this.txtReportTitle.Text = this.cbxListType.Text;
            }
            finally
            {
                this.bInitializing = false;
            }
        }

        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            // The flag is raised before the controls are loaded from the options. Their change
            // events then only write the same values back, and UpdateUI does not regenerate the
            // report.
            this.bInitializing = true;

            this.InitializeReportOptions();
            base.UpdateUI(reportOptions);
            
            this.bInitializing = false;
        }

        protected override void LoadReport()
        {
            this.bInitializing = true;

            // The controls are synced from the options before the base loads the report, and this
            // happens under the flag for the same reason as in UpdateUI.
            this.InitializeReportOptions();

            base.LoadReport();

            this.bInitializing = false;
        }

        private void InitializeReportOptions()
        {
            IndexOfIndividualsReportOptions ro = this._presenter.ReportOptions as IndexOfIndividualsReportOptions;
            if (ro != null)
            {
                // Enum values are used directly as combo indexes, so the item order in cbxListType
                // and cbxSortOrder must match the order of ListType and ListSortOrder.
                this.cbxListType.SelectedIndex = (int)ro.ListType;
                this.chkLivingOnly.Checked = ro.LivingOnly;
                this.chkSortByDate.Checked = ro.SortByDate;
                // Sorting by date can be changed only for the alphabetical, anniversary and
                // birthday list types.
                this.chkSortByDate.Enabled = ro.ListType == IndexOfIndividualsReportOptions.IndexListType.AlphaBetical || ro.ListType == IndexOfIndividualsReportOptions.IndexListType.Anniversary || ro.ListType == IndexOfIndividualsReportOptions.IndexListType.Birthday;
                this.cbxSortOrder.SelectedIndex = (int)ro.SortByOrder;
            }
        }

        protected override void OnResetReportTitle()
        {
            // Resetting restores the title to the display text of the currently selected list
            // type.
            this.txtReportTitle.Text = this.cbxListType.Text;
        }

        public override void Activate()
        {
            // The state must hold a boxed bool under "BookMode", because the unboxing cast throws
            // on null or on any other type.
            if ((bool)this._presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                this.toolStripButtonSave.Enabled=false;
            }
            else 
            {
                this.toolStripButtonSave.Enabled = true;
            }

            base.Activate();
        }

        /// <summary>
        /// CreateNew has ObjectBuilder create a new presenter and pass it in through this setter.
        /// The setter links the view and watermark control to it and applies the same book-mode
        /// rule for Save as Activate.
        /// </summary>
        [CreateNew]
        public IndexOfIndividualsReportViewPresenter Presenter
        {
            set
            {
                this._presenter = value;
                this._presenter.View = this;
                this.watermarkControl.WorkItem = this._presenter.WorkItem;

                if ((bool)this._presenter.WorkItem.RootWorkItem.State["BookMode"])
                {
                    this.toolStripButtonSave.Enabled=false;
                }
                else
                {
                    this.toolStripButtonSave.Enabled = true;
                }
            }
        }
        #endregion

        #region ToolStrip
        private void toolStripButtonItemsToInclude_Click(object sender, EventArgs e)
        {
            OnSelectItemsToInclude();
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
            // The text currently in the title box is what gets saved.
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

        private void chkShowDivider_CheckedChanged(object sender, EventArgs e)
        {
            this.OnShowDivider();
        }

        private void cbxListType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this._presenter != null)
            {
                // The flag is raised here because the checkbox and combo changes below fire their
                // own handlers. Without it, each change would regenerate the report, and only the
                // single call at the end is wanted.
                bool bOldInitializing = this.bInitializing;

                this.bInitializing = true;
                ((IndexOfIndividualsReportViewPresenter)this._presenter).SetIndexListType((IndexOfIndividualsReportOptions.IndexListType)this.cbxListType.SelectedIndex);
                // The title reset and the defaults apply only to a user change. When the options
                // are loading, their stored values are kept.
                if (!bOldInitializing)
                {
                    this._presenter.ReportTitle = this.cbxListType.Text;
                    this.txtReportTitle.Text = this.cbxListType.Text;
                    // Defaults by list index: 0 clears living-only and enables the sort controls;
                    // 1 clears and disables both sort controls; 2 and 3 check living-only and
                    // sort-by-date; 4 checks living-only and disables sorting. For example,
                    // picking 1 clears chkSortByDate, which writes SortByDate=false through its
                    // handler.
                    if (this.cbxListType.SelectedIndex == 0)
                    {
                        this.chkLivingOnly.Checked = false;
                        this.chkSortByDate.Enabled = true;
                        this.chkSortByDate.Enabled = true;
                        this.cbxSortOrder.Enabled = true;
                    }
                    else if (this.cbxListType.SelectedIndex == 1)
                    {
                        this.chkLivingOnly.Checked = false;
                        this.chkSortByDate.Enabled = false;
                        this.chkSortByDate.Checked = false;
                        this.cbxSortOrder.Enabled = false;
                    }
                    else if (this.cbxListType.SelectedIndex == 2)
                    {
                        this.chkLivingOnly.Checked = true;
                        this.chkSortByDate.Enabled = true;
                        this.chkSortByDate.Checked = true;
                        this.cbxSortOrder.Enabled = true;
                    }
                    else if (this.cbxListType.SelectedIndex == 3)
                    {
                        this.chkLivingOnly.Checked = true;
                        this.chkSortByDate.Enabled = true;
                        this.chkSortByDate.Checked = true;
                        this.cbxSortOrder.Enabled = true;
                    }
                    else if (this.cbxListType.SelectedIndex == 4)
                    {
                        this.chkLivingOnly.Checked = true;
                        this.chkSortByDate.Enabled = false;
                        this.chkSortByDate.Checked = false;
                        this.cbxSortOrder.Enabled = false;
                    }
                }
                this.bInitializing = bOldInitializing;

                // The outer flag is restored first, so a user change leads to exactly one
                // regeneration, and a change made during initialization leads to none.
                if (!this.bInitializing)
                {
                    this.GenerateReport();
                }
            }
        }

        private void chkLivingOnly_CheckedChanged(object sender, EventArgs e)
        {
            if (this._presenter != null)
            {
                ((IndexOfIndividualsReportViewPresenter)this._presenter).SetLivingOnly(this.chkLivingOnly.Checked);
                if (!this.bInitializing)
                {
                    this.GenerateReport();
                }
            }
        }

        private void chkSortByDate_CheckedChanged(object sender, EventArgs e)
        {
            if (this._presenter != null)
            {
                ((IndexOfIndividualsReportViewPresenter)this._presenter).SortByDate(this.chkSortByDate.Checked);
                if (!this.bInitializing)
                {
                    this.GenerateReport();
                }
            }
        }

        private void cbxSortOrder_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this._presenter != null)
            {
                ((IndexOfIndividualsReportViewPresenter)this._presenter).SortByOrder((IndexOfIndividualsReportOptions.ListSortOrder)this.cbxSortOrder.SelectedIndex);
                if (!this.bInitializing)
                {
                    this.GenerateReport();
                }
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. ApplyResources supplies the localized text and positions, and both
        /// combo item lists come from resources in the order the enums rely on. Each
        /// SetChildIndex(…, 0) call moves a control to the front, so the last one called,
        /// cbxSortOrder, ends up on top.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndexOfIndividualsReportView));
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
            this.buttonResetChartTitle = new System.Windows.Forms.Button();
            this.cbxListType = new System.Windows.Forms.ComboBox();
            this.lblListType = new System.Windows.Forms.Label();
            this.chkLivingOnly = new System.Windows.Forms.CheckBox();
            this.chkSortByDate = new System.Windows.Forms.CheckBox();
            this.cbxSortOrder = new System.Windows.Forms.ComboBox();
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
            // buttonResetChartTitle
            // 
            resources.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
            this.buttonResetChartTitle.Image = global::FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
            this.buttonResetChartTitle.Name = "buttonResetChartTitle";
            this.buttonResetChartTitle.UseVisualStyleBackColor = true;
            this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);
            // 
            // cbxListType
            // 
            resources.ApplyResources(this.cbxListType, "cbxListType");
            this.cbxListType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxListType.FormattingEnabled = true;
            this.cbxListType.Items.AddRange(new object[] {
            resources.GetString("cbxListType.Items"),
            resources.GetString("cbxListType.Items1"),
            resources.GetString("cbxListType.Items2"),
            resources.GetString("cbxListType.Items3"),
            resources.GetString("cbxListType.Items4")});
            this.cbxListType.Name = "cbxListType";
            this.cbxListType.SelectedIndexChanged += new System.EventHandler(this.cbxListType_SelectedIndexChanged);
            // 
            // lblListType
            // 
            resources.ApplyResources(this.lblListType, "lblListType");
            this.lblListType.Name = "lblListType";
            // 
            // chkLivingOnly
            // 
            resources.ApplyResources(this.chkLivingOnly, "chkLivingOnly");
            this.chkLivingOnly.Name = "chkLivingOnly";
            this.chkLivingOnly.UseVisualStyleBackColor = true;
            this.chkLivingOnly.CheckedChanged += new System.EventHandler(this.chkLivingOnly_CheckedChanged);
            // 
            // chkSortByDate
            // 
            resources.ApplyResources(this.chkSortByDate, "chkSortByDate");
            this.chkSortByDate.Name = "chkSortByDate";
            this.chkSortByDate.UseVisualStyleBackColor = true;
            this.chkSortByDate.CheckedChanged += new System.EventHandler(this.chkSortByDate_CheckedChanged);
            // 
            // cbxSortOrder
            // 
            resources.ApplyResources(this.cbxSortOrder, "cbxSortOrder");
            this.cbxSortOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSortOrder.FormattingEnabled = true;
            this.cbxSortOrder.Items.AddRange(new object[] {
            resources.GetString("cbxSortOrder.Items"),
            resources.GetString("cbxSortOrder.Items1"),
            resources.GetString("cbxSortOrder.Items2")});
            this.cbxSortOrder.Name = "cbxSortOrder";
            this.cbxSortOrder.SelectedIndexChanged += new System.EventHandler(this.cbxSortOrder_SelectedIndexChanged);
            // 
            // IndexOfIndividualsReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.cbxSortOrder);
            this.Controls.Add(this.chkSortByDate);
            this.Controls.Add(this.chkLivingOnly);
            this.Controls.Add(this.lblListType);
            this.Controls.Add(this.cbxListType);
            this.Controls.Add(this.buttonResetChartTitle);
            this.Controls.Add(this.rbtnExtendedFamily);
            this.Controls.Add(this.rbtnImmediateFamily);
            this.Controls.Add(this.btnFilter);
            this.Controls.Add(this.rbtnFilterList);
            this.Controls.Add(this.rbtnPersonList);
            this.Controls.Add(this.labelChartTitle);
            this.Controls.Add(this.toolStripExChartOptionsStrip);
            this.Controls.Add(this.labelBackground);
            this.Controls.Add(this.txtReportTitle);
            this.Controls.Add(this.chkPreparerInfo);
            this.Controls.Add(this.chkShowDivider);
            this.Controls.Add(this.watermarkControl);
            this.Controls.Add(this.labelIndToInclude);
            this.Controls.Add(this.formCreator);
            this.Controls.Add(this.labelDivider);
            this.Controls.Add(this.btnRestart);
            this.MinimumSize = new System.Drawing.Size(150, 350);
            this.Name = "IndexOfIndividualsReportView";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.btnRestart, 0);
            this.Controls.SetChildIndex(this.labelDivider, 0);
            this.Controls.SetChildIndex(this.formCreator, 0);
            this.Controls.SetChildIndex(this.labelIndToInclude, 0);
            this.Controls.SetChildIndex(this.watermarkControl, 0);
            this.Controls.SetChildIndex(this.chkShowDivider, 0);
            this.Controls.SetChildIndex(this.chkPreparerInfo, 0);
            this.Controls.SetChildIndex(this.txtReportTitle, 0);
            this.Controls.SetChildIndex(this.labelBackground, 0);
            this.Controls.SetChildIndex(this.toolStripExChartOptionsStrip, 0);
            this.Controls.SetChildIndex(this.labelChartTitle, 0);
            this.Controls.SetChildIndex(this.rbtnPersonList, 0);
            this.Controls.SetChildIndex(this.rbtnFilterList, 0);
            this.Controls.SetChildIndex(this.btnFilter, 0);
            this.Controls.SetChildIndex(this.rbtnImmediateFamily, 0);
            this.Controls.SetChildIndex(this.rbtnExtendedFamily, 0);
            this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
            this.Controls.SetChildIndex(this.cbxListType, 0);
            this.Controls.SetChildIndex(this.lblListType, 0);
            this.Controls.SetChildIndex(this.chkLivingOnly, 0);
            this.Controls.SetChildIndex(this.chkSortByDate, 0);
            this.Controls.SetChildIndex(this.cbxSortOrder, 0);
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// These are the controls specific to this view. The radio buttons, labels and title box
        /// configured in InitializeComponent come from the base view.
        /// </summary>
        private FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonItemsToInclude;
        private System.Windows.Forms.ToolStripButton toolStripButtonFonts;
        private System.Windows.Forms.ToolStripButton toolStripButtonHeaderFooter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
        private System.Windows.Forms.ToolStripButton toolStripButtonSave;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveSettings;
        private System.Windows.Forms.ToolStripButton toolStripButtonUseSettings;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Button buttonResetChartTitle;
        private System.Windows.Forms.ComboBox cbxListType;
        private System.Windows.Forms.Label lblListType;
        private System.Windows.Forms.CheckBox chkLivingOnly;
        private System.Windows.Forms.CheckBox chkSortByDate;
        private System.Windows.Forms.ComboBox cbxSortOrder;
    }
}
