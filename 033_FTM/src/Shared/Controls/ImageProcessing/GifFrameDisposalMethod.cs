namespace FTM.Shared.Controls.ImageProcessing
{
	/// <summary>
	/// Defines the required actions that a graphics subsystem should take
	/// when a frame is to be disposed.
	/// </summary>
	public enum GifFrameDisposalMethod
	{
		/// <summary>
		/// No disposal combining. The decoder is not required to take any action.
		/// </summary>
		Replace = 0,
		/// <summary>
		/// Combining. The frame image data is composited with the data from the
		/// previous frame before rendering.
		/// </summary>
		Combine = 1,
		/// <summary>
		/// Restore to background color. The image area covered by the previous frame image
		/// must be cleared to the background color before rendering the next frame.
		/// </summary>
		RestoreBackground = 2,
		/// <summary>
		/// Restore to previous. The decoder is required to restore the image area covered by
		/// this frame image to what it was before rendering this frame.
		/// </summary>
		RestorePrevious = 3,
	}
}
