/*
 * Four timeline event kinds: individual, shared, family and historic.
 */
namespace FTM.UI.PublishModule.Models.Reports
{
	public enum TimelineEventType
	{
		Individual, 
		Shared, 
		Family, 
		Historic
	}
}
