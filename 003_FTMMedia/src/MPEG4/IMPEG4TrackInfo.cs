/*
 * Per-track MPEG-4 info: its kind, type id and display size.
 */
namespace MPEG4
{
	public interface IMPEG4TrackInfo : IMPEG4Info
	{
		MPEG4TrackType TrackType { get; }
		string TrackTypeId { get; }
		double Width { get; }
		double Height { get; }
	}
}
