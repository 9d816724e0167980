/*
 * Movie-level MPEG-4 info: brand data and its tracks, plus duration and transform.
 */
using System.Collections.Generic;

namespace MPEG4
{
	public interface IMPEG4MovieInfo : IMPEG4Info
	{
		string MajorBrand { get; }
		uint MinorVersion { get; }
		IEnumerable<string> CompartibleBrands { get; }
		IEnumerable<IMPEG4TrackInfo> Tracks { get; }
	}
}
