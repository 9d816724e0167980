/*
 * Backs the sync conflict resolution window: the constructor groups conflicts by group kind and
 * description, the list shows Groups, and selecting one exposes its conflicts through
 * GroupConflicts. A group must stay selected for three seconds before it is marked reviewed, and
 * switching away earlier cancels the pending mark. Continue and Cancel close the window through
 * ClosingRequest with true and false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Extra.Sync.JALTALOR
{
    public class SyncConflictResolutionViewModel : CloseableViewModel
    {
        private readonly Dictionary<ConflictGroupItem, List<ConflictDescription>> _conflicts;
        private readonly IDataService _dataManager;
        private ConflictGroupItem _selectedGroup;
        private CancellationTokenSource _cancellationTokenSource;

        public SyncConflictResolutionViewModel(IEnumerable<ConflictDescription> conflicts, IDataService dataManager)
        {
            // Grouping keys are new ConflictGroupItem objects, which compare by Group and
            // Description; for example, three conflicts on the same person with the same
            // description become one key holding a list of three.
            _conflicts = conflicts.GroupBy(x =>
                    new ConflictGroupItem { Group = x.Group, Description = x.Description, IsReviewed = false })
                .ToDictionary(x => x.Key,
                    x => x.ToList());
            _dataManager = dataManager;

            Help = new RelayCommand(OnHelp, OnCanHelp);
            Continue = new RelayCommand(OnContinue, OnCanContinue);
            Cancel = new RelayCommand(OnCancel, OnCanCancel);
        }

        public IEnumerable<ConflictGroupItem> Groups => _conflicts.Keys;

        public ConflictGroupItem SelectedGroup
        {
            get => _selectedGroup;
            set
            {
                // Reselecting the same item doesn't restart the review timer.
                if (ReferenceEquals(_selectedGroup, value))
                {
                    return;
                }

                // Any timer for the previous group is cancelled before the selection changes, so
                // it can't mark the wrong group.
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = null;

                _selectedGroup = value;
                RaisePropertyChanged(nameof(SelectedGroup));
                RaisePropertyChanged(nameof(GroupConflicts));

                // A null or already reviewed group starts no timer.
                if (_selectedGroup?.IsReviewed ?? true)
                {
                    return;
                }

                _cancellationTokenSource = new CancellationTokenSource();
                MarkAsReviewed(_cancellationTokenSource.Token);
            }
        }


        public IEnumerable<ConflictDescription> GroupConflicts => SelectedGroup != null && _conflicts.TryGetValue(SelectedGroup, out var conflicts) ? conflicts : Enumerable.Empty<ConflictDescription>();

        /// <summary>
        /// Waits three seconds, catching cancellation and checking it afterwards, so only an
        /// uninterrupted wait marks SelectedGroup. That is still the group the wait started for,
        /// because any change of selection cancels the token.
        /// </summary>
        private async void MarkAsReviewed(CancellationToken cancellationToken)
        {
            try
            {
                await Task.Delay(3000, cancellationToken);
            }
            catch (OperationCanceledException) { }

            if (!cancellationToken.IsCancellationRequested)
            {
                SelectedGroup.IsReviewed = true;
            }
        }

        #region Help

        public System.Windows.Input.ICommand Help { get; set; }

        private bool OnCanHelp() => true;

        private void OnHelp()
        {
            HelpUtility.ShowHelp(Utils.GetHelpFilePath(), System.Windows.Forms.HelpNavigator.Topic,
                "z_CS_Help\\Conflict_Resolution.htm");
        }
        #endregion

        #region Continue

        public System.Windows.Input.ICommand Continue { get; set; }

        private bool OnCanContinue() => true;

        private void OnContinue()
        {
            OnClosingRequest(true);
        }
        #endregion

        #region Cancel

        public System.Windows.Input.ICommand Cancel { get; set; }

        private bool OnCanCancel() => true;

        private void OnCancel()
        {
            OnClosingRequest(false);
        }
        #endregion
    }
}
