/*
 * Code-behind for the link-to-RallaNix user control that only loads its XAML and attaches an empty
 * Loaded handler, leaving display and behavior to the XAML and its bindings.
 */
using System.Windows;
using System.Windows.Controls;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using FTM.UI.Extra.Registration.ViewModels;

namespace FTM.UI.Extra.Registration.Views
{
    /// <summary>
    /// Interaction logic for LinkToRallaNixView.xaml
    /// </summary>
    public partial class LinkToRallaNixView : UserControl
    {
        #region Constructors
        public LinkToRallaNixView()
        {
            InitializeComponent();
            Loaded += LinkToRallaNixView_Loaded;
        }

        private void LinkToRallaNixView_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion Constructors
    }
}
