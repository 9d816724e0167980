/*
 * Takes an IMediaProvider and reports whether a movie was made, and where.
 */
namespace FTM.Media.Views.Slideshow
{
	public interface ISlideShow
	{
		string MoviePath
		{
			get;
		}

		bool MovieCreated
		{
			get;
		}

		bool Initialize(IMediaProvider provider);
	}
}
