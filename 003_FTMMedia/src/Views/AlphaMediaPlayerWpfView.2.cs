/*
 * A WPF user control that loads its markup in InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace FTM.Media.Views
{
  public partial class AlphaMediaPlayerWpfView  : UserControl
  {
    public AlphaMediaPlayerWpfView()
    {
      InitializeComponent();
    }
  }
}
