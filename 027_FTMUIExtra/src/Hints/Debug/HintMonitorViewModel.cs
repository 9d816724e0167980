namespace FTM.UI.Extra.Hints.Debug
{
  using FTM.UI.Common.ClosableBase;

  /// <summary>
  /// HintMonitorViewModel
  /// </summary>
  public class HintMonitorViewModel : CloseableViewModel
  {
  }
}
