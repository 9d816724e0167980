namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// The graph of an extended family chart, which shows everyone related to the root person.
    /// </summary>
    public class EveryonePRGraph : PersonPRGraph
    {
    }
}
