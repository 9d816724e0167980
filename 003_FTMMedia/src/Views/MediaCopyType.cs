using System.ComponentModel;
using FTM.Shared;


namespace FTM.Media.Views
{
	/// <summary>
	/// Indocates which type of copying to perform when copy media item - copy item or link to copy
	/// </summary>
	[TypeConverter(typeof(LocalizedMediaCopyConverter))]
	public enum MediaCopyType
	{
		/// <summary>
		/// Display text comes through LocalizedMediaCopyConverter, so a new member needs text there
		/// too.
		/// </summary>
		Copy,
		Link
	}
}
