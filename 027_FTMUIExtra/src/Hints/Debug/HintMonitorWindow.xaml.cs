namespace FTM.UI.Extra.Hints.Debug
{
  using System.Windows;
  using FTM.UI.Common.ClosableBase;

  /// <summary>
  /// Interaction logic for HintMonitorWindow.xaml
  /// </summary>
  public partial class HintMonitorWindow : CloseableWindow
  {
    public HintMonitorWindow()
    {
      InitializeComponent();
    }
  }
}
