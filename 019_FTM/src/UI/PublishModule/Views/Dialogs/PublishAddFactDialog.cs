using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Views.Dialogs
{
    /// <summary>
    /// add fact dialog
    /// </summary>
    [ToolboxItem (false)]
    public partial class PublishAddFactDialog : Form
    {
        /// <summary>
        /// Set to true only by OK_onClick when at least one item was selected, and to false by
        /// Cancel. Callers read it after the dialog closes.
        /// </summary>
        public bool _addFact;
        private readonly IDataService _dataManager;
        private bool _multiSelect;
        private bool _showGroups;

        /// <summary>
        /// Gets or sets the multi select.
        /// </summary>
        /// <value>The multi select.</value>
        public bool MultiSelect
        {
            // The setter also sets the list's MultiSelect and shows the select-all and
            // unselect-all buttons only when multi-select is on.
            get => this._multiSelect;
            set
            {
                this._multiSelect = value;
                this.lstFacts.MultiSelect = this._multiSelect;
                this.btnSelectAll.Visible = this._multiSelect;
                this.btnUnselectAll.Visible = this._multiSelect;
            }
        }

        /// <summary>
        /// Gets or sets the show groups.
        /// </summary>
        /// <value>The show groups.</value>
        public bool ShowGroups
        {
            get => this._showGroups;
            set
            {
                this._showGroups = value;
                this.lstFacts.ShowGroups = this._showGroups;
            }
        }

        /// <summary>
        /// Filled from the list's selected items on OK. Each entry is the IncludedItemOptions
        /// stored in that item's Tag.
        /// </summary>
        public List<IncludedItemOptions> selectedItems = new List<IncludedItemOptions>();

        /// <summary>
        /// Construct the dialog from the fact types of the data manager.
        /// </summary>
        /// <param name="dataManager">The data manager that supplies the fact types.</param>
        public PublishAddFactDialog(IDataService dataManager, bool includeCustomItems, bool isForReport)
        {
            InitializeComponent();

            this._dataManager = dataManager;
            this.lstFacts.Items.Clear();
            this.lstFacts.Groups.Add("Person", GlobalStrings.FactTypePerson);
            this.lstFacts.Groups.Add("Shared", GlobalStrings.FactTypeShared);

            ListViewItem item;
            // Only fact types flagged IsSpoken are listed. Each list item carries its own
            // IncludedItemOptions in Tag, which OK_onClick returns.
            foreach (IFactType factType in this._dataManager.FactTypes.FindAll(FactTypeInfo.IsSpoken))
            {
                IncludedItemOptions iio = new IncludedItemOptions(factType);
                item = this.lstFacts.Items.Add(factType.ToString());
                // This is a flag test on the Info bitmask, so shared fact types get the shared
                // label in the second column.
                if (0 != (factType.Info & FactTypeInfo.SharedFact))
                {
                    item.SubItems.Add(GlobalStrings.FactTypeShared);
                    item.Group = this.lstFacts.Groups["Shared"];
                }
                else
                {
                    item.SubItems.Add("");
                    item.Group = this.lstFacts.Groups["Individual"];
                }
                item.Tag = iio;
            }
            // Charts get the chart custom items and reports get the report custom items. When
            // includeCustomItems is false, only fact types are listed.
            if (includeCustomItems && !isForReport)
            {
                AddChartCustomItems();
            }
            else if (includeCustomItems)
            {
                AddReportCustomItems();
            }

            // The designer sets Sorting to Ascending, so index 0 is the first name in sort order.
            // This line needs at least one item in the list.
            this.lstFacts.Items[0].Selected = true;
            // Sizes the fact column once at construction.
            this.lstFacts_SizeChanged(this, null);

            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        /// <summary>
        /// Service the context help.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The base class handles the key first. F1 then always opens help and is reported as
            // handled.
            bool handled = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1)            
            {
                this.buttonHelp_Click(null, null);
                handled = true;
            }

            return handled;
        }

        /// <summary>
        /// Adds the fixed report-only custom items. Each has IsCustom set and a CustomType that
        /// tells the consumer which item it is.
        /// </summary>
        private void AddReportCustomItems()
        {
            ListViewItem customItemSpouse = this.lstFacts.Items.Add(GlobalStrings.SpouseName);
            customItemSpouse.SubItems.Add(GlobalStrings.FactTypeCustom);
            var tag = new IncludedItemOptions();
            tag.IsCustom = true;
            tag.CustomType = CustomItemTypes.IncSpouseName;
            customItemSpouse.Tag = tag;

            ListViewItem customItemNameOfFather = this.lstFacts.Items.Add(GlobalStrings.FatherName);
            customItemNameOfFather.SubItems.Add(GlobalStrings.FactTypeCustom);
            tag = new IncludedItemOptions();
            tag.IsCustom = true;
            tag.CustomType = CustomItemTypes.IncFatherName;
            customItemNameOfFather.Tag = tag;

            ListViewItem customItemNameOfMother = this.lstFacts.Items.Add(GlobalStrings.MotherName);
            customItemNameOfMother.SubItems.Add(GlobalStrings.FactTypeCustom);
            tag = new IncludedItemOptions();
            tag.IsCustom = true;
            tag.CustomType = CustomItemTypes.IncMotherName;
            customItemNameOfMother.Tag = tag;

            var customItemNumberOfChildren = this.lstFacts.Items.Add(GlobalStrings.NumberOfChildren);
            customItemNumberOfChildren.SubItems.Add(GlobalStrings.FactTypeCustom);
            tag = new IncludedItemOptions();
            tag.IsCustom = true;
            tag.CustomType = CustomItemTypes.IncNumberOfChildren;
            customItemNumberOfChildren.Tag = tag;

            var customItemAgeAtDeath = this.lstFacts.Items.Add(GlobalStrings.AgeAtDeath);
            customItemAgeAtDeath.SubItems.Add(GlobalStrings.FactTypeCustom);
            tag = new IncludedItemOptions();
            tag.IsCustom = true;
            tag.CustomType = CustomItemTypes.IncAgeAtDeath;
            customItemAgeAtDeath.Tag = tag;

            var customItemAgeAtMarriage = this.lstFacts.Items.Add(GlobalStrings.AgeAtFirstMarriage);
            customItemAgeAtMarriage.SubItems.Add(GlobalStrings.FactTypeCustom);
            tag = new IncludedItemOptions();
            tag.IsCustom = true;
            tag.CustomType = CustomItemTypes.IncAgeAtFirstMarriage;
            customItemAgeAtMarriage.Tag = tag;

            var customItemAgeAtFirstChildBirth = this.lstFacts.Items.Add(GlobalStrings.AgeAtBirthOfFirstChild);
            customItemAgeAtFirstChildBirth.SubItems.Add(GlobalStrings.FactTypeCustom);
            tag = new IncludedItemOptions();
            tag.IsCustom = true;
            tag.CustomType = CustomItemTypes.IncAgeAtBirthOfFirstChild;
            customItemAgeAtFirstChildBirth.Tag = tag;

            var customItemAgeAtLastChildBirth = this.lstFacts.Items.Add(GlobalStrings.AgeAtBirthOfLastChild);
            customItemAgeAtLastChildBirth.SubItems.Add(GlobalStrings.FactTypeCustom);
            tag = new IncludedItemOptions();
            tag.IsCustom = true;
            tag.CustomType = CustomItemTypes.IncAgeAtBirthOfLastChild;
            customItemAgeAtLastChildBirth.Tag = tag;

            ListViewItem customItemSpousesParentsNames = this.lstFacts.Items.Add(GlobalStrings.SpousesParentsNames);
            customItemSpousesParentsNames.SubItems.Add(GlobalStrings.FactTypeCustom);
            tag = new IncludedItemOptions();
            tag.IsCustom = true;
            tag.CustomType = CustomItemTypes.IncSpousesParentsNames;
            customItemSpousesParentsNames.Tag = tag;
        }

        /// <summary>
        /// Adds the chart-only custom items: divider, blank line, life span, and an ordinance
        /// status item.
        /// </summary>
        private void AddChartCustomItems()
        {
            ListViewItem customItemDivider = this.lstFacts.Items.Add(GlobalStrings.Divider);
            customItemDivider.SubItems.Add(GlobalStrings.FactTypeCustom);
            var tag = new IncludedItemOptions();
            tag.IsCustom = true;
            tag.CustomType = CustomItemTypes.Divider;
            customItemDivider.Tag = tag;

            ListViewItem customItemBlankLine = this.lstFacts.Items.Add(GlobalStrings.BlankLine);
            customItemBlankLine.SubItems.Add(GlobalStrings.FactTypeCustom);
            tag = new IncludedItemOptions();
            tag.IsCustom = true;
            tag.CustomType = CustomItemTypes.BlankLine;
            customItemBlankLine.Tag = tag;

            ListViewItem customItemLifespan = this.lstFacts.Items.Add(GlobalStrings.LifeSpan);
            customItemLifespan.SubItems.Add(GlobalStrings.FactTypeCustom);
            tag = new IncludedItemOptions();
            tag.IsCustom = true;
            tag.CustomType = CustomItemTypes.LifeSpan;
            customItemLifespan.Tag = tag;

            // The ordinance status item is offered only when LDS support is turned on in settings.
            if (FTM.Shared.Settings.Default.LDSSupport)
            {
                ListViewItem customItemStatus = this.lstFacts.Items.Add(GlobalStrings.LDSOrdinanceStatus);
                customItemStatus.SubItems.Add(GlobalStrings.FactTypeCustom);
                tag = new IncludedItemOptions();
                tag.IsCustom = true;
                tag.CustomType = CustomItemTypes.LDSOrdinanceStatus;
                customItemStatus.Tag = tag;
            }
        }

        /// <summary>
        /// Gets the list view.
        /// </summary>
        /// <value>The list view.</value>
        protected ListView ListView => this.lstFacts;

        private void ValueChanged()
        {
        }

        private void OK_onClick(object sender, EventArgs e)
        {
            // The list is cleared first so that pressing OK more than once does not add the same
            // selections twice.
            this.selectedItems.Clear();
            foreach (ListViewItem listItem in this.lstFacts.SelectedItems)
            {
                this.selectedItems.Add(listItem.Tag as IncludedItemOptions);
            }
            // When nothing is selected, _addFact keeps its current value. The button's designer
            // DialogResult of OK still closes the form.
            if (0 < this.selectedItems.Count)
            {
                this._addFact = true;
            }

            this.Close();
        }

        private void Cancel_onClick(object sender, EventArgs e)
        {
            this._addFact = false;
            this.Close();
        }

        private void lstFacts_DoubleClick(object sender, EventArgs e)
        {
            // A double-click has no button DialogResult, so OK is set here before running the same
            // path as the OK button.
            this.DialogResult = DialogResult.OK;
            this.OK_onClick(null, null);
        }

        private void lstFacts_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void lstFacts_SizeChanged(object sender, EventArgs e)
        {
            // Fills the remaining width. Example: list 400, shared column 100, scroll bar 17 gives
            // 400 - 100 - 17 - 4 = 279.
            this.colFacts.Width = this.lstFacts.Width - this.colShared.Width - SystemInformation.VerticalScrollBarWidth - 4;
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(this.helpProvider.HelpNamespace, this.helpProvider.GetHelpNavigator(this), this.helpProvider.GetHelpKeyword(this));
        }

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            this.lstFacts.Select();
            // The select-all button is visible only when MultiSelect is on, so this loop selects
            // every item only in that mode.
            foreach(object facts in this.lstFacts.Items)
            {
                (facts as ListViewItem).Selected = true;
            }
        }

        private void btnUnselectAll_Click(object sender, EventArgs e)
        {
            this.lstFacts.Select();
            foreach (object facts in this.lstFacts.Items)
            {
                (facts as ListViewItem).Selected = false;
            }
        }
    }
}
