/*
 * Code-behind for a window whose parameterless FromListToList_SelectionChanged forwards to
 * OnSelectionChanged on the DataContext, doing nothing when it is not an
 * IAddFromAddressBookDialogViewModel2.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace FTM.UI.TreeSharingModule
{
  /// <summary>
  /// Interaction logic for AddFromAddressBookDialog.xaml
  /// </summary>
  public partial class AddFromAddressBookDialog2 : Window
  {
    public AddFromAddressBookDialog2()
    {
      InitializeComponent();
    }

    void FromListToList_SelectionChanged()
    {
      (DataContext as IAddFromAddressBookDialogViewModel2)?.OnSelectionChanged();
    }
  }
}
