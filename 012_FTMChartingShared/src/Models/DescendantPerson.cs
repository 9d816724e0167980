/*
 * Wraps a person together with a descendant-number string that starts empty and can be set later.
 * Key exposes the person's ID as an int, or PersonID.None when the wrapped person is null.
 */
using FTM.Charting.Shared.Containers;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Models
{
    public sealed class DescendantPerson : IKey  
    {
        private string descendantNumber;
        private readonly IPerson descendant;

        public DescendantPerson(IPerson person)
        {
            descendant = person;
            descendantNumber = string.Empty;
        }

        public IPerson Person => descendant;

        public int Key => descendant == null ? (int)PersonID.None : (int)descendant.ID;

        public string DescendantNumber
        {
            get { return descendantNumber; }
            set { descendantNumber = value; }
        }
    }
}
