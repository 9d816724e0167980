using System;

namespace FTM.Media.Views
{
	/// <summary>
	/// Single bits, so a mask such as Playing | Paused = 0x18 tests for either state. There is no
	/// zero member.
	/// </summary>
	[Flags]
	public enum SoundPlayerState
	{
		JustCreated = 0x1,				// New sound player.
		Opening = 0x2,					// Started opening.
		Opened = 0x4,					// Sound loaded and prepared.
		Playing = 0x8,					// Playing the loaded sound.
		Paused = 0x10,					// Sound paused.
		Stopped = 0x20,					// Stop playing.
		Ended = 0x40,					// Reach the end of the sound.
		Closed = 0x80,					// Sound closed.
		Failed = 0x100					// Failed playing.
	}
}
