/*
 * Wraps one ButtonInfo as a bindable button for a custom message box. It copies the title, maps
 * the button's own alignment enum to the WPF HorizontalAlignment, and exposes enabled, default and
 * cancel flags that raise change notifications. A click runs the button's Clicked callback with
 * the message box and this button's index. When no callback is set, the click closes the box with
 * that index as its result.
 */
using FTM.Shared;
using FTM.Shared.Services;
using FTM.Shared.Services.MessageBoxService;
using FTM.Shared.ViewModels;
using System.Windows;
using System.Windows.Input;

namespace FTM.UI.CustomMessageBoxes
{
  public class ButtonViewModel : ViewModelBase
  {
    private readonly IMessageBox _messageBox;
    /// <summary>
    /// Position in the full button sequence given to ButtonsViewModel, not within the left or right
    /// group; this is the value reported as the dialog result.
    /// </summary>
    private readonly int _buttonIndex;
    private bool _isEnabled;
    private bool _isDefault;
    private bool _isCancel;

    public ButtonViewModel(IMessageBox messageBox, int buttonIndex, ButtonInfo button)
    {
      _messageBox = messageBox;
      _buttonIndex = buttonIndex;
      Title = button.Title;
      Info = button;

      // Any alignment other than Left or Right falls back to Center.
      switch (button.Alignment)
      {
        case ButtonInfo.HorizontalAlignment.Left:
          Alignment = HorizontalAlignment.Left;
          break;
        case ButtonInfo.HorizontalAlignment.Right:
          Alignment = HorizontalAlignment.Right;
          break;
        default:
          Alignment = HorizontalAlignment.Center;
          break;
      }

      // Buttons start enabled; ButtonsViewModel's DisableAll and EnableAll toggle this later.
      IsEnabled = true;
    }

    public string Title { get; }

    public HorizontalAlignment Alignment { get; }

    public ButtonInfo Info { get; }

    public bool IsCancel
    {
      get { return _isCancel; }
      set
      {
        _isCancel = value;
        RaisePropertyChanged("IsCancel");
      }
    }

    public bool IsDefault
    {
      get { return _isDefault; }
      set
      {
        _isDefault = value;
        RaisePropertyChanged("IsDefault");
      }
    }

    public bool IsEnabled
    {
      get { return _isEnabled; }
      set
      {
        _isEnabled = value;
        RaisePropertyChanged("IsEnabled");
      }
    }

    /// <summary>
    /// A new RelayCommand is built on every read of this property.
    /// </summary>
    public ICommand ClickCommand
    {
      get { return new RelayCommand(OnClick); }
    }

    private void OnClick()
    {
      if (Info.Clicked != null)
      {
        Info.Clicked(_messageBox, _buttonIndex);
      }
      else
      {
        // With no callback and no message box, the click does nothing.
        _messageBox?.Close(_buttonIndex);
      }
    }
  }
}
