using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using FTM.Shared;
using FTM.UI.PlanModule.Views.TreeDashBoard.ViewModel;

namespace FTM.UI.PlanModule.Views.TreeDashBoard.View
{
    /// <summary>
    /// The tree dashboard window: the trees of its view model's current view; a double-click
    /// opens one. Closing only hides it, so the Plan presenter can show it again.
    /// </summary>
    public class TreeDashBoardWindow : Window
    {
        private readonly ListBox _trees = new ListBox();

        public TreeDashBoardWindow()
        {
            Title = "Tree Dashboard";
            Width = 480;
            Height = 400;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            _trees.DisplayMemberPath = nameof(MRUItem.Filename);
            _trees.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(TreeDashBoardViewModel.Trees)));
            _trees.MouseDoubleClick += Trees_MouseDoubleClick;
            Content = _trees;
            DataContextChanged += TreeDashBoardWindow_DataContextChanged;
        }

        private TreeDashBoardViewModel ViewModel
        {
            get { return DataContext as TreeDashBoardViewModel; }
        }

        private void TreeDashBoardWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is TreeDashBoardViewModel oldModel)
            {
                oldModel.ShowRequested -= ViewModel_ShowRequested;
                oldModel.HideRequested -= ViewModel_HideRequested;
            }
            if (e.NewValue is TreeDashBoardViewModel newModel)
            {
                newModel.ShowRequested += ViewModel_ShowRequested;
                newModel.HideRequested += ViewModel_HideRequested;
            }
        }

        private void ViewModel_ShowRequested(object sender, EventArgs e)
        {
            Show();
            Activate();
        }

        private void ViewModel_HideRequested(object sender, EventArgs e)
        {
            Hide();
        }

        private void Trees_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ViewModel?.OpenTree(_trees.SelectedItem as MRUItem);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }
    }
}
