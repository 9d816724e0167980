/*
 * Combinable flags for screen lock and suspend, with None as zero.
 */
using System;

namespace FTM.Media.Views
{
	[Flags]
	internal enum SuspensionFlags
	{
		None = 0x0,
		ScreenLock = 0x1,
		Suspend = 0x2
	}
}
