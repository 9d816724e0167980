/*
 * Extension methods on IMessageBoxService. Each builds a message-box view model through
 * MessageBoxViewModelFactory and passes it to CreateMessageBox, with or without an owner window
 * handle. CreateAlert and the CreateSimpleDialog overload without an owner read the application's
 * main form. They check InvokeRequired and, from another thread, create the box synchronously on
 * that form's thread through Invoke. The other methods call the service on the caller's thread.
 */
using FTM.Shared;
using FTM.Shared.Services;
using FTM.Shared.Services.MessageBoxService;
using System.Collections.Generic;

namespace FTM.UI.CustomMessageBoxes
{
  public static class CustomMessageBoxHelper
  {
    /// <summary>
    /// With no owner handle, creation is routed to the thread that owns the application's main
    /// form.
    /// </summary>
    public static IMessageBox CreateSimpleDialog(this IMessageBoxService messageBoxService, string topText, string bottomText)
    {
      var form = FTMApplicationContext.Instance.MainForm;

      if (!form.InvokeRequired)
      {
        return messageBoxService.CreateMessageBox(MessageBoxViewModelFactory.SimpleDialog(topText, bottomText));
      }

      // Invoke blocks until the delegate has run on the form's thread, so result is assigned
      // before it is returned.
      IMessageBox result = null;
      form.Invoke(
        new System.Action(
        () =>
        {
          result = messageBoxService.CreateMessageBox(MessageBoxViewModelFactory.SimpleDialog(topText, bottomText));
        }));
      return result;
    }

    /// <summary>
    /// Same dialog with an explicit owner handle; no marshalling is done here, so creation happens
    /// on the calling thread.
    /// </summary>
    public static IMessageBox CreateSimpleDialog(this IMessageBoxService messageBoxService, string topText, string bottomText, nint ownerHandle)
    {
      IMessageBoxViewModel viewModel = MessageBoxViewModelFactory.SimpleDialog(topText, bottomText);

      return messageBoxService.CreateMessageBox(viewModel, ownerHandle);
    }

    /// <summary>
    /// Standard dialog with the factory's own buttons, passed ownerHandle as its owner.
    /// </summary>
    public static IMessageBox CreateStandardDialog(this IMessageBoxService messageBoxService,
      string title, string messageText, string detailedText, Image image, nint ownerHandle)
    {
      IMessageBoxViewModel viewModel = MessageBoxViewModelFactory.StandardDialog(title, messageText, detailedText, image);

      return messageBoxService.CreateMessageBox(viewModel, ownerHandle);
    }

    /// <summary>
    /// Same as the previous overload, but created without an owner handle.
    /// </summary>
    public static IMessageBox CreateStandardDialog(this IMessageBoxService messageBoxService,
      string title, string messageText, string detailedText, Image image)
    {
      IMessageBoxViewModel viewModel = MessageBoxViewModelFactory.StandardDialog(title, messageText, detailedText, image);

      return messageBoxService.CreateMessageBox(viewModel);
    }

    /// <summary>
    /// Buttons are listed left to right; cancelButton defaults to none and canClose to true, and
    /// all of them go straight to the factory.
    /// </summary>
    public static IMessageBox CreateStandardDialog(this IMessageBoxService messageBoxService,
      string title, string messageText, string detailedText, Image image,
      IEnumerable<ButtonInfo> leftToRightButtons, ButtonInfo defaultButton, ButtonInfo cancelButton = null, bool canClose = true)
    {
      IMessageBoxViewModel viewModel = MessageBoxViewModelFactory.StandardDialog(title, messageText, detailedText, image, leftToRightButtons, defaultButton, cancelButton, canClose);

      return messageBoxService.CreateMessageBox(viewModel);
    }

    public static IMessageBox CreateStandardDialog(this IMessageBoxService messageBoxService,
      string title, string messageText, string detailedText, Image image,
      IEnumerable<ButtonInfo> leftToRightButtons, ButtonInfo defaultButton, nint ownerHandle)
    {
      // A null button list selects the factory overload without buttons, and defaultButton is then
      // not used.
      IMessageBoxViewModel viewModel = leftToRightButtons != null
        ? MessageBoxViewModelFactory.StandardDialog(title, messageText, detailedText, image, leftToRightButtons, defaultButton)
        : MessageBoxViewModelFactory.StandardDialog(title, messageText, detailedText, image);

      return messageBoxService.CreateMessageBox(viewModel, ownerHandle);
    }

    public static IMessageBox CreateStandardDialogFormatedDetails(this IMessageBoxService messageBoxService,
      string title, string messageText, string formatDetailedText, string[] formatDetailedValues, Image image,
      IEnumerable<ButtonInfo> leftToRightButtons, ButtonInfo defaultButton, ButtonInfo cancelButton, nint ownerHandle)
    {
      // Detail text arrives as a format string with its values; as above, a null button list means
      // defaultButton and cancelButton are not used.
      IMessageBoxViewModel viewModel = leftToRightButtons != null
        ? MessageBoxViewModelFactory.StandardDialogFormatedDetails(title, messageText, formatDetailedText, formatDetailedValues, image, leftToRightButtons, defaultButton, cancelButton)
        : MessageBoxViewModelFactory.StandardDialogFormatedDetails(title, messageText, formatDetailedText, formatDetailedValues, image);

      return messageBoxService.CreateMessageBox(viewModel, ownerHandle);
    }

    /// <summary>
    /// Passes a footer content view model, any IMessageBoxContentViewModel such as
    /// DoNotShowAgainViewModel, to the factory together with the buttons.
    /// </summary>
    public static IMessageBox CreateStandardDialog(this IMessageBoxService messageBoxService,
      string title, string messageText, string detailedText, Image image, IMessageBoxContentViewModel footer,
      IEnumerable<ButtonInfo> leftToRightButtons, ButtonInfo defaultButton, nint ownerHandle)
    {
      IMessageBoxViewModel viewModel = MessageBoxViewModelFactory.StandardDialog(
        title, messageText, detailedText, image, footer, leftToRightButtons, defaultButton);

      return messageBoxService.CreateMessageBox(viewModel, ownerHandle);
    }

    /// <summary>
    /// Uses the factory's ScrollableDialog, without an owner handle.
    /// </summary>
    public static IMessageBox CreateScrollableDialog(this IMessageBoxService messageBoxService,
      string title, string messageText, string detailedText, Image image)
    {
      IMessageBoxViewModel viewModel = MessageBoxViewModelFactory.ScrollableDialog(title, messageText, detailedText, image);

      return messageBoxService.CreateMessageBox(viewModel);
    }

    /// <summary>
    /// Built through the factory's MessageBox method; the optional footer is passed before the
    /// buttons, unlike the parameter order here.
    /// </summary>
    public static IMessageBox CreateMessageBoxBoldHeader(this IMessageBoxService messageBoxService,
      string title, string messageText, string detailedText, Image image,
      IEnumerable<ButtonInfo> leftToRightButtons, ButtonInfo defaultButton, IMessageBoxContentViewModel footer = null)
    {
      IMessageBoxViewModel viewModel = MessageBoxViewModelFactory.MessageBox(title, messageText, detailedText, image, footer, leftToRightButtons, defaultButton);

      return messageBoxService.CreateMessageBox(viewModel);
    }

    /// <summary>
    /// Uses the factory's CenteredMessageBox, which takes no detailed text, with the box created
    /// under ownerHandle.
    /// </summary>
    public static IMessageBox CreateCenteredMessageBox(this IMessageBoxService messageBoxService,
      string title, string messageText, Image image, IEnumerable<ButtonInfo> leftToRightButtons, ButtonInfo defaultButton, nint ownerHandle)
    {
      IMessageBoxViewModel viewModel = MessageBoxViewModelFactory.CenteredMessageBox(title, messageText, image, leftToRightButtons, defaultButton);

      return messageBoxService.CreateMessageBox(viewModel, ownerHandle);
    }

    public static IMessageBox CreateAlert(this IMessageBoxService messageBoxService,
      string title, string message, Image image)
    {
      // Like the owner-less CreateSimpleDialog, creation moves to the main form's thread when
      // called from elsewhere.
      var form = FTMApplicationContext.Instance.MainForm;

      if (!form.InvokeRequired)
      {
        return messageBoxService.CreateMessageBox(MessageBoxViewModelFactory.Alert(title, message, image));
      }

      IMessageBox result = null;
      form.Invoke(
        new System.Action(
        () =>
        {
          result = messageBoxService.CreateMessageBox(MessageBoxViewModelFactory.Alert(title, message, image));
        }));
      return result;

    }

    public static IMessageBox CreateFenberaSyncDialog(this IMessageBoxService messageBoxService, string title, string messageText,
      string detailedText,
      IEnumerable<ButtonInfo> leftToRightButtons, ButtonInfo defaultButton, ButtonInfo cancelButton = null)
    {
      // The image is always Image.FenberaToPersonal. cancelButton is passed ahead of
      // defaultButton, the reverse of this method's own parameter order.
      IMessageBoxViewModel viewModel = MessageBoxViewModelFactory.FenberaSyncDialog(title, messageText, detailedText, Image.FenberaToPersonal,
        leftToRightButtons, cancelButton, defaultButton);

      // Created without an owner handle.
      return messageBoxService.CreateMessageBox(viewModel);
    }
  }
}
