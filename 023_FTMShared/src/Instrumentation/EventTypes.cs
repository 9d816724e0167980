namespace FTM.Shared
{
    /// <summary>
    /// The kinds of instrumentation events: the id an event is traced under.
    /// </summary>
    public enum EventTypes
    {
        Media = 3
    }
}
