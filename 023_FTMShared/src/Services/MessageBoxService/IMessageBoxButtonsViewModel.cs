namespace FTM.Shared.Services.MessageBoxService {
    using System.Collections.Generic;

    public interface IMessageBoxButtonsViewModel : IMessageBoxContextRequired {
        IEnumerable<ButtonInfo> Buttons { get; }
        /// <summary>
        /// Read-only here, so only the enabled state of the buttons changes through this interface.
        /// </summary>
        ButtonInfo DefaultButton { get; }
        ButtonInfo CancelButton { get; }

        /// <summary>
        /// Enable all buttons
        /// </summary>
        void EnableAll();
        /// <summary>
        /// Disable all buttons
        /// </summary>
        void DisableAll();
    }
}
