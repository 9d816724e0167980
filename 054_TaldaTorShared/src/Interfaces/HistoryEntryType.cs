/*
 * Kinds of record a history entry can refer to, plus None.
 */
namespace TaldaTor.Shared.Interfaces
{
	public enum HistoryEntryType
	{
		Person,
		Place,
		Media,
		Source,
		None
	}
}
