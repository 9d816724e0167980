/*
 * An age split into years, months and days, plus its total in days.
 */
namespace TaldaTor.Shared.Interfaces
{
	public interface IAge
	{
		int Years { get; }
		int Months { get; }
		int Days { get; }
		int InDays { get; }
	}
}
