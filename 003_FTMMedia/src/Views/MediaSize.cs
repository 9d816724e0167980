namespace FTM.Media.Views
{
	/// <summary>
	/// Used by the image viewer control to set the viewing size.  NOTE: must be updated if sizes change in
	///	MediaObjectListViewControl.
	/// </summary>
	public enum MediaSize
	{
		/// <summary>
		/// Declared from smallest to largest, with implicit values 0 to 4.
		/// </summary>
		Icon,
		Small,
		Medium,
		Large,
		ExtraLarge
	}
}
