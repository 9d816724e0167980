/*
 * Drives the dialog that matches a guest to a person in the tree. When the dialog is shown, two
 * MatchGuestPersonProvider instances are created: one over the IDs from
 * GetAdultLivingOrHasEmailIDs, and one over those IDs intersected with the best-suggestion set.
 * LoadPersonList wraps whichever provider the checkbox selects in a fresh VirtualizingCollection.
 * Searching and column sorting refilter or re-sort both providers and then reload the list. Match
 * passes the selected person's ID to the sharing service and asks the dialog to close, and closing
 * disposes both providers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Input;
using Microsoft.Practices.CompositeUI;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.Common.TreeVaultInviteGuest.Behavior;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule
{
	/// <summary>
	/// View model for MatchGuestPersonDialog
	/// </summary>
	internal class MatchGuestPersonDialogViewModel : ViewModelBase, IDialogViewModel, IAsyncSortingCommand, IDisposable
	{
		private readonly WorkItem _workItem;
		private readonly IDataService _dataService;
		private MatchGuestPersonProvider? _livingPersonProvider;
		private MatchGuestPersonProvider? _bestPersonProvider;
		/// <summary>
		/// Ordered (column name, flag) pairs whose first entry is the primary sort key; the same
		/// list is assigned to both providers.
		/// </summary>
		private IList<(string, bool)> _sortingParams;
		private IEnumerable<long> _livingAdultPersonIds;
		private IEnumerable<long>? _searchedPersonIds;
		private ITreeVaultSharingService? _treeVaultSharingService;
		private HashSet<long>? _bestSuggestionPersonIds;

		public GuestGroupViewModel<long> Guest { get; }
		
		#region Properties

		public bool IsBusy
		{
			get => Get<bool>();
			private set => Set(value);
		}

		public bool IsCheckedBestSuggestions
		{
			get => Get<bool>();
			set
			{
				// Set returns false when the value is unchanged, so re-ticking the same state does
				// not rebuild the list.
				if (!Set(value))
					return;

				LoadPersonList(value);
			}
		}

		public string? SearchQuery
		{
			get => Get<string?>();
			set
			{
				if (!Set(value))
					return;

				// Fire-and-forget: the search runs asynchronously and shows progress only through
				// IsBusy.
				_ = DoSearchAsync(value!);
			}
		}

		/// <summary>
		/// Returns null for any index outside 0..Count-1, including the -1 written by
		/// LoadPersonList.
		/// </summary>
		public MatchPersonViewModel? SelectedPerson => SelectedPersonIndex < 0 || SelectedPersonIndex >= (Persons?.Count ?? 0) ? null : Persons[SelectedPersonIndex];

		public int SelectedPersonIndex
		{
			get => Get<int>();
			set
			{
				Set(value);
				RaisePropertyChanged(nameof(SelectedPerson));
				MatchCommand.RaiseCanExecuteChanged();
			}
		}

		public VirtualizingCollection<MatchPersonViewModel>? Persons
		{
			get => Get<VirtualizingCollection<MatchPersonViewModel>?>();
			private set => Set(value);
		}

		#endregion

		#region Commands

		public RelayCommand MatchCommand => CreateCommand(MatchExecute, MatchCanExecute);

		public ICommand HelpCommand => CreateCommand(HelpCommandExecute);

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="MatchGuestPersonDialogViewModel"/> class.
		/// </summary>
		public MatchGuestPersonDialogViewModel(WorkItem workItem, GuestGroupViewModel<long> guest)
		{
			_workItem = workItem;
			_dataService = _workItem?.Services.Get<IDataService>() ?? null!;
			_treeVaultSharingService = (ITreeVaultSharingService?)_workItem?.Services.Get<ITreeVaultSharingBaseService>();
			_sortingParams = new List<(string, bool)> { ("Name", true), ("Birth", false) };
			Guest = guest;

			// Writes the backing value through Set instead of the property setter, so
			// LoadPersonList does not run before InitDataAsync has created the providers.
			Set(false, nameof(IsCheckedBestSuggestions));
		}

		/// <summary>
		/// The living provider is initialized first, then the best-suggestion provider over its
		/// intersection with _bestSuggestionPersonIds. Only then is the list loaded, because
		/// LoadPersonList expects both providers to exist.
		/// </summary>
		private async void InitDataAsync()
		{
			IsBusy = true;

			try
			{
				_livingAdultPersonIds = _treeVaultSharingService?.GetAdultLivingOrHasEmailIDs()?.Select(a => (long)a).ToArray() ?? Array.Empty<long>();

				_livingPersonProvider = new MatchGuestPersonProvider(_dataService, _livingAdultPersonIds)
				{
					SortingParams = _sortingParams
				};
				await _livingPersonProvider.Init();

				_bestSuggestionPersonIds = new HashSet<long>();

				_bestPersonProvider = new MatchGuestPersonProvider(_dataService, _livingAdultPersonIds.Intersect(_bestSuggestionPersonIds))
				{ 
					SortingParams = _sortingParams
				};
				await _bestPersonProvider.Init();

				LoadPersonList(IsCheckedBestSuggestions);

				// Preselects the guest's current person when it is among the best suggestions;
				// otherwise the first best-suggestion row is chosen if that provider has any rows.
				if (Guest.PersonID is not null 
				    && _bestSuggestionPersonIds.Contains(Guest.PersonID.Value))
				{
					SelectedPersonIndex = _bestPersonProvider.IndexOf(Guest.PersonID.Value);
					return;
				}

				if (_bestPersonProvider.FetchCount() > 0)
				{
					SelectedPersonIndex = 0;
				}
			}
			catch (OperationCanceledException)
			{
			}
			catch (Exception)
			{
			}
			finally
			{
				IsBusy = false;
			}
		}

		private void LoadPersonList(bool isBest)
		{
			// Clears the selection before Persons is replaced, so the old index is not applied to
			// the new collection.
			SelectedPersonIndex = -1;
			Persons = new(isBest ? _bestPersonProvider! : _livingPersonProvider!);
		}

		/// <summary>
		/// Both providers are first re-initialized with no exclusion, which restores the full
		/// living adult filter. For a non-blank query, the living provider supplies the IDs whose
		/// names contain it, every other living adult ID becomes the exclusion list, and both
		/// providers are filtered again. Example: IDs {1,2,3} with matches {2} give exclusion
		/// {1,3}, leaving only 2.
		/// </summary>
		private async Task DoSearchAsync(string value)
		{
			IsBusy = true;
			try
			{
				await _livingPersonProvider!.Init();
				await _bestPersonProvider!.Init();

				if (!string.IsNullOrWhiteSpace(value))
				{
					_searchedPersonIds = await _livingPersonProvider.FindAllNamesContains(value);
					var excludeList = _livingAdultPersonIds.Except(_searchedPersonIds).Select(a => (int)a).ToList();
					await _livingPersonProvider.Init(excludeList);
					await _bestPersonProvider.Init(excludeList);
				}

				LoadPersonList(IsCheckedBestSuggestions);
			}
			catch (OperationCanceledException)
			{
			}
			catch (Exception)
			{
			}
			finally
			{
				IsBusy = false;
			}
		}

		private void MatchExecute()
		{
			try
			{
				// Relies on MatchCanExecute having ensured a selected person that differs from the
				// guest's current one; the dialog closes with true only after the service call
				// returns.
				_treeVaultSharingService?.SetMatchedPersonId(Guest.FirstPersonViewModel, (int)SelectedPerson!.ID);
				CloseRequest?.Invoke(this, true);
			}
			catch (Exception)
			{
			}
		}

		private bool MatchCanExecute()
		{
			return Guest is not null && SelectedPerson is not null && Guest.PersonID != (int)SelectedPerson.ID;
		}

		/// <summary>
		/// Remembers the selected ID, rebuilds the sort order, reruns the current search, then
		/// restores the selection by looking that ID up in the provider on display. Returns the
		/// primary column's flag negated, and true only when these steps completed.
		/// </summary>
		public async Task<(bool, bool)> ExecuteSortAsync(string columnName, CancellationToken ct)
		{
			IsBusy = true;

			try
			{
				var currentSelectedPersonId = SelectedPerson?.ID;
				_sortingParams = GetSortingParams(columnName);
				_bestPersonProvider!.SortingParams = _sortingParams;
				_livingPersonProvider!.SortingParams = _sortingParams;
				await DoSearchAsync(SearchQuery!);

				if (currentSelectedPersonId is not null)
				{
					SelectedPersonIndex = IsCheckedBestSuggestions ? _bestPersonProvider.IndexOf((int)currentSelectedPersonId.Value) : _livingPersonProvider.IndexOf((int)currentSelectedPersonId.Value);
				}

				return (!_sortingParams[0].Item2, true);
			}
			catch (OperationCanceledException)
			{
			}
			catch (Exception)
			{
			}
			finally
			{
				IsBusy = false;
			}

			return (!_sortingParams[0].Item2, false);
		}

		/// <summary>
		/// The clicked column becomes primary with its flag flipped, and the other column keeps its
		/// flag as secondary. Example: [("Name",true),("Birth",false)] with "Birth" gives
		/// [("Birth",true),("Name",true)]. A null or unknown column returns the current list
		/// unchanged.
		/// </summary>
		private IList<(string, bool)> GetSortingParams(string? columnName)
		{
			IList<(string, bool)>? sortingParams = _sortingParams;

			if (columnName is null)
				return sortingParams;

			if ("Name".Equals(columnName))
			{
				sortingParams = new List<(string, bool)>
				{
					("Name", !sortingParams.First(a => a.Item1.Equals("Name")).Item2),
					("Birth", sortingParams.First(a => a.Item1.Equals("Birth")).Item2)
				};
			}
			else if ("Birth".Equals(columnName))
			{
				sortingParams = new List<(string, bool)>
				{
					("Birth", !sortingParams.First(a => a.Item1.Equals("Birth")).Item2),
					("Name", sortingParams.First(a => a.Item1.Equals("Name")).Item2)
				};
			}

			return sortingParams;
		}

		/// <summary>
		/// Called from OnDialogClosed; releases both providers' sorted lists and drops the service
		/// reference.
		/// </summary>
		public void Dispose()
		{
			_livingPersonProvider?.Dispose();
			_bestPersonProvider?.Dispose();
			_livingPersonProvider = null;
			_bestPersonProvider = null;
			_treeVaultSharingService = null;
		}

		private void HelpCommandExecute()
		{
			try
			{
				HelpUtility.ShowHelp(Utils.GetHelpFilePath(), HelpNavigator.Topic, "z_cs_help\\select_tree_match.htm");
			}
			catch
			{
				// ignored
			}
		}

		#region interface IDialogViewModel

		/// <summary>
		/// Handle for the owning window or control.
		/// </summary>
		public IntPtr OwnerHandle { get; set; }

		/// <summary>
		/// Handle for displayed window or control.
		/// </summary>
		public IntPtr Handle { get; set; }

		/// <summary>
		/// Raised when this dialog view model requests closing its dialog.
		/// </summary>
		public event EventHandler<bool?>? CloseRequest;

		/// <summary>
		/// Raised when this dialog view model requests invoking an action in the UI thread.
		/// </summary>
		public event EventHandler<Action>? InvokeInUIThreadRequest;

		/// <summary>
		/// Called to notify the dialog view model that its dialog was closed.
		/// </summary>
		void IDialogViewModel.OnDialogClosed()
		{
			Dispose();
		}

		/// <summary>
		/// Called to notify the dialog view model that its dialog was shown.
		/// </summary>
		void IDialogViewModel.OnDialogShown()
		{
			InitDataAsync();
		}
		#endregion
	}
}
