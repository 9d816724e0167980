using FTM.Shared.Helpers;
using FTM.Shared.Services;
using FTM.Shared.Services.MessageBoxService;
using FTM.Shared.ViewModels;
using System.Collections.Generic;

namespace FTM.UI.CustomMessageBoxes
{
  /// <summary>
  /// Builds the view models CustomMessageBoxHelper hands to the message box service: an image
  /// beside headered text, with the buttons below. Without a button list a single OK button is used.
  /// </summary>
  public static class MessageBoxViewModelFactory
  {
    public static IMessageBoxViewModel SimpleDialog(string topText, string bottomText)
    {
      return Create(null, ContentWithHeaderStyle.Simple, topText, bottomText, Image.None, null, null, null, null);
    }

    public static IMessageBoxViewModel StandardDialog(string title, string messageText, string detailedText, Image image)
    {
      return Create(title, ContentWithHeaderStyle.Simple, messageText, detailedText, image, null, null, null, null);
    }

    public static IMessageBoxViewModel StandardDialog(string title, string messageText, string detailedText, Image image,
      IEnumerable<ButtonInfo> leftToRightButtons, ButtonInfo defaultButton, ButtonInfo cancelButton = null, bool canClose = true)
    {
      var viewModel = Create(title, ContentWithHeaderStyle.Simple, messageText, detailedText, image, null, leftToRightButtons, defaultButton, cancelButton);
      viewModel.CanClose = canClose;
      return viewModel;
    }

    public static IMessageBoxViewModel StandardDialog(string title, string messageText, string detailedText, Image image,
      IMessageBoxContentViewModel footer, IEnumerable<ButtonInfo> leftToRightButtons, ButtonInfo defaultButton)
    {
      return Create(title, ContentWithHeaderStyle.Simple, messageText, detailedText, image, footer, leftToRightButtons, defaultButton, null);
    }

    public static IMessageBoxViewModel StandardDialogFormatedDetails(string title, string messageText, string formatDetailedText,
      string[] formatDetailedValues, Image image, IEnumerable<ButtonInfo> leftToRightButtons = null, ButtonInfo defaultButton = null,
      ButtonInfo cancelButton = null)
    {
      string detailedText = string.Format(formatDetailedText, formatDetailedValues);
      return Create(title, ContentWithHeaderStyle.Simple, messageText, detailedText, image, null, leftToRightButtons, defaultButton, cancelButton);
    }

    public static IMessageBoxViewModel ScrollableDialog(string title, string messageText, string detailedText, Image image)
    {
      return Create(title, ContentWithHeaderStyle.NoHeader, messageText, detailedText, image, null, null, null, null);
    }

    public static IMessageBoxViewModel MessageBox(string title, string messageText, string detailedText, Image image,
      IMessageBoxContentViewModel footer, IEnumerable<ButtonInfo> leftToRightButtons, ButtonInfo defaultButton)
    {
      return Create(title, ContentWithHeaderStyle.BoldHeader, messageText, detailedText, image, footer, leftToRightButtons, defaultButton, null);
    }

    public static IMessageBoxViewModel CenteredMessageBox(string title, string messageText, Image image,
      IEnumerable<ButtonInfo> leftToRightButtons, ButtonInfo defaultButton)
    {
      return Create(title, ContentWithHeaderStyle.NoHeaderCentered, null, messageText, image, null, leftToRightButtons, defaultButton, null);
    }

    public static IMessageBoxViewModel Alert(string title, string message, Image image)
    {
      return Create(title, ContentWithHeaderStyle.NoHeader, null, message, image, null, null, null, null);
    }

    public static IMessageBoxViewModel FenberaSyncDialog(string title, string messageText, string detailedText, Image image,
      IEnumerable<ButtonInfo> leftToRightButtons, ButtonInfo cancelButton, ButtonInfo defaultButton)
    {
      return Create(title, ContentWithHeaderStyle.FenberaSync, messageText, detailedText, image, null, leftToRightButtons, defaultButton, cancelButton);
    }

    private static IMessageBoxViewModel Create(string title, ContentWithHeaderStyle style, string headerText, string messageText,
      Image image, IMessageBoxContentViewModel footer, IEnumerable<ButtonInfo> leftToRightButtons, ButtonInfo defaultButton, ButtonInfo cancelButton)
    {
      IMessageBoxContentViewModel text = new ContentWithHeaderViewModel
      {
        Style = style,
        HeaderText = headerText,
        MessageText = new FormatedText { Text = messageText }
      };

      if (footer != null)
      {
        text = new ContentWithFooterViewModel { Content = text, Footer = footer };
      }

      var buttons = leftToRightButtons ?? new[] { MessageBoxPredefinedButtonInfoFactory.CreateOk() };

      return new MessageBoxViewModel
      {
        Title = title,
        CanClose = true,
        Content = new ImageContentViewModel { Image = image, Content = text },
        Buttons = new ButtonsViewModel(buttons, cancelButton, defaultButton)
      };
    }

    private class ImageContentViewModel : ViewModelBase, IMessageBoxImageContentViewModel
    {
      public Image Image { get; set; }

      public IMessageBoxContentViewModel Content { get; set; }
    }

    private class MessageBoxViewModel : ViewModelBase, IMessageBoxViewModel
    {
      private IMessageBox _messageBox;

      public string Title { get; set; }

      public bool CanClose { get; set; }

      public IMessageBoxContentViewModel Content { get; set; }

      public ButtonsViewModel Buttons { get; set; }

      IMessageBoxButtonsViewModel IMessageBoxViewModel.Buttons => Buttons;

      // The box reaches the buttons through this, so their clicks can close it.
      public IMessageBox MessageBox
      {
        get { return _messageBox; }
        set
        {
          _messageBox = value;
          Buttons.MessageBox = value;
        }
      }
    }
  }
}
