/*
 * Content with a header string and message text held as FormatedText instead of a plain string.
 */
namespace FTM.Shared.Services.MessageBoxService {
    public interface IMessageBoxHeaderedContentViewModel : IMessageBoxContentViewModel {
        string HeaderText { get; set; }
        FormatedText MessageText { get; set; }
    }
}
