/*
 * Top-level model of a message box: a title, a can-close flag, and read-only content and buttons.
 * It also carries its IMessageBox, as the buttons model does.
 */
namespace FTM.Shared.Services.MessageBoxService {
    public interface IMessageBoxViewModel : IMessageBoxContextRequired {
        string Title { get; set; }

        bool CanClose { get; set; }

        IMessageBoxContentViewModel Content { get; }
        IMessageBoxButtonsViewModel Buttons { get; }
    }
}
