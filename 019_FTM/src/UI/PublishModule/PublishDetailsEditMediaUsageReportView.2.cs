/*
 * A Windows Forms smart-part view that edits the options of a media usage report, built on the
 * selected-individuals report view. The presenter is injected through a setter that links it back
 * to this view, gives its work item to the watermark control and resets the left and right
 * margins. UpdateUI and LoadReport copy option values into the checkboxes while bInitializing is
 * raised, so the CheckedChanged handlers ignore those changes made by code. A change made by the
 * user instead goes to the matching presenter handler, and then the report is regenerated. The
 * Save Chart toolbar button is disabled whenever the root work item's BookMode state is true.
 */
namespace FTM.UI.PublishModule
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using FTM.Shared.Controls;
    using FTM.UI.PublishModule.Models.ReportOptions;
    using FTM.UI.PublishModule.Properties;
    using FTM.UI.PublishModule.Views;    
    using Microsoft.Practices.CompositeUI.SmartParts;
    using Microsoft.Practices.ObjectBuilder;
    using MediaUsageReportViewPresenter = FTM.UI.PublishModule.Views.PublishDetailsEditMediaUsageReportView.MediaUsageReportViewPresenter;

    [SmartPart]
    public class PublishDetailsEditMediaUsageReportView : SelectedIndividualsReportView
    {
        /// <summary>
        /// bInitializing is raised for the whole setup so that CheckedChanged events fired while
        /// controls are built are ignored. The finally block clears it even if setup throws.
        /// </summary>
        public PublishDetailsEditMediaUsageReportView() {
            bInitializing = true;

            try {
                InitializeComponent();

                // Hands the toolbar and its buttons to the base-class helper. The argument order,
                // including the two null slots, must match that helper's parameter list.
                InitToolStripEx(toolStripExChartOptionsStrip, null,
                                toolStripButtonFonts, toolStripButtonPageSetup,
                                toolStripButtonSaveChart, null, toolStripButtonHeaderFooter, 
                                toolStripButtonSaveSettings, toolStripButtonUseSettings);

                toolTipResetReportTitle.SetToolTip(buttonResetChartTitle, Resources.ResetReportTitle);
            }
            finally {
                bInitializing = false;
            }
        }

        /// <summary>
        /// The BookMode state value is unboxed straight to bool, so it must be present as a bool by
        /// the time the view activates. The presenter must also already be injected. The button
        /// state is set before base.Activate runs.
        /// </summary>
        public override void Activate() {
            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"]) {
                toolStripButtonSaveChart.Enabled = false;
            }
            else {                
                toolStripButtonSaveChart.Enabled = true;
            }

            base.Activate();
        }

        /// <summary>
        /// ObjectBuilder creates a new presenter for each view and assigns it here. The view is
        /// linked before SetDefaultOptions runs, which reads the presenter's report options.
        /// </summary>
        [CreateNew]
        public MediaUsageReportViewPresenter Presenter {
            set {
                _presenter = value;
                _presenter.View = this;
                watermarkControl.WorkItem = _presenter.WorkItem;

                SetDefaultOptions();
            }
        }

        /// <summary>
        /// The options are cast with as, so if they are not DividedSectionsReportOptions the cast
        /// yields null and reading ShowDivider throws. The flag keeps the checkbox assignment from
        /// echoing back to the presenter.
        /// </summary>
        protected override void LoadReport() {
            bInitializing = true;

            //Get any options not covered in the base UpdateUI function
            chkShowDivider.Checked =
                    (_presenter.ReportOptions as DividedSectionsReportOptions).ShowDivider;

            base.LoadReport();

            bInitializing = false;
        }

        /// <summary>
        /// Replaces only the left and right margins with 75, in hundredths of an inch, and keeps
        /// top and bottom. For example, margins of 100, 100, 50, 60 become 75, 75, 50, 60. The same
        /// Margins object is then given to the page setup dialog, so the dialog opens showing these
        /// values.
        /// </summary>
        private void SetDefaultOptions() {
            var defaultMargins = _presenter.ReportOptions.Margins;

            _presenter.ReportOptions.Margins = new System.Drawing.Printing.Margins(75, 75, 
                                        defaultMargins.Top, defaultMargins.Bottom);
            pageSetupDialog.PageSettings.Margins =
                                                 _presenter.ReportOptions.Margins;
        }

        /// <summary>
        /// The hard cast throws InvalidCastException for any other options type. Every checkbox
        /// assignment below raises CheckedChanged, but the raised flag makes each handler return
        /// early, so the presenter is not called back and the report is not regenerated once per
        /// box.
        /// </summary>
        public override void UpdateUI(BaseReportOptions reportOptions) {
            bInitializing = true;
            var mediaOptions = (MediaUsageReportOptions)reportOptions;

            chkShowDivider.Checked = mediaOptions.ShowDivider;

            // Repeats the BookMode check from Activate, so the button also follows the mode when
            // options are reloaded without reactivation.
            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"]) {
                toolStripButtonSaveChart.Enabled = false;
            }
            else {
                toolStripButtonSaveChart.Enabled = true;
            }
            
            chkIncludePrivateMedia.Checked = mediaOptions.IncludePrivateMedia;
            chkShowDate.Checked = mediaOptions.ShowDate;
            chkShowDescription.Checked = mediaOptions.ShowDescription;
            chkShowCategories.Checked = mediaOptions.ShowCategories;
            chkShowNotes.Checked = mediaOptions.ShowNotes;
            checkBoxShowUnlinked.Checked = mediaOptions.ShowUnlinkedMedia;
            checkBoxShowSource.Checked = mediaOptions.ShowSourceMedia;
            checkBoxShowRelationship.Checked = mediaOptions.ShowRelationshipMedia;
            checkBoxShowPerson.Checked = mediaOptions.ShowPersonMedia;
            checkBoxShowFact.Checked = mediaOptions.ShowFactMedia;
            checkBoxShowCitation.Checked = mediaOptions.ShowCitationMedia;

            // The base class fills the shared controls while the flag is still raised. The flag is
            // cleared only after both levels are done.
            base.UpdateUI(reportOptions);

            bInitializing = false;
        }

        /// <summary>
        /// Each toolbar click only forwards to the base-class operation of the same purpose.
        /// </summary>
        private void toolStripButtonFonts_Click(object sender, EventArgs e) {
            OnSelectFonts();
        }

        private void toolStripButtonPageSetup_Click(object sender, EventArgs e) {
            OnPageSetup();
        }

        /// <summary>
        /// Saves under the title as it is currently typed, not the stored option value.
        /// </summary>
        private void toolStripButtonSaveChart_Click(object sender, EventArgs e) {
            OnSave(txtReportTitle.Text);
        }

        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e) {
            OnChangeHeaderFooterOptions();
        }

        private void buttonResetChartTitle_Click(object sender, EventArgs e) {
            OnResetReportTitle();
        }

        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e) {
            OnSaveSettings();
        }

        private void toolStripButtonUseSettings_Click(object sender, EventArgs e) {
            OnUseSavedSettings();
        }

        /// <summary>
        /// The _presenter null check covers events that fire before injection, and bInitializing
        /// covers events caused by UpdateUI or LoadReport. The option is stored first so that
        /// GenerateReport builds from the new value. The other media checkbox handlers below follow
        /// the same pattern.
        /// </summary>
        private void checkBoxIncludePrivateMedia_CheckedChanged(object sender, EventArgs e) {
            if (_presenter != null && !bInitializing) {
                var medPresenter = _presenter as MediaUsageReportViewPresenter;
                medPresenter.HandleIncludePrivateMediaChanged(
                        chkIncludePrivateMedia.Checked);

                GenerateReport();
            }
        }

        /// <summary>
        /// Same guard-store-regenerate pattern, for the date flag.
        /// </summary>
        private void checkBoxShowDate_CheckedChanged(object sender, EventArgs e) {
            if (_presenter != null && !bInitializing) {
                var medPresenter = _presenter as MediaUsageReportViewPresenter;
                medPresenter.HandleShowDateChanged(chkShowDate.Checked);
                GenerateReport();
            }
        }

        private void checkBoxShowDescription_CheckedChanged(object sender, EventArgs e) {
            if (_presenter != null && !bInitializing) {
                var medPresenter = _presenter as MediaUsageReportViewPresenter;
                medPresenter.HandleShowDescriptionChanged(chkShowDescription.Checked);
                GenerateReport();
            }
        }

        private void checkBoxShowCategories_CheckedChanged(object sender, EventArgs e) {
            if (_presenter != null && !bInitializing) {
                var medPresenter = _presenter as MediaUsageReportViewPresenter;
                medPresenter.HandleShowCategoryChanged(chkShowCategories.Checked);
                GenerateReport();
            }
        }

        private void checkBoxShowNotes_CheckedChanged(object sender, EventArgs e) {
            if (_presenter != null && !bInitializing) {
                var medPresenter = _presenter as MediaUsageReportViewPresenter;
                medPresenter.HandleShowNotesChanged(chkShowNotes.Checked);
                GenerateReport();
            }
        }

        /// <summary>
        /// The checkBox-prefixed handlers control which kinds of linked media are listed; the
        /// chk-prefixed ones above control which details are shown.
        /// </summary>
        private void checkBoxShowSource_CheckedChanged(object sender, EventArgs e) {
            if (_presenter != null && !bInitializing) {
                var medPresenter = _presenter as MediaUsageReportViewPresenter;
                medPresenter.HandleShowSourceMediaChanged(checkBoxShowSource.Checked);
                GenerateReport();
            }
        }

        private void checkBoxShowCitation_CheckedChanged(object sender, EventArgs e) {
            if (_presenter != null && !bInitializing) {
                var medPresenter = _presenter as MediaUsageReportViewPresenter;
                medPresenter.HandleShowCitationMediaChanged(checkBoxShowCitation.Checked);
                GenerateReport();
            }
        }

        private void checkBoxShowRelationship_CheckedChanged(object sender, EventArgs e) {
            if (_presenter != null && !bInitializing) {
                var medPresenter = _presenter as MediaUsageReportViewPresenter;
                medPresenter.HandleShowRelationshipMediaChanged(
                        checkBoxShowRelationship.Checked);
                GenerateReport();
            }
        }

        private void checkBoxShowFact_CheckedChanged(object sender, EventArgs e) {
            if (_presenter != null && !bInitializing) {
                var medPresenter = _presenter as MediaUsageReportViewPresenter;
                medPresenter.HandleShowFactMediaChanged(checkBoxShowFact.Checked);
                GenerateReport();
            }
        }

        private void checkBoxShowPerson_CheckedChanged(object sender, EventArgs e) {
            if (_presenter != null && !bInitializing) {
                var medPresenter = _presenter as MediaUsageReportViewPresenter;
                medPresenter.HandleShowPersonMediaChanged(checkBoxShowPerson.Checked);
                GenerateReport();
            }
        }

        /// <summary>
        /// Unlinked media has its own flag, separate from the five link kinds handled above.
        /// </summary>
        private void checkBoxShowUnlinked_CheckedChanged(object sender, EventArgs e) {
            if (_presenter != null && !bInitializing) {
                var medPresenter = _presenter as MediaUsageReportViewPresenter;
                medPresenter.HandleShowUnlinkedMediaChanged(
                        checkBoxShowUnlinked.Checked);
                GenerateReport();
            }
        }

        /// <summary>
        /// The guard order is reversed from the other handlers, but the effect is the same. The
        /// presenter method here has no Handle prefix.
        /// </summary>
        private void chkShowDivider_CheckedChanged(object sender, EventArgs e) {
            if (!bInitializing && _presenter != null) {
                var medPresenter = _presenter as MediaUsageReportViewPresenter;
                medPresenter.ShowDividerChanged(chkShowDivider.Checked);

                GenerateReport();
            }
        }

		#region Auto-generated Code        
        /// <summary>
        /// components is disposed only when it is set; base.Dispose always runs to release the
        /// inherited controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Builds this view's own controls and applies localized resources and property values to
        /// the inherited controls. It also wires every event handler. Each SetChildIndex call moves
        /// a control to index 0, so the last control moved ends up frontmost in the z-order.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager res =
                        new ComponentResourceManager(typeof(PublishDetailsEditMediaUsageReportView));

            this.toolStripExChartOptionsStrip = new ToolStripEx();
            this.toolStripButtonFonts = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHeaderFooter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPageSetup = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonUseSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveChart = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonResetChartTitle = new System.Windows.Forms.Button();
            this.checkBoxShowUnlinked = new System.Windows.Forms.CheckBox();
            this.checkBoxShowPerson = new System.Windows.Forms.CheckBox();
            this.checkBoxShowFact = new System.Windows.Forms.CheckBox();
            this.checkBoxShowRelationship = new System.Windows.Forms.CheckBox();
            this.checkBoxShowCitation = new System.Windows.Forms.CheckBox();
            this.checkBoxShowSource = new System.Windows.Forms.CheckBox();
            this.chkShowDate = new System.Windows.Forms.CheckBox();
            this.chkShowDescription = new System.Windows.Forms.CheckBox();
            this.chkShowCategories = new System.Windows.Forms.CheckBox();
            this.chkShowNotes = new System.Windows.Forms.CheckBox();
            this.labelInclude = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelDivider2 = new System.Windows.Forms.Label();
            this.chkIncludePrivateMedia = new System.Windows.Forms.CheckBox();
            this.toolStripExChartOptionsStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelIndToInclude
            // 
            res.ApplyResources(this.labelIndToInclude, "labelIndToInclude");
            // 
            // rbtnImmediateFamily
            // 
            res.ApplyResources(this.rbtnImmediateFamily, "rbtnImmediateFamily");
            this.rbtnImmediateFamily.TabStop = true;
            // 
            // rbtnExtendedFamily
            // 
            res.ApplyResources(this.rbtnExtendedFamily, "rbtnExtendedFamily");
            // 
            // rbtnPersonList
            // 
            res.ApplyResources(this.rbtnPersonList, "rbtnPersonList");
            this.rbtnPersonList.TabStop = true;
            // 
            // rbtnFilterList
            // 
            res.ApplyResources(this.rbtnFilterList, "rbtnFilterList");
            this.rbtnFilterList.TabStop = true;
            this.rbtnFilterList.Tag = "Sele&cted individuals:  {0}";
            // 
            // btnFilter
            // 
            res.ApplyResources(this.btnFilter, "btnFilter");
            this.btnFilter.UseVisualStyleBackColor = true;
            // 
            // chkShowDivider
            // 
            res.ApplyResources(this.chkShowDivider, "chkShowDivider");
            this.chkShowDivider.Checked = true;
            this.chkShowDivider.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowDivider.UseVisualStyleBackColor = true;
            this.chkShowDivider.CheckedChanged += new System.EventHandler(this.chkShowDivider_CheckedChanged);
            // 
            // labelBackground
            // 
            res.ApplyResources(this.labelBackground, "labelBackground");
            // 
            // labelChartTitle
            // 
            res.ApplyResources(this.labelChartTitle, "labelChartTitle");
            // 
            // labelDivider
            // 
            res.ApplyResources(this.labelDivider, "labelDivider");
            this.labelDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            // 
            // chkPreparerInfo
            // 
            res.ApplyResources(this.chkPreparerInfo, "chkPreparerInfo");
            this.chkPreparerInfo.UseVisualStyleBackColor = true;
            // 
            // btnRestart
            // 
            res.ApplyResources(this.btnRestart, "btnRestart");
            this.btnRestart.UseVisualStyleBackColor = true;
            // 
            // formCreator
            // 
            res.ApplyResources(this.formCreator, "formCreator");
            // 
            // watermarkControl
            // 
            res.ApplyResources(this.watermarkControl, "watermarkControl");
            // 
            // txtReportTitle
            // 
            res.ApplyResources(this.txtReportTitle, "txtReportTitle");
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
            this.toolStripButtonSaveChart,
            this.toolStripSeparator2});
            res.ApplyResources(this.toolStripExChartOptionsStrip, "toolStripExChartOptionsStrip");
            this.toolStripExChartOptionsStrip.Name = "toolStripExChartOptionsStrip";
            this.toolStripExChartOptionsStrip.SuppressHighlighting = true;
            this.toolStripExChartOptionsStrip.TabStop = true;
            // 
            // toolStripButtonFonts
            // 
            this.toolStripButtonFonts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            res.ApplyResources(this.toolStripButtonFonts, "toolStripButtonFonts");
            this.toolStripButtonFonts.Name = "toolStripButtonFonts";
            this.toolStripButtonFonts.Click += new System.EventHandler(this.toolStripButtonFonts_Click);
            // 
            // toolStripButtonHeaderFooter
            // 
            this.toolStripButtonHeaderFooter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            res.ApplyResources(this.toolStripButtonHeaderFooter, "toolStripButtonHeaderFooter");
            this.toolStripButtonHeaderFooter.Name = "toolStripButtonHeaderFooter";
            this.toolStripButtonHeaderFooter.Click += new System.EventHandler(this.toolStripButtonHeaderFooter_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            res.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonPageSetup
            // 
            this.toolStripButtonPageSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            res.ApplyResources(this.toolStripButtonPageSetup, "toolStripButtonPageSetup");
            this.toolStripButtonPageSetup.Name = "toolStripButtonPageSetup";
            this.toolStripButtonPageSetup.Click += new System.EventHandler(this.toolStripButtonPageSetup_Click);
            // 
            // toolStripButtonSaveSettings
            // 
            this.toolStripButtonSaveSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            res.ApplyResources(this.toolStripButtonSaveSettings, "toolStripButtonSaveSettings");
            this.toolStripButtonSaveSettings.Name = "toolStripButtonSaveSettings";
            this.toolStripButtonSaveSettings.Click += new System.EventHandler(this.toolStripButtonSaveSettings_Click);
            // 
            // toolStripButtonUseSettings
            // 
            this.toolStripButtonUseSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            res.ApplyResources(this.toolStripButtonUseSettings, "toolStripButtonUseSettings");
            this.toolStripButtonUseSettings.Name = "toolStripButtonUseSettings";
            this.toolStripButtonUseSettings.Click += new System.EventHandler(this.toolStripButtonUseSettings_Click);
            // 
            // toolStripButtonSaveChart
            // 
            this.toolStripButtonSaveChart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            res.ApplyResources(this.toolStripButtonSaveChart, "toolStripButtonSaveChart");
            this.toolStripButtonSaveChart.Name = "toolStripButtonSaveChart";
            this.toolStripButtonSaveChart.Click += new System.EventHandler(this.toolStripButtonSaveChart_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            res.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // buttonResetChartTitle
            // 
            res.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
            this.buttonResetChartTitle.Image = global::FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
            this.buttonResetChartTitle.Name = "buttonResetChartTitle";
            this.buttonResetChartTitle.UseVisualStyleBackColor = true;
            this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);
            // 
            // checkBoxShowUnlinked
            // 
            res.ApplyResources(this.checkBoxShowUnlinked, "checkBoxShowUnlinked");
            this.checkBoxShowUnlinked.Name = "checkBoxShowUnlinked";
            this.checkBoxShowUnlinked.UseVisualStyleBackColor = true;
            this.checkBoxShowUnlinked.CheckedChanged += new System.EventHandler(this.checkBoxShowUnlinked_CheckedChanged);
            // 
            // checkBoxShowPerson
            // 
            res.ApplyResources(this.checkBoxShowPerson, "checkBoxShowPerson");
            this.checkBoxShowPerson.Name = "checkBoxShowPerson";
            this.checkBoxShowPerson.UseVisualStyleBackColor = true;
            this.checkBoxShowPerson.CheckedChanged += new System.EventHandler(this.checkBoxShowPerson_CheckedChanged);
            // 
            // checkBoxShowFact
            // 
            res.ApplyResources(this.checkBoxShowFact, "checkBoxShowFact");
            this.checkBoxShowFact.Name = "checkBoxShowFact";
            this.checkBoxShowFact.UseVisualStyleBackColor = true;
            this.checkBoxShowFact.CheckedChanged += new System.EventHandler(this.checkBoxShowFact_CheckedChanged);
            // 
            // checkBoxShowRelationship
            // 
            res.ApplyResources(this.checkBoxShowRelationship, "checkBoxShowRelationship");
            this.checkBoxShowRelationship.Name = "checkBoxShowRelationship";
            this.checkBoxShowRelationship.UseVisualStyleBackColor = true;
            this.checkBoxShowRelationship.CheckedChanged += new System.EventHandler(this.checkBoxShowRelationship_CheckedChanged);
            // 
            // checkBoxShowCitation
            // 
            res.ApplyResources(this.checkBoxShowCitation, "checkBoxShowCitation");
            this.checkBoxShowCitation.Name = "checkBoxShowCitation";
            this.checkBoxShowCitation.UseVisualStyleBackColor = true;
            this.checkBoxShowCitation.CheckedChanged += new System.EventHandler(this.checkBoxShowCitation_CheckedChanged);
            // 
            // checkBoxShowSource
            // 
            res.ApplyResources(this.checkBoxShowSource, "checkBoxShowSource");
            this.checkBoxShowSource.Name = "checkBoxShowSource";
            this.checkBoxShowSource.UseVisualStyleBackColor = true;
            this.checkBoxShowSource.CheckedChanged += new System.EventHandler(this.checkBoxShowSource_CheckedChanged);
            // 
            // chkShowDate
            // 
            res.ApplyResources(this.chkShowDate, "chkShowDate");
            this.chkShowDate.Name = "chkShowDate";
            this.chkShowDate.UseVisualStyleBackColor = true;
            this.chkShowDate.CheckedChanged += new System.EventHandler(this.checkBoxShowDate_CheckedChanged);
            // 
            // chkShowDescription
            // 
            res.ApplyResources(this.chkShowDescription, "chkShowDescription");
            this.chkShowDescription.Name = "chkShowDescription";
            this.chkShowDescription.UseVisualStyleBackColor = true;
            this.chkShowDescription.CheckedChanged += new System.EventHandler(this.checkBoxShowDescription_CheckedChanged);
            // 
            // chkShowCategories
            // 
            res.ApplyResources(this.chkShowCategories, "chkShowCategories");
            this.chkShowCategories.Name = "chkShowCategories";
            this.chkShowCategories.UseVisualStyleBackColor = true;
            this.chkShowCategories.CheckedChanged += new System.EventHandler(this.checkBoxShowCategories_CheckedChanged);
            // 
            // chkShowNotes
            // 
            res.ApplyResources(this.chkShowNotes, "chkShowNotes");
            this.chkShowNotes.Name = "chkShowNotes";
            this.chkShowNotes.UseVisualStyleBackColor = true;
            this.chkShowNotes.CheckedChanged += new System.EventHandler(this.checkBoxShowNotes_CheckedChanged);
            // 
            // labelInclude
            // 
            res.ApplyResources(this.labelInclude, "labelInclude");
            this.labelInclude.Name = "labelInclude";
            // 
            // label1
            // 
            res.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelDivider2
            // 
            res.ApplyResources(this.labelDivider2, "labelDivider2");
            this.labelDivider2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelDivider2.Name = "labelDivider2";
            // 
            // chkIncludePrivateMedia
            // 
            res.ApplyResources(this.chkIncludePrivateMedia, "chkIncludePrivateMedia");
            this.chkIncludePrivateMedia.Name = "chkIncludePrivateMedia";
            this.chkIncludePrivateMedia.UseVisualStyleBackColor = true;
            this.chkIncludePrivateMedia.CheckedChanged += new System.EventHandler(this.checkBoxIncludePrivateMedia_CheckedChanged);
            // 
            // PublishDetailsEditMediaUsageReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelInclude);
            this.Controls.Add(this.chkShowNotes);
            this.Controls.Add(this.chkShowCategories);
            this.Controls.Add(this.chkShowDescription);
            this.Controls.Add(this.chkIncludePrivateMedia);
            this.Controls.Add(this.chkShowDate);
            this.Controls.Add(this.checkBoxShowSource);
            this.Controls.Add(this.checkBoxShowCitation);
            this.Controls.Add(this.checkBoxShowRelationship);
            this.Controls.Add(this.checkBoxShowFact);
            this.Controls.Add(this.checkBoxShowPerson);
            this.Controls.Add(this.checkBoxShowUnlinked);
            this.Controls.Add(this.buttonResetChartTitle);
            this.Controls.Add(this.labelDivider);
            this.Controls.Add(this.labelDivider2);
            this.Controls.Add(this.rbtnExtendedFamily);
            this.Controls.Add(this.rbtnImmediateFamily);
            this.Controls.Add(this.labelIndToInclude);
            this.Controls.Add(this.btnFilter);
            this.Controls.Add(this.rbtnFilterList);
            this.Controls.Add(this.rbtnPersonList);
            this.Controls.Add(this.btnRestart);
            this.Controls.Add(this.chkShowDivider);
            this.Controls.Add(this.formCreator);
            this.Controls.Add(this.watermarkControl);
            this.Controls.Add(this.chkPreparerInfo);
            this.Controls.Add(this.txtReportTitle);
            this.Controls.Add(this.toolStripExChartOptionsStrip);
            this.Controls.Add(this.labelBackground);
            this.Controls.Add(this.labelChartTitle);
            this.MinimumSize = new System.Drawing.Size(150, 350);
            this.Name = "PublishDetailsEditMediaUsageReportView";
            res.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.labelChartTitle, 0);
            this.Controls.SetChildIndex(this.labelBackground, 0);
            this.Controls.SetChildIndex(this.toolStripExChartOptionsStrip, 0);
            this.Controls.SetChildIndex(this.txtReportTitle, 0);
            this.Controls.SetChildIndex(this.chkPreparerInfo, 0);
            this.Controls.SetChildIndex(this.watermarkControl, 0);
            this.Controls.SetChildIndex(this.formCreator, 0);
            this.Controls.SetChildIndex(this.chkShowDivider, 0);
            this.Controls.SetChildIndex(this.btnRestart, 0);
            this.Controls.SetChildIndex(this.rbtnPersonList, 0);
            this.Controls.SetChildIndex(this.rbtnFilterList, 0);
            this.Controls.SetChildIndex(this.btnFilter, 0);
            this.Controls.SetChildIndex(this.labelIndToInclude, 0);
            this.Controls.SetChildIndex(this.rbtnImmediateFamily, 0);
            this.Controls.SetChildIndex(this.rbtnExtendedFamily, 0);
            this.Controls.SetChildIndex(this.labelDivider2, 0);
            this.Controls.SetChildIndex(this.labelDivider, 0);
            this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
            this.Controls.SetChildIndex(this.checkBoxShowUnlinked, 0);
            this.Controls.SetChildIndex(this.checkBoxShowPerson, 0);
            this.Controls.SetChildIndex(this.checkBoxShowFact, 0);
            this.Controls.SetChildIndex(this.checkBoxShowRelationship, 0);
            this.Controls.SetChildIndex(this.checkBoxShowCitation, 0);
            this.Controls.SetChildIndex(this.checkBoxShowSource, 0);
            this.Controls.SetChildIndex(this.chkShowDate, 0);
            this.Controls.SetChildIndex(this.chkIncludePrivateMedia, 0);
            this.Controls.SetChildIndex(this.chkShowDescription, 0);
            this.Controls.SetChildIndex(this.chkShowCategories, 0);
            this.Controls.SetChildIndex(this.chkShowNotes, 0);
            this.Controls.SetChildIndex(this.labelInclude, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Components and Initialization Methods
        private IContainer components;
        /// <summary>
        /// Hosts the seven toolbar buttons and two separators in the order given to Items.AddRange.
        /// </summary>
        private ToolStripEx toolStripExChartOptionsStrip;
        private ToolStripButton toolStripButtonFonts;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonPageSetup;
        private ToolStripButton toolStripButtonSaveSettings;
        private ToolStripButton toolStripButtonSaveChart;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripButtonHeaderFooter;
        private Button buttonResetChartTitle;
        private ToolStripButton toolStripButtonUseSettings;
        /// <summary>
        /// Each media checkbox is filled by UpdateUI from the matching MediaUsageReportOptions flag
        /// and wired to its own CheckedChanged handler.
        /// </summary>
        private CheckBox checkBoxShowUnlinked;
        private CheckBox checkBoxShowPerson;
        private CheckBox checkBoxShowFact;
        private CheckBox checkBoxShowRelationship;
        private CheckBox checkBoxShowCitation;
        private CheckBox checkBoxShowSource;
        private CheckBox chkShowDate;
        private CheckBox chkShowDescription;
        private CheckBox chkShowCategories;
        private CheckBox chkShowNotes;
        private Label labelInclude;
        private Label label1;
        private Label labelDivider2;
        /// <summary>
        /// Bound to IncludePrivateMedia and handled like the other option checkboxes.
        /// </summary>
        private CheckBox chkIncludePrivateMedia;

        #endregion
    }
}
