/*
 * View showing where one media item is used, with optional unlinking.
 */
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
	public interface IMediaUsageView
	{
		IMedia MediaItem { get; set; }
		bool AllowUnlinking { get; set; }
	}
}
