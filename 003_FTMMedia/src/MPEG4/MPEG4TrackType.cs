/*
 * Track kinds for IMPEG4TrackInfo; Undefined is value zero, the enum's default.
 */
namespace MPEG4
{
	public enum MPEG4TrackType
	{
		Undefined,
		Video,
		Audio,
		Custom
	}
}
