/*
 * Content that pairs an Image enum value with nested content, which can itself be any content view
 * model.
 */
namespace FTM.Shared.Services.MessageBoxService {
    public interface IMessageBoxImageContentViewModel : IMessageBoxContentViewModel {
        Image Image { get; set; }

        IMessageBoxContentViewModel Content { get; set; }
    }
}
