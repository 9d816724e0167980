/*
 * Lets the user edit, on a working clone of an ItemsToIncludeOptions object, which facts and
 * custom items a chart or report includes, their order, sort fields, and the note, source and
 * numbering options. The constructor clones the caller's options into _tempOptions and fills every
 * control from that clone while _initializing makes the change handlers return early. Afterwards
 * each handler writes one control's value into the clone and calls CheckDirtyStatus, which
 * compares the clone with the original and enables OK only when something differs. Add, delete,
 * move and per-item option edits change IncludedItemsList first; LoadFactListBox then rebuilds the
 * list view from it and UpdateSortControls rebinds the sort combo boxes. Optional delegates
 * supplied by the caller decide whether an item may be moved, modified or deleted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Data;
using Place = TaldaTor.Shared.Place;

namespace FTM.UI.PublishModule.Views.Dialogs
{
    /// <summary>
    /// Dialog for choosing the items to include in a chart or report.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ItemsToIncludeDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Original options passed to the constructor. CheckDirtyStatus compares the working copy
        /// against it, and the number text boxes fall back to its values when their text cannot be
        /// parsed.
        /// </summary>
        private ItemsToIncludeOptions _options;
        /// <summary>
        /// Data service whose FactTypes collection turns an item's FactTypeID into a fact type for
        /// labels, grouping, sort lists and the options dialogs.
        /// </summary>
        private IDataService _dbManager;
        /// <summary>
        /// Result of the last CheckDirtyStatus call; together with _factOptionsChanged it decides
        /// whether OK closes the dialog.
        /// </summary>
        private bool _dataChanged;
        /// <summary>
        /// True only while the constructor runs InitializeControls. Assigning Checked, Text or
        /// SelectedIndex there raises the change handlers, and each handler checks this flag so it
        /// neither writes back into _tempOptions nor recomputes the dirty state.
        /// </summary>
        private bool _initializing;
        /// <summary>
        /// Set once a per-item options dialog returns OK and not cleared again in this class, so OK
        /// keeps closing the dialog after such an edit.
        /// </summary>
        private bool _factOptionsChanged;
        private bool includeSorting = false;
        private bool includeSpecifiedOrder = false;
        /// <summary>
        /// Working copy that every edit goes to. The constructor replaces this initial instance
        /// with a clone of the caller's options, and the Options property returns it.
        /// </summary>
        private ItemsToIncludeOptions _tempOptions = new ItemsToIncludeOptions();
        /// <summary>
        /// Included item that the options button acts on. It is set by the list selection handler,
        /// by Add, and again after an options dialog replaces the entry.
        /// </summary>
        private IncludedItemOptions _selectedItem = null;
        private bool _isForChart = false;
        private bool _isForReport = false;
        /// <summary>
        /// Passed to FactOptionsDialog.AllowLabelFormatting each time that dialog is opened.
        /// </summary>
        private bool _allLabelFormatting = false;
        private FactLabelCase _caseOptions;
        /// <summary>
        /// Passed as the last constructor argument to FactOptionsDialog, so a change takes effect
        /// the next time that dialog opens.
        /// </summary>
        private bool _allowDatePlaceDescInFactOptions = true;
        /// <summary>
        /// Mirrors the list view's ShowGroups flag, which the designer starts as false.
        /// </summary>
        private bool _showGroups;

        /// <summary>
        /// Used only to parse the localized sample date placed in the preview fact given to
        /// FactOptionsDialog.
        /// </summary>
        DateAuthority _da = new DateAuthority();	// hack -- need to remove use of this entirely in time especially now that da is passed to factoptions.

        //
        // properties

        public bool EnableBlankFacts
        {
            // Write-only; it changes whether the blank-facts checkbox can be clicked and leaves
            // its checked state and the option value as they are.
            set
            {
                checkBoxIncludeBlank.Enabled = value;
            }
        }
        /// <summary>
        /// Write-only flag stored for the next FactOptionsDialog; nothing on this form changes when
        /// it is set.
        /// </summary>
        public bool EnableDatePlaceDescriptionFactOptions
        {
            set
            {
                _allowDatePlaceDescInFactOptions = value;
            }
        }
        
        /// <summary>
        /// Defaults to true, so custom items are listed unless a caller turns them off.
        /// </summary>
        private bool _includeCustomItems = true;
        public bool IncludeCustomItems
        {
            get
            {
                return _includeCustomItems;
            }
            set
            {
                _includeCustomItems = value;
                // Reloading with custom items excluded also deletes them from the working list:
                // LoadFactListBox puts each custom entry in its not-found list and removes it. For
                // example [Birth, AgeAtDeath] becomes [Birth], and CheckDirtyStatus will later see
                // a different count.
                LoadFactListBox(0);
            }
        }

        /// <summary>
        /// Backing fields for the Allow* and *Only properties; each setter also updates the
        /// matching group box or control.
        /// </summary>
        private bool _allowNotes;
        private bool _preferredFactsOnly = true;
        private bool _endnotesOnly = true;
        private bool _allowIndividualNumbering = true;
        private bool _allowFactOptions = true;
        private bool _allowSources = true;

        public bool AllLabelFormatting
        {
            get
            {
                return _allLabelFormatting;
            }
            set
            {
                _allLabelFormatting = value;
            }
        }
        public FactLabelCase LabelCaseOptions
        {
            get
            {
                return _caseOptions;
            }
            set
            {
                _caseOptions = value;
            }
        }
        /// <summary>
        /// When preferred-only is true the checkbox is disabled but keeps whatever checked value it
        /// had, so FactsIncludeOnlyPreferred keeps its current value.
        /// </summary>
        public bool PreferredFactsOnly
        {
            get
            {
                return _preferredFactsOnly;
            }
            set
            {
                _preferredFactsOnly = value;
                checkBoxIncludePreferred.Enabled = !_preferredFactsOnly;
            }
        }
        /// <summary>
        /// Only endnotes are allowed when true: the footnote radio is disabled and the endnote
        /// radio is checked.
        /// </summary>
        public bool EndnotesOnly
        {
            get
            {
                return _endnotesOnly;
            }
            set
            {
                _endnotesOnly = value;
                radioButtonSourcesAsFootnotes.Enabled = !_endnotesOnly;
                // These assignments raise the radio buttons' CheckedChanged handlers. Outside
                // construction _initializing is false, so the endnote handler stores
                // IncludeSourceAs.Endnote in _tempOptions and reruns CheckDirtyStatus.
                radioButtonSourcesAsFootnotes.Checked = !_endnotesOnly;
                radioButtonSourcesAsEndnotes.Checked = _endnotesOnly;
            }
        }
        public bool ShowGroups
        {
            get
            {
                return _showGroups;
            }
            set
            {
                _showGroups = value;
                // Groups are only drawn when this is true; LoadFactListBox assigns each item's
                // group either way.
                listViewIncludedItems.ShowGroups = _showGroups;
            }
        }
        public bool AllowIndividualNumbering
        {
            get
            {
                return _allowIndividualNumbering;
            }
            set
            {
                _allowIndividualNumbering = value;
                // Visible and Enabled both follow the value. Setting it to true after construction
                // also re-enables the group that EnableControls disabled for family group sheets.
                groupBoxIndividualNumbers.Visible = value;
                groupBoxIndividualNumbers.Enabled = value;
            }
        }
        public bool AllowFactOptions
        {
            get
            {
                return _allowFactOptions;
            }
            set
            {
                _allowFactOptions = value;
                // Hides and disables the preferred, private, blank, short place name and specified
                // order checkboxes together.
                groupBoxFactOptions.Visible = value;
                groupBoxFactOptions.Enabled = value;
            }
        }
        public bool AllowNotes
        {
            get
            {
                return _allowNotes;
            }
            set
            {
                _allowNotes = value;
                // Hides and disables all five note checkboxes together.
                groupBoxNotes.Visible = value;
                groupBoxNotes.Enabled = value;
            }
        }
        public bool AllowSources
        {
            get
            {
                return _allowSources;
            }
            set
            {
                _allowSources = value;
                // Hides and disables the include-sources checkbox and both footnote/endnote radios
                // together.
                groupBoxSources.Visible = value;
                groupBoxSources.Enabled = value;
            }
        }

        /// <summary>
        /// Returns the working copy, not _options, so after OK a caller reads the edited values
        /// here. The setter replaces the working copy without reloading any control or the list
        /// view.
        /// </summary>
        public ItemsToIncludeOptions Options
        {
            get
            {
                return _tempOptions;
            }
            set
            {
                _tempOptions = value;
            }

        }

        /// <summary>
        /// Optional move check. A null delegate allows every move; otherwise both move buttons swap
        /// items only when it returns true.
        /// </summary>
        private CanMoveIncludedItem canMoveItem;
        public CanMoveIncludedItem CanMoveHandler
        {
            get
            {
                return canMoveItem;
            }
            set
            {
                canMoveItem = value;
            }
        }

        /// <summary>
        /// Supplied by the constructor and called without a null test in the selection handler
        /// whenever exactly one item is selected, so callers pass non-null delegates.
        /// </summary>
        private CanModifyIncludedItem canModifyItem;
        private CanDeleteIncludedItem canDeleteItem;

        //
        // properties
        public bool IsForReport
        {
            // Write-only. It makes the Add dialog report-specific, switches duplicate checking for
            // custom items, and runs SetupForReports on the name options dialog.
            set
            {
                _isForReport = value;
            }
        }
        /// <summary>
        /// Write-only. Setting it, true or false, disables the preferred checkbox and enables the
        /// private and blank checkboxes.
        /// </summary>
        public bool IsForChart
        {
            set
            {
                _isForChart = value;

                // disable some options if the Options is for a Chart because charts have limited formatting options
                // always turn off include preferred if it's a chart, charts don't have first/last
                checkBoxIncludePreferred.Enabled = false;

                // We used to not allow this for charts, but we like it because it allows you to resize the facts.
                checkBoxIncludePrivate.Enabled = true;

                // probably better to leave this one alone, dates are whiteboard dates
                checkBoxIncludeBlank.Enabled = true;
            }
        }
        /// <summary>
        /// Only a true value shows the sort controls; setting false later leaves them as they are.
        /// </summary>
        public bool IncludeSorting
        {
            set
            {
                includeSorting = value;
                if (includeSorting) { EnableSorting(); };
            }
        }
        /// <summary>
        /// Shows or hides the specified-order checkbox; its checked state still comes from
        /// FactsUseSpecifiedOrder.
        /// </summary>
        public bool IncludeSpecifiedOrder
        {
            set
            {
                includeSpecifiedOrder = value;
                this.checkBoxUseSpecifiedOrder.Visible = includeSpecifiedOrder;
            }
        }

        /// <summary>
        /// Shows every sort control and shortens the included-items group box to 264 pixels, which
        /// leaves room for the sort group below it.
        /// </summary>
        private void EnableSorting()
        {
            this.groupBoxSort.Visible = true;
            this.labelPrimary.Visible = true;
            this.labelSecondary.Visible = true;
            this.comboBoxPrimaryFactProperty.Visible = true;
            this.comboBoxPrimarySortFactType.Visible = true;
            this.comboBoxSecondaryFactProperty.Visible = true;
            this.comboBoxSecondarySortFactType.Visible = true;
            this.buttonPrimarySortDirection.Visible = true;
            this.buttonSecondarySortDirection.Visible = true;
            this.groupBoxIncludedFacts.Height = 264;
        }

        #region Constructors and Destructors
        /// <summary>
        /// constructor
        /// </summary>
        public ItemsToIncludeDialog(
            ItemsToIncludeOptions options,
            IDataService dbManager,
            CanModifyIncludedItem canModifyItem,
            CanDeleteIncludedItem canDeleteIncludedItem)
        {

            // Controls must exist before anything below assigns them. The designer's default
            // checked states are overwritten right away by InitializeControls.
            InitializeComponent();

            _dbManager = dbManager;
            _options = options;
            // Every edit goes to this clone; _options stays as the baseline for dirty checking and
            // for restoring the number fields.
            _tempOptions = (ItemsToIncludeOptions)options.Clone();

            // InitializeControls assigns control values that raise change handlers; the flag makes
            // those handlers return early, so the clone is not rewritten from half-initialized
            // controls.
            _initializing = true;
            // init lists, etc
            this.InitializeControls();
            _initializing = false;

            this.buttonAdd.Image = FTM.Shared.GlobalResources.tb_add;
            this.buttonDelete.Image = FTM.Shared.GlobalResources.tb_delete;
            this.buttonMoveUp.Image = FTM.Shared.GlobalResources.arrow_up;
            this.buttonMoveDown.Image = FTM.Shared.GlobalResources.arrow_down;
            helpProvider.HelpNamespace = FTM.Shared.Utils.GetHelpFilePath();

            // Sizes the single column to the list width minus a vertical scrollbar and 4 pixels,
            // so names fill the row without a horizontal scrollbar; for example a 200-pixel list
            // with a 17-pixel scrollbar gives a 179-pixel column.
            columnHeaderFactName.Width = listViewIncludedItems.Width - System.Windows.Forms.SystemInformation.VerticalScrollBarWidth - 4;

            // Kept for the selection handler, which asks them whether the single selected item may
            // be modified or deleted.
            this.canModifyItem = canModifyItem;
            canDeleteItem = canDeleteIncludedItem;
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Override ProcessCmdkey to handle the F1 key
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The base class runs first. F1 then always opens help and reports the key as handled,
            // whatever the base returned.
            bool retVal = base.ProcessCmdKey(ref msg, keyData);

            if (keyData == Keys.F1)
            {
                this.buttonHelp_Click(null, null);
                retVal = true;
            }
            return retVal;
        }
        #endregion

        #region Event Methods
        /// <summary>
        /// InitializeControls
        /// </summary>
        private void InitializeControls()
        {
            // Loads the list view from the working list, which also prunes entries that cannot be
            // shown, and then selects and focuses the first row.
            LoadFactListBox(0);

            // select the first one
            if (listViewIncludedItems.Items.Count > 0)
            {
                listViewIncludedItems.Items[0].Selected = true;
                listViewIncludedItems.Items[0].Focused = true;
                listViewIncludedItems.Items[0].EnsureVisible();
                listViewIncludedItems.Focus();
            }

            // initialize checkboxes, etc
            this.checkBoxIncludePreferred.Checked = _tempOptions.FactsIncludeOnlyPreferred;
            // Copies every option from the clone into its control; the matching handlers ignore
            // these assignments because _initializing is true.
            this.checkBoxIncludePrivate.Checked = _tempOptions.FactsIncludePrivateFacts;
            this.checkBoxIncludeBlank.Checked = _tempOptions.FactsIncludeBlankFacts;
            this.checkBoxUseShortPlaceName.Checked = _tempOptions.FactsUseShortPlaceName;
            this.checkBoxUseSpecifiedOrder.Checked = _tempOptions.FactsUseSpecifiedOrder;

            this.checkBoxIncludePersonNotes.Checked = _tempOptions.NotesPersonInclude;
            this.checkBoxIncludeResearchNotes.Checked = _tempOptions.NotesResearchInclude;
            this.checkBoxIncludeFactNotes.Checked = _tempOptions.NotesFactInclude;
            this.checkBoxIncludePrivateNotes.Checked = _tempOptions.NotesPrivateInclude;
            this.checkBoxIncludeRelationshipNotes.Checked = _tempOptions.NotesRelationshipInclude;

            this.checkBoxIncludeSources.Checked = _tempOptions.CitationsInclude;
            // Any value other than Footnote is shown as endnotes.
            if (_tempOptions.IncludeSourceAs == IncludeSourceAs.Footnote)
                radioButtonSourcesAsFootnotes.Checked = true;
            else
                radioButtonSourcesAsEndnotes.Checked = true;

            this.checkBoxPrintNumber.Checked = _tempOptions.PrintIndNumber;
            this.textBoxPersonNumber.Text = _tempOptions.IndNumberStartNumber.ToString();
            this.textBoxChartNumber.Text = _tempOptions.IndNumberStartChartNumber.ToString();

            // LoadFactListBox finds groups by these keys: Individual, Shared and Custom.
            listViewIncludedItems.Groups.Clear();
            listViewIncludedItems.Groups.Add("Individual", GlobalStrings.FactTypePerson);
            listViewIncludedItems.Groups.Add("Shared", GlobalStrings.FactTypeShared);
            listViewIncludedItems.Groups.Add("Custom", GlobalStrings.FactTypeCustom);

            // Runs after the checkboxes are set, so the family group sheet case can override the
            // number group's enabled state.
            EnableControls(_tempOptions.ChartReportType);

            // Sort controls come last because they are built from the list as pruned by
            // LoadFactListBox.
            InitSortControls();
        }

        private void InitSortControls()
        {
            // Collects the fact type of every included item with a valid FactTypeID; entries whose
            // ID is not valid add nothing to the sort choices.
            List<IFactType> factTypes = new List<IFactType>(_tempOptions.IncludedItemsList.Count);

            // Fill the fact type combo box (a list of all the fact types they're using) and select the current value.
            foreach (IncludedItemOptions item in _tempOptions.IncludedItemsList)
            {
                if (item.FactTypeID.IsValid)
                {
                    factTypes.Add(_dbManager.FactTypes.Get(item.FactTypeID));
                }
            }
            // Each combo box gets its own FactTypeList, because WinForms keeps two controls bound
            // to the same list object on one shared current position, and the primary and
            // secondary selections must differ.
            comboBoxPrimarySortFactType.DataSource = new FactTypeList(factTypes);
            comboBoxSecondarySortFactType.DataSource = new FactTypeList(factTypes);
            comboBoxPrimarySortFactType.DisplayMember = "FactTypeName";
            comboBoxSecondarySortFactType.DisplayMember = "FactTypeName";

            // Initialize Sort field direction buttons.
            this.buttonPrimarySortDirection.Image = _tempOptions.PrimarySortField.SortDirection == SortDirection.Ascending ? GlobalResources.arrow_up : GlobalResources.arrow_down;
            var toolTipText = _tempOptions.PrimarySortField.SortDirection == SortDirection.Ascending ? Properties.Resources.SortAscending : Properties.Resources.SortDescending;
            this.toolTip1.SetToolTip(this.buttonPrimarySortDirection, toolTipText);
            this.buttonSecondarySortDirection.Image = _tempOptions.SecondarySortField.SortDirection == SortDirection.Ascending ? GlobalResources.arrow_up : GlobalResources.arrow_down;
            toolTipText = _tempOptions.SecondarySortField.SortDirection == SortDirection.Ascending ? GlobalStrings.SortAscending : GlobalStrings.SortDescending;
            this.toolTip1.SetToolTip(this.buttonSecondarySortDirection, toolTipText);

            // Initialize Sort fact type combo boxes.
            this.comboBoxPrimarySortFactType.SelectedIndex = (this.comboBoxPrimarySortFactType.DataSource as FactTypeList).IndexOfItemWithFactType(_tempOptions.PrimarySortField.SortFieldFactTypeId);
            this.HandleSortTypeChanged(this.comboBoxPrimarySortFactType, this.comboBoxPrimaryFactProperty);
            this.comboBoxSecondarySortFactType.SelectedIndex = (this.comboBoxSecondarySortFactType.DataSource as FactTypeList).IndexOfItemWithFactType(_tempOptions.SecondarySortField.SortFieldFactTypeId);
            this.HandleSortTypeChanged(this.comboBoxSecondarySortFactType, this.comboBoxSecondaryFactProperty);

            // Init Primary fact property combo box
            if (_options.PrimarySortField.SortFactProperty == SortFactProperty.NoProperty)
                comboBoxPrimaryFactProperty.SelectedIndex = -1;
            else
                comboBoxPrimaryFactProperty.SelectedIndex = comboBoxPrimaryFactProperty.Items.IndexOf(ReportUtils.GetSortFactPropertyAsLocalizedString(this._tempOptions.PrimarySortField.SortFactProperty));

            // Init Secondary fact property combo box
            if (_tempOptions.SecondarySortField.SortFactProperty == SortFactProperty.NoProperty)
                comboBoxSecondaryFactProperty.SelectedIndex = -1;
            else
                comboBoxSecondaryFactProperty.SelectedIndex = comboBoxSecondaryFactProperty.Items.IndexOf(ReportUtils.GetSortFactPropertyAsLocalizedString(this._tempOptions.SecondarySortField.SortFactProperty));
        }

        /// <summary>
        /// Only the family group sheet type changes anything here: it disables the individual
        /// numbering group.
        /// </summary>
        private void EnableControls(ChartReportType chartReportTypes)
        {
            if (chartReportTypes == ChartReportType.FamilyGroupSheet)
            {
                this.groupBoxIndividualNumbers.Enabled = false;
            }
        }

        /// <summary>
        /// Rebuilds the whole list view from the working list and selects the row at
        /// selectThisIndex. Entries that cannot be shown are then deleted from the working list:
        /// regular items whose fact type is not found, and custom items when custom items are
        /// excluded. For example [Birth, item with unknown type, Divider] with custom items
        /// excluded ends as a view and a list of just [Birth].
        /// </summary>
        private void LoadFactListBox(int selectThisIndex)
        {
            int index = selectThisIndex;

            if (listViewIncludedItems.Items != null)
            {
                listViewIncludedItems.Items.Clear();
            }

            List<IncludedItemOptions> notFoundList = new List<IncludedItemOptions>();

            // Rows are added in list order, and pruning keeps view index i and list index i on the
            // same entry. The move, delete and options handlers rely on this when they index the
            // list with view positions.
            foreach (IncludedItemOptions item in _tempOptions.IncludedItemsList)
            {
                if ((!item.IsCustom) || (_includeCustomItems))
                {
                    ListViewItem listItem = null;
                    if (!item.IsCustom)
                    {
                        // will be null if user has opened a Tribute made on a computer with different extra dblinks
                        IFactType itemType = _dbManager.FactTypes.Get(item.FactTypeID);
                        if (itemType != null)
                        {
                            listItem = new ListViewItem();
                            listItem.Tag = item;
                            listItem.Text = itemType.Label;
                            // The Info flags choose the group. Shared takes precedence over
                            // custom, and a type with neither flag goes under Individual.
                            if ((itemType.Info & FactTypeInfo.SharedFact) != 0)
                            {
                                listItem.Group = listViewIncludedItems.Groups["Shared"];
                            }
                            else if ((itemType.Info & FactTypeInfo.Custom) != 0)
                            {
                                listItem.Group = listViewIncludedItems.Groups["Custom"];
                            }
                            else
                            {
                                listItem.Group = listViewIncludedItems.Groups["Individual"];
                            }
                        }
                        else
                        {
                            notFoundList.Add(item);
                            listItem = null;
                        }
                    }
                    else
                    {
                        // Custom items always go in the Custom group and take their label from
                        // their CustomType; an unknown type is labelled "ERROR".
                        listItem = new ListViewItem();
                        listItem.Tag = item;
                        listItem.Group = listViewIncludedItems.Groups["Custom"];

                        switch (item.CustomType)
                        {
                            case CustomItemTypes.NameOfSpousesParents:
                                listItem.Text = GlobalStrings.SpousesParentsNames;
                                break;
                            case CustomItemTypes.AgeBirthLastChild:
                                listItem.Text = GlobalStrings.AgeAtBirthOfLastChild;
                                break;
                            case CustomItemTypes.AgeBirthFirstChild:
                                listItem.Text = GlobalStrings.AgeAtBirthOfFirstChild;
                                break;
                            case CustomItemTypes.AgeFirstMarried:
                                listItem.Text = GlobalStrings.AgeAtFirstMarriage;
                                break;
                            case CustomItemTypes.AgeAtDeath:
                                listItem.Text = GlobalStrings.AgeAtDeath;
                                break;
                            case CustomItemTypes.NumberOfChildren:
                                listItem.Text = GlobalStrings.NumberOfChildren;
                                break;
                            case CustomItemTypes.MotherNameOnly:
                                listItem.Text = GlobalStrings.MotherName;
                                break;
                            case CustomItemTypes.FatherNameOnly:
                                listItem.Text = GlobalStrings.FatherName;
                                break;
                            case CustomItemTypes.SpouseNameOnly:
                                listItem.Text = GlobalStrings.SpouseName;
                                break;
                            case CustomItemTypes.LDSFactType:
                                listItem.Text = GlobalStrings.LDSOrdinanceStatus;
                                break;
                            case CustomItemTypes.LifeSpan:
                                listItem.Text = GlobalStrings.LifeSpan;
                                break;
                            case CustomItemTypes.BlankLine:
                                listItem.Text = GlobalStrings.BlankLine;
                                break;
                            case CustomItemTypes.Divider:
                                listItem.Text = GlobalStrings.Divider;
                                break;
                            default:
                                listItem.Text = "ERROR";
                                break;
                        }
                    }

                    if (listItem != null)
                    {
                        listViewIncludedItems.Items.Add(listItem);
                    }
                }
                else
                {
                    notFoundList.Add(item);
                }
            }

            // Removal happens after the loop because changing a List during foreach over it throws
            // InvalidOperationException.
            if (notFoundList.Count != 0)
            {
                foreach (IncludedItemOptions option in notFoundList)
                {
                    _tempOptions.IncludedItemsList.Remove(option);
                }
            }

            if (listViewIncludedItems.Items.Count != 0)
            {
                // A requested index past the end falls back to the first row. For example Add with
                // 3 rows and nothing new accepted asks for index 3, which becomes 0.
                if (index >= listViewIncludedItems.Items.Count)
                {
                    index = 0;
                }

                listViewIncludedItems.Items[index].Selected = true;
                listViewIncludedItems.Items[index].Focused = true;
                listViewIncludedItems.Items[index].EnsureVisible();
                // The options button is hidden when the list is empty and shown again as soon as a
                // row exists.
                buttonFactOptions.Visible = true;
            }
            else
            {
                buttonFactOptions.Visible = false;
            }

            listViewIncludedItems.Focus();
        }

        /// <summary>
        /// Calls to this method are compiled only into DEBUG builds. It shows a message when the
        /// view and the working list differ in length, which would break index-based move and
        /// delete.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void CheckLists()
        {
            if (listViewIncludedItems.Items.Count != _tempOptions.IncludedItemsList.Count)
            {
                MessageBox.Show($"listBoxFacts.Items.Count = {listViewIncludedItems.Items.Count} _tempOptions.IncludedItemsList.Count = {_tempOptions.IncludedItemsList.Count}");
            }
        }

        /// <summary>
        /// Compares the working copy with the original field by field, then sets _dataChanged and
        /// the OK button's enabled state from the result.
        /// </summary>
        private void CheckDirtyStatus()
        {
            // compares the working options with the original options
            bool bChanged = false;

            if (_tempOptions.FactsIncludeBlankFacts != _options.FactsIncludeBlankFacts)
                bChanged = true;
            if (_tempOptions.FactsIncludeOnlyPreferred != _options.FactsIncludeOnlyPreferred)
                bChanged = true;
            if (_tempOptions.FactsIncludePrivateFacts != _options.FactsIncludePrivateFacts)
                bChanged = true;
            if (_tempOptions.FactsUseShortPlaceName != _options.FactsUseShortPlaceName)
                bChanged = true;

            if (_tempOptions.NotesPersonInclude != _options.NotesPersonInclude)
                bChanged = true;
            if (_tempOptions.NotesResearchInclude != _options.NotesResearchInclude)
                bChanged = true;
            if (_tempOptions.NotesFactInclude != _options.NotesFactInclude)
                bChanged = true;
            if (_tempOptions.NotesPrivateInclude != _options.NotesPrivateInclude)
                bChanged = true;
            if (_tempOptions.NotesRelationshipInclude != _options.NotesRelationshipInclude)
                bChanged = true;

            // The original's source style is treated as two cases: Footnote, or anything else,
            // which counts as Endnote. The working copy differs when it does not match that case.
            if (_options.IncludeSourceAs == IncludeSourceAs.Footnote)
            {
                if (_tempOptions.IncludeSourceAs != IncludeSourceAs.Footnote)
                    bChanged = true;
            }
            else
            {
                if (_tempOptions.IncludeSourceAs != IncludeSourceAs.Endnote)
                    bChanged = true;
            }

            if (_tempOptions.PrintIndNumber != _options.PrintIndNumber)
                bChanged = true;

            // Start numbers are compared through their text form.
            if (_tempOptions.IndNumberStartNumber.ToString() != _options.IndNumberStartNumber.ToString())
                bChanged = true;
            if (_tempOptions.IndNumberStartChartNumber.ToString() != _options.IndNumberStartChartNumber.ToString())
                bChanged = true;

            // check ItemsToInclude
            if (_tempOptions.IncludedItemsList.Count != _options.IncludedItemsList.Count)
            {
                bChanged = true;
            }
            else
            {
                IncludedItemOptions options;
                IncludedItemOptions tempOptions;
                for (int i = 0; i < _options.IncludedItemsList.Count; ++i)
                {
                    options = _options.IncludedItemsList[i];
                    tempOptions = _tempOptions.IncludedItemsList[i];
                    if (!options.Equals(tempOptions))
                    {
                        bChanged = true;
                        break;
                    }
                }
            }

            if (_tempOptions.CitationsInclude != _options.CitationsInclude)
                bChanged = true;
            // Sort fields are compared with their own Equals, which covers whatever parts of a
            // sort field that type compares.
            if (!_tempOptions.PrimarySortField.Equals(_options.PrimarySortField))
                bChanged = true;
            if (!_tempOptions.SecondarySortField.Equals(_options.SecondarySortField))
                bChanged = true;
            if (_tempOptions.FactsUseSpecifiedOrder != _options.FactsUseSpecifiedOrder)
                bChanged = true;

            // OK is enabled only when a difference was found, so undoing every edit greys it out
            // again.
            if (bChanged)
            {
                _dataChanged = true;
                buttonOK.Enabled = true;
            }
            else
            {
                _dataChanged = false;
                buttonOK.Enabled = false;
            }
        }

        /// <summary>
        /// Does nothing unless a difference was detected or a per-item options dialog returned OK,
        /// so Enter, the accept key, is ignored while nothing changed. Otherwise it returns
        /// DialogResult.OK and closes.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            if (_dataChanged || _factOptionsChanged)
            {
                // hack
                _options = _tempOptions;
                this.DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// brings up the add fact dialog and puts copies of the selected items into the Facts List
        /// </summary>
        private void buttonAdd_Click(object sender, System.EventArgs e)
        {
            // The add dialog is built with the same custom-item and report flags as this form and
            // allows several items to be chosen at once.
            using(PublishAddFactDialog dlg = new PublishAddFactDialog(_dbManager, this._includeCustomItems, this._isForReport))
            {
                dlg.MultiSelect = true;
                if (DialogResult.OK == dlg.ShowDialog())
                {
                    if (dlg.selectedItems.Count != 0)
                    {
                        foreach (IncludedItemOptions item in dlg.selectedItems)
                        {
                            // Reports reject a custom item already present according to
                            // ContainsCustomReportItem. Otherwise only entries with CustomType
                            // None are checked against Contains, so any other custom item, such as
                            // a second Divider in a chart, is always appended.
                            if (item.IsCustom && _isForReport)
                            {
                                if (!_tempOptions.ContainsCustomReportItem(item))
                                {
                                    _tempOptions.IncludedItemsList.Add(item);
                                }
                            }
                            else
                            {
                                if (!(item.CustomType == CustomItemTypes.None && _tempOptions.Contains(item)))
                                {
                                    _tempOptions.IncludedItemsList.Add(item);
                                }
                            }
                        }
                        // The first item chosen in the add dialog becomes the options target, and
                        // the sort combos are rebuilt so new fact types can be picked for sorting.
                        _selectedItem = dlg.selectedItems[0];
                        this.UpdateSortControls();
                    }
                    // Passing the old row count selects the first newly appended row after the
                    // reload. For example 3 rows plus 2 added gives index 3, the fourth row.
                    LoadFactListBox(listViewIncludedItems.Items.Count);

                    // Adding re-runs the dirty check even when nothing was accepted, which keeps
                    // OK in step with the list.
                    CheckDirtyStatus();
                }
            }
        }

        private void buttonDelete_Click(object sender, System.EventArgs e)
        {
            this.DeleteSelectedItems();
        }

        /// <summary>
        /// Removes every selected row from the working list but always leaves at least one item;
        /// the message box appears when only one item is left to begin with.
        /// </summary>
        private void DeleteSelectedItems()
        {
            if (_tempOptions.IncludedItemsList.Count > 1)
            {
                int beginIndex = listViewIncludedItems.SelectedIndices[0];

                // Selected indices ascend, so walking them from last to first removes higher
                // positions before lower ones and the remaining indices stay valid. For example
                // selecting 1 and 3 in [A, B, C, D] removes D, then B, leaving [A, C]. The view is
                // not reloaded until the loop ends, so SelectedIndices keeps its values
                // throughout.
                for (int i = (listViewIncludedItems.SelectedIndices.Count - 1); i >= 0; --i)
                {
                    // Need to check on each deletion because all items may be selected when the loop is hit.
                    if (_tempOptions.IncludedItemsList.Count > 1)
                    {
                        int index = listViewIncludedItems.SelectedIndices[i];
                        _tempOptions.IncludedItemsList.RemoveAt(index);
                    }
                }

                // Selects the row that now sits where the first deleted one was, or the last row
                // when that position is at or past the end. With 5 items, deleting index 1 selects
                // index 1, and deleting index 4 selects index 3.
                if (beginIndex < (_tempOptions.IncludedItemsList.Count - 1))
                {
                    LoadFactListBox(beginIndex);
                }
                else
                {
                    LoadFactListBox(_tempOptions.IncludedItemsList.Count - 1);
                }
                this.UpdateSortControls();
                CheckDirtyStatus();
                listViewIncludedItems.Focus();
            }
            else
            {
                MessageBox.Show(GlobalStrings.YouMustHaveAtLeastOneFactIncluded);
            }
        }

        /// <summary>
        /// Rebuilds both sort fact type lists from the current working list and restores each
        /// previous choice when its type is still included.
        /// </summary>
        private void UpdateSortControls()
        {
            // The current sort fields are captured first, because rebinding DataSource moves the
            // combo selection and raises the SelectedIndexChanged handlers, which write into
            // _tempOptions.PrimarySortField and SecondarySortField.
            FactSortField primaryOption = new FactSortField(this._tempOptions.PrimarySortField);
            FactSortField secondaryOption = new FactSortField(this._tempOptions.SecondarySortField);

            List<IFactType> factTypes = new List<IFactType>(_tempOptions.IncludedItemsList.Count);

            // Fill the fact type combo box (a list of all the fact types they're using) and select the current value.
            foreach (IncludedItemOptions item in _tempOptions.IncludedItemsList)
            {
                if (item.FactTypeID.IsValid)
                {
                    factTypes.Add(_dbManager.FactTypes.Get(item.FactTypeID));
                }
            }
            comboBoxPrimarySortFactType.DataSource = new FactTypeList(factTypes);
            comboBoxSecondarySortFactType.DataSource = new FactTypeList(factTypes);
            comboBoxPrimarySortFactType.DisplayMember = "FactTypeName";
            comboBoxSecondarySortFactType.DisplayMember = "FactTypeName";

            int index = (this.comboBoxPrimarySortFactType.DataSource as FactTypeList).IndexOfItemWithFactType(primaryOption.SortFieldFactTypeId);
            // With no fact types, neither combo gets a selection. A type that is no longer
            // included falls back to the first entry, whose handler then selects the first
            // property. A type still present gets back both its position and its previous
            // property.
            if (factTypes.Count > 0)
            {
                if (index == -1)    // Handle the situation when the current selected fact isn't in the list anymore.
                {
                    this.comboBoxPrimarySortFactType.SelectedIndex = 0;
                }
                else
                {
                    this.comboBoxPrimarySortFactType.SelectedIndex = index;
                    this.comboBoxPrimaryFactProperty.SelectedIndex = this.comboBoxPrimaryFactProperty.Items.IndexOf(ReportUtils.GetSortFactPropertyAsLocalizedString(primaryOption.SortFactProperty));
                }
            }

            index = (this.comboBoxSecondarySortFactType.DataSource as FactTypeList).IndexOfItemWithFactType(secondaryOption.SortFieldFactTypeId);
            if (factTypes.Count > 0)
            {
                if (index == -1)    // Handle the situation when the current selected fact isn't in the list anymore.
                {
                    this.comboBoxSecondarySortFactType.SelectedIndex = 0;
                }
                else
                {
                    this.comboBoxSecondarySortFactType.SelectedIndex = index;
                    this.comboBoxSecondaryFactProperty.SelectedIndex = this.comboBoxSecondaryFactProperty.Items.IndexOf(ReportUtils.GetSortFactPropertyAsLocalizedString(secondaryOption.SortFactProperty));
                }
            }

        }

        /// <summary>
        /// The delegate receives the selected item first and the one above it second; in both move
        /// handlers the first argument is the item that will end up higher. The button is enabled
        /// only when the selection index is above 0, so the row above exists.
        /// </summary>
        private void buttonMoveUp_Click(object sender, System.EventArgs e)
        {
            // make sure we can move the currently selected item upwards only if client allows it
            if (this.canMoveItem == null || 
                (this.canMoveItem != null && 
                this.canMoveItem(
                (IncludedItemOptions)listViewIncludedItems.Items[listViewIncludedItems.SelectedIndices[0]].Tag, 
                (IncludedItemOptions)listViewIncludedItems.Items[listViewIncludedItems.SelectedIndices[0] - 1].Tag) == true))
            {
                // Swaps the two entries in the working list at their view positions. For example
                // selecting C in [A, B, C] gives [A, C, B] and the reload selects index 1, so the
                // moved item stays selected.
                int beginIndex = listViewIncludedItems.SelectedIndices[0];
                int endIndex = beginIndex - 1;

                IncludedItemOptions top = (IncludedItemOptions)listViewIncludedItems.Items[beginIndex].Tag;
                IncludedItemOptions bot = (IncludedItemOptions)listViewIncludedItems.Items[endIndex].Tag;

                _tempOptions.IncludedItemsList[endIndex] = top;
                _tempOptions.IncludedItemsList[beginIndex] = bot;
                // Sort controls are rebuilt before the reload and the dirty check follows, so a
                // pure reorder enables OK.
                this.UpdateSortControls();
                LoadFactListBox(endIndex);
                CheckDirtyStatus();
            }
        }

        /// <summary>
        /// The delegate receives the item below first and the selected item second, because the
        /// lower item is the one that moves up. The button is enabled only when the selection is
        /// not the last row.
        /// </summary>
        private void buttonMoveDown_Click(object sender, System.EventArgs e)
        {
            // make sure we can move the currently selected item downwards only if client allows it
            if (this.canMoveItem == null || 
                (this.canMoveItem != null && 
                this.canMoveItem(
                listViewIncludedItems.Items[listViewIncludedItems.SelectedIndices[0] + 1].Tag as IncludedItemOptions, 
                listViewIncludedItems.Items[listViewIncludedItems.SelectedIndices[0]].Tag as IncludedItemOptions) == true))
            {
                int beginIndex = listViewIncludedItems.SelectedIndices[0];
                int endIndex = beginIndex + 1;

                IncludedItemOptions top = (IncludedItemOptions)listViewIncludedItems.Items[beginIndex].Tag;
                IncludedItemOptions bot = (IncludedItemOptions)listViewIncludedItems.Items[endIndex].Tag;

                _tempOptions.IncludedItemsList[endIndex] = top;
                _tempOptions.IncludedItemsList[beginIndex] = bot;
                this.UpdateSortControls();
                LoadFactListBox(endIndex);
                CheckDirtyStatus();
            }
        }

        /// <summary>
        /// Finds the working-list position of the options target by Equals and opens the options
        /// dialog that fits its kind; the same position i is used to read the list view row.
        /// </summary>
        private void buttonFactOptions_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < _tempOptions.IncludedItemsList.Count; ++i)
            {
                if (_tempOptions.IncludedItemsList[i].Equals(_selectedItem))
                {
                    // The Name fact type and the mother, father and spouse name-only custom items
                    // open the name options dialog; every other item opens the fact options
                    // dialog.
                    if (_selectedItem.FactTypeID == FactTypeID.Name || _selectedItem.CustomType == CustomItemTypes.MotherNameOnly || _selectedItem.CustomType == CustomItemTypes.FatherNameOnly || _selectedItem.CustomType == CustomItemTypes.SpouseNameOnly)
                    {
                        string factTypeLabel;
                        // The Name fact type takes its label from the data service; the custom
                        // name items have no fact type there, so their list row text is used.
                        if (_selectedItem.FactTypeID == FactTypeID.Name)
                        {
                            factTypeLabel = _dbManager.FactTypes.Get(FactTypeID.Name).Label;
                        }
                        else
                        {
                            factTypeLabel = listViewIncludedItems.Items[i].Text;
                        }

                        using (NameOptionsDialog dlg = new NameOptionsDialog(_tempOptions.IncludedItemsList[i], factTypeLabel))
                        {
                            if (_isForReport)
                            {
                                dlg.SetupForReports();
                            }
                            if (dlg.ShowDialog() == DialogResult.OK)
                            {
                                _factOptionsChanged = true;
                                // The dialog's Options replace the entry, and _selectedItem is
                                // pointed at the new object so later Equals lookups still find it.
                                _tempOptions.IncludedItemsList[i] = dlg.Options;
                                _selectedItem = _tempOptions.IncludedItemsList[i];
                                LoadFactListBox(i);
                                CheckDirtyStatus();
                            }
                        }
                    }
                    else
                    {
                        // Builds a preview fact from the item's fact type plus localized sample
                        // date, place and description, so the fact options dialog can show
                        // formatting on realistic values.
                        IFactType currFactType = _dbManager.FactTypes.Get(_tempOptions.IncludedItemsList[i].FactTypeID);
                        // Build a fact to feed into the factoptions dialog
                        FactTypeData itemType = new FactTypeData(currFactType);
                        FactData item = new FactData();
                        item.Type = itemType;
                        item.Date = _da.ParseDate(GlobalStrings.FactOptionsSampleDate);
                        item.Place = new Place() { Name = new PlaceName(GlobalStrings.FactOptionsSamplePlace) };
                        item.Text = new Text(GlobalStrings.FactOptionsSampleDescription);
                        Fact fact = new Fact(this, item);

                        using (FactOptionsDialog dlg = new FactOptionsDialog(
                            this._tempOptions.IncludedItemsList[i],
                            fact,
                            currFactType,
                            this._tempOptions.FactsIncludeOnlyPreferred,
                            this._allowDatePlaceDescInFactOptions))
                        {
                            dlg.AllowLabelFormatting = _allLabelFormatting;
                            if (dlg.ShowDialog() == DialogResult.OK)
                            {
                                _factOptionsChanged = true;
                                _tempOptions.IncludedItemsList[i] = dlg.Options;
                                _selectedItem = _tempOptions.IncludedItemsList[i];
                                LoadFactListBox(i);
                                CheckDirtyStatus();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes the options, move and delete button states from scratch on every selection
        /// change; each starts disabled and is turned on only by the checks below.
        /// </summary>
        private void listBoxFacts_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int selectedIndexCount = listViewIncludedItems.SelectedIndices.Count;

            bool canModify = false;
            bool canMoveDown = false;
            bool canMoveUp = false;
            bool canDelete = false;
            string optionsButtonLabel = string.Empty;

            // Any selection allows delete. With exactly one selected item, canDeleteItem below
            // overrides this, so multiple selections bypass that delegate.
            if (selectedIndexCount != 0)
            {
                // For now, if they opened a Tribute that contains a chart item that they don't have at all or custom item that's not
                // enabled, then we prevent them from deleting that item
                canDelete = true;
            }

            // only enable fact options if it's a single selection
            if (listViewIncludedItems.SelectedIndices.Count == 1)
            {

                // Finds the working-list entry whose Equals matches the selected row's Tag and
                // makes it the options target.
                foreach (IncludedItemOptions item in _tempOptions.IncludedItemsList)
                {
                    if (item.Equals(listViewIncludedItems.Items[listViewIncludedItems.SelectedIndices[0]].Tag))
                    {
                        _selectedItem = item;
                        
                        if(canModifyItem(item) == true)
                        {
                            //
                            // build the options button label
                            string factTypeLabel;
                            var factTypeData = this._dbManager.FactTypes.Get( item.FactTypeID);
                            // When the data service has no fact type for the ID, the row's own
                            // text is used in the options button label.
                            if (factTypeData != null)
                            {
                                factTypeLabel = factTypeData.Label;
                            }
                            else
                            {
                                factTypeLabel = listViewIncludedItems.Items[listViewIncludedItems.SelectedIndices[0]].Text;
                            }
                            optionsButtonLabel = string.Format(GlobalStrings.IncludedItemsOptionsButton, factTypeLabel);

                            canModify = true;
                        }

                        canDelete = canDeleteItem(item);
                        break;
                    }
                }

                // Move down needs a row below and move up a row above; neither is enabled for
                // multiple selections.
                if (listViewIncludedItems.SelectedIndices[0] < (listViewIncludedItems.Items.Count - 1))
                {
                    canMoveDown = true;
                }

                if (listViewIncludedItems.SelectedIndices[0] > 0)
                {
                    canMoveUp = true;
                }
            }

            // set options button state
            this.buttonFactOptions.Enabled = canModify;
            this.buttonFactOptions.Text = optionsButtonLabel;

            // set move button states
            this.buttonMoveDown.Enabled = canMoveDown;
            this.buttonMoveUp.Enabled = canMoveUp;

            // set the delete button state
            this.buttonDelete.Enabled = canDelete;
        }

        /// <summary>
        /// Each checkbox handler below follows one pattern: outside initialization it copies the
        /// control's value into the matching option on the working copy, then recomputes the dirty
        /// state.
        /// </summary>
        private void checkBoxIncludePreferred_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                _tempOptions.FactsIncludeOnlyPreferred = checkBoxIncludePreferred.Checked;
                CheckDirtyStatus();
            }
        }

        private void checkBoxUseShortPlaceName_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                _tempOptions.FactsUseShortPlaceName = checkBoxUseShortPlaceName.Checked;
                CheckDirtyStatus();
            }
        }

        private void checkBoxIncludePrivate_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                _tempOptions.FactsIncludePrivateFacts = checkBoxIncludePrivate.Checked;
                CheckDirtyStatus();
            }
        }

        private void checkBoxIncludeBlank_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                _tempOptions.FactsIncludeBlankFacts = checkBoxIncludeBlank.Checked;
                CheckDirtyStatus();
            }
        }

        private void checkBoxIncludePersonNotes_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                _tempOptions.NotesPersonInclude = checkBoxIncludePersonNotes.Checked;
                CheckDirtyStatus();
            }
        }

        private void checkBoxIncludeResearchNotes_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                _tempOptions.NotesResearchInclude = checkBoxIncludeResearchNotes.Checked;
                CheckDirtyStatus();
            }
        }

        private void checkBoxIncludeFactNotes_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                _tempOptions.NotesFactInclude = checkBoxIncludeFactNotes.Checked;
                CheckDirtyStatus();
            }
        }

        private void checkBoxIncludePrivateNotes_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                _tempOptions.NotesPrivateInclude = checkBoxIncludePrivateNotes.Checked;
                CheckDirtyStatus();
            }
        }

        /// <summary>
        /// The radio enabled states are updated even during initialization, so they match the
        /// initial checkbox. Footnotes also require EndnotesOnly to be false, and with sources off
        /// neither style can be chosen.
        /// </summary>
        private void checkBoxIncludeSources_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                _tempOptions.CitationsInclude = checkBoxIncludeSources.Checked;
                CheckDirtyStatus();
            }

            radioButtonSourcesAsFootnotes.Enabled = checkBoxIncludeSources.Checked && !_endnotesOnly;
            radioButtonSourcesAsEndnotes.Enabled = checkBoxIncludeSources.Checked;
        }

        /// <summary>
        /// Switching radios raises CheckedChanged on both buttons; only the one that became checked
        /// stores its style, while the other just reruns the dirty check.
        /// </summary>
        private void radioButtonSourcesAsFootnotes_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                if (radioButtonSourcesAsFootnotes.Checked)
                {
                    _tempOptions.IncludeSourceAs = IncludeSourceAs.Footnote;
                }
                CheckDirtyStatus();
            }
        }

        private void radioButtonSourcesAsEndnotes_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                if (radioButtonSourcesAsEndnotes.Checked)
                {
                    _tempOptions.IncludeSourceAs = IncludeSourceAs.Endnote;
                }
                CheckDirtyStatus();
            }
        }

        private void checkBoxPrintNumber_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                _tempOptions.PrintIndNumber = checkBoxPrintNumber.Checked;
                CheckDirtyStatus();
            }
        }

        /// <summary>
        /// Parses the person start number. Values outside 1 to 32768 are replaced by 1, so "0" and
        /// "40000" both become 1. Text that does not parse as an int, such as an empty box, letters
        /// or an out-of-range integer, throws; the box is then reset to the original option's value
        /// and a message is shown.
        /// </summary>
        private void textBoxPersonNumber_TextChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                // this is going to get too weird with Text and ints -- damn!
                int newPersonNum = 1;

                try
                {
                    newPersonNum = Int32.Parse(textBoxPersonNumber.Text);

                    // This number pops up on charts, no every reason the limit should be
                    // too high but if it's kept to two digits the charts will be better.
                    if (newPersonNum < 1 || newPersonNum > 32768)
                    {
                        newPersonNum = 1;
                        try
                        {
                            textBoxPersonNumber.Text = newPersonNum.ToString();
                            _initializing = true;
                        }
                        finally
                        {
                            _initializing = false;
                        }
                    }

                    // Stored only after a successful parse, so a failed entry leaves the working
                    // value as it was.
                    _tempOptions.IndNumberStartNumber = newPersonNum;
                }
                catch (System.Exception)
                {
                    textBoxPersonNumber.Text = _options.IndNumberStartNumber.ToString();
                    MessageBox.Show(GlobalStrings.StartingNumberMustBeAValidNumber);
                }
                // Runs after either path, so OK reflects the value actually stored.
                CheckDirtyStatus();
            }
        }

        /// <summary>
        /// Same rules for the chart start number: 1 to 32768, out-of-range values become 1, and
        /// unparsable text resets to the original value with a message.
        /// </summary>
        private void textBoxChartNumber_TextChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                // this is going to get too weird with Text and ints -- damn!
                int newPersonNum = 0;

                try
                {
                    newPersonNum = Int32.Parse(textBoxChartNumber.Text);

                    // This number pops up on charts, no every reason the limit should be
                    // too high but if it's kept to two digits the charts will be better.
                    if (newPersonNum < 1 || newPersonNum > 32768)
                    {
                        newPersonNum = 1;
                        try
                        {
                            textBoxChartNumber.Text = newPersonNum.ToString();
                            _initializing = true;
                        }
                        finally
                        {
                            _initializing = false;
                        }
                    }

                    _tempOptions.IndNumberStartChartNumber = newPersonNum;
                }
                catch (System.Exception)
                {
                    textBoxChartNumber.Text = _options.IndNumberStartChartNumber.ToString();
                    MessageBox.Show(GlobalStrings.ChartNumberMustBeAValidNumber);
                }
                CheckDirtyStatus();
            }
        }

        /// <summary>
        /// Opens help with the namespace, navigator and keyword set on this form; F1 also arrives
        /// here through ProcessCmdKey with null arguments, which this method does not use.
        /// </summary>
        private void buttonHelp_Click(object sender, System.EventArgs e)
        {
            HelpUtility.ShowHelp(
                this.helpProvider.HelpNamespace,
                this.helpProvider.GetHelpNavigator(this),
                this.helpProvider.GetHelpKeyword(this));
        }

        private void checkBoxIncludeRelationshipNotes_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _tempOptions.NotesRelationshipInclude = checkBoxIncludeRelationshipNotes.Checked;
                CheckDirtyStatus();
            }
        }

        /// <summary>
        /// On a new primary sort type, updates the tooltip, refills the property list, and stores
        /// the type ID, or FactTypeID.Undefined when the list item has no fact type.
        /// </summary>
        private void comboBoxPrimarySortFactType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                FactTypeListItem selectedItem = (FactTypeListItem)comboBoxPrimarySortFactType.SelectedItem;
                if (selectedItem != null)
                {
                    this.toolTip1.SetToolTip(this.comboBoxPrimarySortFactType, selectedItem.FactTypeName);

                    // this also resets fact properties list below
                    this.HandleSortTypeChanged(this.comboBoxPrimarySortFactType, this.comboBoxPrimaryFactProperty);
                    if(selectedItem.FactType != null)
                    {
                        _tempOptions.PrimarySortField.SortFieldFactTypeId = selectedItem.FactType.ID;
                        // select the first item in the drop-down by default
                        if (comboBoxPrimaryFactProperty.Items.Count > 0)
                        {
                            // Selecting the first property raises the property handler, which
                            // stores that property on the primary sort field.
                            comboBoxPrimaryFactProperty.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        _tempOptions.PrimarySortField.SortFieldFactTypeId = FactTypeID.Undefined;
                    }
                }
                // The dirty check runs even when nothing is selected, which happens while the
                // DataSource is being replaced.
                CheckDirtyStatus();
            }
        }

        /// <summary>
        /// Same steps as the primary handler, applied to the secondary sort field and its property
        /// combo.
        /// </summary>
        private void comboBoxSecondarySortFactType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                FactTypeListItem selectedItem = (FactTypeListItem)comboBoxSecondarySortFactType.SelectedItem;
                if (selectedItem != null)
                {
                    this.toolTip1.SetToolTip(this.comboBoxSecondarySortFactType, selectedItem.FactTypeName);
                    
                    // this also resets fact properties list below
                    this.HandleSortTypeChanged(this.comboBoxSecondarySortFactType, this.comboBoxSecondaryFactProperty);
                    if (selectedItem.FactType != null)
                    {
                        _tempOptions.SecondarySortField.SortFieldFactTypeId = selectedItem.FactType.ID;
                        // select the first item in the drop-down by default
                        if (comboBoxSecondaryFactProperty.Items.Count > 0)
                        {
                            comboBoxSecondaryFactProperty.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        _tempOptions.SecondarySortField.SortFieldFactTypeId = FactTypeID.Undefined;
                    }
                }
                CheckDirtyStatus();
            }
        }

        /// <summary>
        /// Clears the property combo and refills it with Date, Place and Description according to
        /// the selected type's Info flags; the Name type gets no properties. For example a type
        /// with HasDate and HasPlace offers [Date, Place]. The combo is enabled only when it has
        /// entries and the type is not Name.
        /// </summary>
        private void HandleSortTypeChanged(ComboBox factTypeBox, ComboBox factPropertyBox)
        {
            factPropertyBox.Items.Clear();
            FactTypeListItem sitem = (FactTypeListItem)factTypeBox.SelectedItem;

            // Refill the fact properties combo box based on the fact type.
            IFactType factType = null;
            if (null != sitem)
            {
                factType = sitem.FactType;
                if (null != factType && factType.ID != FactTypeID.Name)  // Only certain fact types have properties.
                {
                    if ((factType.Info & FactTypeInfo.HasDate) == FactTypeInfo.HasDate)
                        factPropertyBox.Items.Add(GlobalStrings.Date);
                    if ((factType.Info & FactTypeInfo.HasPlace) == FactTypeInfo.HasPlace)
                        factPropertyBox.Items.Add(GlobalStrings.Place);
                    if ((factType.Info & FactTypeInfo.HasDescription) == FactTypeInfo.HasDescription)
                        factPropertyBox.Items.Add(GlobalStrings.Description);
                }
            }
            factPropertyBox.Enabled = (factPropertyBox.Items.Count > 0) && (factType != null && factType.ID != FactTypeID.Name);
        }

        /// <summary>
        /// Flips the direction stored in the working copy's primary sort field and updates the
        /// button, then rechecks dirtiness.
        /// </summary>
        private void buttonPrimarySortDirection_Click(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                this.HandleSortDirectionChanged(this._tempOptions.PrimarySortField, this.buttonPrimarySortDirection);
                CheckDirtyStatus();
            }
        }

        private void buttonSecondarySortDirection_Click(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                this.HandleSortDirectionChanged(this._tempOptions.SecondarySortField, this.buttonSecondarySortDirection);
                CheckDirtyStatus();
            }
        }

        /// <summary>
        /// Stores the chosen property on the primary sort field; the secondary handler below does
        /// the same for its own field.
        /// </summary>
        private void comboBoxPrimaryFactProperty_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                this.HandleSortFactPropertyChanged(this.comboBoxPrimaryFactProperty, this._tempOptions.PrimarySortField);
                CheckDirtyStatus();
            }
        }

        private void comboBoxSecondaryFactProperty_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                this.HandleSortFactPropertyChanged(this.comboBoxSecondaryFactProperty, this._tempOptions.SecondarySortField);
                CheckDirtyStatus();
            }
        }

        /// <summary>
        /// Turns the selected localized text back into a SortFactProperty; no selection or empty
        /// text stores NoProperty.
        /// </summary>
        private void HandleSortFactPropertyChanged(ComboBox factPropertyBox, FactSortField sortField)
        {
            if (factPropertyBox.SelectedItem != null && ((string)factPropertyBox.SelectedItem) != string.Empty)
            {
                SortFactProperty fp = ReportUtils.GetSortFactPropertyFromLocalizedString((string)factPropertyBox.SelectedItem);
                sortField.SortFactProperty = fp;
            }
            else
            {
                sortField.SortFactProperty = SortFactProperty.NoProperty;
            }
        }

        /// <summary>
        /// Toggles the direction on the given sort field object in place, which changes
        /// _tempOptions directly. The arrow and tooltip are set to show the new direction.
        /// </summary>
        private void HandleSortDirectionChanged(FactSortField sortField, Button button)
        {
            if (sortField.SortDirection == SortDirection.Ascending)
            {
                button.Image = GlobalResources.arrow_down;
                sortField.SortDirection = SortDirection.Descending;
                this.toolTip1.SetToolTip(button, Properties.Resources.SortDescending);
            }
            else
            {
                button.Image = GlobalResources.arrow_up;
                sortField.SortDirection = SortDirection.Ascending;
                this.toolTip1.SetToolTip(button, Properties.Resources.SortAscending);
            }
        }

        private void checkBoxUseSpecifiedOrder_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                this._tempOptions.FactsUseSpecifiedOrder = checkBoxUseSpecifiedOrder.Checked;
                CheckDirtyStatus();
            }
        }


        /// <summary>
        /// The Delete key deletes only while the delete button is enabled, so keyboard deletes
        /// follow the same modify, delete and count rules as the button.
        /// </summary>
        private void listViewIncludedItems_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode & Keys.Delete) == Keys.Delete && this.buttonDelete.Enabled)
            {
                this.DeleteSelectedItems();
            }

        }
        #endregion

        /// <summary>
        /// When disposing, also drops the three caller-supplied delegates so the form no longer
        /// references the caller's handlers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
                this.canModifyItem = null;
                this.canDeleteItem = null;
                this.canMoveItem = null;
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer-created controls. Their text, positions and help settings come from the form's
        /// resource file through ApplyResources.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.GroupBox groupBoxIncludedFacts;
        private System.Windows.Forms.GroupBox groupBoxIndividualNumbers;
        private System.Windows.Forms.GroupBox groupBoxFactOptions;
        private System.Windows.Forms.GroupBox groupBoxSources;
        private System.Windows.Forms.Button buttonMoveDown;
        private System.Windows.Forms.Button buttonMoveUp;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.ListView listViewIncludedItems;
        private System.Windows.Forms.Button buttonFactOptions;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxChartNumber;
        private System.Windows.Forms.TextBox textBoxPersonNumber;
        private System.Windows.Forms.CheckBox checkBoxPrintNumber;
        private System.Windows.Forms.CheckBox checkBoxIncludeBlank;
        private System.Windows.Forms.CheckBox checkBoxIncludePrivate;
        private System.Windows.Forms.CheckBox checkBoxIncludePreferred;
        private System.Windows.Forms.RadioButton radioButtonSourcesAsEndnotes;
        private System.Windows.Forms.RadioButton radioButtonSourcesAsFootnotes;
        private System.Windows.Forms.CheckBox checkBoxIncludeSources;
        private System.Windows.Forms.ColumnHeader columnHeaderFactName;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox checkBoxIncludePersonNotes;
        private System.Windows.Forms.GroupBox groupBoxNotes;
        private System.Windows.Forms.CheckBox checkBoxIncludeResearchNotes;
        private System.Windows.Forms.CheckBox checkBoxIncludePrivateNotes;
        private System.Windows.Forms.CheckBox checkBoxIncludeFactNotes;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.CheckBox checkBoxIncludeRelationshipNotes;
        private System.Windows.Forms.CheckBox checkBoxUseShortPlaceName;
        private System.Windows.Forms.GroupBox groupBoxSort;
        private System.Windows.Forms.ComboBox comboBoxSecondaryFactProperty;
        private System.Windows.Forms.ComboBox comboBoxPrimaryFactProperty;
        private System.Windows.Forms.ComboBox comboBoxSecondarySortFactType;
        private System.Windows.Forms.ComboBox comboBoxPrimarySortFactType;
        private System.Windows.Forms.Label labelSecondary;
        private System.Windows.Forms.Label labelPrimary;
        private System.Windows.Forms.Button buttonSecondarySortDirection;
        private System.Windows.Forms.Button buttonPrimarySortDirection;
        private System.Windows.Forms.CheckBox checkBoxUseSpecifiedOrder;

        /// <summary>
        /// Creates the controls and hooks each to its handler. Cancel closes with
        /// DialogResult.Cancel and never touches the options, OK is the accept button, the list
        /// view starts without groups, and the sort controls keep their resource-defined visibility
        /// until EnableSorting runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ItemsToIncludeDialog));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.groupBoxIncludedFacts = new System.Windows.Forms.GroupBox();
            this.buttonMoveDown = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.buttonMoveUp = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.listViewIncludedItems = new System.Windows.Forms.ListView();
            this.columnHeaderFactName = new System.Windows.Forms.ColumnHeader();
            this.buttonFactOptions = new System.Windows.Forms.Button();
            this.groupBoxIndividualNumbers = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxChartNumber = new System.Windows.Forms.TextBox();
            this.textBoxPersonNumber = new System.Windows.Forms.TextBox();
            this.checkBoxPrintNumber = new System.Windows.Forms.CheckBox();
            this.groupBoxFactOptions = new System.Windows.Forms.GroupBox();
            this.checkBoxUseSpecifiedOrder = new System.Windows.Forms.CheckBox();
            this.checkBoxUseShortPlaceName = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeBlank = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludePrivate = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludePreferred = new System.Windows.Forms.CheckBox();
            this.groupBoxSources = new System.Windows.Forms.GroupBox();
            this.radioButtonSourcesAsEndnotes = new System.Windows.Forms.RadioButton();
            this.radioButtonSourcesAsFootnotes = new System.Windows.Forms.RadioButton();
            this.checkBoxIncludeSources = new System.Windows.Forms.CheckBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.checkBoxIncludePersonNotes = new System.Windows.Forms.CheckBox();
            this.groupBoxNotes = new System.Windows.Forms.GroupBox();
            this.checkBoxIncludeRelationshipNotes = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeResearchNotes = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludePrivateNotes = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeFactNotes = new System.Windows.Forms.CheckBox();
            this.labelSecondary = new System.Windows.Forms.Label();
            this.comboBoxSecondarySortFactType = new System.Windows.Forms.ComboBox();
            this.comboBoxSecondaryFactProperty = new System.Windows.Forms.ComboBox();
            this.buttonPrimarySortDirection = new System.Windows.Forms.Button();
            this.buttonSecondarySortDirection = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBoxSort = new System.Windows.Forms.GroupBox();
            this.comboBoxPrimaryFactProperty = new System.Windows.Forms.ComboBox();
            this.comboBoxPrimarySortFactType = new System.Windows.Forms.ComboBox();
            this.labelPrimary = new System.Windows.Forms.Label();
            this.groupBoxIncludedFacts.SuspendLayout();
            this.groupBoxIndividualNumbers.SuspendLayout();
            this.groupBoxFactOptions.SuspendLayout();
            this.groupBoxSources.SuspendLayout();
            this.groupBoxNotes.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.groupBoxSort.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.helpProvider.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.helpProvider.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProvider.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // groupBoxIncludedFacts
            // 
            this.groupBoxIncludedFacts.Controls.Add(this.buttonMoveDown);
            this.groupBoxIncludedFacts.Controls.Add(this.buttonMoveUp);
            this.groupBoxIncludedFacts.Controls.Add(this.buttonDelete);
            this.groupBoxIncludedFacts.Controls.Add(this.buttonAdd);
            this.groupBoxIncludedFacts.Controls.Add(this.listViewIncludedItems);
            this.groupBoxIncludedFacts.Controls.Add(this.buttonFactOptions);
            resources.ApplyResources(this.groupBoxIncludedFacts, "groupBoxIncludedFacts");
            this.groupBoxIncludedFacts.Name = "groupBoxIncludedFacts";
            this.helpProvider.SetShowHelp(this.groupBoxIncludedFacts, ((bool)(resources.GetObject("groupBoxIncludedFacts.ShowHelp"))));
            this.groupBoxIncludedFacts.TabStop = false;
            // 
            // buttonMoveDown
            // 
            resources.ApplyResources(this.buttonMoveDown, "buttonMoveDown");
            this.buttonMoveDown.ImageList = this.imageList1;
            this.buttonMoveDown.Name = "buttonMoveDown";
            this.helpProvider.SetShowHelp(this.buttonMoveDown, ((bool)(resources.GetObject("buttonMoveDown.ShowHelp"))));
            this.toolTip1.SetToolTip(this.buttonMoveDown, resources.GetString("buttonMoveDown.ToolTip"));
            this.buttonMoveDown.UseVisualStyleBackColor = true;
            this.buttonMoveDown.Click += new System.EventHandler(this.buttonMoveDown_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // buttonMoveUp
            // 
            resources.ApplyResources(this.buttonMoveUp, "buttonMoveUp");
            this.buttonMoveUp.ImageList = this.imageList1;
            this.buttonMoveUp.Name = "buttonMoveUp";
            this.helpProvider.SetShowHelp(this.buttonMoveUp, ((bool)(resources.GetObject("buttonMoveUp.ShowHelp"))));
            this.toolTip1.SetToolTip(this.buttonMoveUp, resources.GetString("buttonMoveUp.ToolTip"));
            this.buttonMoveUp.UseVisualStyleBackColor = true;
            this.buttonMoveUp.Click += new System.EventHandler(this.buttonMoveUp_Click);
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.ImageList = this.imageList1;
            this.buttonDelete.Name = "buttonDelete";
            this.helpProvider.SetShowHelp(this.buttonDelete, ((bool)(resources.GetObject("buttonDelete.ShowHelp"))));
            this.toolTip1.SetToolTip(this.buttonDelete, resources.GetString("buttonDelete.ToolTip"));
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.ImageList = this.imageList1;
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.helpProvider.SetShowHelp(this.buttonAdd, ((bool)(resources.GetObject("buttonAdd.ShowHelp"))));
            this.toolTip1.SetToolTip(this.buttonAdd, resources.GetString("buttonAdd.ToolTip"));
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // listViewIncludedItems
            // 
            resources.ApplyResources(this.listViewIncludedItems, "listViewIncludedItems");
            this.listViewIncludedItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderFactName});
            this.listViewIncludedItems.FullRowSelect = true;
            this.listViewIncludedItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewIncludedItems.HideSelection = false;
            this.listViewIncludedItems.Name = "listViewIncludedItems";
            this.listViewIncludedItems.ShowGroups = false;
            this.helpProvider.SetShowHelp(this.listViewIncludedItems, ((bool)(resources.GetObject("listViewIncludedItems.ShowHelp"))));
            this.listViewIncludedItems.UseCompatibleStateImageBehavior = false;
            this.listViewIncludedItems.View = System.Windows.Forms.View.Details;
            this.listViewIncludedItems.SelectedIndexChanged += new System.EventHandler(this.listBoxFacts_SelectedIndexChanged);
            this.listViewIncludedItems.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewIncludedItems_KeyUp);
            // 
            // columnHeaderFactName
            // 
            resources.ApplyResources(this.columnHeaderFactName, "columnHeaderFactName");
            // 
            // buttonFactOptions
            // 
            resources.ApplyResources(this.buttonFactOptions, "buttonFactOptions");
            this.buttonFactOptions.Name = "buttonFactOptions";
            this.helpProvider.SetShowHelp(this.buttonFactOptions, ((bool)(resources.GetObject("buttonFactOptions.ShowHelp"))));
            this.buttonFactOptions.UseVisualStyleBackColor = true;
            this.buttonFactOptions.Click += new System.EventHandler(this.buttonFactOptions_Click);
            // 
            // groupBoxIndividualNumbers
            // 
            this.groupBoxIndividualNumbers.Controls.Add(this.label2);
            this.groupBoxIndividualNumbers.Controls.Add(this.label1);
            this.groupBoxIndividualNumbers.Controls.Add(this.textBoxChartNumber);
            this.groupBoxIndividualNumbers.Controls.Add(this.textBoxPersonNumber);
            this.groupBoxIndividualNumbers.Controls.Add(this.checkBoxPrintNumber);
            resources.ApplyResources(this.groupBoxIndividualNumbers, "groupBoxIndividualNumbers");
            this.groupBoxIndividualNumbers.Name = "groupBoxIndividualNumbers";
            this.helpProvider.SetShowHelp(this.groupBoxIndividualNumbers, ((bool)(resources.GetObject("groupBoxIndividualNumbers.ShowHelp"))));
            this.groupBoxIndividualNumbers.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.helpProvider.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.helpProvider.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
            // 
            // textBoxChartNumber
            // 
            resources.ApplyResources(this.textBoxChartNumber, "textBoxChartNumber");
            this.textBoxChartNumber.Name = "textBoxChartNumber";
            this.helpProvider.SetShowHelp(this.textBoxChartNumber, ((bool)(resources.GetObject("textBoxChartNumber.ShowHelp"))));
            this.textBoxChartNumber.TextChanged += new System.EventHandler(this.textBoxChartNumber_TextChanged);
            // 
            // textBoxPersonNumber
            // 
            resources.ApplyResources(this.textBoxPersonNumber, "textBoxPersonNumber");
            this.textBoxPersonNumber.Name = "textBoxPersonNumber";
            this.helpProvider.SetShowHelp(this.textBoxPersonNumber, ((bool)(resources.GetObject("textBoxPersonNumber.ShowHelp"))));
            this.textBoxPersonNumber.TextChanged += new System.EventHandler(this.textBoxPersonNumber_TextChanged);
            // 
            // checkBoxPrintNumber
            // 
            resources.ApplyResources(this.checkBoxPrintNumber, "checkBoxPrintNumber");
            this.checkBoxPrintNumber.Name = "checkBoxPrintNumber";
            this.helpProvider.SetShowHelp(this.checkBoxPrintNumber, ((bool)(resources.GetObject("checkBoxPrintNumber.ShowHelp"))));
            this.checkBoxPrintNumber.UseVisualStyleBackColor = true;
            this.checkBoxPrintNumber.CheckedChanged += new System.EventHandler(this.checkBoxPrintNumber_CheckedChanged);
            // 
            // groupBoxFactOptions
            // 
            this.groupBoxFactOptions.Controls.Add(this.checkBoxUseSpecifiedOrder);
            this.groupBoxFactOptions.Controls.Add(this.checkBoxUseShortPlaceName);
            this.groupBoxFactOptions.Controls.Add(this.checkBoxIncludeBlank);
            this.groupBoxFactOptions.Controls.Add(this.checkBoxIncludePrivate);
            this.groupBoxFactOptions.Controls.Add(this.checkBoxIncludePreferred);
            resources.ApplyResources(this.groupBoxFactOptions, "groupBoxFactOptions");
            this.groupBoxFactOptions.Name = "groupBoxFactOptions";
            this.helpProvider.SetShowHelp(this.groupBoxFactOptions, ((bool)(resources.GetObject("groupBoxFactOptions.ShowHelp"))));
            this.groupBoxFactOptions.TabStop = false;
            // 
            // checkBoxUseSpecifiedOrder
            // 
            resources.ApplyResources(this.checkBoxUseSpecifiedOrder, "checkBoxUseSpecifiedOrder");
            this.checkBoxUseSpecifiedOrder.Name = "checkBoxUseSpecifiedOrder";
            this.checkBoxUseSpecifiedOrder.UseVisualStyleBackColor = true;
            this.checkBoxUseSpecifiedOrder.CheckedChanged += new System.EventHandler(this.checkBoxUseSpecifiedOrder_CheckedChanged);
            // 
            // checkBoxUseShortPlaceName
            // 
            resources.ApplyResources(this.checkBoxUseShortPlaceName, "checkBoxUseShortPlaceName");
            this.checkBoxUseShortPlaceName.Name = "checkBoxUseShortPlaceName";
            this.helpProvider.SetShowHelp(this.checkBoxUseShortPlaceName, ((bool)(resources.GetObject("checkBoxUseShortPlaceName.ShowHelp"))));
            this.checkBoxUseShortPlaceName.UseVisualStyleBackColor = true;
            this.checkBoxUseShortPlaceName.CheckedChanged += new System.EventHandler(this.checkBoxUseShortPlaceName_CheckedChanged);
            // 
            // checkBoxIncludeBlank
            // 
            resources.ApplyResources(this.checkBoxIncludeBlank, "checkBoxIncludeBlank");
            this.checkBoxIncludeBlank.Checked = true;
            this.checkBoxIncludeBlank.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxIncludeBlank.Name = "checkBoxIncludeBlank";
            this.helpProvider.SetShowHelp(this.checkBoxIncludeBlank, ((bool)(resources.GetObject("checkBoxIncludeBlank.ShowHelp"))));
            this.checkBoxIncludeBlank.UseVisualStyleBackColor = true;
            this.checkBoxIncludeBlank.CheckedChanged += new System.EventHandler(this.checkBoxIncludeBlank_CheckedChanged);
            // 
            // checkBoxIncludePrivate
            // 
            resources.ApplyResources(this.checkBoxIncludePrivate, "checkBoxIncludePrivate");
            this.checkBoxIncludePrivate.Checked = true;
            this.checkBoxIncludePrivate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxIncludePrivate.Name = "checkBoxIncludePrivate";
            this.helpProvider.SetShowHelp(this.checkBoxIncludePrivate, ((bool)(resources.GetObject("checkBoxIncludePrivate.ShowHelp"))));
            this.checkBoxIncludePrivate.UseVisualStyleBackColor = true;
            this.checkBoxIncludePrivate.CheckedChanged += new System.EventHandler(this.checkBoxIncludePrivate_CheckedChanged);
            // 
            // checkBoxIncludePreferred
            // 
            resources.ApplyResources(this.checkBoxIncludePreferred, "checkBoxIncludePreferred");
            this.checkBoxIncludePreferred.Checked = true;
            this.checkBoxIncludePreferred.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxIncludePreferred.Name = "checkBoxIncludePreferred";
            this.helpProvider.SetShowHelp(this.checkBoxIncludePreferred, ((bool)(resources.GetObject("checkBoxIncludePreferred.ShowHelp"))));
            this.checkBoxIncludePreferred.UseVisualStyleBackColor = true;
            this.checkBoxIncludePreferred.CheckedChanged += new System.EventHandler(this.checkBoxIncludePreferred_CheckedChanged);
            // 
            // groupBoxSources
            // 
            this.groupBoxSources.Controls.Add(this.radioButtonSourcesAsEndnotes);
            this.groupBoxSources.Controls.Add(this.radioButtonSourcesAsFootnotes);
            this.groupBoxSources.Controls.Add(this.checkBoxIncludeSources);
            resources.ApplyResources(this.groupBoxSources, "groupBoxSources");
            this.groupBoxSources.Name = "groupBoxSources";
            this.helpProvider.SetShowHelp(this.groupBoxSources, ((bool)(resources.GetObject("groupBoxSources.ShowHelp"))));
            this.groupBoxSources.TabStop = false;
            // 
            // radioButtonSourcesAsEndnotes
            // 
            resources.ApplyResources(this.radioButtonSourcesAsEndnotes, "radioButtonSourcesAsEndnotes");
            this.radioButtonSourcesAsEndnotes.Checked = true;
            this.radioButtonSourcesAsEndnotes.Name = "radioButtonSourcesAsEndnotes";
            this.helpProvider.SetShowHelp(this.radioButtonSourcesAsEndnotes, ((bool)(resources.GetObject("radioButtonSourcesAsEndnotes.ShowHelp"))));
            this.radioButtonSourcesAsEndnotes.TabStop = true;
            this.radioButtonSourcesAsEndnotes.UseVisualStyleBackColor = true;
            this.radioButtonSourcesAsEndnotes.CheckedChanged += new System.EventHandler(this.radioButtonSourcesAsEndnotes_CheckedChanged);
            // 
            // radioButtonSourcesAsFootnotes
            // 
            resources.ApplyResources(this.radioButtonSourcesAsFootnotes, "radioButtonSourcesAsFootnotes");
            this.radioButtonSourcesAsFootnotes.Name = "radioButtonSourcesAsFootnotes";
            this.helpProvider.SetShowHelp(this.radioButtonSourcesAsFootnotes, ((bool)(resources.GetObject("radioButtonSourcesAsFootnotes.ShowHelp"))));
            this.radioButtonSourcesAsFootnotes.UseVisualStyleBackColor = true;
            this.radioButtonSourcesAsFootnotes.CheckedChanged += new System.EventHandler(this.radioButtonSourcesAsFootnotes_CheckedChanged);
            // 
            // checkBoxIncludeSources
            // 
            resources.ApplyResources(this.checkBoxIncludeSources, "checkBoxIncludeSources");
            this.checkBoxIncludeSources.Checked = true;
            this.checkBoxIncludeSources.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxIncludeSources.Name = "checkBoxIncludeSources";
            this.helpProvider.SetShowHelp(this.checkBoxIncludeSources, ((bool)(resources.GetObject("checkBoxIncludeSources.ShowHelp"))));
            this.checkBoxIncludeSources.UseVisualStyleBackColor = true;
            this.checkBoxIncludeSources.CheckedChanged += new System.EventHandler(this.checkBoxIncludeSources_CheckedChanged);
            // 
            // checkBoxIncludePersonNotes
            // 
            resources.ApplyResources(this.checkBoxIncludePersonNotes, "checkBoxIncludePersonNotes");
            this.checkBoxIncludePersonNotes.Checked = true;
            this.checkBoxIncludePersonNotes.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxIncludePersonNotes.Name = "checkBoxIncludePersonNotes";
            this.helpProvider.SetShowHelp(this.checkBoxIncludePersonNotes, ((bool)(resources.GetObject("checkBoxIncludePersonNotes.ShowHelp"))));
            this.checkBoxIncludePersonNotes.UseVisualStyleBackColor = true;
            this.checkBoxIncludePersonNotes.CheckedChanged += new System.EventHandler(this.checkBoxIncludePersonNotes_CheckedChanged);
            // 
            // groupBoxNotes
            // 
            this.groupBoxNotes.Controls.Add(this.checkBoxIncludeRelationshipNotes);
            this.groupBoxNotes.Controls.Add(this.checkBoxIncludeResearchNotes);
            this.groupBoxNotes.Controls.Add(this.checkBoxIncludePrivateNotes);
            this.groupBoxNotes.Controls.Add(this.checkBoxIncludeFactNotes);
            this.groupBoxNotes.Controls.Add(this.checkBoxIncludePersonNotes);
            resources.ApplyResources(this.groupBoxNotes, "groupBoxNotes");
            this.groupBoxNotes.Name = "groupBoxNotes";
            this.helpProvider.SetShowHelp(this.groupBoxNotes, ((bool)(resources.GetObject("groupBoxNotes.ShowHelp"))));
            this.groupBoxNotes.TabStop = false;
            // 
            // checkBoxIncludeRelationshipNotes
            // 
            resources.ApplyResources(this.checkBoxIncludeRelationshipNotes, "checkBoxIncludeRelationshipNotes");
            this.checkBoxIncludeRelationshipNotes.Name = "checkBoxIncludeRelationshipNotes";
            this.helpProvider.SetShowHelp(this.checkBoxIncludeRelationshipNotes, ((bool)(resources.GetObject("checkBoxIncludeRelationshipNotes.ShowHelp"))));
            this.checkBoxIncludeRelationshipNotes.UseVisualStyleBackColor = true;
            this.checkBoxIncludeRelationshipNotes.CheckedChanged += new System.EventHandler(this.checkBoxIncludeRelationshipNotes_CheckedChanged);
            // 
            // checkBoxIncludeResearchNotes
            // 
            resources.ApplyResources(this.checkBoxIncludeResearchNotes, "checkBoxIncludeResearchNotes");
            this.checkBoxIncludeResearchNotes.Checked = true;
            this.checkBoxIncludeResearchNotes.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxIncludeResearchNotes.Name = "checkBoxIncludeResearchNotes";
            this.helpProvider.SetShowHelp(this.checkBoxIncludeResearchNotes, ((bool)(resources.GetObject("checkBoxIncludeResearchNotes.ShowHelp"))));
            this.checkBoxIncludeResearchNotes.UseVisualStyleBackColor = true;
            this.checkBoxIncludeResearchNotes.CheckedChanged += new System.EventHandler(this.checkBoxIncludeResearchNotes_CheckedChanged);
            // 
            // checkBoxIncludePrivateNotes
            // 
            this.checkBoxIncludePrivateNotes.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            resources.ApplyResources(this.checkBoxIncludePrivateNotes, "checkBoxIncludePrivateNotes");
            this.checkBoxIncludePrivateNotes.Checked = true;
            this.checkBoxIncludePrivateNotes.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxIncludePrivateNotes.Name = "checkBoxIncludePrivateNotes";
            this.helpProvider.SetShowHelp(this.checkBoxIncludePrivateNotes, ((bool)(resources.GetObject("checkBoxIncludePrivateNotes.ShowHelp"))));
            this.checkBoxIncludePrivateNotes.UseVisualStyleBackColor = true;
            this.checkBoxIncludePrivateNotes.CheckedChanged += new System.EventHandler(this.checkBoxIncludePrivateNotes_CheckedChanged);
            // 
            // checkBoxIncludeFactNotes
            // 
            resources.ApplyResources(this.checkBoxIncludeFactNotes, "checkBoxIncludeFactNotes");
            this.checkBoxIncludeFactNotes.Checked = true;
            this.checkBoxIncludeFactNotes.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxIncludeFactNotes.Name = "checkBoxIncludeFactNotes";
            this.helpProvider.SetShowHelp(this.checkBoxIncludeFactNotes, ((bool)(resources.GetObject("checkBoxIncludeFactNotes.ShowHelp"))));
            this.checkBoxIncludeFactNotes.UseVisualStyleBackColor = true;
            this.checkBoxIncludeFactNotes.CheckedChanged += new System.EventHandler(this.checkBoxIncludeFactNotes_CheckedChanged);
            // 
            // labelSecondary
            // 
            resources.ApplyResources(this.labelSecondary, "labelSecondary");
            this.labelSecondary.Name = "labelSecondary";
            this.helpProvider.SetShowHelp(this.labelSecondary, ((bool)(resources.GetObject("labelSecondary.ShowHelp"))));
            // 
            // comboBoxSecondarySortFactType
            // 
            this.comboBoxSecondarySortFactType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSecondarySortFactType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSecondarySortFactType, "comboBoxSecondarySortFactType");
            this.comboBoxSecondarySortFactType.Name = "comboBoxSecondarySortFactType";
            this.helpProvider.SetShowHelp(this.comboBoxSecondarySortFactType, ((bool)(resources.GetObject("comboBoxSecondarySortFactType.ShowHelp"))));
            this.comboBoxSecondarySortFactType.SelectedIndexChanged += new System.EventHandler(this.comboBoxSecondarySortFactType_SelectedIndexChanged);
            // 
            // comboBoxSecondaryFactProperty
            // 
            this.comboBoxSecondaryFactProperty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSecondaryFactProperty.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSecondaryFactProperty, "comboBoxSecondaryFactProperty");
            this.comboBoxSecondaryFactProperty.Name = "comboBoxSecondaryFactProperty";
            this.helpProvider.SetShowHelp(this.comboBoxSecondaryFactProperty, ((bool)(resources.GetObject("comboBoxSecondaryFactProperty.ShowHelp"))));
            this.comboBoxSecondaryFactProperty.SelectedIndexChanged += new System.EventHandler(this.comboBoxSecondaryFactProperty_SelectedIndexChanged);
            // 
            // buttonPrimarySortDirection
            // 
            resources.ApplyResources(this.buttonPrimarySortDirection, "buttonPrimarySortDirection");
            this.buttonPrimarySortDirection.Name = "buttonPrimarySortDirection";
            this.helpProvider.SetShowHelp(this.buttonPrimarySortDirection, ((bool)(resources.GetObject("buttonPrimarySortDirection.ShowHelp"))));
            this.buttonPrimarySortDirection.UseVisualStyleBackColor = true;
            this.buttonPrimarySortDirection.Click += new System.EventHandler(this.buttonPrimarySortDirection_Click);
            // 
            // buttonSecondarySortDirection
            // 
            resources.ApplyResources(this.buttonSecondarySortDirection, "buttonSecondarySortDirection");
            this.buttonSecondarySortDirection.Name = "buttonSecondarySortDirection";
            this.helpProvider.SetShowHelp(this.buttonSecondarySortDirection, ((bool)(resources.GetObject("buttonSecondarySortDirection.ShowHelp"))));
            this.buttonSecondarySortDirection.UseVisualStyleBackColor = true;
            this.buttonSecondarySortDirection.Click += new System.EventHandler(this.buttonSecondarySortDirection_Click);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.groupBoxFactOptions);
            this.flowLayoutPanel1.Controls.Add(this.groupBoxNotes);
            this.flowLayoutPanel1.Controls.Add(this.groupBoxSources);
            this.flowLayoutPanel1.Controls.Add(this.groupBoxIndividualNumbers);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // groupBoxSort
            // 
            this.groupBoxSort.Controls.Add(this.buttonSecondarySortDirection);
            this.groupBoxSort.Controls.Add(this.buttonPrimarySortDirection);
            this.groupBoxSort.Controls.Add(this.comboBoxSecondaryFactProperty);
            this.groupBoxSort.Controls.Add(this.comboBoxPrimaryFactProperty);
            this.groupBoxSort.Controls.Add(this.comboBoxSecondarySortFactType);
            this.groupBoxSort.Controls.Add(this.comboBoxPrimarySortFactType);
            this.groupBoxSort.Controls.Add(this.labelSecondary);
            this.groupBoxSort.Controls.Add(this.labelPrimary);
            resources.ApplyResources(this.groupBoxSort, "groupBoxSort");
            this.groupBoxSort.Name = "groupBoxSort";
            this.groupBoxSort.TabStop = false;
            // 
            // comboBoxPrimaryFactProperty
            // 
            this.comboBoxPrimaryFactProperty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPrimaryFactProperty.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxPrimaryFactProperty, "comboBoxPrimaryFactProperty");
            this.comboBoxPrimaryFactProperty.Name = "comboBoxPrimaryFactProperty";
            this.comboBoxPrimaryFactProperty.SelectedIndexChanged += new System.EventHandler(this.comboBoxPrimaryFactProperty_SelectedIndexChanged);
            // 
            // comboBoxPrimarySortFactType
            // 
            this.comboBoxPrimarySortFactType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPrimarySortFactType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxPrimarySortFactType, "comboBoxPrimarySortFactType");
            this.comboBoxPrimarySortFactType.Name = "comboBoxPrimarySortFactType";
            this.comboBoxPrimarySortFactType.SelectedIndexChanged += new System.EventHandler(this.comboBoxPrimarySortFactType_SelectedIndexChanged);
            // 
            // labelPrimary
            // 
            resources.ApplyResources(this.labelPrimary, "labelPrimary");
            this.labelPrimary.Name = "labelPrimary";
            // 
            // ItemsToIncludeDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.groupBoxSort);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.groupBoxIncludedFacts);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ItemsToIncludeDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBoxIncludedFacts.ResumeLayout(false);
            this.groupBoxIncludedFacts.PerformLayout();
            this.groupBoxIndividualNumbers.ResumeLayout(false);
            this.groupBoxIndividualNumbers.PerformLayout();
            this.groupBoxFactOptions.ResumeLayout(false);
            this.groupBoxFactOptions.PerformLayout();
            this.groupBoxSources.ResumeLayout(false);
            this.groupBoxSources.PerformLayout();
            this.groupBoxNotes.ResumeLayout(false);
            this.groupBoxNotes.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.groupBoxSort.ResumeLayout(false);
            this.groupBoxSort.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
