/*
 * Extends the shared event topic names without adding any topics.
 */
namespace FTM.UI.PlanModule.Constants
{
    public class EventTopicNames
        : UI.Common.Constants.EventTopicNames
    {
    }
}
