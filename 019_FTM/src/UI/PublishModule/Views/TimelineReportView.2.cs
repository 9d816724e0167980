/*
 * Binds the timeline report's option controls, which are checkboxes and an image-size list, to a
 * TimelineReportViewPresenter. Option values flow in through UpdateUI, and each user edit flows
 * back out through a handler that notifies the presenter and then regenerates the report. The
 * shared bInitializing flag is raised while code writes to controls, so the change events raised
 * by those writes are ignored. The Presenter setter must run before any handler can act, since
 * every handler checks _presenter for null. The save-chart button is disabled whenever the root
 * work item's BookMode state is true, checked both when the presenter is injected and on every
 * Activate.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared.Controls;
using FTM.UI.PublishModule.Controls;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Presenters;
using FTM.UI.PublishModule.Properties;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.UI.PublishModule.Views
{
	public class TimelineReportView : BasePublishDetailsEditReportView
	{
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

		public TimelineReportView()
		{
			// Raised before InitializeComponent so that the designer defaults and the
			// SelectedIndex assignment below do not reach the presenter, which is still null at
			// this point anyway.
			this.bInitializing = true;
			try
			{
				this.InitializeComponent();
				base.InitToolStripEx(this.toolStripExChartOptionsStrip, null, this.toolStripButtonFonts, this.toolStripButtonPageSetup, this.toolStripButtonSaveChart, null, this.toolStripButtonHeaderFooter, this.toolStripButtonSaveSettings, this.toolStripButtonUseSettings);
				this.toolTipResetReportTitle.SetToolTip(this.buttonResetChartTitle, FTM.UI.PublishModule.Properties.Resources.ResetReportTitle);
				// Selects the first of the four resource-loaded sizes. Without this the list would
				// start at -1 with nothing shown.
				this.ddlImageSize.SelectedIndex = 0;
			}
			finally
			{
				// The finally block clears the flag even if InitializeComponent throws, so later
				// user edits are not silently ignored.
				this.bInitializing = false;
			}
		}

		public override void Activate()
		{
			// Unboxing requires BookMode to hold a boxed bool. A null value would throw a
			// NullReferenceException here.
			if ((bool)this._presenter.WorkItem.RootWorkItem.State["BookMode"])
			{
				this.toolStripButtonSaveChart.Enabled = false;
			}
			else
			{
				this.toolStripButtonSaveChart.Enabled = true;
			}
			// The base activation runs after the button state is settled.
			base.Activate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// ObjectBuilder's CreateNew builds a fresh presenter and injects it here. The setter links
		/// the presenter back to this view, gives the watermark control the same WorkItem, and
		/// applies the BookMode rule that Activate repeats.
		/// </summary>
		[CreateNew]
		public TimelineReportViewPresenter Presenter
		{
			set
			{
				this._presenter = value;
				this._presenter.View = this;
				this.watermarkControl.WorkItem = this._presenter.WorkItem;
				if ((bool)this._presenter.WorkItem.RootWorkItem.State["BookMode"])
				{
					this.toolStripButtonSaveChart.Enabled = false;
				}
				else
				{
					this.toolStripButtonSaveChart.Enabled = true;
				}
			}
		}

		/// <summary>
		/// If reportOptions is null or not a TimelineReportOptions, the timeline controls keep
		/// their current values, but the base update still runs.
		/// </summary>
		public override void UpdateUI(BaseReportOptions reportOptions)
		{
			this.bInitializing = true;
			TimelineReportOptions timelineReportOptions = reportOptions as TimelineReportOptions;
			if (timelineReportOptions != null)
			{
				this.checkBoxIncludeIcons.Checked = timelineReportOptions.IncludeEventIcons;
				this.chkThumbnails.Checked = timelineReportOptions.UseThumbnails;
				// The index must be between -1 and 3, because the list has four items. Any other
				// value makes ComboBox throw ArgumentOutOfRangeException.
				this.ddlImageSize.SelectedIndex = timelineReportOptions.ThumbnailImageSize;
				this.checkBoxIncFamilyEvents.Checked = timelineReportOptions.IncludeImmediateFamilyEvents;
				this.checkBoxIncSpouseBirth.Checked = timelineReportOptions.IncludeSpouseBirth;
				// The Enabled state is read from the family checkbox, so that checkbox must be
				// assigned first. For example, loading IncludeImmediateFamilyEvents=false with
				// IncludeSpouseBirth=true leaves spouse birth checked but greyed out.
				this.checkBoxIncSpouseBirth.Enabled = this.checkBoxIncFamilyEvents.Checked;
				this.checkBoxIncSiblingFacts.Checked = timelineReportOptions.IncludeSiblingFacts;
				this.checkBoxIncSiblingFacts.Enabled = this.checkBoxIncFamilyEvents.Checked;
				this.checkBoxIncHistEvents.Checked = timelineReportOptions.IncludeHistoricalEvents;
				this.checkBoxShowHistoricalEventDetails.Checked = timelineReportOptions.ShowHistoricalEventDetails;
				// Historical-event details can only be changed while historical events are
				// included.
				this.checkBoxShowHistoricalEventDetails.Enabled = this.checkBoxIncHistEvents.Checked;
				this.checkBoxIncPrivateFacts.Checked = timelineReportOptions.IncludePrivateFacts;
				this.checkBoxUseCustomFactSentences.Checked = timelineReportOptions.UseCustomFactSentences;
				this.checkBoxIncludeParentage.Checked = timelineReportOptions.IncludeParentage;
				// Parentage can only be toggled while custom fact sentences are in use.
				this.checkBoxIncludeParentage.Enabled = this.checkBoxUseCustomFactSentences.Checked;
				this.chkDateOnlyFacts.Checked = timelineReportOptions.DateFactsOnly;
				this.chkPreferredFactsOnly.Checked = timelineReportOptions.PreferredFactsOnly;
			}
			// The base class updates its own shared controls after the timeline-specific ones are
			// set.
			base.UpdateUI(reportOptions);
			this.bInitializing = false;
		}

		protected override void LoadReport()
		{
			this.bInitializing = true;
			// Refreshes every control from the presenter's current options before the base class
			// loads the report.
			this.UpdateUI(this._presenter.ReportOptions);
			base.LoadReport();
			this.bInitializing = false;
		}

		private void toolStripButtonFonts_Click(object sender, System.EventArgs e)
		{
			base.OnSelectFonts();
		}

		private void toolStripButtonPageSetup_Click(object sender, System.EventArgs e)
		{
			base.OnPageSetup();
		}

		private void toolStripButtonSaveChart_Click(object sender, System.EventArgs e)
		{
			// Saves using whatever title is currently typed in the title box.
			base.OnSave(this.txtReportTitle.Text);
		}

		private void toolStripButtonHeaderFooter_Click(object sender, System.EventArgs e)
		{
			base.OnChangeHeaderFooterOptions();
		}

		private void buttonResetChartTitle_Click(object sender, System.EventArgs e)
		{
			base.OnResetReportTitle();
		}

		private void toolStripButtonUseSettings_Click(object sender, System.EventArgs e)
		{
			base.OnUseSavedSettings();
		}

		private void toolStripButtonSaveSettings_Click(object sender, System.EventArgs e)
		{
			base.OnSaveSettings();
		}

		private void checkBoxIncludeIcons_CheckedChanged(object sender, System.EventArgs e)
		{
			// Every option handler follows this same pattern. It ignores the event when no
			// presenter is set or when code is filling the controls. It casts _presenter to the
			// timeline presenter type, which is the only type the setter accepts. It passes on the
			// new value and then regenerates the report, so each single click produces one
			// regeneration.
			if (this._presenter != null && !this.bInitializing)
			{
				((TimelineReportViewPresenter)this._presenter).IncludeIconsCheckChanged(this.checkBoxIncludeIcons.Checked);
				base.GenerateReport();
			}
		}

		private void checkBoxIncFamilyEvents_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this._presenter != null && !this.bInitializing)
			{
				// Dependent boxes are only enabled or disabled, never unchecked. Re-including
				// family events therefore restores the earlier spouse and sibling choices.
				this.checkBoxIncSpouseBirth.Enabled = this.checkBoxIncFamilyEvents.Checked;
				this.checkBoxIncSiblingFacts.Enabled = this.checkBoxIncFamilyEvents.Checked;
				((TimelineReportViewPresenter)this._presenter).FamilyEventsCheckChanged(this.checkBoxIncFamilyEvents.Checked);
				base.GenerateReport();
			}
		}

		private void checkBoxIncSpouseBirth_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this._presenter != null && !this.bInitializing)
			{
				((TimelineReportViewPresenter)this._presenter).IncludeSpouseBirthCheckChanged(this.checkBoxIncSpouseBirth.Checked);
				base.GenerateReport();
			}
		}

		private void checkBoxIncSiblingFacts_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this._presenter != null && !this.bInitializing)
			{
				((TimelineReportViewPresenter)this._presenter).IncludeSiblingFactsCheckChanged(this.checkBoxIncSiblingFacts.Checked);
				base.GenerateReport();
			}
		}

		private void checkBoxIncHistEvents_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this._presenter != null && !this.bInitializing)
			{
				// This keeps the details checkbox usable only while historical events are
				// included, matching the rule that UpdateUI applies.
				this.checkBoxShowHistoricalEventDetails.Enabled = this.checkBoxIncHistEvents.Checked;
				((TimelineReportViewPresenter)this._presenter).HistoricalEventsCheckChanged(this.checkBoxIncHistEvents.Checked);
				base.GenerateReport();
			}
		}

		private void checkBoxShowhistoricalEventDetails_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this._presenter != null && !this.bInitializing)
			{
				((TimelineReportViewPresenter)this._presenter).ShowHistoricalEventDetailsCheckChanged(this.checkBoxShowHistoricalEventDetails.Checked);
				base.GenerateReport();
			}
		}

		private void checkBoxIncPrivateFacts_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this._presenter != null && !this.bInitializing)
			{
				((TimelineReportViewPresenter)this._presenter).IncludePrivateFactsCheckChanged(this.checkBoxIncPrivateFacts.Checked);
				base.GenerateReport();
			}
		}

		private void checkBoxUseCustomFactSentences_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this._presenter != null && !this.bInitializing)
			{
				// This mirrors the UpdateUI rule that parentage is editable only with custom fact
				// sentences.
				this.checkBoxIncludeParentage.Enabled = this.checkBoxUseCustomFactSentences.Checked;
				((TimelineReportViewPresenter)this._presenter).UseCustomFactSentencesCheckChanged(this.checkBoxUseCustomFactSentences.Checked);
				base.GenerateReport();
			}
		}

		private void checkBoxIncludeParentage_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this._presenter != null && !this.bInitializing)
			{
				((TimelineReportViewPresenter)this._presenter).IncludeParentageCheckChanged(this.checkBoxIncludeParentage.Checked);
				base.GenerateReport();
			}
		}

		private void chkThumbnails_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this._presenter != null && !this.bInitializing)
			{
				((TimelineReportViewPresenter)this._presenter).UseThumbnailsChanged(this.chkThumbnails.Checked);
				base.GenerateReport();
			}
		}

		private void ddlImageSize_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this._presenter != null && !this.bInitializing)
			{
				((TimelineReportViewPresenter)this._presenter).ImageSizeChanged(this.ddlImageSize.SelectedIndex);
				base.GenerateReport();
			}
		}

		private void chkPreferredFactsOnly_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this._presenter != null && !this.bInitializing)
			{
				((TimelineReportViewPresenter)this._presenter).PreferredFactsOnlyCheckChanged(this.chkPreferredFactsOnly.Checked);
				base.GenerateReport();
			}
		}

		private void chkDateOnlyFacts_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this._presenter != null && !this.bInitializing)
			{
				((TimelineReportViewPresenter)this._presenter).DateFactsOnlyCheckChanged(this.chkDateOnlyFacts.Checked);
				base.GenerateReport();
			}
		}

		/// <summary>
		/// Builds the layout from resources. The family events, icons, thumbnails, spouse birth and
		/// sibling facts boxes start checked, and each Checked default is assigned before that
		/// control's handler is attached. Items are added to Controls, and then each is moved to
		/// child index 0 in turn. This reverses the order, so the last one moved,
		/// checkBoxIncSiblingFacts, ends up frontmost.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(TimelineReportView));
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
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.labelBackground, "labelBackground");
			componentResourceManager.ApplyResources(this.labelChartTitle, "labelChartTitle");
			componentResourceManager.ApplyResources(this.labelDivider, "labelDivider");
			this.labelDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			componentResourceManager.ApplyResources(this.chkPreparerInfo, "chkPreparerInfo");
			this.chkPreparerInfo.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.btnRestart, "btnRestart");
			this.btnRestart.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.formCreator, "formCreator");
			componentResourceManager.ApplyResources(this.watermarkControl, "watermarkControl");
			componentResourceManager.ApplyResources(this.txtReportTitle, "txtReportTitle");
			this.txtReportTitle.MinimumSize = new System.Drawing.Size(100, 48);
			this.toolStripExChartOptionsStrip.ClickThrough = false;
			this.toolStripExChartOptionsStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripExChartOptionsStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
			{
				this.toolStripButtonFonts,
				this.toolStripButtonHeaderFooter,
				this.toolStripSeparator1,
				this.toolStripButtonPageSetup,
				this.toolStripButtonSaveSettings,
				this.toolStripButtonUseSettings,
				this.toolStripButtonSaveChart
			});
			componentResourceManager.ApplyResources(this.toolStripExChartOptionsStrip, "toolStripExChartOptionsStrip");
			this.toolStripExChartOptionsStrip.Name = "toolStripExChartOptionsStrip";
			this.toolStripExChartOptionsStrip.SuppressHighlighting = true;
			this.toolStripButtonFonts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			componentResourceManager.ApplyResources(this.toolStripButtonFonts, "toolStripButtonFonts");
			this.toolStripButtonFonts.Name = "toolStripButtonFonts";
			this.toolStripButtonFonts.Click += new System.EventHandler(this.toolStripButtonFonts_Click);
			this.toolStripButtonHeaderFooter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			componentResourceManager.ApplyResources(this.toolStripButtonHeaderFooter, "toolStripButtonHeaderFooter");
			this.toolStripButtonHeaderFooter.Name = "toolStripButtonHeaderFooter";
			this.toolStripButtonHeaderFooter.Click += new System.EventHandler(this.toolStripButtonHeaderFooter_Click);
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			componentResourceManager.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			this.toolStripButtonPageSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			componentResourceManager.ApplyResources(this.toolStripButtonPageSetup, "toolStripButtonPageSetup");
			this.toolStripButtonPageSetup.Name = "toolStripButtonPageSetup";
			this.toolStripButtonPageSetup.Click += new System.EventHandler(this.toolStripButtonPageSetup_Click);
			this.toolStripButtonSaveSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			componentResourceManager.ApplyResources(this.toolStripButtonSaveSettings, "toolStripButtonSaveSettings");
			this.toolStripButtonSaveSettings.Name = "toolStripButtonSaveSettings";
			this.toolStripButtonSaveSettings.Click += new System.EventHandler(this.toolStripButtonSaveSettings_Click);
			this.toolStripButtonUseSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			componentResourceManager.ApplyResources(this.toolStripButtonUseSettings, "toolStripButtonUseSettings");
			this.toolStripButtonUseSettings.Name = "toolStripButtonUseSettings";
			this.toolStripButtonUseSettings.Click += new System.EventHandler(this.toolStripButtonUseSettings_Click);
			this.toolStripButtonSaveChart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			componentResourceManager.ApplyResources(this.toolStripButtonSaveChart, "toolStripButtonSaveChart");
			this.toolStripButtonSaveChart.Name = "toolStripButtonSaveChart";
			this.toolStripButtonSaveChart.Click += new System.EventHandler(this.toolStripButtonSaveChart_Click);
			componentResourceManager.ApplyResources(this.checkBoxIncHistEvents, "checkBoxIncHistEvents");
			this.checkBoxIncHistEvents.Name = "checkBoxIncHistEvents";
			this.checkBoxIncHistEvents.UseVisualStyleBackColor = true;
			this.checkBoxIncHistEvents.CheckedChanged += new System.EventHandler(this.checkBoxIncHistEvents_CheckedChanged);
			componentResourceManager.ApplyResources(this.checkBoxIncFamilyEvents, "checkBoxIncFamilyEvents");
			this.checkBoxIncFamilyEvents.Checked = true;
			this.checkBoxIncFamilyEvents.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxIncFamilyEvents.Name = "checkBoxIncFamilyEvents";
			this.checkBoxIncFamilyEvents.UseVisualStyleBackColor = true;
			this.checkBoxIncFamilyEvents.CheckedChanged += new System.EventHandler(this.checkBoxIncFamilyEvents_CheckedChanged);
			componentResourceManager.ApplyResources(this.checkBoxIncludeIcons, "checkBoxIncludeIcons");
			this.checkBoxIncludeIcons.Checked = true;
			this.checkBoxIncludeIcons.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxIncludeIcons.Name = "checkBoxIncludeIcons";
			this.checkBoxIncludeIcons.UseVisualStyleBackColor = true;
			this.checkBoxIncludeIcons.CheckedChanged += new System.EventHandler(this.checkBoxIncludeIcons_CheckedChanged);
			componentResourceManager.ApplyResources(this.checkBoxIncPrivateFacts, "checkBoxIncPrivateFacts");
			this.checkBoxIncPrivateFacts.Name = "checkBoxIncPrivateFacts";
			this.checkBoxIncPrivateFacts.UseVisualStyleBackColor = true;
			this.checkBoxIncPrivateFacts.CheckedChanged += new System.EventHandler(this.checkBoxIncPrivateFacts_CheckedChanged);
			componentResourceManager.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
			this.buttonResetChartTitle.Image = FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
			this.buttonResetChartTitle.Name = "buttonResetChartTitle";
			this.buttonResetChartTitle.UseVisualStyleBackColor = true;
			this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);
			componentResourceManager.ApplyResources(this.checkBoxUseCustomFactSentences, "checkBoxUseCustomFactSentences");
			this.checkBoxUseCustomFactSentences.Name = "checkBoxUseCustomFactSentences";
			this.checkBoxUseCustomFactSentences.UseVisualStyleBackColor = true;
			this.checkBoxUseCustomFactSentences.CheckedChanged += new System.EventHandler(this.checkBoxUseCustomFactSentences_CheckedChanged);
			componentResourceManager.ApplyResources(this.checkBoxShowHistoricalEventDetails, "checkBoxShowHistoricalEventDetails");
			this.checkBoxShowHistoricalEventDetails.Name = "checkBoxShowHistoricalEventDetails";
			this.checkBoxShowHistoricalEventDetails.UseVisualStyleBackColor = true;
			this.checkBoxShowHistoricalEventDetails.CheckedChanged += new System.EventHandler(this.checkBoxShowhistoricalEventDetails_CheckedChanged);
			this.ddlImageSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ddlImageSize.FormattingEnabled = true;
			this.ddlImageSize.Items.AddRange(new object[]
			{
				componentResourceManager.GetString("ddlImageSize.Items"),
				componentResourceManager.GetString("ddlImageSize.Items1"),
				componentResourceManager.GetString("ddlImageSize.Items2"),
				componentResourceManager.GetString("ddlImageSize.Items3")
			});
			componentResourceManager.ApplyResources(this.ddlImageSize, "ddlImageSize");
			this.ddlImageSize.Name = "ddlImageSize";
			this.ddlImageSize.SelectedIndexChanged += new System.EventHandler(this.ddlImageSize_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.chkThumbnails, "chkThumbnails");
			this.chkThumbnails.Checked = true;
			this.chkThumbnails.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkThumbnails.Name = "chkThumbnails";
			this.chkThumbnails.UseVisualStyleBackColor = true;
			this.chkThumbnails.CheckedChanged += new System.EventHandler(this.chkThumbnails_CheckedChanged);
			componentResourceManager.ApplyResources(this.checkBoxIncludeParentage, "checkBoxIncludeParentage");
			this.checkBoxIncludeParentage.Name = "checkBoxIncludeParentage";
			this.checkBoxIncludeParentage.UseVisualStyleBackColor = true;
			this.checkBoxIncludeParentage.CheckedChanged += new System.EventHandler(this.checkBoxIncludeParentage_CheckedChanged);
			componentResourceManager.ApplyResources(this.checkBoxIncSpouseBirth, "checkBoxIncSpouseBirth");
			this.checkBoxIncSpouseBirth.Checked = true;
			this.checkBoxIncSpouseBirth.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxIncSpouseBirth.Name = "checkBoxIncSpouseBirth";
			this.checkBoxIncSpouseBirth.UseVisualStyleBackColor = true;
			this.checkBoxIncSpouseBirth.CheckedChanged += new System.EventHandler(this.checkBoxIncSpouseBirth_CheckedChanged);
			componentResourceManager.ApplyResources(this.chkPreferredFactsOnly, "chkPreferredFactsOnly");
			this.chkPreferredFactsOnly.Name = "chkPreferredFactsOnly";
			this.chkPreferredFactsOnly.UseVisualStyleBackColor = true;
			this.chkPreferredFactsOnly.CheckedChanged += new System.EventHandler(this.chkPreferredFactsOnly_CheckedChanged);
			componentResourceManager.ApplyResources(this.chkDateOnlyFacts, "chkDateOnlyFacts");
			this.chkDateOnlyFacts.Name = "chkDateOnlyFacts";
			this.chkDateOnlyFacts.UseVisualStyleBackColor = true;
			this.chkDateOnlyFacts.CheckedChanged += new System.EventHandler(this.chkDateOnlyFacts_CheckedChanged);
			componentResourceManager.ApplyResources(this.checkBoxIncSiblingFacts, "checkBoxIncSiblingFacts");
			this.checkBoxIncSiblingFacts.Checked = true;
			this.checkBoxIncSiblingFacts.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxIncSiblingFacts.Name = "checkBoxIncSiblingFacts";
			this.checkBoxIncSiblingFacts.UseVisualStyleBackColor = true;
			this.checkBoxIncSiblingFacts.CheckedChanged += new System.EventHandler(this.checkBoxIncSiblingFacts_CheckedChanged);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			base.Controls.Add(this.checkBoxIncSiblingFacts);
			base.Controls.Add(this.chkDateOnlyFacts);
			base.Controls.Add(this.chkPreferredFactsOnly);
			base.Controls.Add(this.checkBoxIncSpouseBirth);
			base.Controls.Add(this.ddlImageSize);
			base.Controls.Add(this.chkThumbnails);
			base.Controls.Add(this.checkBoxIncludeParentage);
			base.Controls.Add(this.buttonResetChartTitle);
			base.Controls.Add(this.checkBoxShowHistoricalEventDetails);
			base.Controls.Add(this.checkBoxIncPrivateFacts);
			base.Controls.Add(this.btnRestart);
			base.Controls.Add(this.formCreator);
			base.Controls.Add(this.chkPreparerInfo);
			base.Controls.Add(this.labelDivider);
			base.Controls.Add(this.watermarkControl);
			base.Controls.Add(this.txtReportTitle);
			base.Controls.Add(this.toolStripExChartOptionsStrip);
			base.Controls.Add(this.checkBoxIncHistEvents);
			base.Controls.Add(this.checkBoxIncFamilyEvents);
			base.Controls.Add(this.checkBoxIncludeIcons);
			base.Controls.Add(this.labelChartTitle);
			base.Controls.Add(this.labelBackground);
			base.Controls.Add(this.checkBoxUseCustomFactSentences);
			base.Name = "TimelineReportView";
			componentResourceManager.ApplyResources(this, "$this");
			base.Controls.SetChildIndex(this.checkBoxUseCustomFactSentences, 0);
			base.Controls.SetChildIndex(this.labelBackground, 0);
			base.Controls.SetChildIndex(this.labelChartTitle, 0);
			base.Controls.SetChildIndex(this.checkBoxIncludeIcons, 0);
			base.Controls.SetChildIndex(this.checkBoxIncFamilyEvents, 0);
			base.Controls.SetChildIndex(this.checkBoxIncHistEvents, 0);
			base.Controls.SetChildIndex(this.toolStripExChartOptionsStrip, 0);
			base.Controls.SetChildIndex(this.txtReportTitle, 0);
			base.Controls.SetChildIndex(this.watermarkControl, 0);
			base.Controls.SetChildIndex(this.labelDivider, 0);
			base.Controls.SetChildIndex(this.chkPreparerInfo, 0);
			base.Controls.SetChildIndex(this.formCreator, 0);
			base.Controls.SetChildIndex(this.btnRestart, 0);
			base.Controls.SetChildIndex(this.checkBoxIncPrivateFacts, 0);
			base.Controls.SetChildIndex(this.checkBoxShowHistoricalEventDetails, 0);
			base.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
			base.Controls.SetChildIndex(this.checkBoxIncludeParentage, 0);
			base.Controls.SetChildIndex(this.chkThumbnails, 0);
			base.Controls.SetChildIndex(this.ddlImageSize, 0);
			base.Controls.SetChildIndex(this.checkBoxIncSpouseBirth, 0);
			base.Controls.SetChildIndex(this.chkPreferredFactsOnly, 0);
			base.Controls.SetChildIndex(this.chkDateOnlyFacts, 0);
			base.Controls.SetChildIndex(this.checkBoxIncSiblingFacts, 0);
			this.toolStripExChartOptionsStrip.ResumeLayout(false);
			this.toolStripExChartOptionsStrip.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
