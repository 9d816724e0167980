/*
 * Options panel for the list-of-individuals report, adding a list type drop-down, living-only and
 * sort-by-date check boxes and a sort order drop-down to the inherited toolbar and title controls.
 * Each control change is pushed into the presenter's ReportOptions and, unless bInitializing is
 * set, triggers GenerateReport. UpdateUI and LoadReport do the reverse and copy options into the
 * controls with bInitializing raised, so those copies don't regenerate. Changing the list type
 * also resets the other controls to that type's defaults, holding back regeneration until that
 * cascade is done.
 */
using System;
using System.Collections.Generic;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.Workspace.Publish.Reports.ListOfIndividuals;
using System.Windows.Forms;
using FTM.UI.PublishModule.ReportViewers;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Utilities;
using FTM.Data;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.UI.PublishModule.Views
{
    public class IndexOfIndividualsReportView : SelectedIndividualsReportView<IndexOfIndividualsReportOptions>
    {
        /// <summary>
        /// Designer container, released in Dispose when set.
        /// </summary>
        private System.ComponentModel.IContainer components;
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
        /// <summary>
        /// Item positions are cast to and from IndexListType, so the order of its five resource
        /// items must match that enum's values.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxListType;
        private System.Windows.Forms.Label lblListType;
        private System.Windows.Forms.CheckBox chkLivingOnly;
        private System.Windows.Forms.CheckBox chkSortByDate;
        /// <summary>
        /// Positions map directly to ListSortOrder values, so its three items must follow that
        /// enum's order.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxSortOrder;

        public IndexOfIndividualsReportView()
        {
            // Raised during construction because the SelectedIndex assignment below fires
            // cbxListType_SelectedIndexChanged; with the flag set, that handler neither resets
            // other controls nor generates a report. The finally restores the flag even if setup
            // throws.
            this.bInitializing = true;
            try
            {
                InitializeComponent();

                InitToolStripEx(toolStripExChartOptionsStrip, toolStripButtonItemsToInclude, toolStripButtonFonts,
                    toolStripButtonPageSetup, toolStripButtonSave, null, toolStripButtonHeaderFooter, toolStripButtonSaveSettings, toolStripButtonUseSettings);

                this.toolTipResetReportTitle.SetToolTip(this.buttonResetChartTitle, FTM.UI.PublishModule.Properties.Resources.ResetReportTitle);

                // Starts on the Index list type and uses its display text as the default report
                // title.
                cbxListType.SelectedIndex = (int)IndexListType.Index;
                txtReportTitle.Text = cbxListType.Text;
            }
            finally
            {
                this.bInitializing = false;
            }
        }

        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            // Raised because each control assignment in InitializeReportOptions fires a change
            // handler, so the options are updated without regenerating. The options are loaded
            // into the controls before the base update runs.
            this.bInitializing = true;
            InitializeReportOptions();
            base.UpdateUI(reportOptions);
            this.bInitializing = false;
        }

        protected override void LoadReport()
        {
            // Same guard as UpdateUI: controls are filled from the options before the base class
            // loads the report.
            this.bInitializing = true;
            InitializeReportOptions();
            base.LoadReport();
            this.bInitializing = false;
        }

        /// <summary>
        /// Copies ReportOptions into the controls and does nothing when the presenter has no
        /// options. Sort-by-date is enabled only for the Index, Anniversary and Birthday list
        /// types; the sort order box's Enabled state is left as it was.
        /// </summary>
        private void InitializeReportOptions()
        {
            IndexOfIndividualsReportOptions reportOptions = Presenter.ReportOptions;
            if (reportOptions != null)
            {
                cbxListType.SelectedIndex = (int)reportOptions.ListType;
                chkLivingOnly.Checked = reportOptions.LivingOnly;
                chkSortByDate.Checked = reportOptions.SortByDate;
                chkSortByDate.Enabled = reportOptions.ListType == IndexListType.Index || reportOptions.ListType == IndexListType.Anniversary || reportOptions.ListType == IndexListType.Birthday;
                cbxSortOrder.SelectedIndex = (int)reportOptions.SortByOrder;
            }

        }


        /// <summary>
        /// Resets the title to the selected list type's display text and passes the change on
        /// through the base class.
        /// </summary>
        protected override void OnResetReportTitle()
        {
            txtReportTitle.Text = cbxListType.Text;
            OnReportTitleChanged();
        }

        /// <summary>
        /// Save is disabled while the root work item's BookMode state is true. The unboxing cast
        /// requires that entry to hold a bool.
        /// </summary>
        public override void Activate()
        {
            if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSave.Enabled = false;
            }
            else
            {
                toolStripButtonSave.Enabled = true;
            }

            base.Activate();
        }

        /// <summary>
        /// CreateNew has the object builder create and inject the presenter; the getter casts the
        /// base presenter to this report's presenter type.
        /// </summary>
        [CreateNew]
        public IndexOfIndividualsReportViewPresenter Presenter
        {
            protected get { return (IndexOfIndividualsReportViewPresenter)base.Presenter; }
            set { base.Presenter = value; }
        }

        /// <summary>
        /// Repeats the BookMode check after the base class switches presenters, so the Save button
        /// matches the new presenter's work item.
        /// </summary>
        protected override void OnPresenterChanged()
        {
            base.OnPresenterChanged();
            if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSave.Enabled = false;
            }
            else
            {
                toolStripButtonSave.Enabled = true;
            }
        }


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

        /// <summary>
        /// Saves under whatever title is currently typed in the title box.
        /// </summary>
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

        private void chkShowDivider_CheckedChanged(object sender, EventArgs e)
        {
            OnShowDivider();
        }

        /// <summary>
        /// Stores the new list type. When not initializing, it also sets the title and resets
        /// living-only, sort-by-date and sort order to the chosen position's defaults. Example:
        /// choosing position 2 with living-only cleared checks it, and that calls
        /// SetLivingOnly(true) without a report. Sort-by-date is then checked the same way, and
        /// afterwards one report is generated.
        /// </summary>
        private void cbxListType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.Presenter != null)
            {
                // The caller's flag is saved and bInitializing held true, so the nested
                // CheckedChanged handlers below update options without each generating a report.
                bool initializeFlag = bInitializing;
                bInitializing = true;
                this.Presenter.SetIndexListType((IndexListType)cbxListType.SelectedIndex);
                if (initializeFlag == false)
                {
                    Presenter.ReportTitle = cbxListType.Text;
                    txtReportTitle.Text = cbxListType.Text;
                    // Positions 0 and 1 clear living-only, while 2, 3 and 4 set it. Positions 1
                    // and 4 also clear and disable sort-by-date and disable sort order.
                    if (cbxListType.SelectedIndex == 0)
                    {
                        chkLivingOnly.Checked = false;
                        chkSortByDate.Enabled = true;
                        chkSortByDate.Enabled = true;
                        cbxSortOrder.Enabled = true;
                    }
                    else if (cbxListType.SelectedIndex == 1)
                    {
                        chkLivingOnly.Checked = false;
                        chkSortByDate.Enabled = false;
                        chkSortByDate.Checked = false;
                        cbxSortOrder.Enabled = false;
                    }
                    else if (cbxListType.SelectedIndex == 2)
                    {
                        chkLivingOnly.Checked = true;
                        chkSortByDate.Enabled = true;
                        chkSortByDate.Checked = true;
                        cbxSortOrder.Enabled = true;
                    }
                    else if (cbxListType.SelectedIndex == 3)
                    {
                        chkLivingOnly.Checked = true;
                        chkSortByDate.Enabled = true;
                        chkSortByDate.Checked = true;
                        cbxSortOrder.Enabled = true;
                    }
                    else if (cbxListType.SelectedIndex == 4)
                    {
                        chkLivingOnly.Checked = true;
                        chkSortByDate.Enabled = false;
                        chkSortByDate.Checked = false;
                        cbxSortOrder.Enabled = false;
                    }
                }
                // Restoring rather than clearing keeps an outer initialization in effect, so no
                // report is generated from inside UpdateUI, LoadReport or the constructor.
                bInitializing = initializeFlag;
                if (!bInitializing)
                {
                    GenerateReport();
                }
            }
        }

        /// <summary>
        /// Pushes the value to the presenter even while initializing, but regenerates only for a
        /// change made outside initialization; the two handlers that follow work the same way.
        /// </summary>
        private void chkLivingOnly_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.Presenter != null)
            {
                this.Presenter.SetLivingOnly(chkLivingOnly.Checked);
                if (!bInitializing)
                {
                    GenerateReport();
                }
            }
        }

        private void chkSortByDate_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.Presenter != null)
            {
                this.Presenter.SortByDate(chkSortByDate.Checked);
                if (!bInitializing)
                {
                    GenerateReport();
                }
            }
        }

        private void cbxSortOrder_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.Presenter != null)
            {
                // The selected position is cast straight to ListSortOrder.
                this.Presenter.SortByOrder((ListSortOrder)cbxSortOrder.SelectedIndex);
                if (!bInitializing)
                {
                    GenerateReport();
                }
            }
        }

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on an explicit dispose, before the base view
            // releases its own resources.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this.buttonResetChartTitle.Image = FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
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
        #endregion
    }
}
