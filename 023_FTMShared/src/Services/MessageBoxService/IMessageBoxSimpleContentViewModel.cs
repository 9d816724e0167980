/*
 * Image content extended with a message string, a detail string and a footer content view model.
 */
namespace FTM.Shared.Services.MessageBoxService {
    public interface IMessageBoxSimpleContentViewModel : IMessageBoxImageContentViewModel {
        string MessageText { get; set; }
        string DetailedText { get; set; }

        IMessageBoxContentViewModel Footer { get; set; }
    }
}
