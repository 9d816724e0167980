using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace FTM.UI.PlanModule.Views.TreeDashBoard.ViewModel
{
    /// <summary>
    /// The tree dashboard: the trees the user can open, in one of three views. The recent trees
    /// are the recently used files; trees in TreeVault and on the server come from the sync
    /// client, which this dashboard does not reach, so those views list no tree.
    /// </summary>
    public class TreeDashBoardViewModel : INotifyPropertyChanged
    {
        public enum TreeDashBoardView
        {
            Recent,
            TreeVault,
            TreesOnServer
        }

        private readonly WorkItem _workItem;
        private TreeDashBoardView _currentView;

        public TreeDashBoardViewModel(WorkItem workItem)
        {
            _workItem = workItem;
            Trees = new ObservableCollection<MRUItem>();
            Update();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when the window is to be shown (and brought to the front).
        /// </summary>
        public event EventHandler ShowRequested;

        public event EventHandler HideRequested;

        /// <summary>
        /// Owner of the dialogs the dashboard opens.
        /// </summary>
        public System.Windows.Forms.IWin32Window ThisWin32Window { get; set; }

        public ObservableCollection<MRUItem> Trees { get; }

        public TreeDashBoardView CurrentView
        {
            get { return _currentView; }
        }

        public void SwitchToView(TreeDashBoardView view)
        {
            _currentView = view;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentView)));
            Update();
        }

        /// <summary>
        /// Reads the trees of the current view again, the most recently used first.
        /// </summary>
        public void Update()
        {
            Trees.Clear();
            if (_currentView == TreeDashBoardView.Recent && Settings.Default.MRU != null)
            {
                foreach (var item in Settings.Default.MRU.OrderByDescending(i => i.LastAccessed))
                {
                    Trees.Add(item);
                }
            }
        }

        /// <summary>
        /// The recently used files changed (a tree was opened, renamed or deleted).
        /// </summary>
        public void MRUChanged()
        {
            if (_currentView == TreeDashBoardView.Recent)
            {
                Update();
            }
        }

        /// <summary>
        /// Opens the tree through the shell's OpenFtmDatabase command and hides the dashboard.
        /// </summary>
        public void OpenTree(MRUItem tree)
        {
            if (tree == null)
                return;
            ((MyCommand)_workItem.RootWorkItem.Commands["OpenFtmDatabase"]).Execute(new EventArgs<string>(tree.Filename));
            OnHideRequest();
        }

        public void OnShowDialogRequest()
        {
            ShowRequested?.Invoke(this, EventArgs.Empty);
        }

        public void OnHideRequest()
        {
            HideRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
