using FTM.Shared.Services;

namespace FTM.UI.Common.Services
{
    /// <summary>
    /// The program's message box service, registered on the root work item; the Show* dialogs
    /// are extensions on it (FTMMessageBoxServiceExtensions).
    /// </summary>
    public interface IFTMMessageBoxService : IMessageBoxService
    {
    }
}
