/*
 * Supplies slideshow media from a data service: Initialize takes the service and a category,
 * UpdateMedia builds an ImageMediaList from movie options.
 */
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views.Slideshow
{
	public interface IMediaProvider
	{
		IDataService DataService { get; }
		IMediaContainer MediaContainer { get; }

		string SlideshowTitle { get; }
		string CurrentCategory { get; }
		bool EnableOtherMedia { get; }

		void Initialize(IDataService service, object category);
		ImageMediaList UpdateMedia(MovieOptions options, string category);
		IMedia RefreshMedia(IMedia media, int order);
		string AddMessage();
	}
}
