using System;

namespace FTM.Media.Views
{
	/// <summary>
	/// Viewing options for the context menu
	/// </summary>
	[Flags()]
	public enum MenuOptions
	{
		/// <summary>
		/// One bit each, so options combine. For example, Add | Edit | Print = 0x0043. Zero means
		/// no options.
		/// </summary>
		Add =			0x0001,
		Edit =			0x0002,
		Link =			0x0004,
		Unlink =		0x0008,
		Categorize =	0x0010,
		Usage =			0x0020,
		Print =			0x0040,
		LinkTo =		0x0080,
		Find =			0x0100,
		Slideshow =		0x0200,
		Privatize =		0x0400,
		Watermark =		0x0800
	}
}
