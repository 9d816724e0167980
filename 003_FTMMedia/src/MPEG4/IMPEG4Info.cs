using System;
using System.Windows.Media;

namespace MPEG4
{
	/// <summary>
	/// Both the movie and each of its tracks derive from this, so each has its own duration and
	/// matrix.
	/// </summary>
	public interface IMPEG4Info
	{
		/// <summary>
		/// Gets the duration of the media.
		/// </summary>
		/// <value>The duration of the media.</value>
		TimeSpan Duration { get; }

		/// <summary>
		/// Gets the transform matrix.
		/// </summary>
		/// <value>The transform matrix.</value>
		Matrix TransformMatrix { get; }
	}
}
