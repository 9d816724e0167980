/*
 * Message-box content holding a boolean choice and its label text. The label starts as
 * GlobalStrings.DontShowAgain and can be replaced. Both properties raise change notifications when
 * set.
 */
using FTM.Shared;
using FTM.Shared.Services.MessageBoxService;
using FTM.Shared.ViewModels;

namespace FTM.UI.CustomMessageBoxes
{
  public class DoNotShowAgainViewModel : ViewModelBase, IMessageBoxContentViewModel
  {
    private bool _isDoNotShowAgain;
    private string _label = GlobalStrings.DontShowAgain;

    public string Label
    {
      get { return _label; }
      set
      {
        _label = value;
        RaisePropertyChanged("Label");
      }
    }

    public bool IsDoNotShowAgain
    {
      get { return _isDoNotShowAgain; }
      set
      {
        _isDoNotShowAgain = value;
        RaisePropertyChanged("IsDoNotShowAgain");
      }
    }
  }
}
