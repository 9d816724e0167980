using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// The fact-type flags the people-collection fact selection sorts fact types by: person facts
    /// and union facts.
    /// </summary>
    internal static class ContainersBits
    {
        public const FactTypeInfo PersonalFacts = FactTypeInfo.Person;
        public const FactTypeInfo UnionFacts = FactTypeInfo.Union;
    }
}
