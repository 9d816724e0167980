/*
 * Reuses the shared event topic name class in the media namespace, adding no members.
 */
namespace FTM.Media.Constants
{
    class EventTopicNames : FTM.Shared.Constants.EventTopicNames
    {
    }
}
