/*
 * Shows the options panel for the timeline report and keeps it in step with a
 * TimelineReportOptions object in both directions. UpdateUI copies the options into the check
 * boxes and the image-size list. While it does so, bInitializing is set so that the change
 * handlers do not react. When the user changes a control, its handler passes the new value to the
 * presenter and calls GenerateReport. Some boxes are enabled only while another box is checked.
 * The save-chart button is turned off whenever the root work item's BookMode state is true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FTM.UI.PublishModule.Models.ReportOptions;
using Microsoft.Practices.ObjectBuilder;
using FTM.Workspace.Publish.Reports.Timeline;

namespace FTM.UI.PublishModule.Views
{
    public class TimelineReportView : BasePublishDetailsEditReportView
    {
        /// <summary>
        /// Designer container. Dispose releases it together with any components it holds.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonFonts;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveChart;
        private System.Windows.Forms.CheckBox checkBoxIncHistEvents;
        private System.Windows.Forms.CheckBox checkBoxIncFamilyEvents;
        private System.Windows.Forms.CheckBox checkBoxIncludeIcons;
        private System.Windows.Forms.CheckBox checkBoxIncPrivateFacts;
        private System.Windows.Forms.ToolStripButton toolStripButtonHeaderFooter;
        private System.Windows.Forms.Button buttonResetChartTitle;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveSettings;
        private System.Windows.Forms.ToolStripButton toolStripButtonUseSettings;
        private System.Windows.Forms.CheckBox checkBoxUseCustomFactSentences;
        private System.Windows.Forms.CheckBox checkBoxShowHistoricalEventDetails;
        private System.Windows.Forms.ComboBox ddlImageSize;
        private System.Windows.Forms.CheckBox chkThumbnails;
        private System.Windows.Forms.CheckBox checkBoxIncludeParentage;
        private System.Windows.Forms.CheckBox checkBoxIncSpouseBirth;
        private System.Windows.Forms.CheckBox chkPreferredFactsOnly;
        private System.Windows.Forms.CheckBox chkDateOnlyFacts;
        private System.Windows.Forms.CheckBox checkBoxIncSiblingFacts;

        // Constructors ========================================================
        #region Constructors
        public TimelineReportView()
        {
            // Raised before InitializeComponent runs. The designer-set values and the
            // SelectedIndex assignment below would otherwise go through the change handlers.
            bInitializing = true;
            try
            {
                InitializeComponent();
                InitToolStripEx(toolStripExChartOptionsStrip,
                    null, toolStripButtonFonts, toolStripButtonPageSetup,
                    toolStripButtonSaveChart, null, toolStripButtonHeaderFooter,
                    toolStripButtonSaveSettings, toolStripButtonUseSettings);
                toolTipResetReportTitle.SetToolTip(buttonResetChartTitle,
                        Properties.Resources.ResetReportTitle);
                // Starts the image-size list at its first entry. Because bInitializing is still
                // true, this does not call the presenter or regenerate the report.
                ddlImageSize.SelectedIndex = 0;
            }
            finally
            {
                // Cleared in finally so the handlers work again even if setup throws.
                bInitializing = false;
            }
        }
        #endregion

        // BasePTSMReportView Implementation ===================================
        #region BaseReportView Overrides
        public override void Activate()
        {
            // Saving the chart is turned off while the root work item's BookMode state is true.
            // The same check runs in OnPresenterChanged, so the button is right both when a
            // presenter is assigned and on each activation.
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
        #endregion

        // public properties ===================================================
        #region Public Properties

        [CreateNew]
        public TimelineReportViewPresenter Presenter
        {
            // Narrows the base presenter to the timeline presenter. The CreateNew attribute has
            // ObjectBuilder create a new presenter and assign it through this setter.
            protected get => (TimelineReportViewPresenter)base.Presenter;
            set => base.Presenter = value;
        }
        #endregion

        // BaseReportView Overrides ============================================
        #region BasePublishDetailsEditReportView Overrides

        protected override void OnPresenterChanged()
        {
            base.OnPresenterChanged();

            // The watermark control needs the presenter's work item. It can only get it once a
            // presenter exists, which is why it is set here rather than in the constructor.
            watermarkControl.WorkItem = Presenter.WorkItem;

            if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }
        }

        /// <summary>
        /// Copies report options into the controls. bInitializing is held for the whole copy so
        /// that setting Checked does not send each value back to the presenter and rebuild the
        /// report. If the options are not TimelineReportOptions, only the base update runs.
        /// </summary>
        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            bInitializing = true;
            var options = reportOptions as TimelineReportOptions;
            if (options != null)
            {
                checkBoxIncludeIcons.Checked = options.IncludeEventIcons;
                chkThumbnails.Checked = options.UseThumbnails;
                // The stored size is used directly as a list index. It has to be in 0 to 3 to
                // match the four items, and ImageSizeChanged sends the index back in the same
                // form.
                ddlImageSize.SelectedIndex = options.ThumbnailImageSize;

                checkBoxIncFamilyEvents.Checked = options.IncludeImmediateFamilyEvents;
                checkBoxIncSpouseBirth.Checked = options.IncludeSpouseBirth;
                // Dependent boxes keep their own Checked value and are only greyed out when family
                // events are off. For example, spouse birth can stay checked but disabled.
                checkBoxIncSpouseBirth.Enabled = checkBoxIncFamilyEvents.Checked;
                checkBoxIncSiblingFacts.Checked = options.IncludeSiblingFacts;
                checkBoxIncSiblingFacts.Enabled = checkBoxIncFamilyEvents.Checked;

                checkBoxIncHistEvents.Checked = options.IncludeHistoricalEvents;
                checkBoxShowHistoricalEventDetails.Checked = options.ShowHistoricalEventDetails;
                // Historical-event details can be changed only while historical events are
                // included.
                checkBoxShowHistoricalEventDetails.Enabled = checkBoxIncHistEvents.Checked;

                checkBoxIncPrivateFacts.Checked = options.IncludePrivateFacts;

                checkBoxUseCustomFactSentences.Checked = options.UseCustomFactSentences;
                checkBoxIncludeParentage.Checked = options.IncludeParentage;
                // Parentage can be changed only while custom fact sentences are on.
                checkBoxIncludeParentage.Enabled = checkBoxUseCustomFactSentences.Checked;

                chkDateOnlyFacts.Checked = options.DateFactsOnly;
                chkPreferredFactsOnly.Checked = options.PreferredFactsOnly;
            }
            base.UpdateUI(reportOptions);
            // Set to false rather than restored to its earlier value. A caller that raised the
            // flag first, such as LoadReport, therefore gets it back cleared.
            bInitializing = false;
        }

        protected override void LoadReport()
        {
            bInitializing = true;
            // Controls are filled from the presenter's current options before the base load.
            // UpdateUI clears bInitializing on return, so base.LoadReport runs with the flag
            // already false.
            UpdateUI(Presenter.ReportOptions);
            base.LoadReport();
            bInitializing = false;
        }
        #endregion

        // Event Handlers ======================================================
        #region Event Handlers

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
            // The title text box's current contents are passed as the name to save under.
            OnSave(txtReportTitle.Text);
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

        private void checkBoxIncludeIcons_CheckedChanged(object sender, EventArgs e)
        {
            // Each option handler follows the same pattern. It skips events raised before a
            // presenter is injected or while controls are being filled, records the change on the
            // presenter, and then regenerates the report.
            if (Presenter != null && !bInitializing)
            {
                Presenter.IncludeIconsCheckChanged(checkBoxIncludeIcons.Checked);
                GenerateReport();
            }
        }

        private void checkBoxIncFamilyEvents_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                // The dependent boxes are enabled or disabled first, so the panel is already
                // consistent when the report is rebuilt.
                checkBoxIncSpouseBirth.Enabled = checkBoxIncFamilyEvents.Checked;
                checkBoxIncSiblingFacts.Enabled = checkBoxIncFamilyEvents.Checked;
                Presenter.FamilyEventsCheckChanged(checkBoxIncFamilyEvents.Checked);
                GenerateReport();
            }
        }

        private void checkBoxIncSpouseBirth_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                Presenter.IncludeSpouseBirthCheckChanged(checkBoxIncSpouseBirth.Checked);
                GenerateReport();
            }
        }

        private void checkBoxIncSiblingFacts_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                Presenter.IncludeSiblingFactsCheckChanged(checkBoxIncSiblingFacts.Checked);
                GenerateReport();
            }
        }

        private void checkBoxIncHistEvents_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                // Mirrors the enabling rule in UpdateUI for historical-event details.
                checkBoxShowHistoricalEventDetails.Enabled =
                    checkBoxIncHistEvents.Checked;
                Presenter.HistoricalEventsCheckChanged(checkBoxIncHistEvents.Checked);
                GenerateReport();
            }
        }

        private void checkBoxShowhistoricalEventDetails_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                Presenter.ShowHistoricalEventDetailsCheckChanged(
                    checkBoxShowHistoricalEventDetails.Checked);
                GenerateReport();
            }
        }

        private void checkBoxIncPrivateFacts_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                Presenter.IncludePrivateFactsCheckChanged(
                    checkBoxIncPrivateFacts.Checked);
                GenerateReport();
            }
        }

        private void checkBoxUseCustomFactSentences_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                // Mirrors the enabling rule in UpdateUI for the parentage box.
                checkBoxIncludeParentage.Enabled = checkBoxUseCustomFactSentences.Checked;
                Presenter.UseCustomFactSentencesCheckChanged(
                    checkBoxUseCustomFactSentences.Checked);
                GenerateReport();
            }
        }

        private void checkBoxIncludeParentage_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                Presenter.IncludeParentageCheckChanged(
                    checkBoxIncludeParentage.Checked);
                GenerateReport();
            }
        }

        private void chkThumbnails_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                Presenter.UseThumbnailsChanged(chkThumbnails.Checked);
                GenerateReport();
            }
        }

        private void ddlImageSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                // The selected index, 0 to 3, is passed on as the image size. It is the same value
                // that UpdateUI later puts back into SelectedIndex.
                Presenter.ImageSizeChanged(ddlImageSize.SelectedIndex);
                GenerateReport();
            }
        }

        private void chkPreferredFactsOnly_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                Presenter.PreferredFactsOnlyCheckChanged(chkPreferredFactsOnly.Checked);
                GenerateReport();
            }
        }

        private void chkDateOnlyFacts_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null && !bInitializing)
            {
                Presenter.DateFactsOnlyCheckChanged(chkDateOnlyFacts.Checked);
                GenerateReport();
            }
        }
        #endregion

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base release
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and applies layout and text from the resource file, including
        /// base-class controls such as the title box and watermark control. Family events, icons,
        /// thumbnails, spouse birth and sibling facts start checked. Their Checked values are set
        /// before the CheckedChanged handlers are attached. The repeated SetChildIndex calls with
        /// index 0 reverse the order in which controls were added.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimelineReportView));
            this.toolStripExChartOptionsStrip = new FTM.Shared.Controls.ToolStripEx();
            this.toolStripButtonFonts = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHeaderFooter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPageSetup = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonUseSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveChart = new System.Windows.Forms.ToolStripButton();
            this.checkBoxIncHistEvents = new System.Windows.Forms.CheckBox();
            this.checkBoxIncFamilyEvents = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeIcons = new System.Windows.Forms.CheckBox();
            this.checkBoxIncPrivateFacts = new System.Windows.Forms.CheckBox();
            this.buttonResetChartTitle = new System.Windows.Forms.Button();
            this.checkBoxUseCustomFactSentences = new System.Windows.Forms.CheckBox();
            this.checkBoxShowHistoricalEventDetails = new System.Windows.Forms.CheckBox();
            this.ddlImageSize = new System.Windows.Forms.ComboBox();
            this.chkThumbnails = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeParentage = new System.Windows.Forms.CheckBox();
            this.checkBoxIncSpouseBirth = new System.Windows.Forms.CheckBox();
            this.chkPreferredFactsOnly = new System.Windows.Forms.CheckBox();
            this.chkDateOnlyFacts = new System.Windows.Forms.CheckBox();
            this.checkBoxIncSiblingFacts = new System.Windows.Forms.CheckBox();
            this.toolStripExChartOptionsStrip.SuspendLayout();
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
            this.toolStripButtonFonts,
            this.toolStripButtonHeaderFooter,
            this.toolStripSeparator1,
            this.toolStripButtonPageSetup,
            this.toolStripButtonSaveSettings,
            this.toolStripButtonUseSettings,
            this.toolStripButtonSaveChart});
            resources.ApplyResources(this.toolStripExChartOptionsStrip, "toolStripExChartOptionsStrip");
            this.toolStripExChartOptionsStrip.Name = "toolStripExChartOptionsStrip";
            this.toolStripExChartOptionsStrip.SuppressHighlighting = true;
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
            // checkBoxIncHistEvents
            // 
            resources.ApplyResources(this.checkBoxIncHistEvents, "checkBoxIncHistEvents");
            this.checkBoxIncHistEvents.Name = "checkBoxIncHistEvents";
            this.checkBoxIncHistEvents.UseVisualStyleBackColor = true;
            this.checkBoxIncHistEvents.CheckedChanged += new System.EventHandler(this.checkBoxIncHistEvents_CheckedChanged);
            // 
            // checkBoxIncFamilyEvents
            // 
            resources.ApplyResources(this.checkBoxIncFamilyEvents, "checkBoxIncFamilyEvents");
            this.checkBoxIncFamilyEvents.Checked = true;
            this.checkBoxIncFamilyEvents.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxIncFamilyEvents.Name = "checkBoxIncFamilyEvents";
            this.checkBoxIncFamilyEvents.UseVisualStyleBackColor = true;
            this.checkBoxIncFamilyEvents.CheckedChanged += new System.EventHandler(this.checkBoxIncFamilyEvents_CheckedChanged);
            // 
            // checkBoxIncludeIcons
            // 
            resources.ApplyResources(this.checkBoxIncludeIcons, "checkBoxIncludeIcons");
            this.checkBoxIncludeIcons.Checked = true;
            this.checkBoxIncludeIcons.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxIncludeIcons.Name = "checkBoxIncludeIcons";
            this.checkBoxIncludeIcons.UseVisualStyleBackColor = true;
            this.checkBoxIncludeIcons.CheckedChanged += new System.EventHandler(this.checkBoxIncludeIcons_CheckedChanged);
            // 
            // checkBoxIncPrivateFacts
            // 
            resources.ApplyResources(this.checkBoxIncPrivateFacts, "checkBoxIncPrivateFacts");
            this.checkBoxIncPrivateFacts.Name = "checkBoxIncPrivateFacts";
            this.checkBoxIncPrivateFacts.UseVisualStyleBackColor = true;
            this.checkBoxIncPrivateFacts.CheckedChanged += new System.EventHandler(this.checkBoxIncPrivateFacts_CheckedChanged);
            // 
            // buttonResetChartTitle
            // 
            resources.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
            this.buttonResetChartTitle.Image = global::FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
            this.buttonResetChartTitle.Name = "buttonResetChartTitle";
            this.buttonResetChartTitle.UseVisualStyleBackColor = true;
            this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);
            // 
            // checkBoxUseCustomFactSentences
            // 
            resources.ApplyResources(this.checkBoxUseCustomFactSentences, "checkBoxUseCustomFactSentences");
            this.checkBoxUseCustomFactSentences.Name = "checkBoxUseCustomFactSentences";
            this.checkBoxUseCustomFactSentences.UseVisualStyleBackColor = true;
            this.checkBoxUseCustomFactSentences.CheckedChanged += new System.EventHandler(this.checkBoxUseCustomFactSentences_CheckedChanged);
            // 
            // checkBoxShowHistoricalEventDetails
            // 
            resources.ApplyResources(this.checkBoxShowHistoricalEventDetails, "checkBoxShowHistoricalEventDetails");
            this.checkBoxShowHistoricalEventDetails.Name = "checkBoxShowHistoricalEventDetails";
            this.checkBoxShowHistoricalEventDetails.UseVisualStyleBackColor = true;
            this.checkBoxShowHistoricalEventDetails.CheckedChanged += new System.EventHandler(this.checkBoxShowhistoricalEventDetails_CheckedChanged);
            // 
            // ddlImageSize
            // 
            this.ddlImageSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlImageSize.FormattingEnabled = true;
            this.ddlImageSize.Items.AddRange(new object[] {
            resources.GetString("ddlImageSize.Items"),
            resources.GetString("ddlImageSize.Items1"),
            resources.GetString("ddlImageSize.Items2"),
            resources.GetString("ddlImageSize.Items3")});
            resources.ApplyResources(this.ddlImageSize, "ddlImageSize");
            this.ddlImageSize.Name = "ddlImageSize";
            this.ddlImageSize.SelectedIndexChanged += new System.EventHandler(this.ddlImageSize_SelectedIndexChanged);
            // 
            // chkThumbnails
            // 
            resources.ApplyResources(this.chkThumbnails, "chkThumbnails");
            this.chkThumbnails.Checked = true;
            this.chkThumbnails.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkThumbnails.Name = "chkThumbnails";
            this.chkThumbnails.UseVisualStyleBackColor = true;
            this.chkThumbnails.CheckedChanged += new System.EventHandler(this.chkThumbnails_CheckedChanged);
            // 
            // checkBoxIncludeParentage
            // 
            resources.ApplyResources(this.checkBoxIncludeParentage, "checkBoxIncludeParentage");
            this.checkBoxIncludeParentage.Name = "checkBoxIncludeParentage";
            this.checkBoxIncludeParentage.UseVisualStyleBackColor = true;
            this.checkBoxIncludeParentage.CheckedChanged += new System.EventHandler(this.checkBoxIncludeParentage_CheckedChanged);
            // 
            // checkBoxIncSpouseBirth
            // 
            resources.ApplyResources(this.checkBoxIncSpouseBirth, "checkBoxIncSpouseBirth");
            this.checkBoxIncSpouseBirth.Checked = true;
            this.checkBoxIncSpouseBirth.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxIncSpouseBirth.Name = "checkBoxIncSpouseBirth";
            this.checkBoxIncSpouseBirth.UseVisualStyleBackColor = true;
            this.checkBoxIncSpouseBirth.CheckedChanged += new System.EventHandler(this.checkBoxIncSpouseBirth_CheckedChanged);
            // 
            // chkPreferredFactsOnly
            // 
            resources.ApplyResources(this.chkPreferredFactsOnly, "chkPreferredFactsOnly");
            this.chkPreferredFactsOnly.Name = "chkPreferredFactsOnly";
            this.chkPreferredFactsOnly.UseVisualStyleBackColor = true;
            this.chkPreferredFactsOnly.CheckedChanged += new System.EventHandler(this.chkPreferredFactsOnly_CheckedChanged);
            // 
            // chkDateOnlyFacts
            // 
            resources.ApplyResources(this.chkDateOnlyFacts, "chkDateOnlyFacts");
            this.chkDateOnlyFacts.Name = "chkDateOnlyFacts";
            this.chkDateOnlyFacts.UseVisualStyleBackColor = true;
            this.chkDateOnlyFacts.CheckedChanged += new System.EventHandler(this.chkDateOnlyFacts_CheckedChanged);
            // 
            // checkBoxIncSiblingFacts
            // 
            resources.ApplyResources(this.checkBoxIncSiblingFacts, "checkBoxIncSiblingFacts");
            this.checkBoxIncSiblingFacts.Checked = true;
            this.checkBoxIncSiblingFacts.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxIncSiblingFacts.Name = "checkBoxIncSiblingFacts";
            this.checkBoxIncSiblingFacts.UseVisualStyleBackColor = true;
            this.checkBoxIncSiblingFacts.CheckedChanged += new System.EventHandler(this.checkBoxIncSiblingFacts_CheckedChanged);
            // 
            // TimelineReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.checkBoxIncSiblingFacts);
            this.Controls.Add(this.chkDateOnlyFacts);
            this.Controls.Add(this.chkPreferredFactsOnly);
            this.Controls.Add(this.checkBoxIncSpouseBirth);
            this.Controls.Add(this.ddlImageSize);
            this.Controls.Add(this.chkThumbnails);
            this.Controls.Add(this.checkBoxIncludeParentage);
            this.Controls.Add(this.buttonResetChartTitle);
            this.Controls.Add(this.checkBoxShowHistoricalEventDetails);
            this.Controls.Add(this.checkBoxIncPrivateFacts);
            this.Controls.Add(this.btnRestart);
            this.Controls.Add(this.formCreator);
            this.Controls.Add(this.chkPreparerInfo);
            this.Controls.Add(this.labelDivider);
            this.Controls.Add(this.watermarkControl);
            this.Controls.Add(this.txtReportTitle);
            this.Controls.Add(this.toolStripExChartOptionsStrip);
            this.Controls.Add(this.checkBoxIncHistEvents);
            this.Controls.Add(this.checkBoxIncFamilyEvents);
            this.Controls.Add(this.checkBoxIncludeIcons);
            this.Controls.Add(this.labelChartTitle);
            this.Controls.Add(this.labelBackground);
            this.Controls.Add(this.checkBoxUseCustomFactSentences);
            this.Name = "TimelineReportView";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.checkBoxUseCustomFactSentences, 0);
            this.Controls.SetChildIndex(this.labelBackground, 0);
            this.Controls.SetChildIndex(this.labelChartTitle, 0);
            this.Controls.SetChildIndex(this.checkBoxIncludeIcons, 0);
            this.Controls.SetChildIndex(this.checkBoxIncFamilyEvents, 0);
            this.Controls.SetChildIndex(this.checkBoxIncHistEvents, 0);
            this.Controls.SetChildIndex(this.toolStripExChartOptionsStrip, 0);
            this.Controls.SetChildIndex(this.txtReportTitle, 0);
            this.Controls.SetChildIndex(this.watermarkControl, 0);
            this.Controls.SetChildIndex(this.labelDivider, 0);
            this.Controls.SetChildIndex(this.chkPreparerInfo, 0);
            this.Controls.SetChildIndex(this.formCreator, 0);
            this.Controls.SetChildIndex(this.btnRestart, 0);
            this.Controls.SetChildIndex(this.checkBoxIncPrivateFacts, 0);
            this.Controls.SetChildIndex(this.checkBoxShowHistoricalEventDetails, 0);
            this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
            this.Controls.SetChildIndex(this.checkBoxIncludeParentage, 0);
            this.Controls.SetChildIndex(this.chkThumbnails, 0);
            this.Controls.SetChildIndex(this.ddlImageSize, 0);
            this.Controls.SetChildIndex(this.checkBoxIncSpouseBirth, 0);
            this.Controls.SetChildIndex(this.chkPreferredFactsOnly, 0);
            this.Controls.SetChildIndex(this.chkDateOnlyFacts, 0);
            this.Controls.SetChildIndex(this.checkBoxIncSiblingFacts, 0);
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
