/*
 * Code-behind for a user control that only loads its XAML-defined layout and adds no behavior of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using FTM.UI.TreeSharingModule.Views.Shared;
using FTM.UI.TreeSharingModule.Views.ViewGuestDetails;

namespace FTM.UI.TreeSharingModule.Views.ManageTab.MatchWithPerson
{
  /// <summary>
  /// Interaction logic for MatchWithPersonView.xaml
  /// </summary>
  public partial class MatchWithPersonView : UserControl
  {
    public MatchWithPersonView()
    {
      InitializeComponent();
    }
  }
}
