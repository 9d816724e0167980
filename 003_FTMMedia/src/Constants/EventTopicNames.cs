/*
 * Adds one event topic name to the shared set of topic names.
 */
namespace FTM.Media.Constants
{
	public class EventTopicNames : FTM.Shared.Constants.EventTopicNames
	{
		public const string AWSpotSelectedChanged = "AWSpotSelectedChanged";
	}
}
