/*
 * Lets a search tell a UI that it began, which result index it found, and that it ended.
 */
namespace FTM.Shared.Controls
{
	public interface ISearchUIInterface
	{
		void SearchResult(int index);
		void BeginSearch();
		void EndSearch();
	}
}
