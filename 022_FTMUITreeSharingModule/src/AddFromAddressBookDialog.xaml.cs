/*
 * Code-behind for a window that only loads its XAML-defined content and adds no logic of its own.
 */
using System.Windows;
using System.Diagnostics.CodeAnalysis;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Interaction logic for AddFromAddressBookDialog.xaml
    /// </summary>
    public partial class AddFromAddressBookDialog : Window
    {
        public AddFromAddressBookDialog()
        {
            InitializeComponent();
        }
    }
}
