/*
 * Shows a virtual list of people that the user can sort by name or by birth, marriage or death
 * date, and returns the chosen person through the view model. The constructor starts an
 * asynchronous sort by name; once that list is swapped in on the UI thread, it sets the row count,
 * selects the initial person and wires the bindings and handlers. Every way of choosing someone
 * (row click, bookmark, home button, recent-name combo, find prev/next, type-ahead results) writes
 * _vm.SelectedPerson, and ViewModel_Changed moves the list selection and enables OK from there.
 * Each sort yields a new sorted list that the dialog owns, disposing the previous one. OnClosing
 * cancels the pending sort, search and bookmark work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Data;
using FTM.Shared;
using FTM.Shared.SortedList;
using FTM.Data.Sort;
using FTM.Data;
using FTM.Shared.Controls;
using System.Threading.Tasks;
using System.Threading;
using TaldaTor.Shared;
using Settings = FTM.Shared.Settings;
using FactType = TaldaTor.Shared.Data.FactType;

namespace FTM.UI.Common
{
    public partial class FindPersonDialog : Form, ISearchUIInterface
    {
        /// <summary>
        /// These indices follow the order in which the designer adds the columns to lstPeople,
        /// which is the index ColumnClick reports.
        /// </summary>
        private const int SORTCOLUMN_UNKNOWN = -1;
        private const int SORTCOLUMN_NAME = 0;
        private const int SORTCOLUMN_BIRTH = 1;
        private const int SORTCOLUMN_MARRIAGE = 2;
        private const int SORTCOLUMN_DEATH = 3;

        /// <summary>
        /// Starts unknown even though the constructor sorts by name. The first click on the Name
        /// header therefore sorts ascending again, and only a second click reverses it.
        /// </summary>
        private int _sortColumn = SORTCOLUMN_UNKNOWN;

        private FindPersonViewModel _vm;
        /// <summary>
        /// Selection at open time. ViewModel_Changed keeps OK disabled while the selection still
        /// equals this, unless the view model enables matching.
        /// </summary>
        private PersonID _initialSelection;
        private bool _sortReverse;

        /// <summary>
        /// The list behind the virtual ListView. It is replaced and the old one disposed on each
        /// sort, and the last one is disposed when the form is disposed.
        /// </summary>
        private IFtmPersonSortedList _personSortedList;
        /// <summary>
        /// Cancelled in OnClosing. Both sort continuations check it, so a sort that finishes after
        /// closing disposes its list instead of swapping it in.
        /// </summary>
        private CancellationTokenSource _cancelationSource;
        private FindPersonManager _findPersonManager;
        /// <summary>
        /// Created only when there are 300 or more bookmarks and they are loaded on a worker
        /// thread.
        /// </summary>
        private CancellationTokenSource _loadingBorkmarkedPeople;

        public FindPersonDialog(FindPersonViewModel vm)
        {
            InitializeComponent();

            _vm = vm;
            _initialSelection = _vm.SelectedPerson;
            _findPersonManager = new FindPersonManager(this);

            tsbFindPrev.Image = GlobalResources.NavStackBackButton;
            tsbFindNext.Image = GlobalResources.NavStackForwardButton;
            tsbHome.Image = GlobalResources.Home;

            tsbHome.Enabled = _vm.HomePerson.IsValid;
            tsbBookmark.Image = GlobalResources.lpane_bookmark;
            lblCount.Text = string.Empty;

            // Outside matching mode, OK keeps its designer state until ViewModel_Changed sets it.
            if (_vm.IsMatchingMode)
            {
                btnOK.Text = GlobalStrings.Match;
                btnOK.Enabled = _vm.IsMatchButtonEnable;
            }

            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
            _cancelationSource = new CancellationTokenSource();

            // The callback runs on the UI thread after the new list is stored. Returning false
            // makes SortList reset the cursor and skip its own sort icon and reselection, because
            // the callback does its own selection here. Bindings are created only in this
            // callback, so their handlers never run before a list exists.
            SortList(SORTCOLUMN_NAME, _sortReverse, () =>
            {
                lblCount.Text = _personSortedList.Count.ToString("N0");
                // VirtualListSize sets how many rows the ListView will request through
                // RetrieveVirtualItem.
                lstPeople.VirtualListSize = _personSortedList.Count;

                // The text is set before CreateBindings attaches TextChanged, so it does not start
                // a search by itself.
                if (!string.IsNullOrEmpty(_vm.FindText))
                {
                    tstFind.Text = _vm.FindText;
                }
                else
                {
                    int index = _personSortedList.IndexOf(_vm.SelectedPerson);

                    if (index > -1)
                    {
                        lstPeople.Items[index].Selected = true;
                        lstPeople.Items[index].EnsureVisible();

                        // The constant is used as the number 2. Past the first rows, the top row
                        // is moved two above the selection, e.g. index 10 puts row 8 at the top,
                        // leaving two rows of context.
                        if (SORTCOLUMN_MARRIAGE < index)
                        {
                            lstPeople.TopItem = lstPeople.Items[index - 2];
                        }
                    }
                }

                CreateBindings();

                return false;
            });

            // Frees the last sorted list, which is not released anywhere else.
            this.Disposed += FindPersonDialog_Disposed;
        }

        private void FindPersonDialog_Disposed(object sender, EventArgs e)
        {
            if (_personSortedList != null)
            {
                _personSortedList.Dispose();
                _personSortedList = null;
            }
        }

        /// <summary>
        /// Connects the view model to the controls: the recent-person combo, the bookmark menu and
        /// the three detail labels. It runs once, after the first sort.
        /// </summary>
        private void CreateBindings()
        {
            bindingSource.DataSource = _vm;
            _vm.PropertyChanged += ViewModel_Changed;
            // The recent list is wrapped in a BindingList, and Mru_Format turns each PersonID into
            // display text.
            tstFind.ComboBox.DataSource = new BindingList<PersonID>(_vm.Mru);
            tstFind.ComboBox.FormattingEnabled = true;
            tstFind.ComboBox.Format += Mru_Format;

            // Clears any preselected recent entry before the TextChanged and
            // SelectionChangeCommitted handlers are attached, so the reset triggers neither.
            tstFind.SelectedIndex = -1;
            tstFind.TextChanged += new EventHandler(txtFind_TextChanged);
            // SelectionChangeCommitted is raised only for user choices, not for programmatic
            // changes to the selection.
            tstFind.ComboBox.SelectionChangeCommitted += tstFind_SelectedIndexChanged;

            // With no provider, the lifted comparison null > 0 is false, so the button is
            // disabled.
            tsbBookmark.Enabled = _vm.BookmarkedPeopleProvider?.Count > 0;

            if (_vm.BookmarkedPeopleProvider != null)
            {
                int count = _vm.BookmarkedPeopleProvider.Count;

                // Under 300 bookmarks, the menu is built at once from an in-memory sort. Otherwise
                // the sort runs in the database on a worker thread, with the menu disabled and
                // showing a wait cursor.
                if (count < 300)
                {
                    (string, PersonID)[] pItems = _vm.BookmarkedPeopleProvider.GetPeopleSortedInMemory();

                    ToolStripMenuItem[] pToolStripMenuItems = new ToolStripMenuItem[count];
                    for (int i = 0; i < count; i++)
                    {
                        (string pPersonName, PersonID pID) = pItems[i];

                        ToolStripMenuItem pToolStrip = new ToolStripMenuItem(pPersonName)
                        {
                            Tag = pID
                        };
                        pToolStrip.Click += Bookmark_Click;
                        pToolStripMenuItems[i] = pToolStrip;
                    }
                    contextMenuStripBookmarks.Items.AddRange(pToolStripMenuItems);
                }
                else
                {
                    _loadingBorkmarkedPeople = new CancellationTokenSource();

                    Cursor prevCursor = contextMenuStripBookmarks.Cursor;
                    contextMenuStripBookmarks.Cursor = Cursors.WaitCursor;
                    contextMenuStripBookmarks.Enabled = false;

                    // The continuation runs on the UI thread so it can touch the menu, and it is
                    // skipped if OnClosing cancels the token first. The cursor and enabled state
                    // are restored even when the load fails, but items are added only on success.
                    Task.Run(_vm.BookmarkedPeopleProvider.GetPeopleSortedInDb, _loadingBorkmarkedPeople.Token)
                        .ContinueWith(
                        t =>
                        {
                            contextMenuStripBookmarks.Cursor = prevCursor;
                            contextMenuStripBookmarks.Enabled = true;

                            if (t.Status == TaskStatus.RanToCompletion)
                            {
                                (string, PersonID)[] pItems = t.Result;

                                ToolStripMenuItem[] pToolStripMenuItems = new ToolStripMenuItem[count];
                                for (int i = 0; i < count; i++)
                                {
                                    (string pPersonName, PersonID pID) = pItems[i];

                                    ToolStripMenuItem pToolStrip = new ToolStripMenuItem(pPersonName)
                                    {
                                        Tag = pID
                                    };
                                    pToolStrip.Click += Bookmark_Click;
                                    pToolStripMenuItems[i] = pToolStrip;
                                }
                                contextMenuStripBookmarks.Items.AddRange(pToolStripMenuItems);
                            }
                        },
                        _loadingBorkmarkedPeople.Token,
                        TaskContinuationOptions.None,
                        TaskScheduler.FromCurrentSynchronizationContext()
                    );
                }
            }

            // The three labels each bind Text to SelectedPerson, and their Format handlers turn
            // the PersonID into text. The labels refresh whenever bindingSource reports that
            // SelectedPerson changed.
            Binding b = new Binding("Text", bindingSource, "SelectedPerson", true);
            b.Format += AKA_Format;
            labelAKA.DataBindings.Add(b);

            b = new Binding("Text", bindingSource, "SelectedPerson", true);
            b.Format += Spouse_Format;
            labelSpouse.DataBindings.Add(b);

            b = new Binding("Text", bindingSource, "SelectedPerson", true);
            b.Format += ID_Format;
            labelRef.DataBindings.Add(b);

            // Focus matters here, because txtFind_TextChanged and SearchResult ignore input while
            // the find box is not focused.
            tstFind.Focus();
        }

        /// <summary>
        /// Shows "Spouse: " followed by the partner's text. It is empty when the id does not
        /// resolve to a person or the person has no spouse.
        /// </summary>
        private void Spouse_Format(object sender, ConvertEventArgs e)
        {
            var id = (PersonID)e.Value;
            var person = _vm.PersonResolver(id);

            if (person == null)
            {
                e.Value = string.Empty;
                return;
            }

            var partner = person.Spouse;
            if (partner != null)
            {
                e.Value = string.Format("{0}: {1}", GlobalStrings.Spouse, partner);
            }
            else
            {
                e.Value = string.Empty;
            }
        }

        /// <summary>
        /// Formats a recent entry as "name (lifespan)", or the name alone when the lifespan text is
        /// empty. An unresolved id shows blank.
        /// </summary>
        private void Mru_Format(object sender, ListControlConvertEventArgs e)
        {
            var id = (PersonID)e.ListItem;
            var p = _vm.PersonResolver(id);

            if (p == null)
            {
                e.Value = string.Empty;
                return;
            }

            var person = p.ToString("R");
            var lifespan = p.ToString("ls");
            e.Value = !string.IsNullOrEmpty(lifespan) ? string.Format("{0} ({1})", person, lifespan) : person;
        }
        /// <summary>
        /// Uses the preferred reference-number fact when it has text, showing its label and text.
        /// Otherwise, with automatic numbering on in settings, it shows the default fact type's
        /// label with the person's automatic number. If neither applies, the label is empty.
        /// </summary>
        private void ID_Format(object sender, ConvertEventArgs e)
        {
            var id = (PersonID)e.Value;
            var person = _vm.PersonResolver(id);

            if (person == null)
            {
                e.Value = string.Empty;
                return;
            }

            var reference = person.Facts.GetPreferred(FactTypeID.ReferenceNumber);

            if (reference != null && reference.Text != null)
            {
                e.Value = string.Format("{0:Ls}: {0:t}", reference);
            }
            else if (Settings.Default.AutoRINPersonEnabled)
            {
                var factType = new FactType(FactTypeData.GetDefault(FactTypeID.ReferenceNumber));
                e.Value = string.Format("{0:S}: {1}", factType, person.GetAutoReferenceNumber());
            }
            else
            {
                e.Value = string.Empty;
            }
        }
        /// <summary>
        /// Shows the preferred AKA fact's label and text, or nothing when the person has none or
        /// does not resolve.
        /// </summary>
        private void AKA_Format(object sender, ConvertEventArgs e)
        {
            var id = (PersonID)e.Value;
            var person = _vm.PersonResolver(id);

            if (person == null)
            {
                e.Value = string.Empty;
                return;
            }

            var aka = person.Facts.GetPreferred(FactTypeID.AKA);

            if (aka != null)
            {
                e.Value = string.Format("{0:Ls}: {0:t}", aka);
            }
            else
            {
                e.Value = string.Empty;
            }
        }
        /// <summary>
        /// Tag holds the PersonID set when the menu was built. Setting SelectedPerson lets
        /// ViewModel_Changed select the row.
        /// </summary>
        private void Bookmark_Click(object sender, EventArgs e)
        {
            var menuItem = (ToolStripMenuItem)sender;
            _vm.SelectedPerson = (PersonID)menuItem.Tag;
        }

        /// <summary>
        /// F1 opens help and is reported as handled whatever the base result was.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool handled = base.ProcessCmdKey(ref msg, keyData);

            if (keyData == Keys.F1)
            {
                btnHelp_Click(null, null);
                handled = true;
            }

            return handled;
        }

        /// <summary>
        /// A row click feeds the view model, and ViewModel_Changed then sets OK. The bounds check
        /// skips an index beyond the current list.
        /// </summary>
        private void lstPeople_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (0 < lstPeople.SelectedIndices.Count)
            {
                if (lstPeople.SelectedIndices[0] < _personSortedList.Count)
                {
                    _vm.SelectedPerson = _personSortedList[lstPeople.SelectedIndices[0]].ID;
                }
            }
            else
            {
                // can be zero on a double-click in a blank part of the list, so:
                btnOK.Enabled = false;
            }
        }

        /// <summary>
        /// In virtual mode, the ListView asks for each visible row by index. The row shows the name
        /// in "R" format and the dates in "d" format, left blank where a fact is missing. An index
        /// outside the list or an unresolved person still gets a blank item, since the ListView
        /// needs an item for every index it requests.
        /// </summary>
        private void lstPeople_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            if (_personSortedList != null && e.ItemIndex > -1 && e.ItemIndex < _personSortedList.Count)
            {
                PersonID id = _personSortedList[e.ItemIndex].ID;
                IPerson person = _vm.PersonResolver(id);

                if (person != null)
                {
                    e.Item = new ListViewItem(new[] { person.ToString("R"), "", "", "" });

                    if (person.Birth != null)
                    {
                        e.Item.SubItems[1].Text = person.Birth.ToString("d");
                    }

                    if (person.Marriage != null)
                    {
                        e.Item.SubItems[2].Text = person.Marriage.ToString("d");
                    }

                    if (person.Death != null)
                    {
                        e.Item.SubItems[3].Text = person.Death.ToString("d");
                    }
                }
            }

            if (e.Item == null)
            {
                e.Item = new ListViewItem(string.Empty);
            }
        }

        /// <summary>
        /// Clicking the same column toggles the direction; clicking a new column starts ascending.
        /// </summary>
        private void lstPeople_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column != _sortColumn)
            {
                _sortColumn = e.Column;
                _sortReverse = false;
            }
            else
            {
                _sortReverse = !_sortReverse;
            }

            SortList(_sortColumn, _sortReverse);
        }

        /// <summary>
        /// Picks a primary and a secondary sort key for the column; names use birth date as the
        /// tie-breaker, and dates use names. The same !reverse flag goes in for both keys, so
        /// reversing flips both. A thread-pool continuation applies the exclusion filter, then a
        /// UI-thread continuation swaps the list in, runs the optional callback and restores the
        /// selection.
        /// </summary>
        private void SortList(int column, bool reverse, Func<bool> continueInUIWithAction = null)
        {
            this.Cursor = Cursors.WaitCursor;

            // If married names, AKAs or titles are on in the name options, names sort by the
            // formatter-based order. Otherwise they sort by full name reversed.
            FtmPersonSortOrder extraSortOrder = Settings.Default.NameOptionsUseMarriedName || Settings.Default.NameOptionsUseAKA || Settings.Default.NameOptionsUseTitle
                ? FtmPersonSortOrder.PersonNameFormatterFunctionReversed
                : FtmPersonSortOrder.FullNameReversed;

            Task<IFtmPersonSortedList> sortPersonsTask = null;

            switch (column)
            {
                case SORTCOLUMN_BIRTH:
                    sortPersonsTask = _vm.SortedPersonProvider.GetSortedBySortOrder(FtmPersonSortOrder.BirthDate, !reverse, extraSortOrder, !reverse, PersonFormatInfo.Default);
                    break;

                case SORTCOLUMN_MARRIAGE:
                    sortPersonsTask = _vm.SortedPersonProvider.GetSortedBySortOrder(FtmPersonSortOrder.MarrDate, !reverse, extraSortOrder, !reverse, PersonFormatInfo.Default);
                    break;

                case SORTCOLUMN_DEATH:
                    sortPersonsTask = _vm.SortedPersonProvider.GetSortedBySortOrder(FtmPersonSortOrder.DeathDate, !reverse, extraSortOrder, !reverse, PersonFormatInfo.Default);
                    break;

                case SORTCOLUMN_NAME:
                default:
                    sortPersonsTask = _vm.SortedPersonProvider.GetSortedBySortOrder(extraSortOrder, !reverse, FtmPersonSortOrder.BirthDate, !reverse, PersonFormatInfo.Default);
                    break;
            }

            // Captured so the UI continuation can adopt or dispose the list produced by the worker
            // continuation.
            IFtmPersonSortedList sortedList = null;
            sortPersonsTask.ContinueWith(t =>
            {
                if (t.Status == TaskStatus.Faulted)
                {
                    return;
                }

                // After closing, this ends the worker continuation before the result is taken, so
                // no list is adopted.
                _cancelationSource.Token.ThrowIfCancellationRequested();

                // The dialog owns each sorted list. The previous one is disposed before being
                // replaced, and the last one is disposed when the form is disposed.
                // The new list is filtered here and swapped in on the UI thread below.
                sortedList = t.Result;

                // The filter is applied only when some ids are excluded. Wait blocks the pool
                // thread so the list is filtered before the UI continuation sees it.
                if (_vm.ExcludedIds.Count > 0)
                {
                    sortedList
                        .SetFilteredIds(_vm.ExcludedIds, FilterMode.Exclude)
                        .Wait();
                }
            }, _cancelationSource.Token)
                .IgnoreExceptions()
                .ContinueWith(t =>
                {
                    // If the earlier stage ended faulted, the new list is disposed and the current
                    // one is kept.
                    if (t.Status == TaskStatus.Faulted)
                    {
                        sortedList?.Dispose();
                        return;
                    }

                    // After closing, the new list is disposed and the throw stops the continuation
                    // before it touches any controls.
                    if (_cancelationSource.Token.IsCancellationRequested)
                    {
                        sortedList?.Dispose();
                    }
                    _cancelationSource.Token.ThrowIfCancellationRequested();

                    // sortedList is still null when the sort task itself faulted, in which case
                    // the old list stays in place.
                    if (sortedList != null)
                    {
                        _personSortedList?.Dispose();
                        _personSortedList = sortedList;
                    }

                    // A callback returning false ends the run here with the cursor reset. A true
                    // result continues to the sort icon and reselection.
                    if (continueInUIWithAction != null && !continueInUIWithAction())
                    {
                        this.Cursor = Cursors.Default;
                        return;
                    }

                    // Invalidate makes the virtual list request its rows again in the new order.
                    lstPeople.SetSortIcon(column, reverse ? SortOrder.Descending : SortOrder.Ascending);
                    lstPeople.Invalidate();
                    this.Cursor = Cursors.Default;

                    // Row positions change with the sort, so the selection is cleared and then set
                    // again at the selected person's new index.
                    lstPeople.SelectedIndices.Clear();

                    if (_vm.SelectedPerson.IsValid)
                    {
                        int index = _personSortedList.IndexOf(_vm.SelectedPerson);
                        if (index > -1)
                        {
                            lstPeople.Items[index].Selected = true;
                            lstPeople.EnsureVisible(index);
                        }
                    }
                },
                    CancellationToken.None,
                    TaskContinuationOptions.None,
                    TaskScheduler.FromCurrentSynchronizationContext()
                )
                .IgnoreExceptions();
        }

        /// <summary>
        /// Text changed other than by typing (for example, the clear after arrow-key navigation)
        /// cancels any running search. Typing with a non-empty list enables prev/next while there
        /// is text and starts an asynchronous search, whose match comes back through SearchResult.
        /// </summary>
        private void txtFind_TextChanged(object sender, EventArgs e)
        {
            if (!tstFind.Focused)
            {
                _findPersonManager.Cancel();
                return;
            }

            if (0 < lstPeople.VirtualListSize)
            {
                tsbFindPrev.Enabled = tstFind.Text.Length != 0;
                tsbFindNext.Enabled = tstFind.Text.Length != 0;
                string text = tstFind.Text;
                _findPersonManager.SearchAsync(_personSortedList, text, useFilter: true).Forget();
            }
        }

        /// <summary>
        /// Index -1 means the commit chose nothing, so the selection is left alone.
        /// </summary>
        private void tstFind_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tstFind.SelectedIndex < 0)
            {
                return;
            }

            _vm.SelectedPerson = (PersonID)tstFind.SelectedItem;
        }

        /// <summary>
        /// Searches backward from the row above the current selection; with no selection it does
        /// nothing. For example, with row 5 selected the search starts at 4. A match selects that
        /// person and re-enables Next; no match disables Prev until the text changes again.
        /// </summary>
        private void btnFindPrev_Click(object sender, EventArgs e)
        {
            int index = 0 < lstPeople.SelectedIndices.Count ? lstPeople.SelectedIndices[0] : -1;
            if (index < 0)
            {
                return;
            }

            int foundIndex = _personSortedList.FindPrevIndexAmongName(tstFind.Text, index - 1, true);

            if (-1 < foundIndex)
            {
                _vm.SelectedPerson = _personSortedList[foundIndex].ID;
                tsbFindNext.Enabled = true;
            }
            else
            {
                tsbFindPrev.Enabled = false;
            }
        }

        /// <summary>
        /// Mirrors btnFindPrev_Click but searches forward from the row after the selection. No
        /// match disables Next.
        /// </summary>
        private void btnFindNext_Click(object sender, EventArgs e)
        {
            int index = 0 < lstPeople.SelectedIndices.Count ? lstPeople.SelectedIndices[0] : -1;
            if (index < 0)
            {
                return;
            }

            int foundIndex = _personSortedList.FindNextIndexAmongName(tstFind.Text, index + 1, true);

            if (-1 < foundIndex)
            {
                _vm.SelectedPerson = _personSortedList[foundIndex].ID;
                tsbFindPrev.Enabled = true;
            }
            else
            {
                tsbFindNext.Enabled = false;
            }
        }

        /// <summary>
        /// A double-click acts as OK only while OK is enabled. Setting DialogResult closes the
        /// modal dialog.
        /// </summary>
        private void lstPeople_DoubleClick(object sender, EventArgs e)
        {
            if (btnOK.Enabled)
            {
                DialogResult = btnOK.DialogResult;
            }
        }

        /// <summary>
        /// Each date column is 90 pixels wide, or 130 when the date format spells out the month,
        /// plus 20% of any list width beyond 500. At width 800 that is 60 extra, so 150 or 190
        /// each. The name column takes the rest, minus the scrollbar and 4 pixels.
        /// </summary>
        private void FindPersonDialog_SizeChanged(object sender, EventArgs e)
        {
            int extraWidth = lstPeople.Width < 500 ? 0 : (int)((lstPeople.Width - 500) * 0.2);

            colBirth.Width =
            colMarriage.Width =
            colDeath.Width =
                Settings.Default.DateOutputFormatString.Contains("Mmmm") ? (130 + extraWidth) : (90 + extraWidth);

            colName.Width = lstPeople.Width - colBirth.Width - colMarriage.Width - colDeath.Width - SystemInformation.VerticalScrollBarWidth - 4;
        }

        /// <summary>
        /// The button is enabled only if the home person was valid when the dialog opened.
        /// </summary>
        private void tsbHome_Click(object sender, EventArgs e)
        {
            _vm.SelectedPerson = _vm.HomePerson;
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }
        // Added for navigate listview by arrow keys
        private void tstFind_KeyDown(object sender, KeyEventArgs e)
        {
            // Up and Down in the find box move the list selection by one row within bounds and
            // focus the list. The list is focused before the text is cleared, so TextChanged sees
            // the box unfocused and cancels any search instead of starting one.
            if (0 < lstPeople.SelectedIndices.Count)
            {
                int SelectedIndex = lstPeople.SelectedIndices[0];

                if (e.KeyValue == 40 && SelectedIndex < lstPeople.Items.Count - 1)//40: Keys.ArrowKeys.down 
                {
                    lstPeople.Focus();
                    ListViewExtension.SelectItemByIndex(lstPeople, SelectedIndex + 1);
                    e.Handled = true;
                    tstFind.Text = string.Empty;
                }
                else if (e.KeyValue == 38 && SelectedIndex > 0)//38: Keys.ArrowKeys.up
                {
                    lstPeople.Focus();
                    ListViewExtension.SelectItemByIndex(lstPeople, SelectedIndex - 1);
                    e.Handled = true;
                    tstFind.Text = string.Empty;
                }  
            }
        }

        /// <summary>
        /// Runs for every change of SelectedPerson, whatever set it. A person found within the
        /// virtual range is selected, focused and scrolled into view, and OK is enabled if the
        /// selection differs from the initial one or matching is enabled. A person not in the list
        /// clears the selection and disables OK.
        /// </summary>
        private void ViewModel_Changed(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(FindPersonViewModel.SelectedPerson))
            {
                int index = _personSortedList.IndexOf(_vm.SelectedPerson);

                if (0 <= index && index < lstPeople.VirtualListSize)
                {
                    // Selecting the row again raises SelectedIndexChanged again (under Mono every
                    // time), whose handler comes back here.
                    if (!lstPeople.Items[index].Selected)
                        lstPeople.Items[index].Selected = true;
                    lstPeople.Items[index].Focused = true;
                    lstPeople.EnsureVisible(index);
                    btnOK.Enabled = _vm.SelectedPerson != _initialSelection || _vm.IsMatchButtonEnable;
                }
                else
                {
                    lstPeople.SelectedIndices.Clear();
                    btnOK.Enabled = false;
                }
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            //note that this is cancelled just on closing, not on cancel

            _cancelationSource.Cancel();
            // Also stops a running name search and a pending bookmark load. Cancelling
            // _cancelationSource makes any pending sort dispose its list rather than adopt it.
            _findPersonManager.Cancel();
            _loadingBorkmarkedPeople?.Cancel();

            base.OnClosing(e);
        }
        /// <summary>
        /// FindPersonManager reports a match here. Results are dropped once the find box loses
        /// focus or the dialog is hidden, so a late result cannot override arrow-key navigation or
        /// act after closing. An index of -1 leaves the selection unchanged.
        /// </summary>
        public void SearchResult(int index)
        {
            if (!tstFind.Focused)
            {
                return;
            }

            if (!this.Visible)
            {
                return;
            }

            if (-1 < index)
            {
                _vm.SelectedPerson = _personSortedList[index].ID;
            }
        }

        /// <summary>
        /// The dialog takes no action when a search starts or ends.
        /// </summary>
        public void BeginSearch()
        {
        }

        public void EndSearch()
        {
        }
    }
}
