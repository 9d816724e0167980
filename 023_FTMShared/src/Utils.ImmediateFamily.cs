using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared
{
    public static partial class Utils
    {
        /// <summary>
        /// The person with the parents and siblings of each parent relationship, the spouses of each
        /// own relationship and the children: each person once, the person first.
        /// </summary>
        public static List<IPerson> GetImmediateFamily(IPerson person)
        {
            var family = new List<IPerson>();
            var ids = new HashSet<PersonID>();
            void Add(IPerson p)
            {
                if (p != null && ids.Add(p.ID))
                    family.Add(p);
            }
            Add(person);
            foreach (IRelationship parents in person.GetParents())
            {
                Add(parents.Primary);
                Add(parents.Secondary);
                foreach (IChild sibling in parents.GetChildren(false))
                    Add(sibling.Person);
            }
            foreach (IRelationship relationship in person.GetRelationships())
            {
                Add(relationship.Primary);
                Add(relationship.Secondary);
            }
            foreach (IChild child in person.GetChildren())
                Add(child.Person);
            return family;
        }
    }
}
