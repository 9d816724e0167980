/*
 * Provides the view and presenter for editing and previewing a report about a single media item.
 * The presenter holds a MediaItemReportOptions object. The view copies it into its controls: the
 * media text box, the notes and links check boxes, and the image size combo. User edits go back
 * through the presenter's ShowNotes, ShowLinks and ImageSize setters, and then GenerateReport
 * runs. The bInitializing flag is raised while code fills the controls, so the change handlers
 * neither write back nor regenerate. The presenter picks a default media for the person when none
 * is valid, and reacts to refresh and media add/delete events by updating the options and the UI.
 */
namespace FTM.UI.PublishModule
{
    using DevExpress.XtraReports.UI;
    using FTM.Charting.Shared.Events;
    using FTM.Charting.Shared.Models;
    using FTM.Shared.Controls;
    using FTM.UI.Common.ProgramSettingsInfoChanged;
    using FTM.UI.PublishModule.Models.ReportOptions;
    using FTM.UI.PublishModule.Models.Reports;
    using FTM.UI.PublishModule.Reports;
    using FTM.UI.PublishModule.Utilities;
    using FTM.UI.PublishModule.Views;
    using TaldaTor.Shared.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using FTM.Shared;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using Microsoft.Practices.ObjectBuilder;
    using PublishModule.Properties;
    using FTM.UI.Common;
    using TaldaTor.Shared;

    /// <summary>
    /// PublishDetailsEditMediaItemReport
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    public class PublishDetailsEditMediaItemReportView : BasePublishDetailsEditReportView
    {
        private System.ComponentModel.IContainer components = null;

        public PublishDetailsEditMediaItemReportView()
        {
            // The flag is raised before the designer code and the combo default run, so any change
            // event they fire is ignored by the handlers, which also need a presenter that isn't
            // set yet; the finally block lowers the flag even if InitializeComponent throws.
            bInitializing = true;
            try
            {
                InitializeComponent();

                // The arguments are positional, so the two null slots must stay where they are if
                // buttons are added or reordered.
                this.InitToolStripEx(this.toolStripExChartOptionsStrip, null,
                    this.toolStripButtonFonts,
                    this.toolStripButtonPageSetup, this.toolStripButtonSaveChart, null, this.toolStripButtonHeaderFooter, this.toolStripButtonSaveSettings, this.toolStripButtonUseSettings);

                toolTipResetReportTitle.SetToolTip(this.buttonResetChartTitle, Resources.ResetReportTitle);
                // One ToolTip component serves both buttons; each SetToolTip call registers a
                // separate control.
                toolTipResetReportTitle.SetToolTip(this.btnIndex, GlobalStrings.SelectMediaItem);
                btnIndex.Image = GlobalResources.media_small;

                // Starts on the first of the seven size entries; UpdateUI later replaces this with
                // the stored ImageSize.
                cbxImageHeight.SelectedIndex = 0;
            }
            finally
            {
                bInitializing = false;
            }
        }

        /// <summary>
        /// Activate
        /// </summary>
        public override void Activate()
        {
            // The BookMode state entry must hold a boxed bool, because unboxing a missing (null)
            // entry or another type throws; in book mode the save button is disabled.
            if ((bool)(_presenter.WorkItem.RootWorkItem.State["BookMode"]))
            {
                this.toolStripButtonSaveChart.Enabled = false;
            } else
            {
                this.toolStripButtonSaveChart.Enabled = true;
            }
            base.Activate();
        }

        /// <summary>
        /// Gets or sets the Presenter
        /// </summary>
        [CreateNew]
        public PublishDetailsEditMediaItemReportViewPresenter Presenter
        {
            set
            {
                // Set by CompositeUI injection ([CreateNew]); the back-reference lets the
                // presenter call UpdateUI and GenerateReport on this view.
                _presenter = value;
                _presenter.View = this;

                //// allow the UserControl access to the WorkItem
                this.watermarkControl.WorkItem = this._presenter.WorkItem;
            }
        }


        /// <summary>
        /// Handle when user selects an indexed image
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnIndex_Click(object sender, System.EventArgs e)
        {
            // FindMedia returns the previous selection when the search picks nothing, and null
            // when there was none, in which case the text box and report stay unchanged.
            IMedia media = (_presenter as PublishDetailsEditMediaItemReportViewPresenter).FindMedia();

            if (media != null)
            {
                this.txtMediaItem.Text = media.ToString();
                // Tag keeps the IMedia object itself, while Text only shows its string form.
                this.txtMediaItem.Tag = media;

                this.GenerateReport();
            }
        }

        /// <summary>
        /// Separate from UpdateUI, because during initialization UpdateUI can't be called until the control
        /// is instantiated, but after it is instantiated is when we're calling UpdateUI.
        /// </summary>
        protected override void LoadReport()
        {
            // The flag covers base.LoadReport too, so control changes made while loading don't
            // trigger regeneration from this class's handlers.
            bInitializing = true;

            // update the media
            var media = (_presenter.ReportOptions as MediaItemReportOptions).SelectedMedia;
            // With no selected media, the box is shown empty instead of calling ToString on null.
            this.txtMediaItem.Text = media == null ? string.Empty : media.ToString();
            this.txtMediaItem.Tag = media;

            base.LoadReport();

            bInitializing = false;
        }

        /// <summary>
        /// Update the UI
        /// </summary>
        /// <param name="reportOptions"></param>
        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            bInitializing = true;

            // update the media
            var media = (reportOptions as MediaItemReportOptions).SelectedMedia;
            this.txtMediaItem.Text = media == null ? string.Empty : media.ToString();
            this.txtMediaItem.Tag = media;

            // Same book-mode rule as Activate, repeated so a UI refresh from the presenter also
            // keeps the save button in step.
            if ((bool)(_presenter.WorkItem.RootWorkItem.State["BookMode"]))
            {
                this.toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                this.toolStripButtonSaveChart.Enabled = true;
            }

            MediaItemReportOptions chartLineOptions = reportOptions as MediaItemReportOptions;
            if (chartLineOptions != null)
            {
                // Setting these controls fires their change handlers, but bInitializing is true,
                // so nothing is written back and no report is built. ImageSize must be from 0 to 6
                // to match the seven combo items, or SelectedIndex throws
                // ArgumentOutOfRangeException.
                chkShowNotes.Checked = chartLineOptions.ShowNotes;
                chkShowLinks.Checked = chartLineOptions.ShowLinks;
                cbxImageHeight.SelectedIndex = chartLineOptions.ImageSize;
            }
            // The base update also runs while the flag is still raised.
            base.UpdateUI(reportOptions);

            bInitializing = false;
        }

        private void toolStripButtonFonts_Click(object sender, EventArgs e)
        {
            this.OnSelectFonts();
        }

        private void toolStripButtonPageSetup_Click(object sender, EventArgs e)
        {
            this.OnPageSetup();
        }

        private void toolStripButtonSaveChart_Click(object sender, EventArgs e)
        {
            // Saves under whatever title is currently typed, not the title stored in the options.
            this.OnSave(txtReportTitle.Text);
        }

        /// <summary>
        /// Respond to Preferences being changed
        /// </summary>
        /// <param name="settings"></param>
        public override void PreferencesChanged(SettingsChanged settings)
        {
            // Regenerates only after a presenter is attached and outside a control fill.
            if (null != this._presenter && !bInitializing)
            {
                this.GenerateReport();
            }
        }

        /// <summary>
        /// Change the header/footer options
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
        {
            this.OnChangeHeaderFooterOptions();
        }

        /// <summary>
        /// Resets the report title to the default report title (based on the persons name (pe-individual) or CoupleID (pe-couple).)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonResetChartTitle_Click(object sender, EventArgs e)
        {
            this.OnResetReportTitle();
        }

        private void toolStripButtonUseSettings_Click(object sender, EventArgs e)
        {
            this.OnUseSavedSettings();
        }

        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e)
        {
            this.OnSaveSettings();
        }

        private void chkShowNotes_CheckedChanged(object sender, EventArgs e)
        {
            // The option is stored before GenerateReport so the rebuilt report reads the new
            // value.
            if (null != this._presenter && !bInitializing)
            {
                (this._presenter as PublishDetailsEditMediaItemReportViewPresenter).ShowNotes(chkShowNotes.Checked);
                this.GenerateReport();
            }
        }

        private void chkShowLinks_CheckedChanged(object sender, EventArgs e)
        {
            if (null != this._presenter && !bInitializing)
            {
                (this._presenter as PublishDetailsEditMediaItemReportViewPresenter).ShowLinks(chkShowLinks.Checked);
                this.GenerateReport();
            }
        }

        private void cbxImageHeight_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index (0 to 6) is passed unchanged as the option value; for example,
            // picking the third entry stores 2.
            if (null != this._presenter && !bInitializing)
            {
                (this._presenter as PublishDetailsEditMediaItemReportViewPresenter).ImageSize(cbxImageHeight.SelectedIndex);
                this.GenerateReport();
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when it was created and the call comes from Dispose()
            // rather than a finalizer.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsEditMediaItemReportView));
            this.label1 = new System.Windows.Forms.Label();
            this.txtMediaItem = new System.Windows.Forms.TextBox();
            this.btnIndex = new System.Windows.Forms.Button();
            this.toolStripExChartOptionsStrip = new FTM.Shared.Controls.ToolStripEx();
            this.toolStripButtonFonts = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHeaderFooter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPageSetup = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonUseSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveChart = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonResetChartTitle = new System.Windows.Forms.Button();
            this.chkShowNotes = new System.Windows.Forms.CheckBox();
            this.chkShowLinks = new System.Windows.Forms.CheckBox();
            this.cbxImageHeight = new System.Windows.Forms.ComboBox();
            this.lblImageSize = new System.Windows.Forms.Label();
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtMediaItem
            // 
            resources.ApplyResources(this.txtMediaItem, "txtMediaItem");
            this.txtMediaItem.Name = "txtMediaItem";
            this.txtMediaItem.ReadOnly = true;
            // 
            // btnIndex
            // 
            resources.ApplyResources(this.btnIndex, "btnIndex");
            this.btnIndex.Name = "btnIndex";
            this.btnIndex.UseVisualStyleBackColor = true;
            this.btnIndex.Click += new System.EventHandler(this.btnIndex_Click);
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
            this.toolStripButtonSaveChart,
            this.toolStripSeparator2});
            resources.ApplyResources(this.toolStripExChartOptionsStrip, "toolStripExChartOptionsStrip");
            this.toolStripExChartOptionsStrip.Name = "toolStripExChartOptionsStrip";
            this.toolStripExChartOptionsStrip.SuppressHighlighting = true;
            this.toolStripExChartOptionsStrip.TabStop = true;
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
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Name = "label2";
            // 
            // buttonResetChartTitle
            // 
            resources.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
            this.buttonResetChartTitle.Image = global::FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
            this.buttonResetChartTitle.Name = "buttonResetChartTitle";
            this.buttonResetChartTitle.UseVisualStyleBackColor = true;
            this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);
            // 
            // chkShowNotes
            // 
            resources.ApplyResources(this.chkShowNotes, "chkShowNotes");
            this.chkShowNotes.Name = "chkShowNotes";
            this.chkShowNotes.UseVisualStyleBackColor = true;
            this.chkShowNotes.CheckedChanged += new System.EventHandler(this.chkShowNotes_CheckedChanged);
            // 
            // chkShowLinks
            // 
            resources.ApplyResources(this.chkShowLinks, "chkShowLinks");
            this.chkShowLinks.Checked = true;
            this.chkShowLinks.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowLinks.Name = "chkShowLinks";
            this.chkShowLinks.UseVisualStyleBackColor = true;
            this.chkShowLinks.CheckedChanged += new System.EventHandler(this.chkShowLinks_CheckedChanged);
            // 
            // cbxImageHeight
            // 
            this.cbxImageHeight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxImageHeight.FormattingEnabled = true;
            this.cbxImageHeight.Items.AddRange(new object[] {
            resources.GetString("cbxImageHeight.Items"),
            resources.GetString("cbxImageHeight.Items1"),
            resources.GetString("cbxImageHeight.Items2"),
            resources.GetString("cbxImageHeight.Items3"),
            resources.GetString("cbxImageHeight.Items4"),
            resources.GetString("cbxImageHeight.Items5"),
            resources.GetString("cbxImageHeight.Items6")});
            resources.ApplyResources(this.cbxImageHeight, "cbxImageHeight");
            this.cbxImageHeight.Name = "cbxImageHeight";
            this.cbxImageHeight.SelectedIndexChanged += new System.EventHandler(this.cbxImageHeight_SelectedIndexChanged);
            // 
            // lblImageSize
            // 
            resources.ApplyResources(this.lblImageSize, "lblImageSize");
            this.lblImageSize.Name = "lblImageSize";
            // 
            // PublishDetailsEditMediaItemReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lblImageSize);
            this.Controls.Add(this.cbxImageHeight);
            this.Controls.Add(this.chkShowLinks);
            this.Controls.Add(this.chkShowNotes);
            this.Controls.Add(this.buttonResetChartTitle);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnRestart);
            this.Controls.Add(this.formCreator);
            this.Controls.Add(this.watermarkControl);
            this.Controls.Add(this.chkPreparerInfo);
            this.Controls.Add(this.txtMediaItem);
            this.Controls.Add(this.btnIndex);
            this.Controls.Add(this.txtReportTitle);
            this.Controls.Add(this.toolStripExChartOptionsStrip);
            this.Controls.Add(this.labelBackground);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelChartTitle);
            this.Name = "PublishDetailsEditMediaItemReportView";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.labelChartTitle, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.labelBackground, 0);
            this.Controls.SetChildIndex(this.toolStripExChartOptionsStrip, 0);
            this.Controls.SetChildIndex(this.txtReportTitle, 0);
            this.Controls.SetChildIndex(this.btnIndex, 0);
            this.Controls.SetChildIndex(this.txtMediaItem, 0);
            this.Controls.SetChildIndex(this.chkPreparerInfo, 0);
            this.Controls.SetChildIndex(this.watermarkControl, 0);
            this.Controls.SetChildIndex(this.formCreator, 0);
            this.Controls.SetChildIndex(this.btnRestart, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
            this.Controls.SetChildIndex(this.chkShowNotes, 0);
            this.Controls.SetChildIndex(this.chkShowLinks, 0);
            this.Controls.SetChildIndex(this.cbxImageHeight, 0);
            this.Controls.SetChildIndex(this.lblImageSize, 0);
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonFonts;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveSettings;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveChart;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Read-only in the designer, so the selection can only change through btnIndex; its Tag
        /// holds the selected IMedia.
        /// </summary>
        private System.Windows.Forms.TextBox txtMediaItem;
        private System.Windows.Forms.Button btnIndex;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolStripButton toolStripButtonHeaderFooter;
        private System.Windows.Forms.Button buttonResetChartTitle;
        private System.Windows.Forms.ToolStripButton toolStripButtonUseSettings;
        private System.Windows.Forms.CheckBox chkShowNotes;
        private System.Windows.Forms.CheckBox chkShowLinks;
        private System.Windows.Forms.ComboBox cbxImageHeight;
        private System.Windows.Forms.Label lblImageSize;
    }

    /// <summary>
    /// PublishDetailsEditMediaItemReportViewPresenter
    /// </summary>
    public class PublishDetailsEditMediaItemReportViewPresenter : BasePublishDetailsEditReportViewPresenter
    {
        /// <summary>
        /// Loads the preferred options for the media item report type from the data service, then
        /// builds the report document from those options and an empty MediaItemReport.
        /// </summary>
        public PublishDetailsEditMediaItemReportViewPresenter([ServiceDependency] IDataService dbManager)
            : base(dbManager)
        {
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.MediaItemChartType, dbManager);
            _reportDoc = new MediaItemReportDocument(_reportOptions, _dbManager);
            _report = new MediaItemReport();

            _reportOptions.IDataService = _dbManager;
        }

        /// <summary>
        /// Find a Media item that matches the type of report we're doing, and set it in the ReportOptions.SelectedMedia
        /// </summary>
        /// <returns></returns>
        internal IMedia FindMedia()
        {
            // Starts from the current selection, so if the search returns nothing this same media
            // is returned and written back unchanged.
            IMedia media = (_reportOptions as MediaItemReportOptions).SelectedMedia;

            using (new Microsoft.Practices.SmartClient.Library.VolatileState(this.WorkItem.State))
            {

                // The "MediaFindMedia" command must be registered on this WorkItem; its result is
                // read from State["SelectedMedia"] while still inside the using block.
                this.WorkItem.Commands["MediaFindMedia"].Execute();

                // just assume one was selected

                if (this.WorkItem.State["SelectedMedia"] != null)
                {
                    // Only the first entry of the list is used; for example, if three items come
                    // back, only mediaList[0] becomes the selection. That entry is fetched again
                    // by ID to get the full object.
                    IList<IMedia> mediaList = this.WorkItem.State["SelectedMedia"] as IList<IMedia>;
                    if ((mediaList != null) && (mediaList.Count > 0))
                    {
                        // get the full media object
                        media = _dbManager.Media.Get(mediaList[0].ID);
                    }

                    (_reportOptions as MediaItemReportOptions).SelectedMedia = media;
                }
            }

            return media;
        }

        /// <summary>
        /// Initialize the _report and _reportOptions
        /// </summary>
        public override void InitReport()
        {
            // The title is captured before the media default is applied and written back
            // afterwards, so it ends as it started whatever the SelectedMedia setter does.
            string originalTitle = this._reportOptions.ReportTitle;

            MediaItemReportOptions reportOptions = (MediaItemReportOptions)this._reportOptions;
            // The explicit cast throws on a wrong type instead of giving null, so this check only
            // catches a null options object.
            if (reportOptions != null)
            {
                // A missing or no longer valid media is replaced by the default for the selected
                // person.
                if ((reportOptions.SelectedMedia == null) || !reportOptions.SelectedMedia.IsValid)
                {
                    reportOptions.SelectedMedia = this.RetrieveDefaultMediaForSelectedPerson(SelectedPerson);
                }
            }

            this._reportOptions.ReportTitle = originalTitle;
            // Each init gets a fresh report object; SetupReportSpecificSettings later gives it the
            // media.
            _report = new MediaItemReport();
        }

        /// <summary>
        /// Load a report options xml string into the ReportOptions
        /// </summary>
        public override void LoadSavedReport(string xml)
        {
            // The base class fills the options from the XML; the media object is then fetched by
            // the stored id so SelectedMedia matches it.
            base.LoadSavedReport(xml);

            // get the media
            MediaItemReportOptions reportOptions = (MediaItemReportOptions)this._reportOptions;
            if (reportOptions != null)
            {
                reportOptions.SelectedMedia = _dbManager.Media.Get((MediaID)reportOptions.SelectedMediaId);
            }
        }

        /// <summary>
        /// Setup settings specific to a particular report type
        /// </summary>
        public override void SetupReportSpecificSettings()
        {
            // After the base settings, the selected media is copied onto the report; this step is
            // skipped if either the report or the options is of another type.
            base.SetupReportSpecificSettings();

            MediaItemReportOptions reportOptions = this._reportOptions as MediaItemReportOptions;
            MediaItemReport report = this._report as MediaItemReport;
            if ((report != null) && (reportOptions != null))
            {
                report.Media = reportOptions.SelectedMedia;
            }
        }


        /// <summary>
        /// Handle the view firing OnViewReady
        /// </summary>
        public override void OnViewReady()
        {
            // When a root person exists and the report wasn't loaded from saved settings, any
            // current selection is replaced by that person's default media.
            base.OnViewReady();

            // Select the default media if there is none
            // OnPersonSelected will not be firing OnViewReady, so we need to also set the default in the OnPersonSelected method. 
            // We also have to make sure the report isn't being loaded from a saved report

            if (_reportOptions.RootPerson != null && !_loadedFromSavedReport)
            {
                (_reportOptions as MediaItemReportOptions).SelectedMedia = RetrieveDefaultMediaForSelectedPerson(SelectedPerson);
            }
        }

        /// <summary>
        /// Handle the command when the user has editted the person selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OnPersonSelected(object sender, EventArgs<Tuple<IPerson, bool>> e)
        {
            // The media is reset only when a different person (by ID) is chosen; choosing the same
            // person, or a null person or root, keeps the current media. The base handler runs in
            // every case.
            if ((e.Data.Item1 != null) && (_reportOptions.RootPerson != null) && (e.Data.Item1.ID != _reportOptions.RootPerson.ID))
            {
                _reportOptions.RootPerson = e.Data.Item1;
                (_reportOptions as MediaItemReportOptions).SelectedMedia = this.RetrieveDefaultMediaForSelectedPerson(_reportOptions.RootPerson);
            }

            base.OnPersonSelected(sender, e);
        }

        /// <summary>
        /// Retrieve the default media of the person's or primary person's
        /// </summary>
        /// <returns></returns>
        public IMedia RetrieveDefaultMediaForSelectedPerson(IPerson person)
        {
            // Delegates to ReportUtils with this presenter's data service.
            return ReportUtils.RetrieveDefaultMediaForSelectedPerson(person, _dbManager);
        }

        /// <summary>
        /// Receives Global Refresh, and update/refresh UI as necessary.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription("GlobalRefresh", ThreadOption.UserInterface)]
        public void OnGlobalRefresh(object sender, EventArgs e)
        {
            // Uses the same validity rule as InitReport, then refreshes the view. The report is
            // rebuilt here only while the WorkItem is inactive.
            MediaItemReportOptions reportOptions = (MediaItemReportOptions)this._reportOptions;

            if (reportOptions != null)
            {
                if ((reportOptions.SelectedMedia == null) || !reportOptions.SelectedMedia.IsValid)
                {
                    reportOptions.SelectedMedia = this.RetrieveDefaultMediaForSelectedPerson(SelectedPerson);
                }
            }

            this.View.UpdateUI(reportOptions);

            if (this.WorkItem.Status == WorkItemStatus.Inactive)
            {
                this.View.GenerateReport();
            }
        }

        /// <summary>
        /// This method will be called when a media link is added, either the person or a (cascaded)relationship to the person.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [EventSubscription("MediaAdded", ThreadOption.UserInterface)]
        [EventSubscription("MediaLinkAdded", ThreadOption.UserInterface)]
        public void OnMediaLinkAdded(object sender, MediaEventArgs args)
        {
            // if no media selected, and media record was added to person have media automatically selected
            if ((args.Container is IPerson) && this._reportOptions.RootPerson != null &&
                (args.Container as IPerson).ID == this._reportOptions.RootPerson.ID && 
                (this._reportOptions as MediaItemReportOptions).SelectedMedia == null && args.Media.Count > 0)
            {
                (this._reportOptions as MediaItemReportOptions).SelectedMedia = args.Media[0];

                // Reached only when the media was added to the root person, no media is selected
                // yet, and the event carries at least one item; the first added item becomes the
                // selection.
                View.UpdateUI(_reportOptions);

                if (this.WorkItem.Status == WorkItemStatus.Inactive)
                {
                    this.View.GenerateReport();
                }
            }
        }

        /// <summary>
        /// This method will be called when a media link is deleted, either the person or when deleting the relationship (not the person) that the media is connected to.
        /// </summary>
        [EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
        [EventSubscription("MediaLinkDeleted", ThreadOption.UserInterface)]
        public void OnMediaLinkDeleted(object sender, MediaEventArgs args)
        {
            // if media record that was deleted is media set in report options, reset media to null so that reports don't crash
            if ((this._reportOptions as MediaItemReportOptions).SelectedMedia != null && args.Media.Count > 0 &&
                args.Media[0].ID == (this._reportOptions as MediaItemReportOptions).SelectedMedia.ID)
            {
                (this._reportOptions as MediaItemReportOptions).SelectedMedia = null;

                // Only the first item in the event is compared with the selection by ID; on a
                // match the selection is cleared, and the view shows an empty media box.
                View.UpdateUI(_reportOptions);

                if (this.WorkItem.Status == WorkItemStatus.Inactive)
                {
                    this.View.GenerateReport();
                }
            }
        }

        /// <summary>
        /// Only stores the flag; the view calls GenerateReport afterwards.
        /// </summary>
        internal void ShowNotes(bool isChecked)
        {
            (this._reportOptions as MediaItemReportOptions).ShowNotes = isChecked;
        }

        /// <summary>
        /// Only stores the flag; the view's checkbox handler triggers regeneration.
        /// </summary>
        internal void ShowLinks(bool isChecked)
        {
            (this._reportOptions as MediaItemReportOptions).ShowLinks = isChecked;
        }

        /// <summary>
        /// Stores the combo's index (0 to 6) as the size option; UpdateUI feeds the same value back
        /// into SelectedIndex.
        /// </summary>
        internal void ImageSize(int imageSize)
        {
            (this._reportOptions as MediaItemReportOptions).ImageSize = imageSize;
        }
    }
}
