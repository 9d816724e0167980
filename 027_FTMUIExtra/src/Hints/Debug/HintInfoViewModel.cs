namespace FTM.UI.Extra.Hints.Debug
{
  using FTM.Shared.ViewModels;

  /// <summary>
  /// HintInfoViewModel
  /// </summary>
  public class HintInfoViewModel : ViewModelBase
  {
  }
}
