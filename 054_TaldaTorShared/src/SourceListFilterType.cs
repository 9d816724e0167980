/*
 * Choices for narrowing the source list, from all sources to history.
 */
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
	public enum SourceListFilterType
	{
		All,
		MasterSource,
		Repository,
		LinkedPerson,
		History
	}
}
