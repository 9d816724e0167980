/*
 * Lets a report's options screen choose which people the report covers: everyone, immediate
 * family, extended family, a hand-picked list or a saved filter group. Radio button handlers in
 * the view pass the choice to the presenter's *Changed methods, which write it into ReportOptions,
 * and then regenerate the preview. While UpdateUI, LoadReport or the constructor set controls,
 * bInitializing is true, so the handlers still update the presenter but regenerate nothing. The
 * presenter keeps the picked people and the chosen saved group, and turns the current choice into
 * the person list the report is built from. Picked IDs go into PersonIds on save and are read back
 * on load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using FTM.UI.Common;
using FTM.UI.Common.PeopleCollection;
using FTM.UI.Common.PeopleCollection.Views;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.Data;
using System.Windows;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Shared.Controls;
using TaldaTor.Shared;
using FTM.Data.Sort;
using Settings = FTM.Shared.Settings;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// OptionsT is limited to SelectedIndividualReportOptions so both view and presenter can read
    /// IndividualsToInclude, ShowDivider and PersonIds without casting.
    /// </summary>
    public class SelectedIndividualsReportView<OptionsT> :
            BasePublishDetailsEditReportView, IPeopleFilterSupport where OptionsT : SelectedIndividualReportOptions
    {
        protected System.Windows.Forms.Label labelIndToInclude;
        protected System.Windows.Forms.RadioButton rbtnImmediateFamily;
        protected System.Windows.Forms.RadioButton rbtnExtendedFamily;
        protected System.Windows.Forms.RadioButton rbtnPersonList;
        protected System.Windows.Forms.RadioButton rbtnFilterList;
        protected System.Windows.Forms.Button btnFilter;
        protected System.Windows.Forms.RadioButton rbtnSavedLists;
        protected System.Windows.Forms.Integration.ElementHost elementHostSavedLists;
        protected SavedListsCombobox cbSavedLists;
        protected System.Windows.Forms.CheckBox chkShowDivider;
        private System.ComponentModel.IContainer components = null;

        // Dialog has to be active to not refresh the report preview
        protected bool bFilterDialogActive = false;
        /// <summary>
        /// Created in OnPresenterChanged and bound as the combo's DataContext; its selection feeds
        /// Presenter.FilterGroup.
        /// </summary>
        private SavedListsVM _savedListsVm;

        /// <summary>
        /// Snapshot of ReportUtils.Privatize taken at construction and refreshed in PersonSelected.
        /// </summary>
        private bool isPrivatized = ReportUtils.Privatize;

        /// <summary>
        /// The flag is raised around InitializeComponent so that any CheckedChanged raised while
        /// controls are built does not regenerate the report.
        /// </summary>
        public SelectedIndividualsReportView()
        {
            bInitializing = true;
            InitializeComponent();
            bInitializing = false;
        }

        /// <summary>
        /// cbSavedLists is a WPF control shown through elementHostSavedLists; it starts disabled
        /// and the saved-lists radio handler enables it.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelIndToInclude = new System.Windows.Forms.Label();
            this.rbtnFilterList = new System.Windows.Forms.RadioButton();
            this.rbtnImmediateFamily = new System.Windows.Forms.RadioButton();
            this.rbtnExtendedFamily = new System.Windows.Forms.RadioButton();
            this.rbtnPersonList = new System.Windows.Forms.RadioButton();
            this.btnFilter = new System.Windows.Forms.Button();
            this.rbtnSavedLists = new System.Windows.Forms.RadioButton();
            this.cbSavedLists = new SavedListsCombobox {IsEnabled = false, EnableWinFormStyle = true, EnableFirstItemButton = false};
            this.elementHostSavedLists = new System.Windows.Forms.Integration.ElementHost();
            this.elementHostSavedLists.Child = this.cbSavedLists;
            this.cbSavedLists.IsVisibleChanged += cbSavedLists_IsVisibleChanged;
            this.chkShowDivider = new System.Windows.Forms.CheckBox();

            this.SuspendLayout();

            this.btnFilter.Click += new System.EventHandler(btnFilter_Click);

            this.rbtnFilterList.CheckedChanged += new System.EventHandler(this.rbtnFilterList_CheckedChanged);

            this.rbtnImmediateFamily.CheckedChanged += new System.EventHandler(this.rbtnImmediateFamily_CheckedChanged);
            this.rbtnExtendedFamily.CheckedChanged += new System.EventHandler(this.rbtnExtendedFamily_CheckedChanged);
            this.rbtnPersonList.CheckedChanged += new System.EventHandler(this.rbtnPersonList_CheckedChanged);

            this.rbtnSavedLists.CheckedChanged += new System.EventHandler(this.rbtnSavedListsCheckedChanged);

            // 
            // SelectedIndividualsReportView
            // 
            this.Name = "SelectedIndividualsReportView";
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hides the base property with a typed view of the same object; the getter casts, so a
        /// presenter of another type fails with InvalidCastException on first read.
        /// </summary>
        public new SelectedIndividualsReportViewPresenter<OptionsT> Presenter
        {
            protected get { return (SelectedIndividualsReportViewPresenter<OptionsT>)base.Presenter; }
            set { base.Presenter = value; }
        }

        /// <summary>
        /// Always returns null; code here that needs a work item reads Presenter.WorkItem instead.
        /// </summary>
        public WorkItem WorkItem { get { return null; }}

        /// <summary>
        /// Runs when a presenter is assigned: the saved-lists model is built on the presenter's
        /// DataManager with the filter-list entry added, and it is marked privatized when that data
        /// is read-only.
        /// </summary>
        protected override void OnPresenterChanged()
        {
            base.OnPresenterChanged();

            watermarkControl.WorkItem = Presenter.WorkItem;

            _savedListsVm = new SavedListsVM(Presenter.DataManager, this, isFilterListAdded: true);
            _savedListsVm.Privatized = Presenter.DataManager.IsReadOnly;
            _savedListsVm.SelectedItemChanged += SavedListsVm_SelectedItemChanged;

            cbSavedLists.DataContext = _savedListsVm;
        }

        /// <summary>
        /// A null selection is ignored and the previous FilterGroup is kept; any other selection
        /// replaces it and regenerates at once.
        /// </summary>
        private void SavedListsVm_SelectedItemChanged(EventArgs<FilterItem> obj)
        {
            if (obj?.Data != null)
            {
                Presenter.FilterGroup = obj.Data;
                GenerateReport();
            }
        }

        /// <summary>
        /// Refreshes the cached privacy flag from ReportUtils before the base class handles the new
        /// person.
        /// </summary>
        public override void PersonSelected(IPerson person)
        {
            if (isPrivatized != ReportUtils.Privatize)
            {
                isPrivatized = ReportUtils.Privatize;
            }
            base.PersonSelected(person);
        }

        /// <summary>
        /// Keeps the WinForms host visible exactly when the hosted WPF combo is, so hiding the
        /// combo leaves no empty host behind.
        /// </summary>
        private void cbSavedLists_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            elementHostSavedLists.Visible = (cbSavedLists.Visibility == Visibility.Visible);
        }

        /// <summary>
        /// Switching radios raises CheckedChanged on both the old and the new button; the presenter
        /// is told either way, but only the newly checked one, outside initialization, disables the
        /// other inputs and regenerates.
        /// </summary>
        protected void rbtnPersonList_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null)
            {
                Presenter.IncludeAllIndividualsChanged(rbtnPersonList.Checked);

                if (rbtnPersonList.Checked && !bInitializing)
                {
                    btnFilter.Enabled = false;
                    cbSavedLists.IsEnabled = false;
                    GenerateReport();
                }
            }
        }

        /// <summary>
        /// With no people picked yet, checking this radio opens the picker instead of regenerating;
        /// bFilterDialogActive stops a second picker from opening while btnFilter_Click is already
        /// running.
        /// </summary>
        protected void rbtnFilterList_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null)
            {
                Presenter.SelectedIndividualsChanged(rbtnFilterList.Checked);

                if (rbtnFilterList.Checked && !bInitializing)
                {
                    btnFilter.Enabled = true;
                    cbSavedLists.IsEnabled = false;
                    if (Presenter.FilterList == null || Presenter.FilterList.Count == 0)
                    {
                        if (!bFilterDialogActive)
                        {
                            // If the picker is cancelled the radio stays checked with an empty
                            // list and the preview is not regenerated.
                            btnFilter_Click(sender, e);
                        }
                    }
                    else
                    {
                        GenerateReport();
                    }
                }
            }
        }

        protected void rbtnImmediateFamily_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null)
            {
                Presenter.ImmediateFamilyChanged(rbtnImmediateFamily.Checked);
                if (rbtnImmediateFamily.Checked && !bInitializing)
                {
                    btnFilter.Enabled = false;
                    cbSavedLists.IsEnabled = false;
                    GenerateReport();
                }
            }
        }

        protected void rbtnExtendedFamily_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null)
            {
                Presenter.ExtendedFamilyChanged(rbtnExtendedFamily.Checked);
                if (rbtnExtendedFamily.Checked && !bInitializing)
                {
                    btnFilter.Enabled = false;
                    cbSavedLists.IsEnabled = false;
                    GenerateReport();
                }
            }
        }

        /// <summary>
        /// On OK the radio caption is rebuilt from its Tag, which must hold a format string with
        /// {0}; a Tag of "Selected ({0})" and three picked people gives "Selected (3)".
        /// </summary>
        protected virtual void btnFilter_Click(object sender, EventArgs e)
        {
            bFilterDialogActive = true;
            if (Presenter.FilterPersonList())
            {
                string tag = rbtnFilterList.Tag as string;
                rbtnFilterList.Text = string.Format(tag, Presenter.FilterList.Count);
                GenerateReport();
            }
            bFilterDialogActive = false;
        }

        /// <summary>
        /// The combo's current selection is copied into FilterGroup here because
        /// SelectedItemChanged only fires when the selection changes, not when this radio is
        /// checked.
        /// </summary>
        protected virtual void rbtnSavedListsCheckedChanged(object sender, EventArgs e)
        {
            if (Presenter != null)
            {
                Presenter.SavedListChanged(rbtnSavedLists.Checked);
                if (rbtnSavedLists.Checked && !bInitializing)
                {
                    btnFilter.Enabled = false;
                    cbSavedLists.IsEnabled = true;
                    Presenter.FilterGroup = _savedListsVm.SelectedFilter;
                    GenerateReport();
                }
            }
        }

        /// <summary>
        /// Reloads the saved filters on the UI thread; it needs _savedListsVm, which exists only
        /// after a presenter was assigned.
        /// </summary>
        [EventSubscription("GlobalRefresh", ThreadOption.UserInterface)]
        public void HandleGlobalRefresh(object sender, EventArgs e)
        {
            _savedListsVm.RefreshFilters();
        }

        /// <summary>
        /// Unlike the radios, any change in the divider box, checked or not, regenerates outside
        /// initialization.
        /// </summary>
        protected virtual void OnShowDivider()
        {
            if (Presenter != null)
            {
                Presenter.ShowDividerChanged(chkShowDivider.Checked);
                if (!bInitializing)
                    GenerateReport();
            }
        }

        /// <summary>
        /// Checking the radio for the stored choice runs its handler, which updates the presenter,
        /// but bInitializing blocks regeneration; the flag is lowered before the base call because
        /// that call may itself regenerate.
        /// </summary>
        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            bInitializing = true;

            SelectedIndividualReportOptions options = (SelectedIndividualReportOptions)reportOptions;

            switch (options.IndividualsToInclude)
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
                    string t = rbtnFilterList.Tag as string;
                    // Presenter.FilterList must not be null here; the presenter starts it as an
                    // empty list.
                    rbtnFilterList.Text = string.Format(t, Presenter.FilterList.Count);
                    btnFilter.Enabled = true;
                    break;
                case IndividualsToInclude.Filter:
                    rbtnSavedLists.Checked = true;
                    cbSavedLists.IsEnabled = true;
                    break;
            }

            chkShowDivider.Checked = options.ShowDivider;
            
            bInitializing = false;

            // UpdateUI may call GenerateReport
            base.UpdateUI(reportOptions);
        }

		/// <summary>
		/// Same mapping as UpdateUI, but the picked-count caption is reset to 0 for every choice
		/// other than picked individuals, and bInitializing stays true across base.LoadReport.
		/// </summary>
		protected override void LoadReport()
		{
			bInitializing = true;

			var options = (SelectedIndividualReportOptions)Presenter.ReportOptions;

			chkShowDivider.Checked = options.ShowDivider;

            string t = rbtnFilterList.Tag as string;
			switch (options.IndividualsToInclude)
			{
				case IndividualsToInclude.AllIndividuals:
					rbtnPersonList.Checked = true;
					rbtnFilterList.Text = string.Format(t, 0);
					break;
				case IndividualsToInclude.ImmediateFamily:
					rbtnImmediateFamily.Checked = true;
					rbtnFilterList.Text = string.Format(t, 0);
					break;
				case IndividualsToInclude.ExtendedFamily:
					rbtnExtendedFamily.Checked = true;
					rbtnFilterList.Text = string.Format(t, 0);
					break;
				case IndividualsToInclude.SelectedIndividuals:
					rbtnFilterList.Checked = true;
					rbtnFilterList.Text = string.Format(t, Presenter.FilterList.Count);
                    btnFilter.Enabled = true;
					break;
				case IndividualsToInclude.Filter:
					rbtnSavedLists.Checked = true;
				    cbSavedLists.IsEnabled = true;
					break;
			}

			base.LoadReport();
			
			bInitializing = false;
		}

		/// <summary>
		/// After saved settings are applied, a choice other than picked individuals empties
		/// FilterList and resets its caption count to 0, so old picks do not survive; skipped while
		/// initializing.
		/// </summary>
		protected override void OnUseSavedSettings()
		{
			base.OnUseSavedSettings();

			if (Presenter != null && !bInitializing)
			{
				// Make sure the filter person list is empty if report option is different
			    if (Presenter.ReportOptions.IndividualsToInclude != IndividualsToInclude.SelectedIndividuals && Presenter.FilterList != null)
				{
					Presenter.FilterList.Clear();
                    string t = rbtnFilterList.Tag as string;
                    rbtnFilterList.Text = string.Format(t, Presenter.FilterList.Count);
				}
			}
		}

		#region IPeopleFilterSupport

        /// <summary>
        /// Reports not cancelled and returns an empty list; picking for this view goes through the
        /// presenter's FilterPersonList instead.
        /// </summary>
        public List<int> ShowPeopleFilterDialog(List<int> sourceFilter, PeopleCollectionListView.ChangedFilterItem filter, out bool cancelled, bool forceSetSaveButton = false)
        {
            cancelled = false;
            return new List<int>();
        }

        /// <summary>
        /// Reports not cancelled and returns false, leaving filterItem as passed in.
        /// </summary>
        public bool FilterPersonList(bool createNewFilter, ref FilterItem filterItem, bool setFilterInIndex, out bool cancelled, bool forceSetSaveButton = false)
        {
            cancelled = false;
            return false;
        }

        public FilterItem Filter { get; set; }
        #endregion
    }

    public abstract class SelectedIndividualsReportViewPresenter<OptionsT> : TypedPublishDetailsEditReportViewPresenter<OptionsT>
		where OptionsT : SelectedIndividualReportOptions
	{
        /// <summary>
        /// Saved group used when the choice is Filter; a null group or FilterGroupId of -1 yields
        /// an empty person list.
        /// </summary>
        public FilterItem FilterGroup { get; set; }

        /// <summary>
        /// The hand-picked people; only the presenter replaces it, on picker OK and on load, and it
        /// starts empty.
        /// </summary>
        public List<IPerson> FilterList
        {
            get;
            private set;
        }

        public SelectedIndividualsReportViewPresenter([ServiceDependency]IDataService dbManager)
            : base(dbManager)
        {
            FilterList = new List<IPerson>();
        }

        /// <summary>
        /// Returns true only when the picker closes with OK; the dialog is registered in the
        /// WorkItem while open and removed before the using block disposes it.
        /// </summary>
        internal bool FilterPersonList()
        {
            bool hasFilteredList = false;

            using (var personFilterDialog = WorkItem.Items.AddNew<PeopleFilterDialog>())
            {
                // Sorting by the name formatter when any of the AKA, title or married-name options
                // is on makes the list order match the displayed names; otherwise full name is
                // used, with given name as the second key in both cases.
                FtmPersonSortOrder order = (Settings.Default.NameOptionsUseAKA || Settings.Default.NameOptionsUseTitle || Settings.Default.NameOptionsUseMarriedName) ? FtmPersonSortOrder.PersonNameFormatterFunction : FtmPersonSortOrder.FullName;

                var manager = (FtmPersonManager)_dbManager.People;

                personFilterDialog.DataManager = _dbManager;

                //do the filters
                var peoplesListTask = manager.GetSortedBySortOrder(order, FtmPersonSortOrder.GivenName, PersonFormatInfo.Default);
                var peoplesIndexedListTask = manager.GetSortedBySortOrder(order, FtmPersonSortOrder.GivenName, PersonFormatInfo.Default);
                
                personFilterDialog.SetPersonListTask(peoplesListTask, peoplesIndexedListTask);

                // The current picks are passed in as IDs so the picker opens with them already
                // marked.
                personFilterDialog.FilterList = FilterList?.ConvertAll((person) => (int)person.ID) ?? new List<int>();
                
                var dr = personFilterDialog.ShowDialog();

                if (DialogResult.OK == dr)
                {
                    // Each returned ID is looked up again, so the new list can hold nulls for IDs
                    // that no longer resolve; SaveReport skips those.
                    FilterList = personFilterDialog.FilterList.ToList().ConvertAll((id) => _dbManager.People.Get(id));
                    hasFilteredList = true;
                }

                WorkItem.Items.Remove(personFilterDialog);
            }
            return hasFilteredList;
        }

		/// <summary>
		/// Only for picked individuals are IDs written to PersonIds, skipping null entries, before
		/// the base class saves.
		/// </summary>
		public override void SaveReport(String reportTitle)
		{
			OptionsT options = ReportOptions;

			if (options != null)
			{
				if (options.IndividualsToInclude == IndividualsToInclude.SelectedIndividuals)
				{
					IEnumerable<IPerson> personToAdd = FilterList.Where(person => person != null);
					
					foreach (IPerson person in personToAdd)
					{
						options.PersonIds.Add((int)person.ID);
					}
				}
			}

			base.SaveReport(reportTitle);
		}
        /// <summary>
        /// Maps the stored choice to people: family choices expand from RootPerson, picked
        /// individuals returns FilterList itself, Filter reads the saved group, and AllIndividuals,
        /// any other value or null options fall through to GetAllIndividuals.
        /// </summary>
        private IList<IPerson> GetSelectedPersonList()
		{
			OptionsT options = ReportOptions;

			if (options != null)
			{
				switch (options.IndividualsToInclude)
				{
					case IndividualsToInclude.ImmediateFamily:
						return ReportUtils.GetImmediateFamily(options.RootPerson);
					case IndividualsToInclude.ExtendedFamily:
						return ReportUtils.GetExtendedFamily(options.RootPerson);
					case IndividualsToInclude.SelectedIndividuals:
						return FilterList;
                    case IndividualsToInclude.Filter:
                        if (FilterGroup != null && FilterGroup.FilterGroupId != -1)
                        {
                            return GetPersonsFromGroup(FilterGroup.FilterGroupId);
                        }
                        else
                        {
                            IList<IPerson> filteredList = new List<IPerson>();
                            return filteredList;
                        }

				}
			}
			return GetAllIndividuals();
		}

        /// <summary>
        /// Group member IDs arrive as longs and are narrowed to int for lookup; each lookup result
        /// is added as returned, null included.
        /// </summary>
        private IList<IPerson> GetPersonsFromGroup(Int64 groupId)
        {
            var people = new List<IPerson>();
            var ids = DataManager.GetPersonsForGroup(groupId);
            foreach (long t in ids)
            {
                int id = (int)t;
                var person = DataManager.People.Get(id);
                people.Add(person);
            }
            return people;
        }

        /// <summary>
        /// Virtual so a derived presenter can narrow what "all individuals" means.
        /// </summary>
        protected virtual IList<IPerson> GetAllIndividuals()
		{
			return new List<IPerson>(DataManager.People.GetAll());
		}

		/// <summary>
		/// The radio setters act only on check; the uncheck event of the old button leaves the
		/// value alone, since the new button's check sets it.
		/// </summary>
		public void IncludeAllIndividualsChanged(Boolean isChecked)
		{
			if (isChecked)
			{
				ReportOptions.IndividualsToInclude = IndividualsToInclude.AllIndividuals;
			}
		}

		public void SelectedIndividualsChanged(Boolean isChecked)
		{
			if (isChecked)
			{
				ReportOptions.IndividualsToInclude = IndividualsToInclude.SelectedIndividuals;
			}
		}

		public void ImmediateFamilyChanged(Boolean isChecked)
		{
			if (isChecked)
			{
				ReportOptions.IndividualsToInclude = IndividualsToInclude.ImmediateFamily;
			}
		}

		public void ExtendedFamilyChanged(Boolean isChecked)
		{
			if (isChecked)
			{
				ReportOptions.IndividualsToInclude = IndividualsToInclude.ExtendedFamily;
			}
		}

        public void SavedListChanged(Boolean isChecked)
        {
            if (isChecked)
            {
                ReportOptions.IndividualsToInclude = IndividualsToInclude.Filter;
            }
        }

		/// <summary>
		/// Unlike the radio setters, this stores the value whether checked or not.
		/// </summary>
		public void ShowDividerChanged(Boolean isChecked)
		{
			ReportOptions.ShowDivider = isChecked;
		}

		/// <summary>
		/// The lookup is cleared and refilled from the current choice so each run reflects the
		/// latest selection before the base setup runs.
		/// </summary>
		public override void SetupReportSpecificSettings()
		{
			OptionsT options = ReportOptions;

			if (options != null)
			{
				options.PersonLookup.Clear();
				options.AddPeople(GetSelectedPersonList());
			}

			base.SetupReportSpecificSettings();
		}

		/// <summary>
		/// The base load runs first so _persistableReport holds the loaded options; FilterList is
		/// then rebuilt from PersonIds, dropping IDs that no longer resolve to a person.
		/// </summary>
		public override void LoadSavedReport(string xml)
		{
			base.LoadSavedReport(xml);

			FilterList = new List<IPerson>();

			var options = _persistableReport.ReportOptions as SelectedIndividualReportOptions;
			if (options != null && options.IndividualsToInclude == IndividualsToInclude.SelectedIndividuals)
			{
				foreach (int id in options.PersonIds)
				{
					IPerson person = _dbManager.People.Get(id);
					if (person != null)
					{
						FilterList.Add(person);
					}
				}
			}
		}

		#region EventBroker Sink Methods

		/// <summary>
		/// Only a deleted person found in FilterList triggers work; the last match by ID is removed
		/// and the options' lookup is rebuilt from the current choice, while deletions of anyone
		/// else leave the lookup as is.
		/// </summary>
		[EventSubscription("PersonDeleted", ThreadOption.UserInterface)]
		public virtual void OnPersonDeleted(Object sender, EventArgs<PersonData> e)
		{
            IPerson deletedperson = null;
		    foreach (IPerson person in FilterList.Where(person => person.ID == e.Data.ID))
		    {
		        deletedperson = person;
		    }
            if (deletedperson == null)
                return;
            FilterList.Remove(deletedperson);

			OptionsT options = ReportOptions;

			if (options != null)
			{
				IList<IPerson> people = GetSelectedPersonList();

				options.PersonLookup.Clear();
				options.AddPeople(people);
			}
		}

		#endregion
	}
}
