namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// The names the sentence formatters give groups of FactTypeInfo flags: a shared fact belongs to
    /// a relationship, so the couple share it, and such a fact is the fact of a married pair.
    /// </summary>
    public static class FactTypeFlags
    {
        public const FactTypeInfo None = FactTypeInfo.None;
        public const FactTypeInfo SharedFact = FactTypeInfo.Union;
        public const FactTypeInfo Married = FactTypeInfo.Union;
    }
}
