/*
 * A WinForms report-options panel and its presenter let the user choose which people a report
 * covers: everyone, the root person's immediate or extended family, or a hand-picked list, plus a
 * divider toggle. Each radio button or checkbox change goes to the presenter, which writes it into
 * SelectedIndividualReportOptions; the view then regenerates the report unless bInitializing is
 * set. The presenter keeps the hand-picked people in FilterList, filled from a people filter
 * dialog or from saved person IDs, and writes them back as IDs on save. Before a report is built,
 * SetupReportSpecificSettings rebuilds the options' person lookup from whichever set is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.Module.Services;
using FTM.UI.PublishModule.Helpers;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;

using Microsoft.Practices.CompositeUI.EventBroker;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views
{
	public class SelectedIndividualsReportView : BasePublishDetailsEditReportView
	{
		#region Controls
		protected Label labelIndToInclude;
		protected RadioButton rbtnImmediateFamily;
		protected RadioButton rbtnExtendedFamily;
		protected RadioButton rbtnPersonList;
		protected RadioButton rbtnFilterList;
		protected Button btnFilter;
		protected CheckBox chkShowDivider;
		private System.ComponentModel.IContainer components;
		#endregion
		/// <summary>
		/// Set only while btnFilter_Click runs, so rbtnFilterList_CheckedChanged does not start a
		/// second filter dialog while one is already open.
		/// </summary>
		protected bool bFilterDialogActive = false;
		/// <summary>
		/// Captures ReportUtils.Privatize when the view is created; PersonSelected refreshes it
		/// whenever the shared value has changed since.
		/// </summary>
		bool isPrivatized = ReportUtils.Privatize;

		#region Construction, Destruction & Code Generated
		/// <summary>
		/// bInitializing is raised around InitializeComponent so that handlers wired there cannot
		/// regenerate a report while the controls are being built.
		/// </summary>
		public SelectedIndividualsReportView()
		{
			bInitializing = true;
			InitializeComponent();
			bInitializing = false;
		}

		/// <summary>
		/// Creates the controls and wires their Click and CheckedChanged handlers; SuspendLayout
		/// and ResumeLayout(false) batch the changes without forcing an immediate layout pass.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelIndToInclude = new System.Windows.Forms.Label();
			this.rbtnFilterList = new System.Windows.Forms.RadioButton();
			this.rbtnImmediateFamily = new System.Windows.Forms.RadioButton();
			this.rbtnExtendedFamily = new System.Windows.Forms.RadioButton();
			this.rbtnPersonList = new System.Windows.Forms.RadioButton();
			this.btnFilter = new System.Windows.Forms.Button();
			this.chkShowDivider = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// btnFilter
			// 
			this.btnFilter.Click += new System.EventHandler(this.btnFilter_Click);
			// 
			// rbtnFilterList
			// 
			this.rbtnFilterList.CheckedChanged += new System.EventHandler(this.rbtnFilterList_CheckedChanged);
			// 
			// rbtnImmediateFamily
			// 
			this.rbtnImmediateFamily.CheckedChanged += new System.EventHandler(this.rbtnImmediateFamily_CheckedChanged);
			// 
			// rbtnExtendedFamily
			// 
			this.rbtnExtendedFamily.CheckedChanged += new System.EventHandler(this.rbtnExtendedFamily_CheckedChanged);
			// 
			// rbtnPersonList
			// 
			this.rbtnPersonList.CheckedChanged += new System.EventHandler(this.rbtnPersonList_CheckedChanged);
			// 
			// SelectedIndividualsReportView
			// 
			this.Name = "SelectedIndividualsReportView";
			this.ResumeLayout(false);

		}

		/// <summary>
		/// The component container is disposed only on the disposing path, not when called with
		/// false.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				if (components != null) components.Dispose();
			base.Dispose(disposing);
		}   
		#endregion

		/// <summary>
		/// CreateNew makes ObjectBuilder inject a fresh presenter; the setter links it back to this
		/// view and hands its WorkItem to the watermark control.
		/// </summary>
		[Microsoft.Practices.ObjectBuilder.CreateNew]
		public SelectedIndividualsReportViewPresenter Presenter
		{
			set
			{
				_presenter = value;
				_presenter.View = this;
				watermarkControl.WorkItem = _presenter.WorkItem;
			}
		}

		public override void PersonSelected(IPerson person)
		{
			if (isPrivatized != ReportUtils.Privatize)
			{
				isPrivatized = ReportUtils.Privatize;
			}

			base.PersonSelected(person);
		}

		/// <summary>
		/// Each radio handler fires both for the button losing its check and for the one gaining
		/// it; the presenter methods ignore false, so only the newly checked button changes
		/// IndividualsToInclude. A report is regenerated only for the checked button and only
		/// outside initialization, so one switch produces one report.
		/// </summary>
		protected void rbtnPersonList_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_presenter != null)
			{
				(_presenter as SelectedIndividualsReportViewPresenter).IncludeAllIndividualsChanged(this.rbtnPersonList.Checked);
			
				if (rbtnPersonList.Checked && !this.bInitializing)
				{
					btnFilter.Enabled = false;
					this.GenerateReport();
				}
			}
		}

		/// <summary>
		/// In filter mode an empty or null FilterList opens the filter dialog instead of generating
		/// a report; a non-empty list regenerates at once. The Filter button is enabled only in
		/// this mode.
		/// </summary>
		protected void rbtnFilterList_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_presenter != null)
			{
				(_presenter as SelectedIndividualsReportViewPresenter).SelectedIndividualsChanged(this.rbtnFilterList.Checked);

				if (rbtnFilterList.Checked && !this.bInitializing)
				{
					btnFilter.Enabled = true;
					var presenter = (_presenter as SelectedIndividualsReportViewPresenter);
					if (presenter.FilterList == null || presenter.FilterList.Count == 0)
					{
						if (!bFilterDialogActive)
						{
							btnFilter_Click(sender, e);
						}
					}
					else
					{
						this.GenerateReport();
					}
				}
			}
		}

		protected void rbtnImmediateFamily_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_presenter != null)
			{
				(_presenter as SelectedIndividualsReportViewPresenter).ImmediateFamilyChanged(this.rbtnImmediateFamily.Checked);

				if (rbtnImmediateFamily.Checked && !bInitializing)
				{
					btnFilter.Enabled = false;
					this.GenerateReport();
				}
			}
		}

		protected void rbtnExtendedFamily_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_presenter != null)
			{
				(_presenter as SelectedIndividualsReportViewPresenter).ExtendedFamilyChanged(this.rbtnExtendedFamily.Checked);

				if (rbtnExtendedFamily.Checked && !bInitializing)
				{
					btnFilter.Enabled = false;
					this.GenerateReport();
				}
			}
		}

		/// <summary>
		/// rbtnFilterList.Tag holds a composite format string whose {0} receives the list size, so
		/// choosing 3 people puts 3 in that slot. If the dialog is cancelled, FilterPersonList
		/// returns false and the list, label and report stay as they were.
		/// </summary>
		protected virtual void btnFilter_Click(object sender, System.EventArgs e)
		{
			bFilterDialogActive = true;
			SelectedIndividualsReportViewPresenter presenter = _presenter as SelectedIndividualsReportViewPresenter;
			if (presenter.FilterPersonList())
			{
				string text = rbtnFilterList.Tag as string;
				rbtnFilterList.Text = string.Format(text, presenter.FilterList.Count);

				// Update the Report whenever the list of selected is changed otherwise the median will not update if the person passed back is already in the list.
				GenerateReport();
			}
			bFilterDialogActive = false;
		}

		/// <summary>
		/// Pushes the checkbox state into the options and regenerates the report unless the view is
		/// being initialized.
		/// </summary>
		protected virtual void OnShowDivider()
		{
			if (_presenter != null)
			{
				(_presenter as SelectedIndividualsReportViewPresenter).ShowDividerChanged(chkShowDivider.Checked);

				if (!bInitializing)
				{
					GenerateReport();
				}
			}

		}

		/// <summary>
		/// bInitializing is held while the radio buttons are checked, so the handlers record the
		/// mode without regenerating; base.UpdateUI runs after it is cleared. In selected mode the
		/// label count comes from the options' PersonList, not from the presenter's FilterList.
		/// </summary>
		public override void UpdateUI(BaseReportOptions reportOptions)
		{
			bInitializing = true;
			SelectedIndividualReportOptions selectedReportOptions = reportOptions as SelectedIndividualReportOptions;

			switch (selectedReportOptions.IndividualsToInclude)
			{
				case IndividualsToInclude.AllIndividuals:
					rbtnPersonList.Checked = true;
					break;
				case IndividualsToInclude.ImmediateFamily:
					rbtnImmediateFamily.Checked = true;
					break;
				case IndividualsToInclude.ExtendedFamily:
					rbtnExtendedFamily.Checked = true;
					break;
				case IndividualsToInclude.SelectedIndividuals:
					rbtnFilterList.Checked = true;
					string text = rbtnFilterList.Tag as string;
					rbtnFilterList.Text = string.Format(text, selectedReportOptions.PersonList.Count);
					btnFilter.Enabled = true;
					break;
			}

			chkShowDivider.Checked = selectedReportOptions.ShowDivider;

			bInitializing = false;

			base.UpdateUI(reportOptions);
		}

		/// <summary>
		/// Non-selected modes reset the filter label to a count of 0. bInitializing stays raised
		/// through base.LoadReport, so any handler that fires there also skips regeneration.
		/// </summary>
		protected override void LoadReport()
		{
			bInitializing = true;
			SelectedIndividualReportOptions selectedReportOptions = _presenter.ReportOptions as SelectedIndividualReportOptions;
			chkShowDivider.Checked = selectedReportOptions.ShowDivider;
			string text = rbtnFilterList.Tag as string;

			switch (selectedReportOptions.IndividualsToInclude)
			{
				case Models.ReportOptions.IndividualsToInclude.AllIndividuals:
					rbtnPersonList.Checked = true;
					rbtnFilterList.Text = string.Format(text, 0);
					break;
				case Models.ReportOptions.IndividualsToInclude.ImmediateFamily:
					rbtnImmediateFamily.Checked = true;
					rbtnFilterList.Text = string.Format(text, 0);
					break;
				case Models.ReportOptions.IndividualsToInclude.ExtendedFamily:
					rbtnExtendedFamily.Checked = true;
					rbtnFilterList.Text = string.Format(text, 0);
					break;
				case Models.ReportOptions.IndividualsToInclude.SelectedIndividuals:
					rbtnFilterList.Checked = true;
					rbtnFilterList.Text = string.Format(text, (_presenter as SelectedIndividualsReportViewPresenter).FilterList.Count);
					btnFilter.Enabled = true;
					break;
			}
			
			base.LoadReport();
			bInitializing = false;
		}


		/// <summary>
		/// Runs the base first; then, unless selected mode is in use, empties FilterList so that a
		/// later switch to filter mode finds an empty list and opens the dialog, and the label
		/// shows 0.
		/// </summary>
		protected override void OnUseSavedSettings()
		{
			base.OnUseSavedSettings();
			if (_presenter != null && !bInitializing)
			{
				SelectedIndividualReportOptions selectedReportOptions = _presenter.ReportOptions as SelectedIndividualReportOptions;
				SelectedIndividualsReportViewPresenter _selectedPresenter = _presenter as SelectedIndividualsReportViewPresenter;

				// Update the Filter Selected Individuals count to 0 if not in Use.
				if (selectedReportOptions.IndividualsToInclude != Models.ReportOptions.IndividualsToInclude.SelectedIndividuals)
				{
					if (_selectedPresenter.FilterList != null)
					{
						_selectedPresenter.FilterList.Clear();
						string text = rbtnFilterList.Tag as string;
						rbtnFilterList.Text = string.Format(text, _selectedPresenter.FilterList.Count);
					}
				}
			}
		}
	}

	public class SelectedIndividualsReportViewPresenter : BasePublishDetailsEditReportViewPresenter
	{
		/// <summary>
		/// Set to a new list by the constructor and LoadSavedReport, and replaced as a whole when
		/// the filter dialog returns OK.
		/// </summary>
		public List<IPerson> FilterList { get; private set; }

		/// <summary>
		/// The current FilterList is passed to the dialog as IDs so the dialog starts from the
		/// existing choice; on OK the returned IDs are mapped back through People.Get. The dialog
		/// is removed from the WorkItem before the using block disposes it. Returns true only when
		/// the dialog is accepted.
		/// </summary>
		internal bool FilterPersonList()
		{
			bool selected = false;
			using (PeopleFilterDialog filterDialog = base.WorkItem.Items.AddNew<PeopleFilterDialog>())
			{
				// Any of the AKA, title or married-name options switches the list to the reversed
				// stacked name order.
				var sortOrder = Settings.Default.NameOptionsUseAKA || Settings.Default.NameOptionsUseTitle || Settings.Default.NameOptionsUseMarriedName
				? Data.FtmPersonSortOrder.NameDisplaySingleStackedReverse
				: Data.FtmPersonSortOrder.NameDisplaySingleStacked;

				var personManager = (Data.FtmPersonManager)_dbManager.People;
				var taskSorted = personManager.GetSortedBySortOrder(sortOrder, Data.FtmPersonSortOrder.Name, PersonFormatInfo.Default);
				var taskIndSorted = personManager.GetSortedBySortOrder(sortOrder, Data.FtmPersonSortOrder.Name, PersonFormatInfo.Default);
				filterDialog.SetPersonListTask(taskSorted, taskIndSorted);
				filterDialog.FilterList = FilterList != null ? FilterList.ConvertAll((person) => (int)person.ID) : new List<int>();
				if (filterDialog.ShowDialog() == DialogResult.OK)
				{
					FilterList = filterDialog.FilterList.ToList().ConvertAll((id) => _dbManager.People.Get(id));
					selected = true;
				}

				base.WorkItem.Items.Remove(filterDialog);
			}
			return selected;
		}

		#region Construction & Destruction
		/// <summary>
		/// The options object and the report document are created together, so the document reads
		/// the same options the view edits.
		/// </summary>
		public SelectedIndividualsReportViewPresenter([Microsoft.Practices.CompositeUI.ServiceDependency] IDataService dbManager)
			: base(dbManager)
		{
			FilterList = new List<IPerson>();
			 _reportOptions = new SelectedIndividualReportOptions();
			 _reportDoc = new Models.Reports.BaseReportDocument(_reportOptions, _dbManager);
		}
		#endregion

		/// <summary>
		/// Only in selected mode, the IDs of non-null FilterList people are added to PersonIds
		/// before the base serializes the options.
		/// </summary>
		public override void SaveReport(string reportTitle)
		{
			SelectedIndividualReportOptions selectedReportOptions = _reportOptions as SelectedIndividualReportOptions;
			if (selectedReportOptions != null && selectedReportOptions.IndividualsToInclude == IndividualsToInclude.SelectedIndividuals)
			{
				// Write to the report options and then we can serialize it.
				foreach (IPerson person in FilterList.Where((person) => person != null))
				{
					selectedReportOptions.PersonIds.Add((int)person.ID);
				}
			}
			base.SaveReport(reportTitle);
		}

		/// <summary>
		/// Null options or the AllIndividuals mode both fall through to every person in the
		/// database. Selected mode returns FilterList itself, not a copy.
		/// </summary>
		IList<IPerson> GetSelectedPersonList()
		{
            IList<IPerson> people;

			SelectedIndividualReportOptions reportOptions = _reportOptions as SelectedIndividualReportOptions;
            if (reportOptions != null && reportOptions.IndividualsToInclude == IndividualsToInclude.ImmediateFamily)
            {
                people = ReportUtils.GetImmediateFamily(_reportOptions.RootPerson);
            }
            else if (reportOptions != null && reportOptions.IndividualsToInclude == IndividualsToInclude.ExtendedFamily)
            {
                people = ReportUtils.GetExtendedFamily(_reportOptions.RootPerson);
            }
            else if (reportOptions != null && reportOptions.IndividualsToInclude == IndividualsToInclude.SelectedIndividuals)
            {
                people = FilterList;
            }
            else
            {
                // All Individuals
				people = GetAllIndividuals();
            }
            return people;
		}

		/// <summary>
		/// Builds a new list on each call; a subclass may override it to change what "all" means.
		/// </summary>
		protected virtual IList<IPerson> GetAllIndividuals()
		{
			return new List<IPerson>(_dbManager.People.GetAll());
		}

		/// <summary>
		/// This method and the three after it act only on true, since the button that lost its
		/// check also reports a change.
		/// </summary>
		public void IncludeAllIndividualsChanged(bool isChecked)
		{
			if (isChecked)
			{
				(this._reportOptions as SelectedIndividualReportOptions).IndividualsToInclude = IndividualsToInclude.AllIndividuals;
			}
		}

		public void SelectedIndividualsChanged(bool isChecked)
		{
			if (isChecked)
			{
				(this._reportOptions as SelectedIndividualReportOptions).IndividualsToInclude = IndividualsToInclude.SelectedIndividuals;
			}
		}

		public void ImmediateFamilyChanged(bool isChecked)
		{
			if (isChecked)
			{
				(this._reportOptions as SelectedIndividualReportOptions).IndividualsToInclude = IndividualsToInclude.ImmediateFamily;
			}
		}

		public void ExtendedFamilyChanged(bool isChecked)
		{
			if (isChecked)
			{
				(this._reportOptions as SelectedIndividualReportOptions).IndividualsToInclude = IndividualsToInclude.ExtendedFamily;
			}
		}

		/// <summary>
		/// Unlike the mode methods, this writes the value for both true and false.
		/// </summary>
		public void ShowDividerChanged(bool isChecked)
		{
			(this._reportOptions as SelectedIndividualReportOptions).ShowDivider = isChecked;
		}

		/// <summary>
		/// The lookup is cleared first so people from an earlier selection are not kept alongside
		/// the new set.
		/// </summary>
		public override void SetupReportSpecificSettings()
		{
			SelectedIndividualReportOptions reportOptions = _reportOptions as SelectedIndividualReportOptions;
			if (reportOptions != null)
			{
				reportOptions.PersonLookup.Clear();
				reportOptions.AddPeople(GetSelectedPersonList());
			}
			base.SetupReportSpecificSettings();
		}

		/// <summary>
		/// The base must load first so that _persistableReport holds the parsed options. FilterList
		/// is reset even outside selected mode, and saved IDs that no longer resolve to a person
		/// are skipped.
		/// </summary>
		public override void LoadSavedReport(string xml)
		{
			base.LoadSavedReport(xml);
			FilterList = new List<IPerson>();
			SelectedIndividualReportOptions selectReportOption = _persistableReport.ReportOptions as SelectedIndividualReportOptions;
			if (selectReportOption != null)
			{
				if (selectReportOption.IndividualsToInclude == IndividualsToInclude.SelectedIndividuals)
				{
					foreach (int savedPersonId in selectReportOption.PersonIds)
					{
						IPerson person = _dbManager.People.Get(savedPersonId);
						if (person != null)
						{
							FilterList.Add(person);
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs on the UI thread. If the deleted person is not in FilterList, the options are left
		/// alone; otherwise the person is removed and the lookup is rebuilt from the current
		/// selection.
		/// </summary>
		[EventSubscription("PersonDeleted", ThreadOption.UserInterface)]
		public virtual void OnPersonDeleted(object sender, EventArgs<PersonData> e)
		{
			IPerson p = null;
			foreach (IPerson person in FilterList.Where((person) => { return person.ID == e.Data.ID; }))
			{
				p = person;
			}
			if (p == null) return;
			FilterList.Remove(p);
			SelectedIndividualReportOptions selectedReportOptions = _reportOptions as SelectedIndividualReportOptions;
			if (selectedReportOptions == null) return;
			selectedReportOptions.PersonLookup.Clear();
			selectedReportOptions.AddPeople(GetSelectedPersonList());
		}
	}
}
