/*
 * Kinds of timeline entry, numbered by declaration order, with Individual as 0.
 */
namespace TaldaTor.Shared.Data.FactServiceAgent
{
    public enum TimelineEventType
    {
        Individual,
        Shared,
        Family,
        Historic,
    }
}
