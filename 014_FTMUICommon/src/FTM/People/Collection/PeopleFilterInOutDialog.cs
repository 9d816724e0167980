/*
 * Collects one filter condition for people from the user and hands it to a presenter that builds
 * and runs the filter. Three radio buttons pick the mode. Vital facts and all facts fill the first
 * combo from the presenter's fact types, while the other mode fills it with plain strings and
 * clears the stored fact-type list. Choosing an entry cascades through SelectedIndexChanged
 * handlers that rebuild the info combo, then the criteria combo, and show the matching value
 * editor. OK copies the selections into fields, and DoFilter routes them to one presenter call;
 * the presenter must be injected before any other property setter is used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Crimson.FamilyUnit.PeopleCollections.PeopleFilterInOut;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data;
using FTM.Data.Sort;
using TaldaTor.Shared.Data;
using FTM.Shared;

namespace FTM.People.Collection
{
	/// <summary>
	/// Dialog view for the people filter; it implements IPeopleFilterInOutDialog so the presenter
	/// can reach it through its View property. The Composite UI builds it as a SmartPart.
	/// </summary>
	[ToolboxItem(false)]
	[SmartPart]
	public class PeopleFilterInOutDialog : Form, IPeopleFilterInOutDialog
    {
        /// <summary>
        /// Fact types behind cbxFactTypes in the vital and facts modes; null while the other mode
        /// is active, and every handler uses that null to tell the modes apart.
        /// </summary>
        private List<IFactType> _factTypeList;
        /// <summary>
        /// Holds the FactTypeInfo values for the entries of cbxFactTypeInfo, at the same indexes,
        /// so a selected index can be turned back into an enum value.
        /// </summary>
        private List<FactTypeInfo> _factTypeInfoList;
        /// <summary>
        /// Holds the FilterCriteria values for the entries of cbxFilterCriteria, at the same
        /// indexes; it is rebuilt every time that combo is refilled.
        /// </summary>
        private List<FilterCriteria> _filterCriteriaList;
        /// <summary>
        /// The fields from here through _selectedFactType are a snapshot taken in btnOK_Click and
        /// read by DoFilter, so the filter runs on the values present at the moment OK was clicked.
        /// </summary>
        private IFactType _type;
        private FactTypeInfo _info;
        private FilterCriteria _criteria;
        private string _value;
        /// <summary>
        /// Numeric filter value: the selected relationship enum as an int, or the parsed count for
        /// the child-status entry.
        /// </summary>
        private int _intValue;
        private bool _all;
        private bool _vital;
        private bool _secondaryFacts;
        /// <summary>
        /// In the other mode this is the index of cbxFactTypes, compared against FactsListType
        /// values; in the fact modes it is the matched fact type's ID, or 0 if no type matched.
        /// </summary>
        private int _selectedFactType;
        private PeopleFilterInOutDialogPresenter _presenter;

        /// <summary>
        /// Designer component container, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ComboBox cbxFactTypes;
        private System.Windows.Forms.TextBox txtValue;
        private System.Windows.Forms.Label lblFactType;
        private System.Windows.Forms.RadioButton rbtnVital;
        private System.Windows.Forms.Label lblValue;
        private System.Windows.Forms.RadioButton rbtnFacts;
        private System.Windows.Forms.RadioButton rbtnOther;
        private System.Windows.Forms.ComboBox cbxFilterCriteria;
        private System.Windows.Forms.ComboBox cbxFactTypeInfo;
        private System.Windows.Forms.ComboBox cbxSex;
        private System.Windows.Forms.RadioButton rbtnAll;
        private System.Windows.Forms.RadioButton rbtnAny;
        private System.Windows.Forms.Panel panelAllAny;
        private System.Windows.Forms.Panel panelFacts;
        private System.Windows.Forms.ComboBox cbxRelUnionNature;
        private System.Windows.Forms.ComboBox cbxRelChildNature;
        private System.Windows.Forms.ComboBox cbxRelStatus;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.CheckBox cbxSecondaryFacts;

        public PeopleFilterInOutDialog()
        {
            // The designer must build the controls first, because the lines below fill combos it
            // creates.
            InitializeComponent();
            // The sex combo holds formatted strings, and DoFilter compares the chosen text against
            // the same SexFormatInfo.Format results, so these calls and that mapping must stay in
            // step.
            cbxSex.Items.Add(SexFormatInfo.Format(Sex.Male));
            cbxSex.Items.Add(SexFormatInfo.Format(Sex.Female));
            cbxSex.Items.Add(SexFormatInfo.Format(Sex.Unknown));
            // The relationship combos hold the enum values themselves, not strings, so btnOK_Click
            // can cast SelectedItem straight back to RelationshipNature or RelationshipStatus.
            // This combo is unsorted, so index 0 is Adopted.
            cbxRelChildNature.Items.Add(RelationshipNature.Adopted);
            cbxRelChildNature.Items.Add(RelationshipNature.Natural);
            cbxRelChildNature.Items.Add(RelationshipNature.Guardian);
            cbxRelChildNature.Items.Add(RelationshipNature.Other);
            cbxRelChildNature.Items.Add(RelationshipNature.Unknown);
            cbxRelChildNature.Items.Add(RelationshipNature.Foster);
            cbxRelChildNature.Items.Add(RelationshipNature.Sealed);
            cbxRelChildNature.Items.Add(RelationshipNature.Step);
            cbxRelChildNature.Items.Add(RelationshipNature.Related);
            // Sorted is set before any item is added, so the union and status combos show their
            // entries ordered by display text; index 0 is then the first entry in that order, not
            // the first one added.
            cbxRelUnionNature.Sorted = true;
            cbxRelUnionNature.Items.Add(RelationshipNature.Spouse);
            cbxRelUnionNature.Items.Add(RelationshipNature.Friend);
            cbxRelUnionNature.Items.Add(RelationshipNature.Partner);
            cbxRelUnionNature.Items.Add(RelationshipNature.Single);
            cbxRelUnionNature.Items.Add(RelationshipNature.Private);
            cbxRelUnionNature.Items.Add(RelationshipNature.Other);
            cbxRelUnionNature.Items.Add(RelationshipNature.Unknown);
            cbxRelStatus.Sorted = true;
            cbxRelStatus.Items.Add(RelationshipStatus.Divorced);
            cbxRelStatus.Items.Add(RelationshipStatus.Ongoing);
            cbxRelStatus.Items.Add(RelationshipStatus.Other);
            cbxRelStatus.Items.Add(RelationshipStatus.Unknown);
            cbxRelStatus.Items.Add(RelationshipStatus.Separated);
            cbxRelStatus.Items.Add(RelationshipStatus.None);
            cbxRelStatus.Items.Add(RelationshipStatus.Deceased);
            cbxRelStatus.Items.Add(RelationshipStatus.Annulled);
            cbxRelStatus.Items.Add(RelationshipStatus.Private);

            // Created here and never replaced, so the handlers can clear and refill them without
            // null checks.
            _factTypeInfoList = new List<FactTypeInfo>();
            _filterCriteriaList = new List<FilterCriteria>();
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();

            // Stays hidden until a mode or criteria handler decides the secondary-facts option
            // applies.
            cbxSecondaryFacts.Visible = false;
        }
        /// <summary>
        /// Lets F1 open the same help as the Help button from anywhere in the dialog.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The base class handles the key first; for F1 the result is then forced to true so
            // the key counts as handled.
            bool returnValue = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1)
            {
                // The handler ignores its sender and event arguments, so nulls are passed.
                btnHelp_Click(null, null);
                returnValue = true;
            }
            return returnValue;
        }
		
		// constructor injection is not allowed for SmartParts. Use property injection instead

        #region Properties

        /// <summary>
        /// Property for the presenter. Used by the Composite UI
        /// </summary>
		[CreateNew]
		public PeopleFilterInOutDialogPresenter Presenter
		{
			// ObjectBuilder creates a new presenter for each dialog and injects it here. The
			// setter wires the presenter back to this view and loads the vital fact list, matching
			// rbtnVital being checked by default. The DataManager and MasterList setters
			// dereference _presenter, so this setter must run before them.
			set
			{
				_presenter = value;
				_presenter.View = this;
				InitializeFactTypeList(_presenter.GetFactList(true));
                          
			}
		}

        /// <summary>
        /// Property for the data manager object
        /// </summary>
        public IDataService DataManager
        {
            set
            {
                // Throws NullReferenceException if the Presenter property has not been set yet.
                _presenter.DataService = value;
            }
        }

        /// <summary>
        /// Gets a write only property to the master list
        /// </summary>
        public IFtmPersonSortedList MasterList
        {
            set
            {
                _presenter.MasterList = value;
            }
        }

        /// <summary>
        /// Gets a read only property for the filtered list
        /// </summary>
        public List<PersonID> FilterList
        {
            // Reads the presenter's result list, the people the last filter produced.
            get { return _presenter.FilterList; }
        }

        /// <summary>
        /// property for the list type
        /// </summary>
        public int __ListType
        {
            // Checks Facts, then Other, and falls back to Vital, so the getter never returns any
            // other value.
            get
            {
                if (rbtnFacts.Checked) return (int)FactsListType.Facts;
                if (rbtnOther.Checked) return (int)FactsListType.Other;
                return (int)FactsListType.Vital;
            }
            // Any value that is not Facts or Other selects Vital. Checking a radio button raises
            // its CheckedChanged handler, which reloads cbxFactTypes and cascades through the
            // dependent combos.
            set
            {
                switch ((FactsListType)value)
                {
                    case FactsListType.Facts:
                        rbtnFacts.Checked = true;
                        break;
                    case FactsListType.Other:
                        rbtnOther.Checked = true;
                        break;
                    default:
                        rbtnVital.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// property for the selected index of the fact type
        /// </summary>
        public int __FactType
        {
            get { return cbxFactTypes.SelectedIndex; }
            // Setting an index raises cbxFactType_SelectedIndexChanged, which rebuilds the info
            // and criteria combos and resets the value text.
            set { cbxFactTypes.SelectedIndex = value; }
        }

        /// <summary>
        /// property for the selected index of the fact type info
        /// </summary>
        public int __FactInfo
        {
            get { return cbxFactTypeInfo.SelectedIndex; }
            // Setting an index raises cbxFactTypeInfo_SelectedIndexChanged, which refills the
            // criteria combo.
            set { cbxFactTypeInfo.SelectedIndex = value; }
        }

        /// <summary>
        /// property for the selected fact filter criteria
        /// </summary>
        public int __FilterCriteria
        {
            get { return cbxFilterCriteria.SelectedIndex; }
            // Setting an index raises cbxFilterCriteria_SelectedIndexChanged, which may clear and
            // disable the value box.
            set { cbxFilterCriteria.SelectedIndex = value; }
        }

        /// <summary>
        /// property for the search value
        /// </summary>
        public string __SearchValue
        {
            get { return txtValue.Text; }
            // Setting text raises txtValue_TextChanged, which decides whether OK is enabled.
            set { txtValue.Text = value; }
        }

        /// <summary>
        /// property for whether to match any or all
        /// </summary>
        public bool __MatchAll
        {
            get { return rbtnAll.Checked; }
            // Both buttons are set explicitly so the pair stays consistent even when value is
            // false.
            set
            {
                rbtnAll.Checked = value;
                rbtnAny.Checked = !value;
            }
        }

        /// <summary>
        /// property for the index of the selected sex
        /// </summary>
        public int __Sex
        {
            get { return cbxSex.SelectedIndex; }
            set { cbxSex.SelectedIndex = value; }
        }

        /// <summary>
        /// property for the index of the relationship child nature
        /// </summary>
        public int __RelChildNature
        {
            get { return cbxRelChildNature.SelectedIndex; }
            set { cbxRelChildNature.SelectedIndex = value; }
        }

        /// <summary>
        /// property for the index of the selected relationship union nature
        /// </summary>
        public int __RelUnionNature
        {
            get { return cbxRelUnionNature.SelectedIndex; }
            set { cbxRelUnionNature.SelectedIndex = value; }
        }

        /// <summary>
        /// property for the index of the selected relationship status
        /// </summary>
        public int __RelStatus
        {
            get { return cbxRelStatus.SelectedIndex; }
            set { cbxRelStatus.SelectedIndex = value; }
        }

        /// <summary>
        /// property for whether to include secondary facts or notes
        /// </summary>
        public bool __SecondaryFacts
        {
            // Reads false while the checkbox is hidden, whatever its checked state, because the
            // option only applies when it is shown. The setter changes only the checked state.
            get { return cbxSecondaryFacts.Visible && cbxSecondaryFacts.Checked; }
            set { cbxSecondaryFacts.Checked = value; }
        }
        #endregion
	
        #region Initialization
        /// <summary>
        /// Initializes the fact type list
        /// </summary>
        /// <param name="factTypeList">typed list of facts</param>
        private void InitializeFactTypeList(List<IFactType> factTypeList)
        {
            // Stored so the handlers can index it by the combo's selected index.
            _factTypeList = factTypeList;
            cbxFactTypes.BeginUpdate();
            cbxFactTypes.Items.Clear();

            foreach (IFactType factTypeInfo in factTypeList)
            {
                // Each entry is shown by its ToString text; btnOK_Click later finds the type again
                // by comparing that text with each type's Label.
                cbxFactTypes.Items.Add(factTypeInfo.ToString());
            }

            // Raises cbxFactType_SelectedIndexChanged, which starts the cascade that fills the
            // info and criteria combos. An empty list makes this assignment throw
            // ArgumentOutOfRangeException, so the presenter must supply at least one fact type.
            cbxFactTypes.SelectedIndex = 0;
            cbxFactTypes.EndUpdate();
        }

        /// <summary>
        /// Initializes the other list of factypes
        /// </summary>
        /// <param name="otherList">typed list of other fact types</param>
        private void InitializeOtherList(List<string> otherList)
        {
            // The null marks the other mode. From here on the first combo's index is compared
            // directly against FactsListType values instead of being looked up in a list.
            _factTypeList = null;
            cbxFactTypes.BeginUpdate();
            cbxFactTypes.Items.Clear();
            cbxFactTypes.Items.AddRange(otherList.ToArray());
            // As in InitializeFactTypeList, this triggers the cascade and needs a non-empty list.
            cbxFactTypes.SelectedIndex = 0;
            cbxFactTypes.EndUpdate();
        }
        #endregion

        #region UI Event Handlers
        //the event handlers below refresh the list when the list type changes.
        private void rbtnVital_CheckedChanged(object sender, EventArgs e)
        {
            // This handler runs each time the button's state flips, including when it becomes
            // unchecked, so one mode switch can reload the combo from more than one handler.
            InitializeFactTypeList(_presenter.GetFactList(true));
        }

        private void rbtnFacts_CheckedChanged(object sender, EventArgs e)
        {
            // The combo is sorted only while the facts mode is active; sorting is switched off
            // again when this button is unchecked.
            cbxFactTypes.Sorted = rbtnFacts.Checked;
            InitializeFactTypeList(_presenter.GetFactList(false));
            if (rbtnFacts.Checked)
            {
                // The checkbox is only shown here, never hidden; the fact type and criteria
                // handlers hide it when it does not apply.
                cbxSecondaryFacts.Visible = true;
            }
        }

        private void rbtnOther_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtnOther.Checked)
            {
                cbxSecondaryFacts.Visible = true;
            }
            // This handler also runs when the button becomes unchecked, so it reloads the other
            // list at that point too.
            InitializeOtherList(_presenter.GetOtherList());
        }
        
        /// <summary>
        /// event handler for the change in selected fact type
        /// </summary>
        private void cbxFactType_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            // Every editor is first reset to the default layout: plain text box, no sex or
            // relationship combo, no all/any choice, text emptied. The branches below then show
            // only what the chosen entry needs.
            cbxFactTypeInfo.BeginUpdate();
            cbxFactTypeInfo.Items.Clear();
            txtValue.Visible = true;
            cbxSex.Visible = false;
            cbxRelChildNature.Visible = false;
            cbxRelUnionNature.Visible = false;
            cbxRelStatus.Visible = false;
            panelAllAny.Visible = false;
            cbxSecondaryFacts.Visible = true;
            txtValue.Text = "";
            // Fact modes: info entries come from the fact type's flags. Other mode, in the else
            // branch: the first combo's index picks the editor directly.
            if (_factTypeList != null)
            {
                cbxFactTypeInfo.Visible = true;
                // A -1 index is replaced by the first entry so the list lookup below has a valid
                // index.
                if (cbxFactTypes.SelectedIndex == -1)
                {
                    cbxFactTypes.SelectedIndex = 0;
                }
                IFactType factInfo = _factTypeList[cbxFactTypes.SelectedIndex];

                _factTypeInfoList.Clear();
                // Names are matched on their text as a whole, so the info combo is hidden and the
                // all/any choice is shown instead.
                if ((int)FactTypeID.Name == (int)factInfo.ID)
                {
                    cbxFactTypeInfo.Visible = false;
                    panelAllAny.Visible = true;
                }
                else
                {
                    // Each flag set in the type's Info adds one entry, in the fixed order date,
                    // place, text. For example, Info with Date and HasPlace set gives the entries
                    // date, place, any data, paired with Date, HasPlace, All.
                    if ((FactTypeInfo.Date & factInfo.Info) != 0)
                    {
                        cbxFactTypeInfo.Items.Add(GlobalStrings.PeopleFilter_Info_Date);
                        _factTypeInfoList.Add(FactTypeInfo.Date);
                    }

                    if ((FactTypeInfo.HasPlace & factInfo.Info) != 0)
                    {
                        cbxFactTypeInfo.Items.Add(GlobalStrings.PeopleFilter_Info_Place);
                        _factTypeInfoList.Add(FactTypeInfo.HasPlace);
                    }

                    if ((FactTypeInfo.HasText & factInfo.Info) != 0)
                    {
                        cbxFactTypeInfo.Items.Add(GlobalStrings.PeopleFilter_Info_Desc);
                        _factTypeInfoList.Add(FactTypeInfo.HasText);
                    }
                }
                // Every fact type gets the final any-data entry, paired with FactTypeInfo.All,
                // including names and sex.
                cbxFactTypeInfo.Items.Add(GlobalStrings.PeopleFilter_Info_AnyData);
                _factTypeInfoList.Add(FactTypeInfo.All);
                // Sex is chosen from a fixed list, so the text box is replaced by the sex combo.
                // Its text is copied into the text box, which keeps the value non-empty and OK
                // enabled.
                if ((int)FactTypeID.Sex == (int)factInfo.ID)
                {
                    cbxFactTypeInfo.Visible = false;
                    txtValue.Visible = false;
                    cbxSecondaryFacts.Visible = false;
                    cbxSex.Visible = true;
                    cbxSex.SelectedIndex = 0;
                    txtValue.Text = cbxSex.Text;
                    panelAllAny.Visible = false;
                }
            }
            else
            {
                // Entries past index 4 of the other list never offer the secondary-facts option.
                if (cbxFactTypes.SelectedIndex > 4)
                {
                    cbxSecondaryFacts.Visible = false;
                }
                cbxFactTypeInfo.Visible = false;
                panelAllAny.Visible = false;
                // The hidden info combo still gets one blank entry so the assignment at the end of
                // this method has an index to select and raises the criteria handler.
                cbxFactTypeInfo.Items.Add("");
                if (cbxFactTypes.SelectedIndex == (int)FactsListType.Vital)
                {
                    cbxSecondaryFacts.Visible = false;
                }
                else if ((int)FactsListType.Relationship == cbxFactTypes.SelectedIndex)
                {
                    // For relationship, family status and married status, the value comes from a
                    // relationship combo. The first entry is selected and its text mirrored into
                    // the hidden text box, so OK is enabled without typing.
                    txtValue.Visible = false;
                    cbxRelUnionNature.Visible = false;
                    cbxRelChildNature.Visible = true;
                    cbxRelChildNature.SelectedIndex = 0;
                    txtValue.Text = cbxRelChildNature.Text;

                }
                else if ((int)FactsListType.FamilyStatus == cbxFactTypes.SelectedIndex)
                {
                    txtValue.Visible = false;
                    cbxRelStatus.Visible = true;
                    cbxRelStatus.SelectedIndex = 0;
                    txtValue.Text = cbxRelStatus.Text;
                }
                else if ((int)FactsListType.MarriedStatus == cbxFactTypes.SelectedIndex)
                {
                    txtValue.Visible = false;
                    cbxRelChildNature.Visible = false;
                    cbxRelUnionNature.Visible = true;
                    cbxRelUnionNature.SelectedIndex = 0;
                    txtValue.Text = cbxRelUnionNature.Text;
                }
            }
            // Items.Clear left the index at -1, so selecting 0 always counts as a change and
            // raises cbxFactTypeInfo_SelectedIndexChanged, which fills the criteria combo.
            cbxFactTypeInfo.SelectedIndex = 0;
            cbxFactTypeInfo.EndUpdate();
        }
        
        /// <summary>
        /// event handler for the selected index changed of the fact type info
        /// </summary>
        private void cbxFactTypeInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Display strings and enum values are added in the same order, so the combo index maps
            // straight into _filterCriteriaList.
            cbxFilterCriteria.BeginUpdate();
            cbxFilterCriteria.Items.Clear();
            _filterCriteriaList.Clear();
            if (_factTypeList != null)
            {
                // Name and sex are tested by fact type ID before the info text is looked at, so
                // they always get their own criteria whichever info entry is selected.
                if ((int)FactTypeID.Name == (int)_factTypeList[cbxFactTypes.SelectedIndex].ID)
                {
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Contains);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_DoesNotContain);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Blank);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_NotBlank);
                    _filterCriteriaList.Add(FilterCriteria.Contains);
                    _filterCriteriaList.Add(FilterCriteria.DoesNotContain);
                    _filterCriteriaList.Add(FilterCriteria.Blank);
                    _filterCriteriaList.Add(FilterCriteria.NotBlank);
                    panelAllAny.Visible = true;
                    cbxSecondaryFacts.Visible = true;
                }
                else if ((int)FactTypeID.Sex == (int)_factTypeList[cbxFactTypes.SelectedIndex].ID)
                {
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Equal);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_NotEqual);
                    _filterCriteriaList.Add(FilterCriteria.Equal);
                    _filterCriteriaList.Add(FilterCriteria.NotEqual);
                    panelAllAny.Visible = false;
                    cbxSecondaryFacts.Visible = false;

                }
                else if (cbxFactTypeInfo.Text == GlobalStrings.PeopleFilter_Info_Date)
                {
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Equal);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_NotEqual);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Before);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_After);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Blank);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_NotBlank);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Contains);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_DoesNotContain);
                    _filterCriteriaList.Add(FilterCriteria.Equal);
                    _filterCriteriaList.Add(FilterCriteria.NotEqual);
                    _filterCriteriaList.Add(FilterCriteria.Before);
                    _filterCriteriaList.Add(FilterCriteria.After);
                    _filterCriteriaList.Add(FilterCriteria.Blank);
                    _filterCriteriaList.Add(FilterCriteria.NotBlank);
                    _filterCriteriaList.Add(FilterCriteria.Contains);
                    _filterCriteriaList.Add(FilterCriteria.DoesNotContain);
                    panelAllAny.Visible = false;
                    cbxSecondaryFacts.Visible = true;
                }
                else if (cbxFactTypeInfo.Text == GlobalStrings.PeopleFilter_Info_AnyData)
                {
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Exists);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_DoesNotExists);
                    _filterCriteriaList.Add(FilterCriteria.Exists);
                    _filterCriteriaList.Add(FilterCriteria.DoesNotExists);
                    cbxSecondaryFacts.Visible = false;
                }
                else if ((int)FactTypeID.Title == (int)_factTypeList[cbxFactTypes.SelectedIndex].ID)
                {
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Equal);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_NotEqual);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Contains);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_DoesNotContain);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Blank);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_NotBlank);
                    _filterCriteriaList.Add(FilterCriteria.Equal);
                    _filterCriteriaList.Add(FilterCriteria.NotEqual);
                    _filterCriteriaList.Add(FilterCriteria.Contains);
                    _filterCriteriaList.Add(FilterCriteria.DoesNotContain);
                    _filterCriteriaList.Add(FilterCriteria.Blank);
                    _filterCriteriaList.Add(FilterCriteria.NotBlank);
                    panelAllAny.Visible = true;
                    cbxSecondaryFacts.Visible = true;
                }
                else
                {
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Contains);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_DoesNotContain);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Blank);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_NotBlank);
                    _filterCriteriaList.Add(FilterCriteria.Contains);
                    _filterCriteriaList.Add(FilterCriteria.DoesNotContain);
                    _filterCriteriaList.Add(FilterCriteria.Blank);
                    _filterCriteriaList.Add(FilterCriteria.NotBlank);
                    panelAllAny.Visible = true;
                    cbxSecondaryFacts.Visible = true;
                }
            }
            else
            {
                // In the other mode the criteria depend only on the first combo's index. For
                // example, the note entry gets Exists, DoesNotExists, Contains and DoesNotContain,
                // in that order.
                if ((int)FactsListType.Vital == cbxFactTypes.SelectedIndex)
                {
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Exists);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_DoesNotExists);
                    _filterCriteriaList.Add(FilterCriteria.Exists);
                    _filterCriteriaList.Add(FilterCriteria.DoesNotExists);
                }
                else if ((int)FactsListType.Facts == cbxFactTypes.SelectedIndex)
                {
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Equal);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_NotEqual);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Before);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_After);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Blank);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_NotBlank);
                    _filterCriteriaList.Add(FilterCriteria.Equal);
                    _filterCriteriaList.Add(FilterCriteria.NotEqual);
                    _filterCriteriaList.Add(FilterCriteria.Before);
                    _filterCriteriaList.Add(FilterCriteria.After);
                    _filterCriteriaList.Add(FilterCriteria.Blank);
                    _filterCriteriaList.Add(FilterCriteria.NotBlank);
                    panelAllAny.Visible = false;
                }
                else if ((int)FactsListType.MediaCount == cbxFactTypes.SelectedIndex)
                {
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Exists);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_DoesNotExists);
                    _filterCriteriaList.Add(FilterCriteria.Exists);
                    _filterCriteriaList.Add(FilterCriteria.DoesNotExists);
                }
                else if ((int)FactsListType.ChildStatus == cbxFactTypes.SelectedIndex)
                {
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Equal);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_NotEqual);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_LessThan);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_GreaterThan);
                    _filterCriteriaList.Add(FilterCriteria.Equal);
                    _filterCriteriaList.Add(FilterCriteria.NotEqual);
                    _filterCriteriaList.Add(FilterCriteria.LessThan);
                    _filterCriteriaList.Add(FilterCriteria.GreaterThan);
                }
                else if (((int)FactsListType.Relationship == cbxFactTypes.SelectedIndex)
                    || ((int)FactsListType.FamilyStatus == cbxFactTypes.SelectedIndex)
                    || ((int)FactsListType.MarriedStatus == cbxFactTypes.SelectedIndex))
                {
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Equal);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_NotEqual);
                    _filterCriteriaList.Add(FilterCriteria.Equal);
                    _filterCriteriaList.Add(FilterCriteria.NotEqual);
                    panelAllAny.Visible = false;
                }
                else
                {
                    // Source citations and notes get the existence tests ahead of the text tests;
                    // any other remaining entry gets only the two text tests.
                    if (((int)FactsListType.SourceCitation == cbxFactTypes.SelectedIndex) || ((int)FactsListType.Note == cbxFactTypes.SelectedIndex))
                    {
                        cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Exists);
                        cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_DoesNotExists);
                        _filterCriteriaList.Add(FilterCriteria.Exists);
                        _filterCriteriaList.Add(FilterCriteria.DoesNotExists);
                    }
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_Contains);
                    cbxFilterCriteria.Items.Add(GlobalStrings.PeopleFilter_Criteria_DoesNotContain);
                    _filterCriteriaList.Add(FilterCriteria.Contains);
                    _filterCriteriaList.Add(FilterCriteria.DoesNotContain);
                    panelAllAny.Visible = true;
                }
            }

            // Raises cbxFilterCriteria_SelectedIndexChanged so the value box and OK state match
            // the first criterion.
            cbxFilterCriteria.SelectedIndex = 0;
            cbxFilterCriteria.EndUpdate();

        }

        /// <summary>
        /// Criteria that test for blank or existence need no value. For those the text box is
        /// emptied and both it and the all/any choice are disabled.
        /// </summary>
        private void cbxFilterCriteria_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool b = true;
            if (cbxFilterCriteria.Text.Equals(GlobalStrings.PeopleFilter_Criteria_Blank)
                || cbxFilterCriteria.Text.Equals(GlobalStrings.PeopleFilter_Criteria_NotBlank)
                || cbxFilterCriteria.Text.Equals(GlobalStrings.PeopleFilter_Criteria_Exists)
                || cbxFilterCriteria.Text.Equals(GlobalStrings.PeopleFilter_Criteria_DoesNotExists)) {
                // Emptying the text raises txtValue_TextChanged, which turns OK off unless the
                // criterion needs no value.
                txtValue.Text = "";
                b = false;
            }
            txtValue.Enabled = b;
            panelAllAny.Enabled = b;

            if (cbxFilterCriteria.SelectedIndex == -1)
            {
                cbxFilterCriteria.SelectedIndex = 0;
            }

            // Looks up the enum through the paired list and enables OK for the value-free
            // criteria, because the text box was just emptied and cannot enable it.
            if (_filterCriteriaList[cbxFilterCriteria.SelectedIndex] == FilterCriteria.NotBlank
                || _filterCriteriaList[cbxFilterCriteria.SelectedIndex] == FilterCriteria.Blank 
                || _filterCriteriaList[cbxFilterCriteria.SelectedIndex] == FilterCriteria.Exists
                || _filterCriteriaList[cbxFilterCriteria.SelectedIndex] == FilterCriteria.DoesNotExists)
            {
                btnOK.Enabled = true;
            }

        }

        private void cbxSex_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            // The sex and relationship combos mirror their choice into the text box, which is
            // where btnOK_Click reads the value and what decides whether OK is enabled.
            txtValue.Text = cbxSex.Text;
            
        }

        private void cbxRelUnionNature_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtValue.Text = cbxRelUnionNature.Text;
        }
        private void cbxRelChildNature_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtValue.Text = cbxRelChildNature.Text;
        }

        private void cbxRelStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtValue.Text = cbxRelStatus.Text;
        }
        

        /// <summary>
        /// btnOK has DialogResult.OK, so the form closes after this handler unless a validator
        /// resets DialogResult to None. The snapshot is taken only when all three combos have a
        /// selection; otherwise the fields keep their earlier values.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (cbxFactTypeInfo.SelectedIndex > -1
                && cbxFactTypes.SelectedIndex > -1
                && cbxFilterCriteria.SelectedIndex > -1)
            {
                _info = _factTypeInfoList[cbxFactTypeInfo.SelectedIndex];
                _criteria = _filterCriteriaList[cbxFilterCriteria.SelectedIndex];
                // Finds the fact type by comparing the displayed text with each type's Label, so
                // sorting the combo does not break the lookup. Null in the other mode or when no
                // label matches.
                _type = _factTypeList?.FirstOrDefault(a => a.Label == cbxFactTypes.SelectedItem as string);
                _value = txtValue.Text;
                _all = rbtnAll.Checked;
                if (_factTypeList == null)
                {
                    _selectedFactType = cbxFactTypes.SelectedIndex;
                }
                else
                {
                    // Falls back to 0 when no fact type matched the selected text.
                    _selectedFactType = (int)(_type?.ID ?? 0);
                }
                _vital = rbtnVital.Checked;
            }
            // The relationship value is taken from whichever relationship combo is visible. Each
            // combo holds enum values, so SelectedItem unboxes directly; with none visible the
            // value stays 0.
            _intValue = 0;
            if (cbxRelChildNature.Visible)
            {
                _intValue = (int)(RelationshipNature)cbxRelChildNature.SelectedItem;
            }
            else if (cbxRelUnionNature.Visible)
            {
                _intValue = (int)(RelationshipNature)cbxRelUnionNature.SelectedItem;
            }
            else if (cbxRelStatus.Visible)
            {
                _intValue = (int)(RelationshipStatus)cbxRelStatus.SelectedItem;
            }
            // A hidden checkbox counts as unchecked, as in the __SecondaryFacts getter.
            _secondaryFacts = cbxSecondaryFacts.Visible ? cbxSecondaryFacts.Checked : false;

            // The wait cursor is shown while the presenter filters; DoFilter catches its own
            // exceptions, so the default cursor is always restored.
            Cursor.Current = Cursors.WaitCursor;
            DoFilter();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Turns the snapshot fields into exactly one presenter call. Validation failures return
        /// early with DialogResult set to None so the dialog stays open. Any exception is written
        /// to the "People" trace source and nothing is shown to the user.
        /// </summary>
        private void DoFilter()
        {
            try
            {

                IDate searchDate = null;
                searchDate = null;

                // Maps the chosen info to the part of the fact to search: Place, Date or AllFact;
                // HasText and anything else stay on Description.
                FilterPart part = FilterPart.Description;
                if (FactTypeInfo.HasPlace == _info)
                {
                    part = FilterPart.Place;
                }
                if (FactTypeInfo.Date == _info)
                {
                    part = FilterPart.Date;
                }
                if (FactTypeInfo.All == _info)
                {
                    part = FilterPart.AllFact;
                }

                // The chosen sex text is turned into a code string: female gives "0", male "1",
                // any other text "2".
                if (_type != null && FactTypeID.Sex == _type.ID)
                {
                    if (_value.Equals(SexFormatInfo.Format(Sex.Female)))
                    {
                        _value = "0";
                    }
                    else if (_value.Equals(SexFormatInfo.Format(Sex.Male)))
                    {
                        _value = "1";
                    }
                    else
                    {
                        _value = "2";
                    }
                }

                if (_factTypeList != null)
                {
                    // A date is parsed only when searching dates, a value was typed, and the
                    // criterion uses a value. Blank and existence tests leave the text box
                    // disabled and skip parsing.
                    if (FactTypeInfo.Date == _info
                        && !String.IsNullOrEmpty(_value)
                        && txtValue.Enabled)
                    {
                        searchDate = ValidateSearchDate(_value);
                        if (searchDate == null) return;
                    }

                    // Vital facts searched by date, place or any data go through BuildVitalFilter;
                    // description searches and the facts mode go through RunFactFilter.
                    if (_vital && part != FilterPart.Description)
                    {
                        _presenter.BuildVitalFilter(_type, part, _info, _criteria, _value, searchDate, _all, _secondaryFacts);
                    }
                    else
                    {
                        _presenter.RunFactFilter(_type, part, _info, _criteria, _value, searchDate, _all, _secondaryFacts);
                    }
                }

                else
                {
                    // Other mode: the stored index of the chosen entry selects the presenter call
                    // and the fact part to search.
                    if (_selectedFactType == (int)FactsListType.Vital)
                    {
                        _presenter.RunFactFilter(_type, FilterPart.AllFact, _info, _criteria, _value, searchDate, _all, _secondaryFacts);
                    }
                    if ((int)FactsListType.Facts == _selectedFactType)
                    {
                        // Parsing is skipped when the criterion needs no value, leaving searchDate
                        // null.
                        if (txtValue.Enabled)
                        {
                            searchDate = ValidateSearchDate(_value);
                            
                            if (searchDate == null) return;
                        }

                        _presenter.RunFactFilter(_type, FilterPart.Date, _info, _criteria, _value, searchDate, _all, _secondaryFacts);
                    }
                    else if ((int)FactsListType.Name == _selectedFactType)
                    {
                        // The name entry searches both description and place: two parameter sets
                        // are built and run together in one filter call.
                        List<PersonFilterParameters> otherFacts = new List<PersonFilterParameters>(2);
                        otherFacts.Add(_presenter.BuildFactFilterParams(_type, FilterPart.Description, _info, _criteria, _value, searchDate, _all, _secondaryFacts));
                        otherFacts.Add(_presenter.BuildFactFilterParams(_type, FilterPart.Place, _info, _criteria, _value, searchDate, _all, _secondaryFacts));
                        _presenter.RunFactFilter(otherFacts);
                    }
                    else if ((int)FactsListType.Sex == _selectedFactType)
                    {
                        _presenter.RunFactFilter(_type, FilterPart.Place, _info, _criteria, _value, searchDate, _all, _secondaryFacts);
                    }
                    else if ((int)FactsListType.AttTitle == _selectedFactType)
                    {
                        _presenter.RunFactFilter(_type, FilterPart.Description, _info, _criteria, _value, searchDate, _all, _secondaryFacts);
                    }
                    else if ((int)FactsListType.Note == _selectedFactType)
                    {
                        _presenter.BuildAllNoteFilter(_criteria, _value, _all);
                    }
                    else if ((int)FactsListType.MediaCount == _selectedFactType)
                    {
                        _presenter.BuildAllMediaFilter(_criteria, _value, _all, FilterPart.Media);
                    }
                    else if ((int)FactsListType.MediaNote == _selectedFactType)
                    {
                        _presenter.BuildAllMediaFilter(_criteria, _value, _all, FilterPart.MediaNote);
                    }
                    else if ((int)FactsListType.MediaNamePath == _selectedFactType)
                    {
                        _presenter.BuildAllMediaFilter(_criteria, _value, _all, FilterPart.MediaInfo);
                    }
                    else if ((int)FactsListType.SourceCitation == _selectedFactType)
                    {
                        _presenter.BuildAllSourceFilter(_criteria, _value, _all, true);
                    }
                    else if ((int)FactsListType.SourceDescription == _selectedFactType)
                    {
                        _presenter.BuildAllSourceFilter(_criteria, _value, _all, false);
                    }
                    else if ((int)FactsListType.ChildStatus == _selectedFactType)
                    {
                        // The count is parsed from the text box; -1 means parsing failed, a
                        // message was shown, and no filter runs.
                        _intValue = ValidateNumber(_value);
                        if (_intValue != -1)
                        {
                            _presenter.BuildAllRelationshipFilter(_criteria, _intValue, FilterPart.SpouseCount);
                        }
                    }
                    else if ((int)FactsListType.Relationship == _selectedFactType)
                    {
                        // These three entries pass the relationship enum value captured in
                        // btnOK_Click, each with its own filter part.
                        _presenter.BuildAllRelationshipFilter(_criteria, _intValue, FilterPart.ChildRelationshipType);
                    }
                    else if ((int)FactsListType.FamilyStatus == _selectedFactType)
                    {
                        _presenter.BuildAllRelationshipFilter(_criteria, _intValue, FilterPart.RelationshipStatus);
                    }
                    else if ((int)FactsListType.MarriedStatus == _selectedFactType)
                    {
                        _presenter.BuildAllRelationshipFilter(_criteria, _intValue, FilterPart.UnionRelationshipType);
                    }
                }
            }
            catch (Exception exp)
            {
                TraceSource trace = new TraceSource("People");
                trace.TraceInformation("Error applying filter: {0}", exp.Message);
            }

        }

        /// <summary>
        /// Parses an integer. On failure it shows a message, puts focus back on the value box,
        /// keeps the dialog open by resetting DialogResult, and returns -1.
        /// </summary>
        private int ValidateNumber(string value)
        {
            int intValue = -1;
            try
            {
                intValue = int.Parse(value);
            }
            catch (Exception)
            {
                string message = string.Format(GlobalStrings.PeopleFilter_InvalidNumber, value);
                string title = GlobalStrings.PeopleFilter_InvalidNumberTitle;
                MessageBox.Show(message, title, MessageBoxButtons.OK);
                intValue = -1;
                txtValue.Focus();
                DialogResult = DialogResult.None;
            }
            return intValue;
        }

        /// <summary>
        /// Parses the typed date. A failed parse, as a null result or a DateParseException, shows
        /// an error, focuses the value box, keeps the dialog open and returns null.
        /// </summary>
        private IDate ValidateSearchDate(string value)
        {
            IDate filterDate = null;
            try
            {
                DateAuthority authority = new DateAuthority();
                // The ParseFailure handler below is empty; failures are detected here through the
                // null result or the exception.
                authority.ParseFailure += new EventHandler<DateParseEventArgs>(authority_ParseFailure);
                filterDate = authority.ParseDate(value);
                string message;
                string title;
                // A range result is not used as is. The user is asked whether to use the range's
                // end date. No returns null and keeps the dialog open; Yes returns the end date
                // and rewrites the text box to show it.
                if (filterDate != null && filterDate is IRange<IDate>)
                {
                    IRange<IDate> range = (IRange<IDate>)filterDate;
                    message = string.Format(GlobalStrings.PeopleFilter_DoubleDate, range.End);
                    title = GlobalStrings.PeopleFilter_InvalidDate_Title;
                    if (DialogResult.No == MessageBox.Show(message, title, MessageBoxButtons.YesNo))
                    {
                        filterDate = null;
                        txtValue.Focus();
                        DialogResult = DialogResult.None;
                    }
                    else
                    {
                        filterDate = range.End;
                        txtValue.Text = filterDate.ToString();
                    }
                }
                else if (filterDate == null)
                {
                    message = string.Format(GlobalStrings.PeopleFilter_InvalidDate, value);
                    title = GlobalStrings.PeopleFilter_InvalidDate_Title;
                    MessageBox.Show(message, title, MessageBoxButtons.OK);
                    filterDate = null;
                    txtValue.Focus();
                    DialogResult = DialogResult.None;
                }
            }
            catch (DateParseException)
            {
                String message = string.Format(GlobalStrings.PeopleFilter_InvalidDate, value);
                String title = GlobalStrings.PeopleFilter_InvalidDate_Title;
                MessageBox.Show(message, title, MessageBoxButtons.OK);
                filterDate = null;
                txtValue.Focus();
                DialogResult = DialogResult.None;
            }
            return filterDate;
        }

        /// <summary>
        /// Empty handler attached to DateAuthority.ParseFailure in ValidateSearchDate.
        /// </summary>
        private void authority_ParseFailure(object sender, DateParseEventArgs e)
        {
        }


        /// <summary>
        /// event handler for the change in value
        /// </summary>
        private void txtValue_TextChanged(object sender, EventArgs e)
        {
            // OK needs a typed value unless the selected criterion needs none. For example, empty
            // text with NotBlank selected leaves OK enabled.
            btnOK.Enabled = txtValue.Text.Length != 0;
            //if the Ok button is still disabled, we still allow the
            //filter to be run for the given criterias
            if (!btnOK.Enabled)
            {
                // A -1 index is replaced by 0 so the paired-list lookup below has a valid index.
                if (cbxFilterCriteria.SelectedIndex == -1)
                {
                    cbxFilterCriteria.SelectedIndex = 0;
                }

                if (_filterCriteriaList[cbxFilterCriteria.SelectedIndex] == FilterCriteria.NotBlank
                || _filterCriteriaList[cbxFilterCriteria.SelectedIndex] == FilterCriteria.Blank
                || _filterCriteriaList[cbxFilterCriteria.SelectedIndex] == FilterCriteria.Exists
                || _filterCriteriaList[cbxFilterCriteria.SelectedIndex] == FilterCriteria.DoesNotExists)
                {
                    btnOK.Enabled = true;
                }

            }
        }
        /// <summary>
        /// Opens the dialog's help topic using the help file path set in the constructor and the
        /// navigator and keyword the designer assigned to the form.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), 
                helpProvider.GetHelpKeyword(this));
        }
        #endregion

        /// <summary>
        /// The presenter is created for this dialog by the Presenter injection, so it is disposed
        /// here along with the designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(_presenter != null)
                    _presenter.Dispose();
                
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
		
		#region Windows Forms Designer generated code
		/// <summary>
		/// Designer-generated layout: each control takes its text, size and help settings from the
		/// form's resources. OK is the accept button and closes with DialogResult.OK, Cancel is the
		/// cancel button, and Vital and All start checked. rbtnVital is checked before its
		/// CheckedChanged handler is attached, so no handler runs then, while _presenter is still
		/// null. The three info entries loaded here are replaced once the presenter is set.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PeopleFilterInOutDialog));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cbxFactTypes = new System.Windows.Forms.ComboBox();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.lblFactType = new System.Windows.Forms.Label();
            this.rbtnVital = new System.Windows.Forms.RadioButton();
            this.lblValue = new System.Windows.Forms.Label();
            this.rbtnFacts = new System.Windows.Forms.RadioButton();
            this.rbtnOther = new System.Windows.Forms.RadioButton();
            this.cbxFilterCriteria = new System.Windows.Forms.ComboBox();
            this.cbxFactTypeInfo = new System.Windows.Forms.ComboBox();
            this.cbxSex = new System.Windows.Forms.ComboBox();
            this.rbtnAll = new System.Windows.Forms.RadioButton();
            this.rbtnAny = new System.Windows.Forms.RadioButton();
            this.panelAllAny = new System.Windows.Forms.Panel();
            this.panelFacts = new System.Windows.Forms.Panel();
            this.cbxRelUnionNature = new System.Windows.Forms.ComboBox();
            this.cbxRelChildNature = new System.Windows.Forms.ComboBox();
            this.cbxRelStatus = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.cbxSecondaryFacts = new System.Windows.Forms.CheckBox();
            this.panelAllAny.SuspendLayout();
            this.panelFacts.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.helpProvider.SetHelpKeyword(this.btnOK, resources.GetString("btnOK.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnOK, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnOK.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnOK, resources.GetString("btnOK.HelpString"));
            this.btnOK.Name = "btnOK";
            this.helpProvider.SetShowHelp(this.btnOK, ((bool)(resources.GetObject("btnOK.ShowHelp"))));
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.helpProvider.SetHelpKeyword(this.btnHelp, resources.GetString("btnHelp.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnHelp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnHelp.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnHelp, resources.GetString("btnHelp.HelpString"));
            this.btnHelp.Name = "btnHelp";
            this.helpProvider.SetShowHelp(this.btnHelp, ((bool)(resources.GetObject("btnHelp.ShowHelp"))));
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);

            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.btnCancel, resources.GetString("btnCancel.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnCancel.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnCancel, resources.GetString("btnCancel.HelpString"));
            this.btnCancel.Name = "btnCancel";
            this.helpProvider.SetShowHelp(this.btnCancel, ((bool)(resources.GetObject("btnCancel.ShowHelp"))));
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // cbxFactTypes
            // 
            resources.ApplyResources(this.cbxFactTypes, "cbxFactTypes");
            this.cbxFactTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFactTypes.FormattingEnabled = true;
            this.helpProvider.SetHelpKeyword(this.cbxFactTypes, resources.GetString("cbxFactTypes.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.cbxFactTypes, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("cbxFactTypes.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.cbxFactTypes, resources.GetString("cbxFactTypes.HelpString"));
            this.cbxFactTypes.Name = "cbxFactTypes";
            this.helpProvider.SetShowHelp(this.cbxFactTypes, ((bool)(resources.GetObject("cbxFactTypes.ShowHelp"))));
            this.cbxFactTypes.SelectedIndexChanged += new System.EventHandler(this.cbxFactType_SelectedIndexChanged);
            // 
            // txtValue
            // 
            resources.ApplyResources(this.txtValue, "txtValue");
            this.helpProvider.SetHelpKeyword(this.txtValue, resources.GetString("txtValue.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.txtValue, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("txtValue.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.txtValue, resources.GetString("txtValue.HelpString"));
            this.txtValue.Name = "txtValue";
            this.helpProvider.SetShowHelp(this.txtValue, ((bool)(resources.GetObject("txtValue.ShowHelp"))));
            this.txtValue.TextChanged += new System.EventHandler(this.txtValue_TextChanged);
            // 
            // lblFactType
            // 
            resources.ApplyResources(this.lblFactType, "lblFactType");
            this.helpProvider.SetHelpKeyword(this.lblFactType, resources.GetString("lblFactType.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lblFactType, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblFactType.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lblFactType, resources.GetString("lblFactType.HelpString"));
            this.lblFactType.Name = "lblFactType";
            this.helpProvider.SetShowHelp(this.lblFactType, ((bool)(resources.GetObject("lblFactType.ShowHelp"))));

            // 
            // rbtnVital
            // 
            resources.ApplyResources(this.rbtnVital, "rbtnVital");
            this.rbtnVital.Checked = true;
            this.helpProvider.SetHelpKeyword(this.rbtnVital, resources.GetString("rbtnVital.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.rbtnVital, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rbtnVital.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.rbtnVital, resources.GetString("rbtnVital.HelpString"));
            this.rbtnVital.Name = "rbtnVital";
            this.helpProvider.SetShowHelp(this.rbtnVital, ((bool)(resources.GetObject("rbtnVital.ShowHelp"))));
            this.rbtnVital.TabStop = true;
            this.rbtnVital.UseVisualStyleBackColor = true;
            this.rbtnVital.CheckedChanged += new System.EventHandler(this.rbtnVital_CheckedChanged);
            // 
            // lblValue
            // 
            resources.ApplyResources(this.lblValue, "lblValue");
            this.helpProvider.SetHelpKeyword(this.lblValue, resources.GetString("lblValue.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lblValue, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblValue.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lblValue, resources.GetString("lblValue.HelpString"));
            this.lblValue.Name = "lblValue";
            this.helpProvider.SetShowHelp(this.lblValue, ((bool)(resources.GetObject("lblValue.ShowHelp"))));
            // 
            // rbtnFacts
            // 
            resources.ApplyResources(this.rbtnFacts, "rbtnFacts");
            this.helpProvider.SetHelpKeyword(this.rbtnFacts, resources.GetString("rbtnFacts.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.rbtnFacts, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rbtnFacts.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.rbtnFacts, resources.GetString("rbtnFacts.HelpString"));
            this.rbtnFacts.Name = "rbtnFacts";
            this.helpProvider.SetShowHelp(this.rbtnFacts, ((bool)(resources.GetObject("rbtnFacts.ShowHelp"))));
            this.rbtnFacts.UseVisualStyleBackColor = true;
            this.rbtnFacts.CheckedChanged += new System.EventHandler(this.rbtnFacts_CheckedChanged);
            // 
            // rbtnOther
            // 
            resources.ApplyResources(this.rbtnOther, "rbtnOther");
            this.helpProvider.SetHelpKeyword(this.rbtnOther, resources.GetString("rbtnOther.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.rbtnOther, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rbtnOther.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.rbtnOther, resources.GetString("rbtnOther.HelpString"));
            this.rbtnOther.Name = "rbtnOther";
            this.helpProvider.SetShowHelp(this.rbtnOther, ((bool)(resources.GetObject("rbtnOther.ShowHelp"))));
            this.rbtnOther.UseVisualStyleBackColor = true;
            this.rbtnOther.CheckedChanged += new System.EventHandler(this.rbtnOther_CheckedChanged);
            // 
            // cbxFilterCriteria
            // 
            resources.ApplyResources(this.cbxFilterCriteria, "cbxFilterCriteria");
            this.cbxFilterCriteria.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFilterCriteria.FormattingEnabled = true;
            this.helpProvider.SetHelpKeyword(this.cbxFilterCriteria, resources.GetString("cbxFilterCriteria.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.cbxFilterCriteria, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("cbxFilterCriteria.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.cbxFilterCriteria, resources.GetString("cbxFilterCriteria.HelpString"));
            this.cbxFilterCriteria.Name = "cbxFilterCriteria";
            this.helpProvider.SetShowHelp(this.cbxFilterCriteria, ((bool)(resources.GetObject("cbxFilterCriteria.ShowHelp"))));
            this.cbxFilterCriteria.SelectedIndexChanged += new System.EventHandler(this.cbxFilterCriteria_SelectedIndexChanged);
            // 
            // cbxFactTypeInfo
            // 
            resources.ApplyResources(this.cbxFactTypeInfo, "cbxFactTypeInfo");
            this.cbxFactTypeInfo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFactTypeInfo.FormattingEnabled = true;
            this.helpProvider.SetHelpKeyword(this.cbxFactTypeInfo, resources.GetString("cbxFactTypeInfo.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.cbxFactTypeInfo, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("cbxFactTypeInfo.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.cbxFactTypeInfo, resources.GetString("cbxFactTypeInfo.HelpString"));
            this.cbxFactTypeInfo.Items.AddRange(new object[] {
            resources.GetString("cbxFactTypeInfo.Items"),
            resources.GetString("cbxFactTypeInfo.Items1"),
            resources.GetString("cbxFactTypeInfo.Items2")});
            this.cbxFactTypeInfo.Name = "cbxFactTypeInfo";
            this.helpProvider.SetShowHelp(this.cbxFactTypeInfo, ((bool)(resources.GetObject("cbxFactTypeInfo.ShowHelp"))));
            this.cbxFactTypeInfo.SelectedIndexChanged += new System.EventHandler(this.cbxFactTypeInfo_SelectedIndexChanged);
            // 
            // cbxSex
            // 
            resources.ApplyResources(this.cbxSex, "cbxSex");
            this.cbxSex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSex.FormattingEnabled = true;
            this.helpProvider.SetHelpKeyword(this.cbxSex, resources.GetString("cbxSex.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.cbxSex, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("cbxSex.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.cbxSex, resources.GetString("cbxSex.HelpString"));
            this.cbxSex.Name = "cbxSex";
            this.helpProvider.SetShowHelp(this.cbxSex, ((bool)(resources.GetObject("cbxSex.ShowHelp"))));
            this.cbxSex.SelectedIndexChanged += new System.EventHandler(this.cbxSex_SelectedIndexChanged);
            // 
            // rbtnAll
            // 
            resources.ApplyResources(this.rbtnAll, "rbtnAll");
            this.rbtnAll.Checked = true;
            this.helpProvider.SetHelpKeyword(this.rbtnAll, resources.GetString("rbtnAll.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.rbtnAll, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rbtnAll.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.rbtnAll, resources.GetString("rbtnAll.HelpString"));
            this.rbtnAll.Name = "rbtnAll";
            this.helpProvider.SetShowHelp(this.rbtnAll, ((bool)(resources.GetObject("rbtnAll.ShowHelp"))));
            this.rbtnAll.TabStop = true;
            this.rbtnAll.UseVisualStyleBackColor = true;
            // 
            // rbtnAny
            // 
            resources.ApplyResources(this.rbtnAny, "rbtnAny");
            this.helpProvider.SetHelpKeyword(this.rbtnAny, resources.GetString("rbtnAny.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.rbtnAny, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("rbtnAny.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.rbtnAny, resources.GetString("rbtnAny.HelpString"));
            this.rbtnAny.Name = "rbtnAny";
            this.helpProvider.SetShowHelp(this.rbtnAny, ((bool)(resources.GetObject("rbtnAny.ShowHelp"))));
            this.rbtnAny.UseVisualStyleBackColor = true;
            // 
            // panelAllAny
            // 
            resources.ApplyResources(this.panelAllAny, "panelAllAny");
            this.panelAllAny.Controls.Add(this.rbtnAll);
            this.panelAllAny.Controls.Add(this.rbtnAny);
            this.helpProvider.SetHelpKeyword(this.panelAllAny, resources.GetString("panelAllAny.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.panelAllAny, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelAllAny.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.panelAllAny, resources.GetString("panelAllAny.HelpString"));
            this.panelAllAny.Name = "panelAllAny";
            this.helpProvider.SetShowHelp(this.panelAllAny, ((bool)(resources.GetObject("panelAllAny.ShowHelp"))));
            // 
            // panelFacts
            // 
            resources.ApplyResources(this.panelFacts, "panelFacts");
            this.panelFacts.Controls.Add(this.rbtnVital);
            this.panelFacts.Controls.Add(this.rbtnFacts);
            this.panelFacts.Controls.Add(this.rbtnOther);
            this.helpProvider.SetHelpKeyword(this.panelFacts, resources.GetString("panelFacts.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.panelFacts, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelFacts.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.panelFacts, resources.GetString("panelFacts.HelpString"));
            this.panelFacts.Name = "panelFacts";
            this.helpProvider.SetShowHelp(this.panelFacts, ((bool)(resources.GetObject("panelFacts.ShowHelp"))));
            // 
            // cbxRelUnionNature
            // 
            resources.ApplyResources(this.cbxRelUnionNature, "cbxRelUnionNature");
            this.cbxRelUnionNature.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxRelUnionNature.FormattingEnabled = true;
            this.helpProvider.SetHelpKeyword(this.cbxRelUnionNature, resources.GetString("cbxRelUnionNature.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.cbxRelUnionNature, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("cbxRelUnionNature.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.cbxRelUnionNature, resources.GetString("cbxRelUnionNature.HelpString"));
            this.cbxRelUnionNature.Name = "cbxRelUnionNature";
            this.helpProvider.SetShowHelp(this.cbxRelUnionNature, ((bool)(resources.GetObject("cbxRelUnionNature.ShowHelp"))));
            this.cbxRelUnionNature.SelectedIndexChanged += new System.EventHandler(this.cbxRelUnionNature_SelectedIndexChanged);
            // 
            // cbxRelChildNature
            // 
            resources.ApplyResources(this.cbxRelChildNature, "cbxRelChildNature");
            this.cbxRelChildNature.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxRelChildNature.FormattingEnabled = true;
            this.helpProvider.SetHelpKeyword(this.cbxRelChildNature, resources.GetString("cbxRelChildNature.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.cbxRelChildNature, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("cbxRelChildNature.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.cbxRelChildNature, resources.GetString("cbxRelChildNature.HelpString"));
            this.cbxRelChildNature.Name = "cbxRelChildNature";
            this.helpProvider.SetShowHelp(this.cbxRelChildNature, ((bool)(resources.GetObject("cbxRelChildNature.ShowHelp"))));
            this.cbxRelChildNature.SelectedIndexChanged += new System.EventHandler(this.cbxRelChildNature_SelectedIndexChanged);
            // 
            // cbxRelStatus
            // 
            resources.ApplyResources(this.cbxRelStatus, "cbxRelStatus");
            this.cbxRelStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxRelStatus.FormattingEnabled = true;
            this.helpProvider.SetHelpKeyword(this.cbxRelStatus, resources.GetString("cbxRelStatus.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.cbxRelStatus, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("cbxRelStatus.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.cbxRelStatus, resources.GetString("cbxRelStatus.HelpString"));
            this.cbxRelStatus.Name = "cbxRelStatus";
            this.helpProvider.SetShowHelp(this.cbxRelStatus, ((bool)(resources.GetObject("cbxRelStatus.ShowHelp"))));
            this.cbxRelStatus.SelectedIndexChanged += new System.EventHandler(this.cbxRelStatus_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.helpProvider.SetHelpKeyword(this.label1, resources.GetString("label1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.label1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.label1, resources.GetString("label1.HelpString"));
            this.label1.Name = "label1";
            this.helpProvider.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.helpProvider.SetHelpKeyword(this.label2, resources.GetString("label2.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.label2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label2.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.label2, resources.GetString("label2.HelpString"));
            this.label2.Name = "label2";
            this.helpProvider.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
            //
            // helpProvider
            //
            resources.ApplyResources(this.helpProvider, "helpProvider");
            // 
            // cbxSecondaryFacts
            // 
            resources.ApplyResources(this.cbxSecondaryFacts, "cbxSecondaryFacts");
            this.helpProvider.SetHelpKeyword(this.cbxSecondaryFacts, resources.GetString("cbxSecondaryFacts.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.cbxSecondaryFacts, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("cbxSecondaryFacts.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.cbxSecondaryFacts, resources.GetString("cbxSecondaryFacts.HelpString"));
            this.cbxSecondaryFacts.Name = "cbxSecondaryFacts";
            this.helpProvider.SetShowHelp(this.cbxSecondaryFacts, ((bool)(resources.GetObject("cbxSecondaryFacts.ShowHelp"))));
            this.cbxSecondaryFacts.UseVisualStyleBackColor = true;
            // 
            // PeopleFilterInOutDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.cbxSecondaryFacts);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panelFacts);
            this.Controls.Add(this.panelAllAny);
            this.Controls.Add(this.cbxFilterCriteria);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblFactType);
            this.Controls.Add(this.cbxFactTypeInfo);
            this.Controls.Add(this.txtValue);
            this.Controls.Add(this.cbxFactTypes);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.cbxRelStatus);
            this.Controls.Add(this.cbxRelUnionNature);
            this.Controls.Add(this.cbxRelChildNature);
            this.Controls.Add(this.cbxSex);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PeopleFilterInOutDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.panelAllAny.ResumeLayout(false);
            this.panelAllAny.PerformLayout();
            this.panelFacts.ResumeLayout(false);
            this.panelFacts.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

    }
}
