/*
 * Code-behind for a TreeVault login view; it loads its XAML and, once the view is loaded, moves
 * keyboard focus to the login field.
 */
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.Extra.Registration.Views
{
    public partial class TreeVaultLoginView : UserControl
    {
        public TreeVaultLoginView()
        {
            InitializeComponent();
            Loaded += TreeVaultLoginView_Loaded;
        }

        private void TreeVaultLoginView_Loaded(object sender, RoutedEventArgs e)
        {
            login.Focus();
        }
    }
}
