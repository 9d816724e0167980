using System.Windows;

namespace FTM.UI.Extra
{
  /// <summary>
  /// Interaction logic for RegisterGuestDialog.xaml
  /// </summary>
  public partial class RegisterGuestDialog : Window
  {
    public RegisterGuestDialog()
    {
      // Loads the XAML markup; named elements are null until this runs.
      InitializeComponent();
    }
  }
}
