/*
 * Extends the shared UI event topic names and adds no names of its own.
 */
namespace FTM.Connectivity.Constants {
	public class EventTopicNames : FTM.UI.Common.Constants.EventTopicNames {

		public EventTopicNames () : base()
		{
		}

	}

}
