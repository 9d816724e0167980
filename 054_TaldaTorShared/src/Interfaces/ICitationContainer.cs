/*
 * Gives access to the CitationManager that holds an object's citations.
 */
namespace TaldaTor.Shared.Interfaces
{
	public interface ICitationContainer
	{
		CitationManager Citations { get; }
	}
}
