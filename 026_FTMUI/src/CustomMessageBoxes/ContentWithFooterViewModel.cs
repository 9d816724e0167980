/*
 * Message-box content that pairs two other content view models, a main Content and a Footer; each
 * raises a change notification when replaced, so a bound view can swap what it shows.
 */
using FTM.Shared.Services.MessageBoxService;
using FTM.Shared.ViewModels;

namespace FTM.UI.CustomMessageBoxes
{
  public class ContentWithFooterViewModel : ViewModelBase, IMessageBoxContentViewModel
  {
    private IMessageBoxContentViewModel _footer;
    private IMessageBoxContentViewModel _content;

    public IMessageBoxContentViewModel Content
    {
      get { return _content; }
      set
      {
        _content = value;
        RaisePropertyChanged("Content");
      }
    }

    public IMessageBoxContentViewModel Footer
    {
      get { return _footer; }
      set
      {
        _footer = value;
        RaisePropertyChanged("Footer");
      }
    }
  }
}
