namespace TaldaTor.Shared
{
    /// <summary>
    /// Static holder the data layer imports with "using static"; none of its callers call a member
    /// of it yet, so it carries none.
    /// </summary>
    public static class Logger
    {
    }
}
