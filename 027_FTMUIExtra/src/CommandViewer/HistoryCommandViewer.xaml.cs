/*
 * Code-behind for a window that closes itself when the WinForms application exits or when the WPF
 * main window closes. It passes the tree view's selected item to its view model and asks the view
 * model to build its list once loaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.Extra.CommandViewer
{
    /// <summary>
    /// Interaction logic for HistoryCommandViewer.xaml
    /// </summary>
    public partial class HistoryCommandViewer
    {
        public HistoryCommandViewer()
        {
            InitializeComponent();
            System.Windows.Forms.Application.ApplicationExit += (sender, args) => Close();

            // Application.Current is null when no WPF Application object exists, such as when WPF
            // is hosted from WinForms, so the main-window hook is only added when both are
            // present.
            var current = System.Windows.Application.Current;
            if (current?.MainWindow != null)
                current.MainWindow.Closed += (sender, args) => Close();
        }

        private void TreeView_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A DataContext of another type is ignored, and a selected node that is not a
            // HistoryCommand sets the selection to null.
            HistoryCommandViewerVm vm = DataContext as HistoryCommandViewerVm;
            if(vm != null)
                vm.SelectedHistoryCommand = e.NewValue as HistoryCommand;
        }

        private void HistoryCommandViewer_OnLoaded(object sender, RoutedEventArgs e)
        {
            (DataContext as HistoryCommandViewerVm)?.CreateCommandList();
        }
    }
}
