/*
 * Task-list report editor view that turns its check boxes and toolbar into calls on its presenter
 * and its base view. UpdateUI and LoadReport copy the presenter's TaskListReportOptions into the
 * check boxes while bInitializing is true, so the resulting CheckedChanged events do not write
 * back or regenerate. A change made by the user goes the other way: the option is written to the
 * presenter, then the report is regenerated. The Save toolbar button is enabled only while the
 * root work item's "BookMode" state is false.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Views;

namespace FTM.UI.PublishModule
{
	[ToolboxItem(false)]
	[SmartPart]
	public partial class PublishDetailsEditTaskListReportView : BasePublishDetailsEditReportView
	{
		public PublishDetailsEditTaskListReportView()
		{
			// The designer code sets Checked on four boxes, which raises CheckedChanged; with this
			// flag set, those handlers do nothing during construction.
			bInitializing = true;
			try
			{
				// This call is required by the Windows.Forms Designer.
				InitializeComponent();

				InitToolStripEx(this.toolStripExChartOptionsStrip,
					null, // no zoom control in this view
					this.toolStripButtonFonts,
					this.toolStripButtonPageSetup,
					this.toolStripButtonSaveChart,
					null, // no email button
					this.toolStripButtonHeaderFooter,
					this.toolStripButtonSaveSettings,
					this.toolStripButtonUseSettings);

				this.toolTipResetReportTitle.SetToolTip(this.buttonResetChartTitle, Properties.Resources.ResetReportTitle);
			}
			finally
			{
				// The finally clears the flag even if construction throws.
				bInitializing = false;
			}
		}

		/// <summary>
		/// Book mode is read again on every activation, so the Save button follows the current
		/// state before the base view activates.
		/// </summary>
		public override void Activate()
		{
			// Disable Save only when the root workitem indicates Book mode in effect
			if ((Boolean)Presenter.WorkItem.RootWorkItem.State["BookMode"] == true)
			{
				this.toolStripButtonSaveChart.Enabled = false;
			}
			else
			{
				this.toolStripButtonSaveChart.Enabled = true;
			}

			base.Activate();
		}

		/// <summary>
		/// CreateNew has ObjectBuilder build a new presenter and inject it here; the getter casts
		/// the base view's presenter to the task-list type.
		/// </summary>
		[CreateNew]
		public PublishDetailsEditTaskListReportViewPresenter Presenter
		{
			protected get { return (PublishDetailsEditTaskListReportViewPresenter)base.Presenter; }
			set { base.Presenter = value; }
		}

		protected override void OnPresenterChanged()
		{
			base.OnPresenterChanged();

			// The watermark control shares the presenter's work item, so it must be set again
			// whenever the presenter changes.
			watermarkControl.WorkItem = Presenter.WorkItem;
		}

        protected override void LoadReport()
        {
            bInitializing = true;

            // Fills the controls from the presenter's options before the base view loads the
            // report.
            UpdateUI(Presenter.ReportOptions);

            base.LoadReport();

            bInitializing = false;
        }

		/// <summary>
		/// Like Activate, this re-checks "BookMode", so a refresh also refreshes the Save button.
		/// </summary>
		public override void UpdateUI(BaseReportOptions reportOptions)
		{
			bInitializing = true;

			if ((Boolean)Presenter.WorkItem.RootWorkItem.State["BookMode"] == true)
			{
				this.toolStripButtonSaveChart.Enabled = false;
			}
			else
			{
				this.toolStripButtonSaveChart.Enabled = true;
			}

			// The as cast yields null for any other options type, so callers must pass
			// TaskListReportOptions for the typed overload to read its flags.
			UpdateUI(reportOptions as TaskListReportOptions);
			base.UpdateUI(reportOptions);

			bInitializing = false;
		}

		/// <summary>
		/// Sets the five check boxes in the same order as the options; the caller's bInitializing
		/// flag keeps their events silent.
		/// </summary>
		private void UpdateUI(TaskListReportOptions reportOptions)
		{
            this.chkIncludeComplete.Checked = reportOptions.IncludeCompletedTasks;

            this.chkIncludeOwner.Checked = reportOptions.IncludeOwner;
            this.chkIncludeCategory.Checked = reportOptions.IncludeCategory;
            this.chkIncludeCreateDate.Checked = reportOptions.IncludeCreateDate;
            this.chkIncludeDueDate.Checked = reportOptions.IncludeDueDate;
        }

		/// <summary>
		/// Guarded by bInitializing and a null presenter; the option is written before
		/// GenerateReport so the new report uses the changed value.
		/// </summary>
		private void chkIncludeComplete_CheckedChanged(object sender, EventArgs e)
		{
			if (bInitializing == false && Presenter != null)
			{
				Presenter.IncludeCompleteChanged(chkIncludeComplete.Checked);

				GenerateReport();
			}
		}

		private void chkIncludeOwner_CheckedChanged(object sender, EventArgs e)
		{
			if (bInitializing == false && Presenter != null)
			{
				Presenter.IncludeOwnerChanged(chkIncludeOwner.Checked);

				GenerateReport();
			}
		}

		private void chkIncludeCategory_CheckedChanged(object sender, EventArgs e)
		{
			if (bInitializing == false && Presenter != null)
			{
				Presenter.IncludeCategoryChanged(chkIncludeCategory.Checked);

				GenerateReport();
			}
		}

		private void chkIncludeCreateDate_CheckedChanged(object sender, EventArgs e)
		{
			if (bInitializing == false && Presenter != null)
			{
				Presenter.IncludeCreateDateChanged(chkIncludeCreateDate.Checked);

				GenerateReport();
			}
		}


		private void chkIncludedueDueDate_CheckedChanged(object sender, EventArgs e)
		{
			if (bInitializing == false && Presenter != null)
			{
				Presenter.IncludeDueDateChanged(chkIncludeDueDate.Checked);

				GenerateReport();
			}
		}

		private void toolStripButtonFonts_Click(object sender, EventArgs e)
		{
			this.OnSelectFonts();
		}

		private void toolStripButtonPageSetup_Click(object sender, EventArgs e)
		{
			OnPageSetup();
		}

		/// <summary>
		/// Passes the title as currently typed, including edits not yet applied elsewhere.
		/// </summary>
		private void toolStripButtonSaveChart_Click(object sender, EventArgs e)
		{
			OnSave(this.txtReportTitle.Text);
		}

		private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
		{
			OnChangeHeaderFooterOptions();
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
	}
}
