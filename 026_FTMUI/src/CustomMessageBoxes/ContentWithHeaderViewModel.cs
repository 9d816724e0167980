/*
 * Bindable state for headered message-box content: a plain header string, a FormatedText message
 * and a ContentWithHeaderStyle. Each setter stores the value as given, null included, with no
 * checks, and raises a change notification under the property's name.
 */
using FTM.Shared.Services.MessageBoxService;
using FTM.Shared.ViewModels;

namespace FTM.UI.CustomMessageBoxes
{
  public class ContentWithHeaderViewModel : ViewModelBase, IMessageBoxHeaderedContentViewModel
  {
    private string _headerText;
    private FormatedText _messageText;
    private ContentWithHeaderStyle _style;

    public ContentWithHeaderStyle Style
    {
      get { return _style; }
      set
      {
        _style = value;
        RaisePropertyChanged("Style");
      }
    }

    public string HeaderText
    {
      get { return _headerText; }
      set
      {
        _headerText = value;
        RaisePropertyChanged("HeaderText");
      }
    }

    public FormatedText MessageText
    {
      get { return _messageText; }
      set
      {
        _messageText = value;
        RaisePropertyChanged("MessageText");
      }
    }
  }
}
