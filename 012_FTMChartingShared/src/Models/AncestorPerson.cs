using FTM.Charting.Shared.Containers;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// A person in an ancestor graph with its Ahnentafel number (root 1, a person's father twice
    /// its number, mother twice plus one; -1 until one is assigned).
    /// </summary>
    public sealed class AncestorPerson : IKey
    {
        private readonly IPerson ancestor;

        public AncestorPerson(IPerson person)
        {
            ancestor = person;
            AhnentafelNumber = -1;
        }

        public IPerson Person => ancestor;

        /// <summary>
        /// When there is no person, PersonID.None is used as the key.
        /// </summary>
        public int Key => ancestor == null ? (int)PersonID.None : (int)ancestor.ID;

        public long AhnentafelNumber { get; set; }
    }
}
