/*
 * Code-behind for a TreeVault preview panel; it only loads its XAML.
 */
using FTM.UI.Extra.Registration.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.Extra.Registration.Views
{
    public partial class PreviewTreeVault : UserControl
    {
        public PreviewTreeVault()
        {
            InitializeComponent();
        }
    }
}
