using System;

namespace FTM.Media.Views
{
	/// <summary>
	/// Viewing options for the toolstrip menu
	/// </summary>
	[Flags()]
	public enum ToolstripOptions
	{
		/// <summary>
		/// Bit values differ from MenuOptions. Unlink is 0x10 here but 0x08 there, so never cast
		/// between the two.
		/// </summary>
		None = 0x0000,
		Add = 0x0001,
		Edit = 0x0002,
		Open = 0x0004,
		Usage = 0x0008,
		Unlink = 0x0010,
		Slideshow = 0x0020,
		Reorder = 0x0040,
		Sort = 0x0080,
		Privatize = 0x0100,
		Watermark = 0x0200
	}
}
