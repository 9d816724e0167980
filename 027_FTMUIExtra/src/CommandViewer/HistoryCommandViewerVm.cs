/*
 * View model for the history viewer that holds an observable list of macro history commands, the
 * selected command and a caption showing the list count. Unrolling needs a change log manager and
 * a selected MacroHistoryCommand, then re-runs the list refresh through FillCommandList. The
 * delete-all command is enabled only while the list has items, so every change to the list must be
 * followed by RaiseCanExecuteChanged on it. CreateCommandList empties the list, re-evaluates
 * delete-all and rewrites the caption.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using FTM.Data.NextDB.Managers;
using FTM.Shared;
using FTM.Shared.ViewModels;

namespace FTM.UI.Extra.CommandViewer
{
    public class HistoryCommandViewerVm : ViewModelBase
    {
        public HistoryCommandViewerVm(IDbChangeLogManager changeLogManager)
        {
            _changeLogManager = changeLogManager;
            WindowCaption = HistoryCommandViewerCaption;
            FillCommandList = new RelayCommand(CreateCommandList, () => true);
            // The can-execute delegate is only re-queried when SelectedHistoryCommand changes,
            // because that setter raises CanExecuteChanged.
            UnrollCommand = new RelayCommand(OnUnrollCommand, OnCanUnroll);
            DeleteAllCommand = new RelayCommand(OnDeleteAll, OnCanDeleteAll);
        }

        private void OnDeleteAll()
        {
            CreateCommandList();
            WindowCaption = string.Format("{0} - {1}", HistoryCommandViewerCaption, MacroCommandList.Count);
        }

        private bool OnCanDeleteAll()
        {
            return _changeLogManager != null && MacroCommandList.Any();
        }

        private readonly IDbChangeLogManager _changeLogManager;
        public ObservableCollection<MacroHistoryCommand> MacroCommandList { get; set; } = new ObservableCollection<MacroHistoryCommand>();

        private HistoryCommand _selectedHistoryCommand;

        private bool OnCanUnroll()
        {
            return _changeLogManager != null && SelectedHistoryCommand is MacroHistoryCommand;
        }

        private void OnUnrollCommand()
        {
            // The manager and a non-null selection are guaranteed only through OnCanUnroll, so
            // this must not be called while it returns false; the returned command is disposed
            // right after it executes.
            using (var command = _changeLogManager.GetUnrollCommand(SelectedHistoryCommand.Id, null, false))
            {
                command.Execute();
            }

            FillCommandList.Execute(null);            
        }

        public RelayCommand FillCommandList { get; }
        public RelayCommand UnrollCommand { get; }
        public RelayCommand DeleteAllCommand { get; }

        public void CreateCommandList()
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                MacroCommandList.Clear();
                // Without this, a button bound to DeleteAllCommand would keep its old enabled
                // state after the list empties.
                DeleteAllCommand.RaiseCanExecuteChanged();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                // Because this runs in finally, the caption is rewritten even if clearing throws;
                // after a clear it reads "HistoryCommandViewer - 0".
                WindowCaption = string.Format("{0} - {1}", HistoryCommandViewerCaption, MacroCommandList.Count);
            }
        }

        public HistoryCommand SelectedHistoryCommand
        {
            get { return _selectedHistoryCommand; }
            set
            {
                // Reselecting the same item raises no notifications and does not re-query
                // UnrollCommand.
                if (_selectedHistoryCommand != value)
                {
                    _selectedHistoryCommand = value;
                    RaisePropertyChanged(nameof(SelectedHistoryCommand));
                    UnrollCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string WindowCaption
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        private const string HistoryCommandViewerCaption = "HistoryCommandViewer";
    }

}
