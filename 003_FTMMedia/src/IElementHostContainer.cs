/*
 * Contracts for hosting a WPF element, and for a media viewer host that answers a media change
 * command with Decline (0), Approve (1) or TakeOwnership (implicitly 2).
 */
using System.Windows;
using System.Windows.Controls;

namespace FTM.Media
{
    public interface IElementHostContainer
    {
        void ShowElementHost(UIElement child);
        void HideElementHost();
    }

    public interface IMediaViewerHost : IElementHostContainer
    {
        MediaViewerHostResponse ApproveChanges(TaldaTor.Shared.Interfaces.IMedia media, FTM.Shared.Commands.FTMCommand mediaChangesCommand);
    }

    public enum MediaViewerHostResponse
    {
        Decline = 0,
        Approve = 1,
        TakeOwnership
    }
}
