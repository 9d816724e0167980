/*
 * Sources of a timeline event: individual, shared, family or historic.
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
