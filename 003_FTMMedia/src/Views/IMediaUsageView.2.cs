/*
 * Contract for a view bound to one media item, with a switch for unlinking.
 */
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
    public interface IMediaUsageView
    {
        IMedia MediaItem { get; set; }
        bool AllowUnlinking { get; set; }
    }
}
