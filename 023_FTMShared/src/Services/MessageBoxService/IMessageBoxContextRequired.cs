/*
 * Implemented by parts that need the IMessageBox they belong to, which is set through this
 * property.
 */
namespace FTM.Shared.Services.MessageBoxService {
    public interface IMessageBoxContextRequired {
        IMessageBox MessageBox { get; set; }
    }
}
