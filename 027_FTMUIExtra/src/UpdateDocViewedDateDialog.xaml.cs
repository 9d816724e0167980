/*
 * Code-behind that only loads the dialog's XAML.
 */
using System.Windows;

namespace FTM.UI.Extra
{
  public partial class UpdateDocViewedDateDialog : Window
  {
    public UpdateDocViewedDateDialog()
    {
      InitializeComponent();
    }
  }
}
