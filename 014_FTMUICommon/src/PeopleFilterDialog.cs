/*
 * Lets the user build a set of person IDs: lstPerson shows every person and lstFilter shows those
 * included, both as virtual lists. The two sorted lists arrive as tasks through SetPersonListTask,
 * and continuations on the UI synchronization context assign them and enable the buttons. Button
 * and navigation handlers edit the working set _filterList, then UpdateFilterList pushes it into
 * _filteredPersonList asynchronously and resizes lstFilter. One CancellationTokenSource guards
 * every continuation; when the form is disposed it is cancelled and the loading tasks are awaited
 * before both lists are disposed. The FilterList getter reads the applied IDs back from the
 * filtered list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.NextDB;
using FTM.Data.Sort;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Shared.SortedList;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;
using Settings = FTM.Shared.Settings;



namespace FTM.UI.Common
{
	[ToolboxItem(false)]
	[SmartPart]
	public partial class PeopleFilterDialog : Form, IPeopleFilterDialog
	{
		/// <summary>
		/// Full sorted list behind lstPerson; assigned through PersonList once its loading task
		/// completes and disposed in PeopleFilterDialog_Disposed.
		/// </summary>
		private IFtmPersonSortedList _personList;
		private Task _personListTask;
		/// <summary>
		/// Working set of included person IDs edited by the handlers; UpdateFilterList copies it
		/// into _filteredPersonList, and its Count sizes lstFilter.
		/// </summary>
		private IList<int> _filterList;
		/// <summary>
		/// Sorted list behind lstFilter, assigned in the continuation of the filtered loading task.
		/// </summary>
		private IFtmPersonSortedList _filteredPersonList;
		private Task _filteredPersonListTask;
		private AncestorsDialog _ancestorDlg;
		/// <summary>
		/// Shared by every continuation in this class, so cancelling it on dispose stops all
		/// pending UI updates at once.
		/// </summary>
		private CancellationTokenSource _taskCancelationToken;
		private CancellationTokenSource _findFirstIndexByNameCancellationToken;
		/// <summary>
		/// Non-null while a SetFilteredIds call is running; UpdateFilterList returns it instead of
		/// starting another, and its continuation sets it back to null.
		/// </summary>
		private Task _updateFilterTask;
		private Task<int> _findFirstIndexByNameTask;
		/// <summary>
		/// Built rows keyed by person ID, or by _emptyPersonIndex for the blank row, so
		/// RetrieveVirtualItem reuses a row for the same person instead of rebuilding it on every
		/// repaint.
		/// </summary>
		private WeakRefDictionary<int, ListViewItem> _personListViewItemCache = new WeakRefDictionary<int, ListViewItem>();
		private WeakRefDictionary<int, ListViewItem> _filteredListViewItemCache = new WeakRefDictionary<int, ListViewItem>();
		/// <summary>
		/// Cache key for the single blank row returned for any index that has no person.
		/// </summary>
		private const int _emptyPersonIndex = -1;
		private PeopleFilterDialogPresenter _presenter;

		public PeopleFilterDialog()
		{
			InitializeComponent();

			btnFindPrev.Image = GlobalResources.NavStackBackButton;
			btnFindNext.Image = GlobalResources.NavStackForwardButton;
			helpProvider.HelpNamespace = Utils.GetHelpFilePath();
			// The token is created here so SetPersonListTask and every later continuation can
			// register with it.
			Disposed += PeopleFilterDialog_Disposed;
			_taskCancelationToken = new CancellationTokenSource();
		}
		
		private void PeopleFilterDialog_Disposed(object sender, EventArgs e)
		{
			// True when every inner exception is a TaskCanceledException, the expected outcome of
			// waiting on a task whose token was cancelled.
			var suppressCanceledTaskExceptionsAction = new Func<AggregateException, bool>(exception => exception.InnerExceptions.All(inner => inner is TaskCanceledException));

			// allows the task to be canceled and detached from the calling class
			if (_personListTask != null)
			{
			    // The name search is cancelled and awaited first, so it has finished before the
			    // list it reads is disposed below.
			    _findFirstIndexByNameCancellationToken?.Cancel(); _findFirstIndexByNameCancellationToken = null;
                try
				{
					if (_findFirstIndexByNameTask?.IsCanceled == false)
					{
						_findFirstIndexByNameTask.Wait();
					}
				}
				catch (AggregateException exception)
				{
					suppressCanceledTaskExceptionsAction(exception);
				}

				// Cancelling the shared token makes pending continuations end as canceled; waiting
				// on one then throws an AggregateException, which is caught below.
				_taskCancelationToken.Cancel();
				try
				{
					if (!_personListTask.IsCanceled)
					{
						_personListTask.Wait();
					}
				}
				catch (AggregateException exception)
				{
					suppressCanceledTaskExceptionsAction(exception);
				}
				finally
				{
				    // ReSharper disable AccessToDisposedClosure
					_personList?.Dispose();
				    // ReSharper restore AccessToDisposedClosure
				}
				
				// Same wait as above for the filtered list; the finally block disposes that list
				// whether or not the wait threw.
				try
				{
					if (!_filteredPersonListTask.IsCanceled)
					{
						_filteredPersonListTask.Wait();
					}
				}
				catch (AggregateException exception)
				{
					suppressCanceledTaskExceptionsAction(exception);
				}
				finally
				{
				    // ReSharper disable AccessToDisposedClosure
					_filteredPersonList?.Dispose();
                    // ReSharper restore AccessToDisposedClosure
				}
			}
		}

		/// <summary>
		/// The base class processes the key first; F1 then always opens help and is reported as
		/// handled.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			var eval = base.ProcessCmdKey(ref msg, keyData);
			if (keyData == Keys.F1)
			{
				btnHelp_Click(null, null);
				eval = true;
			}

			return eval;
		}
		#region IPeopleFilterDialog Members

        /// <summary>
        /// The attribute asks the object builder to inject a new presenter, and the setter links it
        /// back to this view; it must be set before DataManager, whose setter writes into
        /// _presenter.
        /// </summary>
        [CreateNew]
        public PeopleFilterDialogPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }
        
		public IDataService DataManager
        {
            set
            {
                _presenter.DataService = value;
            }
        }

		/// <summary>
		/// Buttons are disabled first and are re-enabled only after the full list arrives. When
		/// either task is null, the matching field is cleared and nothing is scheduled, so the
		/// buttons stay disabled.
		/// </summary>
		public void SetPersonListTask(Task<IFtmPersonSortedList> personListTask, Task<IFtmPersonSortedList> filteredpersonListTask)
		{
			EnableButtons(false);
			if (personListTask == null)
			{
				_personList = null;
			}

			if (filteredpersonListTask == null)
			{
				_filteredPersonList = null;
			}

			// if either task is null we are done as result will be a null list value
			if (personListTask == null || filteredpersonListTask == null)
			{
				return;
			}

			// The full-list continuation runs only when loading ran to completion, on the UI
			// thread; it assigns PersonList, which resets lstPerson, and then enables the buttons.
			var cancelationToken = _taskCancelationToken.Token;
			_personListTask = personListTask.ContinueWith(t =>
			{
				cancelationToken.ThrowIfCancellationRequested();
			    PersonList = t.Result;
			    EnableButtons(true);
			}, _taskCancelationToken.Token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());

			// When the user chooses a new PersonList the following task will throw a NullReferenceException
			// because of an exception thrown on the background thread.
			// Fixed by allowing AggregateExceptions to be ignored.
			_filteredPersonListTask = filteredpersonListTask.ContinueWith(t =>
				{
					// This continuation runs whatever the outcome: a fault rethrows the inner
					// exception, which IgnoreExceptions then swallows, and success assigns the
					// list and applies the current working set.
					if (t.Status == TaskStatus.Faulted)
					{
						throw t.Exception.InnerException;
					}

					cancelationToken.ThrowIfCancellationRequested();
					_filteredPersonList = t.Result;
					UpdateFilterList();
				}, _taskCancelationToken.Token, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext())
				.IgnoreExceptions();
		}

		/// <summary>
		/// Uses Invoke when called from another thread, so it can be called from any thread.
		/// </summary>
		private void EnableButtons(bool enable)
		{
			var setButtonEnableState = new Action(() =>
			{
				btnAncestors.Enabled = enable;
				btnDecendants.Enabled = enable;
				btnExclude.Enabled = enable;
				btnInclude.Enabled = enable;
				btnExcludeAll.Enabled = enable;
				btnIncludeAll.Enabled = enable;
				btnFilterIn.Enabled = enable;
				btnFilterOut.Enabled = enable;
				btnFindNext.Enabled = enable;
				btnFindPrev.Enabled = enable;
				txtName.Enabled = enable;
				btnOK.Enabled = enable;
			});

			if (InvokeRequired)
			{
				Invoke(setButtonEnableState);
			}
			else
			{
				setButtonEnableState();
			}
		}

		public IFtmPersonSortedList PersonList
		{
			get
			{
				return _personList;
			}
			// Null throws; otherwise lstPerson is cleared and sized to Count, with exceptions from
			// the ListView swallowed, row 0 is selected when the list has any person, and the
			// count label is set.
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("'PersonList' property");
				}

				_personList = value;

				lstPerson.Items.Clear();

				try
				{
					lstPerson.VirtualListSize = _personList.Count;
				}
				catch (Exception)
				{ }

				if (_personList.Count != 0)
				{
					lstPerson.Items[0].Selected = true;
				}
				lblIndividualCountList.Text = _personList.Count.ToString();
			}
		}

		public IList<int> FilterList
		{
			get
			{
				// Reads the IDs from the filtered list rather than _filterList, so it shows the
				// last applied update; returns an empty list when there is no filtered list.
				var idFilterList = _filteredPersonList?.GetFilteredIds();
				if (idFilterList == null)
				{
					idFilterList = new List<int>();
				}
				return idFilterList;
			}
			set
			{
				// Null becomes an empty set. After UpdateFilterList finishes, lstFilter is reset
				// to the new size with its first row selected; without a filtered list only the
				// count label changes.
				_filterList = value;
				if (_filterList == null)
				{
					_filterList = new List<int>();
				}

				UpdateFilterList().ContinueWith(t =>
					{
						lstFilter.Items.Clear();

						if (_filteredPersonList != null)
						{
							try
							{
								lstFilter.VirtualListSize = _filterList.Count;
							}
							catch (Exception)
							{ }

							if (_filterList.Count != 0)
							{
								lstFilter.Items[0].Selected = true;
							}
						}

						lblIndividualCountFilter.Text = _filterList.Count.ToString();
					}, _taskCancelationToken.Token, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext())
					.IgnoreExceptions();
			}
		}

		private void lstAll_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
		{
			e.Item = RetrieveVirtualItem(_personList, e.ItemIndex, _personListViewItemCache);
		}

		private void listView1_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
		{
			e.Item = RetrieveVirtualItem(_filteredPersonList, e.ItemIndex, _filteredListViewItemCache);
		}

		/// <summary>
		/// A valid index with a non-null person gives a row with the name formatted with "R" and
		/// the birth date formatted with "d", or empty, plus a tooltip. Any other case (null or
		/// empty list, index out of range, null entry) returns the shared blank row; for example
		/// index 5 in a list of 5 gets the blank row.
		/// </summary>
		private ListViewItem RetrieveVirtualItem(IFtmSortedList<IPerson> list, int index, WeakRefDictionary<int, ListViewItem> cache)
		{
			ListViewItem item;
			if (list != null && 0 < list.Count && index < list.Count && index >= 0 && list[index] != null)
			{
				var person = list[index];
				if (!cache.ContainsKey(person.ID))
				{
					item = new ListViewItem(person.ToString("R"));
					if (person.Birth != null)
					{
						item.SubItems.Add((person.Birth.Date != null) ? person.Birth.ToString("d") : string.Empty);
					}
					else
					{
						item.SubItems.Add(string.Empty);
					}

					item.ToolTipText = BuildToolTip(person);

					cache.Add(person.ID, item);
				}
				else
				{
					item = cache[person.ID];
				}
			}
			else
			{
				if (!cache.ContainsKey(_emptyPersonIndex))
				{
					item = new ListViewItem(string.Empty);
					item.SubItems.Add(string.Empty);
					cache.Add(_emptyPersonIndex, item);
				}
				else
				{
					item = cache[_emptyPersonIndex];
				}
			}

			return item;
		}

		private string BuildToolTip(IPerson person)
		{
			// Each date part is trimmed of leading and trailing spaces and commas, so a part that
			// formats to " , " becomes empty instead of leaving stray separators in the tooltip.
			var charsToTrim = new[] { ' ', ',' };
			var datePattern = "{0:d, p}";
			var name = person + "\n";
			var birthDate = string.Format(datePattern, person.Birth).Trim(charsToTrim) + "\n";
			var marriageDate = string.Format(datePattern, person.Marriage).Trim(charsToTrim) + "\n";
			var deathDate = string.Format(datePattern, person.Death).Trim(charsToTrim);
			var toolTipText = string.Format(GlobalStrings.PersonFilterListToolTip, name, birthDate, marriageDate, deathDate);
			return toolTipText.ToToolTip();
		}

		/// <summary>
		/// If an update is still running it is returned as is, and edits made since then are
		/// applied only by a later call. Otherwise SetFilteredIds starts in Include mode and a UI
		/// continuation refreshes lstFilter. With no filtered list the refresh runs at once and an
		/// empty task is returned, so callers can always chain on the result.
		/// </summary>
		private Task UpdateFilterList()
		{
			if (_updateFilterTask != null)
			{
				return _updateFilterTask;
			}

			if (_filteredPersonList != null)
			{
				_updateFilterTask = _filteredPersonList.SetFilteredIds(_filterList, FilterMode.Include);
			}

			var continueAction = new Action<Task>((t) =>
			{
				_updateFilterTask = null;
				if (t != null)
				{
					// Only the asynchronous path checks for cancellation; the direct call passes
					// null.
					_taskCancelationToken.Token.ThrowIfCancellationRequested();
				}

				try
				{
					lstFilter.VirtualListSize = _filterList.Count;
				}
				catch (Exception)
				{ }
				lstFilter.Invalidate();

				lblIndividualCountFilter.Text = _filterList.Count.ToString();
			});
			Task newUpdateFilterTask = null;
			if (_updateFilterTask != null)
			{
				_updateFilterTask = _updateFilterTask.ContinueWith( continueAction, _taskCancelationToken.Token, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext())
					.IgnoreExceptions();
				newUpdateFilterTask = _updateFilterTask;
			}
			else
			{
				continueAction(null);
				newUpdateFilterTask = Task.Factory.StartNew(() => { }, _taskCancelationToken.Token, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext())
					.IgnoreExceptions();
			}

			return newUpdateFilterTask;
		}

		#endregion
		#region Button Events

		/// <summary>
		/// The selected person's ID is added if it is missing, then the selection moves down one
		/// row, after the update when one started and at once otherwise. For example, with row 3 of
		/// 10 selected, row 4 becomes selected and is scrolled into view.
		/// </summary>
		private void btnInclude_Click(object sender, EventArgs e)
		{
			if (0 < lstPerson.SelectedIndices.Count)
			{
				var id = _personList.GetObjectIdByIndex(lstPerson.SelectedIndices[0]);
				Task updateTask = null;
				if (!_filterList.Contains(id))
				{
					_filterList.Add(id);
					updateTask = UpdateFilterList();
				}

				var continueAction = new Action<Task>(t =>
				{
					if (lstPerson.SelectedIndices[0] < lstPerson.Items.Count - 1)
					{
						var index = lstPerson.SelectedIndices[0];
						lstPerson.Items[++index].Selected = true;
						lstPerson.EnsureVisible(index);
					}
				});
				
				if (updateTask != null)
				{
					updateTask.ContinueWith( continueAction, _taskCancelationToken.Token, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext())
						.IgnoreExceptions();
				}
				else
				{
					continueAction(null);
				}
			}
		}

		/// <summary>
		/// The wait cursor stays until the update task completes.
		/// </summary>
		private void btnIncludeAll_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			_filterList = new List<int>();
			FillFilteredListWithAllPerson();
			UpdateFilterList().ContinueWith<Cursor>( t => Cursor = Cursors.Default, _taskCancelationToken.Token, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext())
				.IgnoreExceptions();
		}

		/// <summary>
		/// The presenter picks IDs from the full list; these come first in the new set, followed by
		/// the existing IDs, with duplicates removed.
		/// </summary>
		private void btnFilterIn_Click(object sender, EventArgs e)
		{
			var ids = _presenter.FilterInOut(true, _personList);
			if (ids != null)
			{
				_filterList = ids.Select(id => (int)id).Union(_filterList).ToList();
				UpdateFilterList();
			}
		}

		/// <summary>
		/// Options come from a dialog that is reused between clicks. The selected person and the
		/// returned ancestors are added without duplicates; with nothing selected or a result other
		/// than OK, the cursor is reset at once.
		/// </summary>
		private void btnAncestors_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			Task updateTask = null;

			if (0 < lstPerson.SelectedIndices.Count)
			{
				if (_ancestorDlg == null)
				{
					_ancestorDlg = new AncestorsDialog { StartPosition = FormStartPosition.CenterParent };
				}

				if (_ancestorDlg.ShowDialog(this) == DialogResult.OK)
				{
					var person = _personList[lstPerson.SelectedIndices[0]];
					if (!_filterList.Contains(person.ID))
					{
						_filterList.Add(person.ID);
					}

					foreach (var ancestor in _presenter.GetAncestors(person, _ancestorDlg.MaxAncestorGen, _ancestorDlg.IncludeAllParents, _ancestorDlg.IncludeAllSpouses, _ancestorDlg.MaxDescendantGen))
					{
						if (!_filterList.Contains(ancestor.ID))
						{
							_filterList.Add(ancestor.ID);
						}
					}

					updateTask = UpdateFilterList();
				}
			}
			if (updateTask != null)
			{
				updateTask.ContinueWith<Cursor>(t => Cursor = Cursors.Default, _taskCancelationToken.Token, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext())
					.IgnoreExceptions();
			}
			else
			{
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Adds the selected person and the presenter's descendants without duplicates, passing 999
		/// as the depth argument; with nothing selected the cursor is reset at once.
		/// </summary>
		private void btnDecendants_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			Task updateTask = null;

			if (0 < lstPerson.SelectedIndices.Count)
			{
				var person = _personList[lstPerson.SelectedIndices[0]];
				if (!_filterList.Contains(person.ID))
				{
					_filterList.Add(person.ID);
				}
				foreach (var decendant in _presenter.GetDescendants(person, 999))
				{
					if (!_filterList.Contains(decendant.ID))
					{
						_filterList.Add(decendant.ID);
					}
				}

				updateTask = UpdateFilterList();
			}
			if (updateTask != null)
			{
				updateTask.ContinueWith<Cursor>( t => Cursor = Cursors.Default, _taskCancelationToken.Token, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext())
					.IgnoreExceptions();
			}
			else
			{
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Removal goes through the FilterList setter rather than UpdateFilterList alone, so
		/// lstFilter is also reset with its first row selected; Except drops duplicate IDs as well.
		/// </summary>
		private void btnFilterOut_Click(object sender, EventArgs e)
		{
			var ids = _presenter.FilterInOut(false, _filteredPersonList);
			if (ids == null)
			{
				return;
			}

		    var idsToRemove = ids.Select(id => (int) id);
		    FilterList = _filterList.Except(idsToRemove).ToList();
		}

		/// <summary>
		/// Function used to select everyone in the person list
		/// </summary>
		private void FillFilteredListWithAllPerson()
		{
			// Takes every person ID from the database's person manager rather than from
			// _personList; the casts require DataService to be an FTM.Data.DataManager whose
			// NextDB implements IDbManagersProvider.
			_filterList = ((IDbManagersProvider)((FTM.Data.DataManager)_presenter.DataService).NextDB).DbPersonManager.GetAllIDs();
		}

		/// <summary>
		/// The ID is read from the filtered list at the selected row, so removal does not depend on
		/// where that ID sits in _filterList.
		/// </summary>
		private void btnExclude_Click(object sender, EventArgs e)
		{
			if (0 < lstFilter.SelectedIndices.Count)
			{
				var personId = _filteredPersonList.GetObjectIdByIndex(lstFilter.SelectedIndices[0]);
				_filterList.Remove(personId);
				UpdateFilterList();
			}
		}

		private void btnExcludeAll_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			_filterList.Clear();
			UpdateFilterList().ContinueWith<Cursor>(t => Cursor = Cursors.Default, _taskCancelationToken.Token, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext())
				.IgnoreExceptions();
		}
		#endregion
		#region List Navigation

		/// <summary>
		/// The find buttons are enabled only while there is search text, and each change jumps to
		/// the first person matching the text.
		/// </summary>
		private void txtName_TextChanged(object sender, EventArgs e)
		{
			btnFindPrev.Enabled = txtName.Text.Length != 0;
			btnFindNext.Enabled = txtName.Text.Length != 0;

			var index = _personList.FindFirstIndexAmongName(txtName.Text, true);
			SelectListViewItem(index);
		}

		private void btnFindPrev_Click(object sender, EventArgs e)
		{
			// The search starts one row above the selection, clamped at 0. For example, row 5
			// selected searches from 4; with nothing selected, index 0 becomes -1 and is clamped
			// to 0.
			var index = 0;
			if (lstPerson.SelectedIndices.Count != 0)
			{
				index = lstPerson.SelectedIndices[0];
			}
			index = _personList.FindPrevIndexAmongName(txtName.Text, Math.Max(0, --index), true);
			SelectListViewItem(index);
		}

		private void btnFindNext_Click(object sender, EventArgs e)
		{
			// The search starts one row below the selection, clamped to the last row. For example,
			// with 10 rows and row 9 selected, 10 is clamped to 9.
			var index = 0;
			if (lstPerson.SelectedIndices.Count != 0)
			{
				index = lstPerson.SelectedIndices[0];
			}
			index = _personList.FindNextIndexAmongName(txtName.Text, Math.Min(_personList.Count - 1, ++index), true);
			SelectListViewItem(index);
		}

		/// <summary>
		/// Indices outside the list leave the selection unchanged. When lstPerson does not have
		/// focus, the list scrolls so three rows sit above the item (index 10 puts row 7 on top);
		/// lists of six rows or fewer, and the first three rows, scroll to the top.
		/// </summary>
		private void SelectListViewItem(int index)
		{
			if (0 <= index && index < _personList.Count)
			{
				lstPerson.Items[index].Selected = true;
				lstPerson.FocusedItem = lstPerson.Items[index];
				if (lstPerson.Focused == false)
				{
					//Center selected item
					if (lstPerson.VirtualListSize > 6 && index > 2)
					{
						lstPerson.TopItem = lstPerson.Items[index - 3];
					}
					else
					{
						lstPerson.TopItem = lstPerson.Items[0];
					}
				}
			}
		}

		#endregion List Navigation

		#region Misc. Events
		/// <summary>
		/// Routed through SelectListViewItem for its scrolling, which is skipped while lstPerson
		/// has focus, as it does after a click in the list.
		/// </summary>
		private void lstPerson_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (0 < lstPerson.SelectedIndices.Count)
			{
				SelectListViewItem(lstPerson.SelectedIndices[0]);
			}
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
		}

		private void PeopleFilterDialog_Load(object sender, EventArgs e)
		{
			// The date columns are widened when the date output format contains "Mmmm"; the name
			// column takes the rest of lstPerson's width, less the scrollbar width and 4 pixels.
			colBirthDateAll.Width = colBirthDateIncluded.Width = Settings.Default.DateOutputFormatString.Contains("Mmmm") ? 130 : 90;
			colNameAll.Width = colNameIncluded.Width = lstPerson.Width - colBirthDateAll.Width - SystemInformation.VerticalScrollBarWidth - 4;

			var continueAction = new Action<Task>(t =>
			{
				if (_presenter.SelectedPerson != null)
				{
					var index = _personList.IndexOf(_presenter.SelectedPerson.ID);
					SelectListViewItem(index);
				}
			});
			if (_personListTask != null)
			{
				// Scheduled after the load continuation, so when loading succeeded _personList is
				// set before the presenter's selected person is looked up.
				_personListTask.ContinueWith( continueAction, _taskCancelationToken.Token, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
			}
			else
			{
				continueAction(null);
			}
		}

		private void txtName_KeyDown(object sender, KeyEventArgs e)
		{
			if (0 < lstPerson.SelectedIndices.Count)
			{
				var index = lstPerson.SelectedIndices[0];

				// Either key moves the selection one row and clears the search text; clearing it
				// raises TextChanged, which searches with empty text before the captured index is
				// used to move.
				if (e.KeyValue == 40 && index < lstPerson.Items.Count - 1)
				{
					txtName.Text = "";
					lstPerson.Items[index + 1].Selected = true;
				}
				else if (e.KeyValue == 38 && index > 0)
				{
					txtName.Text = "";
					lstPerson.Items[index - 1].Selected = true;
				}
			}
		}

		/// <summary>
		/// Double-clicking a person includes it, the same as the Include button.
		/// </summary>
		private void lstPerson_DoubleClick(object sender, EventArgs e)
		{
			btnInclude_Click(sender, e);
		}

		/// <summary>
		/// Double-clicking an included person removes it, the same as the Exclude button.
		/// </summary>
		private void lstFilter_DoubleClick(object sender, EventArgs e)
		{
			btnExclude_Click(sender, e);
		}
		#endregion Misc. Events

		#region dispose
		/// <summary>
		/// Disposes the ancestor dialog if it was created, the presenter and the designer
		/// components.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_ancestorDlg != null) _ancestorDlg.Dispose();
                _presenter?.Dispose();
				if (components != null) components.Dispose();
			}

			base.Dispose(disposing);
		}
		#endregion
	}
}
