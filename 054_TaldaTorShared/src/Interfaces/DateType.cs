/*
 * Two ways a date is held: serial day number or enumerated.
 */
namespace TaldaTor.Shared.Interfaces
{
	public enum DateType
	{
		SerialDayNumber,
		Enumerated,
	}
}
