/*
 * Depth of fact data a filter examines, from primary fact to all assertions.
 */
namespace TaldaTor.Shared
{
	public enum FilterDepth : int
	{
		PrimaryFact,
		SecondaryFact,
		AllAssertions
	}
}
