/*
 * Lists deleted sticky notes in a window and lets the user pick some to restore. The view model's
 * constructor loads the deleted notes once into StickyNotesItems. The window's selection handler
 * asks RestoreCommand to re-check whether it can run, and it can only while at least one item is
 * selected. Restoring clears each selected note's deleted flag in the database and schedules a
 * cloud sync update when that service is present. It then records the count on a restore hint
 * command and raises CloseRequest so the hosting dialog can close with the outcome.
 */
namespace FTM.UI.TreeSharingModule.Dialogs.RestoreStickyNoteDialog
{
    using Data;
    using Data.Commands;
    using CommandCreators = FTM.Data.Commands.CommandCreators;
    using Data.Commands.RelativeHints;
    using Data.DB;
    using Data.NextDB.Managers;
    using FTM.Shared;
    using FTM.Shared.Commands;
    using FTM.UI.Common;
    using FTM.UI.TreeSharingModule.Helpers;
    using TaldaTor.Shared;
    using TaldaTor.Shared.Interfaces;
    using Shared.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using global::Sync.SMK;
    using global::Sync.SMK.Services;

    /// <summary>
    /// Interaction logic for RestoreStickyNoteDialog.xaml
    /// </summary>
    public partial class RestoreStickyNoteDialog : Window
    {
        #region Constructors

        public RestoreStickyNoteDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        #region Event Handlers

        /// <summary>
        /// Re-runs RestoreCanExecute each time the list selection changes, so the Restore button
        /// tracks whether any item is selected.
        /// </summary>
        private void stickyNotesList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DataContext is RestoreStickyNoteDialogViewModel viewModel)
            {
                viewModel.RestoreCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Dialog view model; the host supplies the work item and owner window handle and listens to
    /// CloseRequest.
    /// </summary>
    class RestoreStickyNoteDialogViewModel : ViewModelBase, IDialogViewModel
    {
        #region Fields

        private readonly DataManager _dataManager;
        private readonly StickyNoteManager _stickyNoteManager;
        private readonly Microsoft.Practices.CompositeUI.WorkItem _workItem;
        private IReadOnlyList<StickyNoteItem> _stickyNotesItems;
        private RelayCommand _helpCommand;

        #endregion

        #region Constructor

        public RestoreStickyNoteDialogViewModel(Microsoft.Practices.CompositeUI.WorkItem workItem, IntPtr ownerHandle)
        {
            _workItem = workItem;
            OwnerHandle = ownerHandle;

            _dataManager = _workItem.Services.Get<IDataService>() as DataManager;
            _stickyNoteManager = _dataManager?.StickyNoteManager;

            // Wraps each deleted note in a StickyNoteItem once, at construction; the list is not
            // reloaded while the dialog is open.
            StickyNotesItems = _stickyNoteManager.GetDeletedStickyNotes().Select((x) => new StickyNoteItem(x, _dataManager)).ToList();
        }

        #endregion

        #region Properties

        public IReadOnlyList<StickyNoteItem> StickyNotesItems
        {
            get
            {
                return _stickyNotesItems;
            }

            set
            {
                // Assigning the same list instance again raises no change notification.
                if (Equals(value, _stickyNotesItems))
                {
                    return;
                }

                _stickyNotesItems = value;
                RaisePropertyChanged("StickyNotesItems");
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Obtained from the base class by name, or created there with the execute and can-execute
        /// delegates.
        /// </summary>
        public RelayCommand RestoreCommand => Get<RelayCommand>(nameof(RestoreCommand)) ?? CreateCommand(RestoreExecute, RestoreCanExecute);

        private bool RestoreCanExecute()
        {
            return StickyNotesItems.Any((x) => x.IsSelected);
        }

        /// <summary>
        /// Restores selected notes one at a time, then asks the dialog to close with true if at
        /// least one was restored and false otherwise.
        /// </summary>
        private void RestoreExecute()
        {
            // The sync service is optional; without it notes are still restored locally, just not
            // scheduled for sync.
            IStickyNoteSyncService stickynoteSyncService = _workItem.Services.Get<IFileSyncSmkCloudService>()?.StickyNoteSyncService;
            IEnumerable<StickyNoteItem> itemsToRestore = StickyNotesItems.Where((x) => x.IsSelected);
            int restoreCount = 0;
            var restoreHintCommand = CommandCreators.RelativeHintsCommandCreator.Create<CommandRestoreRelativeHint>();
            try
            {
                foreach (StickyNoteItem item in itemsToRestore)
                {
                    // Notes whose ID no longer resolves to a database object are skipped without
                    // counting.
                    IDbStickyNote dbStickyNote = _dataManager.NextDB.DbStickyNoteManager.GetDataObject(item.StickyNote.ID) as IDbStickyNote;

                    if (dbStickyNote != null)
                    {
                        try
                        {
                            // Save comes before the count and the sync call, so a failed save is
                            // neither counted nor synced. The catch puts the flag back in memory
                            // and moves on to the next note.
                            dbStickyNote.IsDeleted = false;
                            dbStickyNote.Save();
                            restoreCount++;
                            stickynoteSyncService?.ScheduleUpdateStickyNote(dbStickyNote, true);
                        }
                        catch (Exception)
                        {
                            dbStickyNote.IsDeleted = true;
                        }
                    }
                }
            }
            finally
            {
                // Runs even if the loop throws. With 3 selected and 2 saved, the hint command gets
                // UpdateCommand(2) and is disposed; with none saved it is cancelled.
                if(restoreCount > 0)
                {
                    restoreHintCommand?.UpdateCommand(restoreCount);
                    restoreHintCommand?.Dispose();
                }
                else
                {
                    restoreHintCommand?.Cancel();
                }
            }

            // inform dialog box
            CloseRequest?.Invoke(this, restoreCount > 0);
        }

        /// <summary>
        /// Built once on first access and cached in _helpCommand, unlike the other commands that go
        /// through the base-class lookup.
        /// </summary>
        public RelayCommand HelpCommand
        {
            get
            {
                return _helpCommand ?? (_helpCommand = new RelayCommand(HelpExecute));
            }
        }

        private void HelpExecute()
        {
        }

        public RelayCommand SelectAllCommand => Get<RelayCommand>(nameof(SelectAllCommand)) ?? CreateCommand(SelectAllExecute);

        /// <summary>
        /// Marks every listed note as selected.
        /// </summary>
        private void SelectAllExecute()
        {
            foreach (var item in StickyNotesItems)
            {
                item.IsSelected = true;
            }
        }

        public RelayCommand UnselectAllCommand => Get<RelayCommand>(nameof(UnselectAllCommand)) ?? CreateCommand(UnselectAllExecute);

        private void UnselectAllExecute()
        {
            foreach (var item in StickyNotesItems)
            {
                item.IsSelected = false;
            }
        }

        #endregion

        #region IDialogViewModel Members

        /// <summary>
        /// Set from the constructor's ownerHandle argument.
        /// </summary>
        public IntPtr OwnerHandle { get; set; }
        public IntPtr Handle { get; set; }

        public event EventHandler<bool?> CloseRequest;
        public event EventHandler<Action> InvokeInUIThreadRequest;

        public void OnDialogShown()
        {
        }

        public void OnDialogClosed()
        {
        }

        #endregion
    }
}
