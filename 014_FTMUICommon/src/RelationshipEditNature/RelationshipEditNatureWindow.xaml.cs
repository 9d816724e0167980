using System.Linq;
using System.Windows;
using System.Windows.Interop;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// The window of Edit › Relationship nature over its RelationshipEditNatureViewModel, shown
    /// modal over the main window.
    /// </summary>
    public partial class RelationshipEditNatureWindow : Window
    {
        public RelationshipEditNatureWindow()
        {
            InitializeComponent();
            comboTo.ItemsSource = RelationshipEditNatureViewModel.CoupleNatures;
            DataContextChanged += (sender, e) => Fill();
        }

        private RelationshipEditNatureViewModel ViewModel
        {
            get { return DataContext as RelationshipEditNatureViewModel; }
        }

        private void Fill()
        {
            if (ViewModel == null)
                return;
            var counts = ViewModel.Counts;
            listCounts.ItemsSource = counts.Select(c => string.Format("{0}: {1}", c.Key, c.Value)).ToList();
            comboFrom.ItemsSource = counts.Select(c => c.Key).ToList();
            comboFrom.SelectedItem = counts.Any(c => c.Key == ViewModel.From) ? (object)ViewModel.From : counts.Select(c => (object)c.Key).FirstOrDefault();
            comboTo.SelectedItem = ViewModel.To;
        }

        private void OnChange(object sender, RoutedEventArgs e)
        {
            if (ViewModel == null || comboFrom.SelectedItem == null || comboTo.SelectedItem == null)
                return;
            ViewModel.From = (RelationshipNature)comboFrom.SelectedItem;
            ViewModel.To = (RelationshipNature)comboTo.SelectedItem;
            ViewModel.Change();
            Fill();
        }

        private void OnClose(object sender, RoutedEventArgs e)
        {
            ViewModel?.Close();
        }

        /// <summary>Shown modal over a WinForms owner (the main window).</summary>
        public bool? ShowDialog(System.Windows.Forms.IWin32Window owner)
        {
            if (owner != null)
                new WindowInteropHelper(this).Owner = owner.Handle;
            return ShowDialog();
        }
    }
}
