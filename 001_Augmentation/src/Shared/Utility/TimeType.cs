/*
 * Byte codes for time units from nanoseconds to weeks, plus two combined forms.
 */
using System;

namespace Augmentation.Shared.Utility
{
	//Enum for tiem type
	public enum TimeType:byte
	{
		Nanoseconds = 0,
		Microseconds = 1,
		Milliseconds = 2,
		Seconds = 3,
		Minutes = 4,
		Hours = 5,
		Days = 6,
		Weeks = 7,
		DHMS = 8,
		DHMSI = 9
	}
}
