/*
 * Shows a modal dialog that lists the facts of one fact type in a grid and applies a bulk edit to
 * the rows the user ticks: a new fact type, moving text between place and description, or a
 * private flag. LoadFact fills the grid from one fact and its owner on the calling thread.
 * LoadFacts reads every fact of the type through the presenter on a low-priority background thread
 * and posts each row, and then the final show/hide step, back to the UI thread with BeginInvoke.
 * The radio buttons switch between all facts and a people filter picked in PeopleFilterDialog, and
 * InnerAddRow uses that filter to decide which facts become rows. On OK, the ticked facts and
 * chosen actions are copied into fields, and a ProgressDialog runs ChangingFactsThread, which
 * passes them to the presenter and stores the count exposed by RecordsChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Collections;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library.Workspaces;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

using FTM.Data;
using FTM.Data.Sort;
using FTM.Shared;
using Settings = FTM.Shared.Settings;
using FTM.Shared.Controls;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    [SmartPart]
    public partial class ChangeFactData : UserControl, IChangeFactData, ISmartPartInfoProvider
    {
        #region Private Fields

        /// <summary>
        /// True when the current fact type has FactTypeInfo.IsUnionFact; facts are then owned by
        /// relationships instead of persons, which changes how owners are shown and filtered.
        /// </summary>
        private bool _isUnionFact;
        /// <summary>
        /// Written by the worker thread after a bulk change; it is 0 both when nothing changed and
        /// when the presenter threw.
        /// </summary>
        private int _recordsChanged;

        /// <summary>
        /// IDs of the people who own _selectedFact (one person, or the partners of a relationship);
        /// after filtering, they are compared with the chosen filter to decide whether LoadFact can
        /// rebuild the grid.
        /// </summary>
        private List<int> _selectedPersons;
        private IPerson _selectedPerson;
        private IFact _selectedFact;
        private IFactType _factType;
        private IFactType _newFactType;
        /// <summary>
        /// Records which radio button was last acted on; checking one button raises CheckedChanged
        /// on both, and this flag makes each handler act once per switch.
        /// </summary>
        private bool _radioAllChecked = true;
        private IList<IFact> _facts;
        private System.Threading.Thread _thread;
        /// <summary>
        /// Kept in the same order as cmbFactType.Items, because btnOk_Click uses the combo's
        /// SelectedIndex as an index into this list.
        /// </summary>
        private List<IFactType> _factTypes;

        private WorkItem _workItem;
        private PeopleFilterDialog _pfd;
        /// <summary>
        /// Person IDs of the active filter; null or empty means no filter, and InnerAddRow then
        /// keeps the fact of every owner.
        /// </summary>
        private List<int> _filterListID;

        private ProgressDialog progressDlg;
        /// <summary>
        /// LoadFact sets this just before it checks radioSelected from code, so
        /// radioSelected_CheckedChanged skips opening the people filter dialog for that change.
        /// </summary>
        private bool _loadFactCalled;

        /// <summary>
        /// Delegates are created once and reused for every BeginInvoke from the loading thread.
        /// </summary>
        private delegate void ShowHideLoadingLableDelegate(bool visible, bool performSort);
        private ShowHideLoadingLableDelegate _loadingDelegate;
        private delegate void AddRowDelegate(IFact f, bool check);
        private AddRowDelegate _addDelegate;

        /// <summary>
        /// btnOk_Click copies these inputs for ChangingFactsThread, so the worker does not have to
        /// read controls from its own thread.
        /// </summary>
        private List<IFact> _threadFacts;
        private ChangeFactMoveDataAction _threadMoveAction;
        private ChangeFactPrivateAction _threadPrivateAction;
        /// <summary>
        /// Used only for the date column, through _dataGrid_SortCompare.
        /// </summary>
        private DateRowComparer _dateRowComparer = new DateRowComparer(SortOrder.Ascending);

        /// <summary>
        /// Row index of the last click in the check column, or -1; EnableOkButton tests this row
        /// before it scans every row.
        /// </summary>
        private int _lastCellClick = -1;

        /// <summary>
        /// Assigned through the Presenter property; every load, the fact-type list and the bulk
        /// change all go through it.
        /// </summary>
        private ChangeFactDataPresenter _presenter;

        #endregion

        #region Constructors

        /// <summary>
        /// Both action combos start at their first item, so the move and private actions use index
        /// 0 unless the user picks another entry.
        /// </summary>
        public ChangeFactData()
        {
            InitializeComponent();

            helpProvider.HelpNamespace = FTM.Shared.Utils.GetHelpFilePath();
            cmbMoveData.SelectedIndex = 0;
            cmbPrivateStatus.SelectedIndex = 0;
        }

        #endregion

        #region Protected Functions
        /// <summary>
        /// F1 opens help by the same path as the Help button and reports the key as handled,
        /// whatever the base class returned.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool bResult = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1)
            {
                this.btnHelp_Click(null, null);
                bResult = true;
            }
            return bResult;
        }
        #endregion

        #region Form Event Handlers

        /// <summary>
        /// The presenter is disposed together with the designer-created components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                    _presenter.Dispose();

                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows the help topic set on this control through the help provider, then moves focus
        /// back to OK.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            FTM.Shared.HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
            btnOk.Focus();
        }

        /// <summary>
        /// Unticks every row and forces OK off.
        /// </summary>
        private void btnUncheckAll_Click(object sender, EventArgs e)
        {
            if (_dataGrid.Rows != null && _dataGrid.Rows.Count > 0)
            {
                for (int i = 0; i < _dataGrid.Rows.Count; i++)
                {
                    _dataGrid.Rows[i].Cells[0].Value = false;
                }
                EnableOkButton(false, true);
            }
        }

        /// <summary>
        /// Ticks every row and forces OK on; EnableOkButton still keeps it off if none of the three
        /// action boxes is ticked.
        /// </summary>
        private void btnCheckAll_Click(object sender, EventArgs e)
        {
            if (_dataGrid.Rows != null && _dataGrid.Rows.Count > 0)
            {
                for (int i = 0; i < _dataGrid.Rows.Count; i++)
                {
                    _dataGrid.Rows[i].Cells[0].Value = true;
                }
                EnableOkButton(true, true);
            }
        }

        /// <summary>
        /// Each action checkbox enables its own combo and then lets EnableOkButton recompute OK
        /// from the action boxes and the row ticks.
        /// </summary>
        private void chkChangeFactType_Click(object sender, EventArgs e)
        {
            cmbFactType.Enabled = chkChangeFactType.Checked;
            EnableOkButton(false, false);
        }

        private void chkMoveData_Click(object sender, EventArgs e)
        {
            cmbMoveData.Enabled = chkMoveData.Checked;
            EnableOkButton(false, false);
        }

        private void chkChangePrivateStatus_Click(object sender, EventArgs e)
        {
            cmbPrivateStatus.Enabled = chkChangePrivateStatus.Checked;
            EnableOkButton(false, false);
        }

        /// <summary>
        /// Does nothing unless the grid has rows, at least one action box is ticked, and at least
        /// one ticked row carries a fact in its Tag.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (_dataGrid.Rows.Count > 0)
            {
                if (chkMoveData.Checked || chkChangeFactType.Checked || chkChangePrivateStatus.Checked)
                {
                    // A row counts as ticked only when its check cell holds exactly true; the fact
                    // comes from the check cell's Tag, which InnerAddRow sets.
                    _threadFacts = new List<IFact>(_dataGrid.Rows.Count);
                    for (int i = 0; i < _dataGrid.Rows.Count; i++)
                    {
                        if (Object.Equals(_dataGrid.Rows[i].Cells[0].Value, true))
                        {
                            if(_dataGrid.Rows[i].Cells[0].Tag != null)
                                _threadFacts.Add(_dataGrid.Rows[i].Cells[0].Tag as IFact);
                         }
                    }

                    if (_threadFacts != null && _threadFacts.Count > 0)
                    {
                        // _newFactType stays null unless a different type is picked, so null tells
                        // the presenter not to change the type.
                        _newFactType = null;
                        if (chkChangePrivateStatus.Checked)
                        {
                            // Index 1 maps to SetNotPrivate; every other index, including -1 for
                            // no selection, maps to SetPrivate.
                            switch (cmbPrivateStatus.SelectedIndex)
                            {
                                case 1:
                                    _threadPrivateAction = ChangeFactPrivateAction.SetNotPrivate;
                                    break;
                                default:
                                    _threadPrivateAction = ChangeFactPrivateAction.SetPrivate;
                                    break;
                            }
                        }

                        if (chkMoveData.Checked)
                        {
                            // Index 1 moves the description into the place, index 2 swaps the two,
                            // and any other index moves the place into the description.
                            switch (cmbMoveData.SelectedIndex)
                            {
                                case 1:
                                    _threadMoveAction = ChangeFactMoveDataAction.MoveDescriptionToPlace;
                                    break;
                                case 2:
                                    _threadMoveAction = ChangeFactMoveDataAction.SwapPlaceAndDescription;
                                    break;
                                default:
                                    _threadMoveAction = ChangeFactMoveDataAction.MovePlaceToDescription;
                                    break;
                            }
                        }

                        if (chkChangeFactType.Checked && cmbFactType.SelectedIndex > -1)
                        {
                            // Example: if the combo entry has the same ID as _factType,
                            // _newFactType stays null and no type change is sent.
                            if (_factTypes[cmbFactType.SelectedIndex].ID != _factType.ID)
                            {
                                _newFactType = _factTypes[cmbFactType.SelectedIndex];
                            }

                        }

                        // The completion label argument is passed to ProgressDialog together with
                        // the localized format string, as shown.
                        List<string> argList = new List<string>();
                        argList.Add("comp|%c+||" + FTM.Shared.GlobalStrings.ChangeFactDataCompleteProgressLabelFormat);

                        // The worker takes the UI culture so that localized text produced during
                        // the change matches the dialog; the thread is handed to ProgressDialog
                        // instead of being started here.
                        System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(ChangingFactsThread));
                        thread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                        thread.IsBackground = true;

                        //Launch Progress Transaction
                        progressDlg = new ProgressDialog(GlobalStrings.Progress, false, _threadFacts.Count, thread, argList.ToArray());
                        // The dialog cannot be cancelled; ShowDialog blocks until
                        // ChangingFactsThread sets its DialogResult.
                        progressDlg.SetCancellable(false);

                        progressDlg.StartPosition = FormStartPosition.CenterParent;
                        progressDlg.ShowDialog(this.Parent);

                    }
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread and reads only the _thread* fields and _newFactType prepared
        /// by btnOk_Click.
        /// </summary>
        private void ChangingFactsThread()
        {
            try
            {
                _recordsChanged = _presenter.ChangeFacts(_threadFacts, _newFactType, _threadMoveAction, _threadPrivateAction);
            }
            catch (Exception)
            {
                _recordsChanged = 0;
            }
            finally
            {
                // The progress dialog closes, on its own (UI) thread, with OK only when at least
                // one record changed; an exception from the presenter is swallowed and counts no
                // record as changed, so a failed run reports Cancel.
                progressDlg.BeginInvoke(new MethodInvoker(() => { progressDlg.DialogResult = _recordsChanged > 0 ? DialogResult.OK : DialogResult.Cancel; }));
            }
        }

        /// <summary>
        /// Progress callback that moves the progress dialog to current; total is not used here.
        /// </summary>
        public void UpdatedRecordsProcessed(int current, int total)
        {
            progressDlg.SetPosition(current);
        }

        /// <summary>
        /// Acts only when switching away from "all". It opens the filter dialog unless the switch
        /// came from LoadFact. _loadFactCalled is cleared on every call, so the suppression covers
        /// a single event.
        /// </summary>
        private void radioSelected_CheckedChanged(object sender, EventArgs e)
        {
            if (_radioAllChecked)
            {
                _radioAllChecked = false;

                if (!_loadFactCalled)
                {
                    radioSelected_MouseClick(null, null);
                }
            }
            _loadFactCalled = false;
        }

        /// <summary>
        /// Creates PeopleFilterDialog once for this control, seeds it with the owners of
        /// _selectedFact, and shows it on every call, so later opens keep the earlier choice.
        /// </summary>
        private void radioSelected_MouseClick(object sender, MouseEventArgs e)
        {
            if (radioSelected.Checked)
            {
                if (_pfd == null)
                {
                    _pfd = _workItem.Items.AddNew<PeopleFilterDialog>();
                    _pfd.FilterList = null;


                    if (_selectedFact != null)
                    {
                        _selectedPersons = new List<int>();
                        _filterListID = new List<int>();
                        // For a union fact, both partners are preselected; for example, a
                        // relationship between persons 7 and 9 seeds the filter with [7, 9].
                        IOwned ownedFact = _selectedFact as IOwned;
                        if (ownedFact != null)
                        {
                            if (!_isUnionFact)
                            {
                                IPerson personOwner = ownedFact.Owner as IPerson;
                                if (personOwner != null)
                                {
                                    _selectedPersons.Add((int)personOwner.ID);
                                    _filterListID.Add((int)personOwner.ID);
                                }
                            }
                            else
                            {
                                IRelationship relationshipOwner = ownedFact.Owner as IRelationship;
                                if (relationshipOwner != null)
                                {
                                    if (relationshipOwner.Primary != null)
                                    {
                                        _selectedPersons.Add((int)relationshipOwner.Primary.ID);
                                        _filterListID.Add((int)relationshipOwner.Primary.ID);
                                    }
                                    if (relationshipOwner.Secondary != null)
                                    {
                                        _selectedPersons.Add((int)relationshipOwner.Secondary.ID);
                                        _filterListID.Add((int)relationshipOwner.Secondary.ID);
                                    }
                                }
                            }
                        }
                        if (_filterListID != null && _filterListID.Count > 0)
                        {
                            _pfd.FilterList = _filterListID;
                        }
                    }

                    _pfd.DataManager = _presenter.DataService;
                    var mgr = (FtmPersonManager)_presenter.DataService.People;
                    // Lists sort by last name first when names are shown with AKA, title or
                    // married name, and by first name otherwise.
                    FtmPersonSortOrder format = Settings.Default.NameOptionsUseAKA || Settings.Default.NameOptionsUseTitle || Settings.Default.NameOptionsUseMarriedName ? FtmPersonSortOrder.ByLastNameThenFirstNameThenLocation
                                                                                                                                                                             : FtmPersonSortOrder.ByFirstNameThenLastNameThenLocation;
                    // Both person lists are built with the same two sort orders and handed to the
                    // dialog as its two list sources.
                    var tsklFirstAtoZ = mgr.GetSortedBySortOrder(format, FtmPersonSortOrder.ByBirthDateThenLastNameThenFirstNameThenLocation, TaldaTor.Shared.PersonFormatInfo.Default);
                    var tsklSelectedPersons = mgr.GetSortedBySortOrder(format, FtmPersonSortOrder.ByBirthDateThenLastNameThenFirstNameThenLocation, TaldaTor.Shared.PersonFormatInfo.Default);
                    _pfd.SetPersonListTask(tsklFirstAtoZ, tsklSelectedPersons);

                }

                // OK replaces the filter only when the dialog returns a non-empty list.
                DialogResult dr =  _pfd.ShowDialog(this);
                if (dr == DialogResult.OK &&
                    _pfd.FilterList != null &&
                    _pfd.FilterList.Count > 0)
                {
                    _filterListID = _pfd.FilterList.ToList();
                }

                // Cancel, or an empty filter, sends the user back to "all"; checking radioAll
                // raises radioAll_CheckedChanged, which reloads.
                if(_filterListID == null ||
					_filterListID.Count == 0 ||
					dr == DialogResult.Cancel)
				{
                    radioAll.Checked = true;
                }
				else if (dr == DialogResult.OK)
				{
					_radioAllChecked = false;
					_dataGrid.Rows.Clear();
					ShowHideLoadingLabel(true, false);

					bool refreshDone = false;
					// If the filter is exactly the owners of _selectedFact (same count and every
					// ID present), LoadFact rebuilds the grid from that owner. Otherwise every
					// fact of the type is reloaded and InnerAddRow drops non-matching owners.
					// Example: owners [7] with filter [7] calls LoadFact; filter [7, 12] calls
					// LoadFacts.
					if (_selectedFact != null && _filterListID != null && _selectedPersons != null && _selectedPersons.Count == _filterListID.Count)
					{
						bool allPersonsInCommon = true;
						foreach (int i in _filterListID)
						{
							if (!_selectedPersons.Contains(i))
							{
								allPersonsInCommon = false;
								break;
							}
						}

						if (allPersonsInCommon)
						{
							LoadFact(_selectedFact, _selectedPerson);
							refreshDone = true;
						}
					}

					if (!refreshDone)
					{
						LoadFacts(_factType);
					}
				}
            }
        }

        /// <summary>
        /// Fires both when radioAll becomes checked and when it is cleared; the flag limits the
        /// work to the switch to "all".
        /// </summary>
        private void radioAll_CheckedChanged(object sender, EventArgs e)
        {
            if (!_radioAllChecked)
            {
                _radioAllChecked = true;
                radioAll_MouseClick(null, null);
            }
        }

        /// <summary>
        /// Reloads only when a filter was active, or when the dialog opened on one fact and no
        /// filter dialog exists yet. Clearing _filterListID first makes InnerAddRow keep every
        /// owner.
        /// </summary>
        private void radioAll_MouseClick(object sender, MouseEventArgs e)
        {
            if((_filterListID != null && _filterListID.Count > 0) ||
                (_pfd == null && _selectedFact != null))
            {
                _filterListID = null;
                _dataGrid.Rows.Clear();
                ShowHideLoadingLabel(true, false);
                LoadFacts(_factType);
            }
        }

        /// <summary>
        /// Only the date column uses DateRowComparer; for other columns Handled stays false, so the
        /// grid compares the cell values itself.
        /// </summary>
        private void _dataGrid_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            if (e.Column == colDate)
            {
                // SortCompare fires per pair of rows: the pair's facts are compared by date in
                // ascending order, and the grid applies the direction its header click chose.
                e.SortResult = _dateRowComparer.Compare(_dataGrid.Rows[e.RowIndex1], _dataGrid.Rows[e.RowIndex2]);
                e.Handled = true;
            }
            else
            {
                // Sorting by any other column clears the date glyph.
                colDate.HeaderCell.SortGlyphDirection = SortOrder.None;
            }
        }

        /// <summary>
        /// The grid is read-only, so the check cell is toggled here by hand; clicks on the header
        /// (row -1) or on other columns are ignored.
        /// </summary>
        private void _dataGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0 && e.RowIndex >= 0)
            {
                // Remembered so that EnableOkButton can test this row first.
                _lastCellClick = e.RowIndex;
                _dataGrid.Rows[e.RowIndex].Cells[0].Value = Object.Equals(_dataGrid.Rows[e.RowIndex].Cells[0].Value, true) ? false : true;
                EnableOkButton(true, false);
            }
        }

        #region Private Methods

        /// <summary>
        /// OK is always off when no action box is ticked. With force, enableIt is applied directly;
        /// otherwise enableIt is not used. Without force, OK turns off only when no row is ticked,
        /// and turns on once any row is ticked. Example: with OK on, unticking row 3 while row 5
        /// stays ticked makes the scan find row 5, so OK stays on.
        /// </summary>
        private void EnableOkButton(bool enableIt, bool force)
        {
            if (!chkChangeFactType.Checked && !chkChangePrivateStatus.Checked && !chkMoveData.Checked)
            {
                btnOk.Enabled = false;
            }
            else
            {
                if (force)
                {
                    btnOk.Enabled = enableIt;
                    return;
                }

                if (btnOk.Enabled)
                {
                    bool anyChecked = false;

                    if(_lastCellClick > -1 && _lastCellClick < _dataGrid.Rows.Count)
                    {
                        anyChecked = Object.Equals(_dataGrid.Rows[_lastCellClick].Cells[0].Value, true);
                    }

                    if (!anyChecked)
                    {
                        for (int i = 0; i < _dataGrid.Rows.Count; i++)
                        {
                            if (Object.Equals(_dataGrid.Rows[i].Cells[0].Value, true))
                            {
                                anyChecked = true;
                                break;
                            }
                        }
                    }

                    if (!anyChecked)
                    {
                        btnOk.Enabled = false;
                    }
                }
                else
                {
                    if ( _lastCellClick > -1 && _lastCellClick < _dataGrid.Rows.Count && Object.Equals(_dataGrid.Rows[_lastCellClick].Cells[0].Value, true))
                    {
                        btnOk.Enabled = true;
                        return;
                    }

                    for (int i = 0; i < _dataGrid.Rows.Count; i++)
                    {
                        if (Object.Equals(_dataGrid.Rows[i].Cells[0].Value, true))
                        {
                            btnOk.Enabled = true;
                            return;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Shows the facts of f's type owned by person, or by any of person's relationships for
        /// union types, and ticks only the row whose ID matches f. With no person, or when none are
        /// found, f alone is added, ticked. The grid is filled on the calling thread.
        /// </summary>
        public void LoadFact(IFact f, IPerson person)
        {
            _selectedPerson = person;
            _selectedFact = f;

            _factType = f.Type;
            _isUnionFact = ((_factType.Info & FactTypeInfo.IsUnionFact) == FactTypeInfo.IsUnionFact);
            // Switching to "selected" sets _loadFactCalled first, so the CheckedChanged handler
            // does not open the filter dialog.
            if (_radioAllChecked)
            {
                _loadFactCalled = true;
                radioSelected.Checked = true;
            }
            ShowHideLoadingLabel(true, false);
            _dataGrid.Rows.Clear();

            if (_selectedPerson != null)
            {
                List<IFact> lFact = new List<IFact>();
                if ((_factType.Info & FactTypeInfo.IsUnionFact) == FactTypeInfo.IsUnionFact)
                {

                    IList<IRelationship> relationships = _selectedPerson.GetRelationships(false);
                    if (relationships != null)
                    {
                        foreach (IRelationship rel in relationships)
                        {
                            lFact.AddRange(rel.Facts.FindAll(_factType.ID));
                        }
                    }

                }
                else
                {
                    lFact.AddRange(_selectedPerson.Facts.FindAll(_factType.ID));

                }

                if (lFact != null && lFact.Count > 0)
                {
                    foreach (IFact fact in lFact)
                    {
                        AddRow(fact, fact.ID == f.ID);
                    }
                }
                else
                {
                    AddRow(f, true);
                }
            }
            else
            {
                AddRow(f, true);
            }

            // The fact-type combo is rebuilt, so it leaves out the current type.
            LoadFactTypes();
            // Passing performSort makes the final step sort the rows by owner.
            ShowHideLoadingLabel(false, true);
        }

        /// <summary>
        /// Resolves the ID to a fact type through the presenter, then loads as below.
        /// </summary>
        public void LoadFacts(FactTypeID id)
        {
            LoadFacts(_presenter.GetFactType(id));
        }

        /// <summary>
        /// Sets the type, shows the spinner and fills the fact-type combo on the calling thread,
        /// then starts LoadFactsThread and returns at once; rows arrive later through BeginInvoke.
        /// </summary>
        public void LoadFacts(IFactType ft)
        {
            _factType = ft;
            _isUnionFact = ((_factType.Info & FactTypeInfo.IsUnionFact) == FactTypeInfo.IsUnionFact);


            lblLoading.Image = FTM.Shared.GlobalResources.loading_spinner;
            ShowHideLoadingLabel(true, false);

            LoadFactTypes();
            _thread = new System.Threading.Thread(new System.Threading.ThreadStart(LoadFactsThread));
            _thread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // The loader runs as a single-threaded-apartment, lowest-priority background thread
            // with the UI culture.
            _thread.SetApartmentState(System.Threading.ApartmentState.STA);
            _thread.IsBackground = true;
            _thread.Priority = System.Threading.ThreadPriority.Lowest;
            _thread.Start();

        }

        /// <summary>
        /// When called from the worker thread, it queues the update on the UI thread and returns
        /// without waiting. AddRow queues its rows the same way from the same thread, so the final
        /// hide runs after the last row.
        /// </summary>
        private void ShowHideLoadingLabel(bool visible, bool performSort)
        {
            if (this.InvokeRequired)
            {
                if (_loadingDelegate == null) _loadingDelegate = new ShowHideLoadingLableDelegate(InnerShowHideLoadingLabel);
                this.BeginInvoke(_loadingDelegate, visible, performSort);
                return;
            }

            InnerShowHideLoadingLabel(visible, performSort);
        }

        /// <summary>
        /// visible=true shows the loading panel and hides the grid and editing controls.
        /// visible=false shows the grid, unless it has no rows; then the panel stays up with a "no
        /// facts" message. Example: hiding with 0 rows sets noFacts, forces visible to true, and
        /// keeps Close and Help enabled.
        /// </summary>
        private void InnerShowHideLoadingLabel(bool visible, bool performSort)
        {
            try
            {
                bool noFacts = false;
                if (!visible && _dataGrid.Rows.Count == 0)
                {
                    noFacts = true;
                    lblLoading.Image = null;
                    lblLoading.Text = String.Format(GlobalStrings.ChangeFactDataNoFactsLabel, _factType.ToString());
                    visible = true;
                    _dataGrid.Visible = false;
                }
                else if (!visible)
                {
                    lblHeader.Text = String.Format(GlobalStrings.ChangeFactDataHeaderLabelFormat, _factType.ToString(), _dataGrid.Rows.Count);
                }
                else if (visible)
                {
                    lblLoading.Text = String.Format(GlobalStrings.ChangeFactDataLoadingFormat, _factType.ToString());
                }

                // Sorting by owner happens only when the final step shows a grid that has rows.
                if (performSort && !noFacts && !visible)
                {
                    _dataGrid.Sort(colOwner, System.ComponentModel.ListSortDirection.Ascending);
                }

                _loadingPanel.Visible = visible;
                _dataGrid.Visible = !visible;
                btnOk.Enabled = (!visible || noFacts);
                btnClose.Enabled = (!visible || noFacts);
                btnHelp.Enabled = (!visible || noFacts);
                // Once the buttons are enabled, OK is recomputed from the action boxes and the row
                // ticks.
                if (btnOk.Enabled) EnableOkButton(false, false);

                // When a people filter leaves no facts, the radio buttons stay visible so the user
                // can switch back to all facts.
                if (radioSelected.Checked && noFacts && _filterListID != null && _filterListID.Count > 0)
                {
                    radioAll.Visible = true;
                    radioSelected.Visible = true;
                    radioItemsLabel.Visible = true;
                }
                else
                {
                    radioAll.Visible = !visible;
                    radioSelected.Visible = !visible;
                    radioItemsLabel.Visible = !visible;
                }

                btnCheckAll.Enabled = btnCheckAll.Visible = !visible;
                btnUncheckAll.Enabled = btnUncheckAll.Visible = !visible;
                chkChangeFactType.Enabled = chkChangeFactType.Visible = !visible;
                chkMoveData.Enabled = chkMoveData.Visible = !visible;
                chkChangePrivateStatus.Enabled = chkChangePrivateStatus.Visible = !visible;
                // A combo is usable only while the grid is shown and its own checkbox is ticked.
                cmbFactType.Enabled = (!visible && chkChangeFactType.Checked);
                cmbMoveData.Enabled = (!visible && chkMoveData.Checked);
                cmbPrivateStatus.Enabled = (!visible && chkChangePrivateStatus.Checked);
                cmbFactType.Visible = cmbMoveData.Visible = cmbPrivateStatus.Visible = (!noFacts && !visible);
                lblHeader.Visible = !visible;
                divider.Visible = !visible;
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Runs on the loader thread. It fetches the facts, waits half a second, adds each fact
        /// through AddRow, and queues the final show with a sort.
        /// </summary>
        private void LoadFactsThread()
        {
            _facts = _presenter.GetFacts(_factType.ID);
            System.Threading.Thread.Sleep(500);
            if (_facts != null && _facts.Count > 0)
            {
                foreach (IFact f in _facts)
                {
                    AddRow(f, true);
                }
            }
            ShowHideLoadingLabel(false, true);
        }

        /// <summary>
        /// Marshals to the UI thread the same way ShowHideLoadingLabel does.
        /// </summary>
        private void AddRow(IFact f, bool check)
        {
            if (this.InvokeRequired)
            {
                if (_addDelegate == null) _addDelegate = new AddRowDelegate(InnerAddRow);
                this.BeginInvoke(_addDelegate, f, check);
                return;
            }

            InnerAddRow(f, check);
        }

        /// <summary>
        /// The owner text decides whether a row is added: a fact with no owner, or whose owner is
        /// outside the filter, leaves roVal empty and is skipped. For a relationship with both
        /// partners, the text is "Primary / Secondary" in the "fL" name format, and the row is kept
        /// if either partner is in the filter. Example: filter [9] keeps a relationship between
        /// persons 7 and 9.
        /// </summary>
        private void InnerAddRow(IFact f, bool check)
        {
            string roVal = string.Empty;
            if (f is IOwned ownedFact && ownedFact.Owner != null)
            {
                if (!_isUnionFact)
                {
                    if (ownedFact.Owner is IPerson personOwner)
                    {
                        if (_filterListID == null || _filterListID.Count == 0 || _filterListID.Contains((int)personOwner.ID))
                        {
                            roVal = personOwner.Name.ToString();
                        }
                    }
                }
                else
                {
                    if (ownedFact.Owner is IRelationship relationshipOwner)
                    {
                        if (relationshipOwner.Primary != null && relationshipOwner.Secondary != null)
                        {
                            if (_filterListID == null || _filterListID.Count == 0 || _filterListID.Contains((int)relationshipOwner.Primary.ID) || _filterListID.Contains((int)relationshipOwner.Secondary.ID))
                            {
                                roVal = relationshipOwner.Primary.Name.ToString("fL") + " / " +  relationshipOwner.Secondary.Name.ToString("fL");
                            }
                        }
                        else if (relationshipOwner.Primary != null)
                        {
                            if (_filterListID == null || _filterListID.Count == 0 || _filterListID.Contains((int)relationshipOwner.Primary.ID))
                            {
                                roVal = relationshipOwner.Primary.Name.ToString();
                            }
                        }
                        else if (relationshipOwner.Secondary != null)
                        {
                            if (_filterListID == null || _filterListID.Count == 0 || _filterListID.Contains((int)relationshipOwner.Secondary.ID))
                            {
                                roVal = relationshipOwner.Secondary.Name.ToString();
                            }
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(roVal))
            {
                // Values follow the designer's column order: check, owner, date, place,
                // description, and private, which shows the localized yes text or stays blank.
                int rowIdx = _dataGrid.Rows.Add(check, roVal, f.Date != null ? f.Date.ToString() : "", f.Place != null && f.Place.Name != null ? f.Place.Name.ToString() : "", f.Text, f.IsPrivate ? GlobalStrings.Yes : string.Empty);
                // The fact lives in the check cell's Tag; btnOk_Click and DateRowComparer read it
                // from there.
                _dataGrid.Rows[rowIdx].Cells[0].Tag = f;
            }
        }

        /// <summary>
        /// Rebuilds the combo and _factTypes in the same order and leaves out the current type and
        /// the two IDs tested below. The first remaining entry is selected when any remain.
        /// </summary>
        private void LoadFactTypes()
        {
            cmbFactType.Items.Clear();
            var ftList = _presenter.GetFactTypes(_factType);
            if (ftList != null && ftList.Count > 0)
            {
                _factTypes = new List<IFactType>(ftList.Count);
                foreach (IFactType ft in ftList)
                {
                    if (ft.ID != _factType.ID &&
                        (int)ft.ID != 1 &&
                        (int)ft.ID != 48)
                    {
                        _factTypes.Add(ft);
                        cmbFactType.Items.Add(ft.ToString());
                    }
                }

                if (cmbFactType.Items.Count > 0)
                {
                    cmbFactType.SelectedIndex = 0;
                }
            }
        }

        #endregion

        #region Private Classes

        /// <summary>
        /// Compares two grid rows by the facts in their check-cell Tags. Rows without a fact sort
        /// after rows with one. Facts are compared with FactDateComparer first, ties are broken by
        /// ChronologicalFactComparer, and the result is multiplied by sortOrderModifier.
        /// </summary>
        private class DateRowComparer : System.Collections.IComparer
        {
            private IComparer<IFact> _chronoComparer = new ChronologicalFactComparer();
            private IComparer<IFact> _dateComparer = new FactDateComparer();
            /// <summary>
            /// Static, so the value set by the most recent constructor call applies to every
            /// instance.
            /// </summary>
            private static int sortOrderModifier = 1;

            /// <summary>
            /// SortOrder.None leaves the modifier as it was.
            /// </summary>
            public DateRowComparer(SortOrder sortOrder)
            {
                if (sortOrder == SortOrder.Descending)
                {
                    sortOrderModifier = -1;
                }
                else if (sortOrder == SortOrder.Ascending)
                {
                    sortOrderModifier = 1;
                }
            }

            public int Compare(object a, object b)
            {
                IFact factA = ((DataGridViewRow)a).Cells[0].Tag as IFact;
                IFact factB = ((DataGridViewRow)b).Cells[0].Tag as IFact;

                if (factA == null && factB == null)
                    return 0;
                else if (factA == null)
                    return 1;
                else if (factB == null)
                    return -1;

                int difference = _dateComparer.Compare(factA, factB);
                if (difference == 0)
                    difference = _chronoComparer.Compare(factA, factB);

                return sortOrderModifier * difference;
            }
        }
        #endregion

        #endregion

        #region IChangeFactData Members

        /// <summary>
        /// Lets the caller read how many records the last bulk change reported.
        /// </summary>
        public int RecordsChanged
        {
            get { return this._recordsChanged; }
        }

        public IFactType FactType
        {
            get { return _factType; }
        }

        /// <summary>
        /// Null when no type change was chosen or when the chosen type equals the current one.
        /// </summary>
        public IFactType NewFactType
        {
            get { return _newFactType; }
        }

        #endregion

        #region ISmartPartInfoProvider Members

        /// <summary>
        /// A request for window info gets a modal, sizable 700×500 window with a 500×350 minimum
        /// and the Close button as the cancel button. Any other info type is created through its
        /// default constructor.
        /// </summary>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            ISmartPartInfo info;

            if (smartPartInfoType.IsAssignableFrom(typeof(WindowSmartPartInfo)))
            {
                info = new WindowSmartPartInfo();
                ((WindowSmartPartInfo)info).Modal = true;
				((WindowSmartPartInfo)info).MinimizeBox = false;
				((WindowSmartPartInfo)info).MaximizeBox = false;
				((WindowSmartPartInfo)info).ControlBox = true;
                ((WindowSmartPartInfo)info).Width = 700;
                ((WindowSmartPartInfo)info).Height = 500;
                ((WindowSmartPartInfo)info).Keys["FormBorderStyle"] = FormBorderStyle.Sizable;
                ((WindowSmartPartInfo)info).Keys["CancelButton"] = btnClose;
                ((WindowSmartPartInfo)info).Keys["MinimumSize"] = new System.Drawing.Size(500, 350);
                ((WindowSmartPartInfo)info).Keys["FormStartPosition"] = FormStartPosition.CenterParent;
                ((WindowSmartPartInfo)info).Keys["ShowInTaskBar"] = false;
                ((WindowSmartPartInfo)info).Keys["ShowIcon"] = false;
            }
            else
                info = Activator.CreateInstance(smartPartInfoType) as ISmartPartInfo;

            // The title uses the fact type known when this is called, so the type part is empty
            // before any load.
            info.Title = String.Format(GlobalStrings.ChangeFactDataTitleFormat, _factType != null ? _factType.ToString() : "");

            return info;
        }

        /// <summary>
        /// [CreateNew] has ObjectBuilder inject a new presenter. The setter links the presenter
        /// back to this view and takes its work item, which radioSelected_MouseClick needs to
        /// create the filter dialog.
        /// </summary>
        [CreateNew]
        public ChangeFactDataPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
                _workItem = _presenter.WorkItem;
            }
        }

        #endregion
    }
}
