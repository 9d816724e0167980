namespace FTM.Shared
{
    /// <summary>
    /// The kinds of instrumentation events: the id an event is traced under.
    /// </summary>
    public enum EventTypes
    {
        Media = 3
    }

    /// <summary>
    /// The profiler's kinds of events; miscellaneous ones (the Publish workspace's book items)
    /// go under OtherMiscellaneous.
    /// </summary>
    public enum ProfilerEventTypes
    {
        OtherMiscellaneous
    }
}
