/*
 * Code-behind for a WPF user control: the constructor loads its XAML-defined content through
 * InitializeComponent and attaches a Loaded handler, with no other state here.
 */
using System.Windows;
using System.Windows.Controls;
using FTM.Shared;
using FTM.UI.Extra.Registration.ViewModels;

namespace FTM.UI.Extra.Registration.Views
{
    /// <summary>
    /// Interaction logic for LinkToRallaNixView.xaml
    /// </summary>
    public partial class LinkToRallaNixView : UserControl
    {
        public LinkToRallaNixView()
        {
            InitializeComponent();
            Loaded += LinkToRallaNixView_Loaded;
        }

        private void LinkToRallaNixView_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
