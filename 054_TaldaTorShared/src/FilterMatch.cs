/*
 * Whether a filter needs every criterion or any one to match.
 */
namespace TaldaTor.Shared
{
	public enum FilterMatch : int
	{
		All,
		Any
	}
}
