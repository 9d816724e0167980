/*
 * Asynchronously supplies a thumbnail image for a media item and a URL.
 */
using System.Threading.Tasks;
using System.Drawing;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
	public interface IThumbnailProvider
	{
		Task<Image> GetThumbnail( IMedia media, string url );
	}
}
