/*
 * Builds IMessageBox handles either from a view model, optionally owned by a window handle, or
 * from standard dialog parts. Image here is the MessageBoxService enum, brought in by the using
 * inside this namespace, and not a drawing type.
 */
namespace FTM.Shared.Services {
    using System;
    using System.Collections.Generic;

    using FTM.Shared.Services.MessageBoxService;

    public interface IMessageBoxService {
        IMessageBox CreateMessageBox(IMessageBoxViewModel viewModel);
        IMessageBox CreateMessageBox(IMessageBoxViewModel viewModel, IntPtr ownerHandle);
        /// <summary>
        /// Buttons are listed in left-to-right order, and the default button is given separately.
        /// </summary>
        IMessageBox CreateStandardDialog(
            string title,
            string messageText,
            string detailedText,
            Image image,
            IEnumerable<ButtonInfo> leftToRightButtons,
            ButtonInfo defaultButton,
            IntPtr ownerHandle);

        /// <summary>
        /// The detailed text is given as a format string plus its values, and a cancel button can
        /// be named besides the default button.
        /// </summary>
        IMessageBox CreateStandardDialogFormatedDetails(
            string title,
            string messageText,
            string formatDetailedText,
            string[] formatDetailedValues,
            Image image,
            IEnumerable<ButtonInfo> leftToRightButtons,
            ButtonInfo defaultButton,
            ButtonInfo cancelButton,
            IntPtr ownerHandle);
    }
}
