using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.Kinship
{
    /// <summary>
    /// A person of a descendant walk with the generation it was met in (the start person is 1) and
    /// its relationships with their children.
    /// </summary>
    public interface IDescendantsInfo
    {
        IPerson Person { get; }

        int Generation { get; }

        /// <summary>
        /// The person's relationships in their sorted order; null when the walk stopped at this
        /// generation.
        /// </summary>
        IList<DescendantRelationshipInfo> Relationships { get; }
    }

    /// <summary>
    /// One relationship of a descendant: the spouse (null when unknown) and the children met
    /// through it.
    /// </summary>
    public class DescendantRelationshipInfo
    {
        public IRelationship Relationship { get; internal set; }

        public IPerson Spouse { get; internal set; }

        public IList<IDescendantsInfo> Children { get; internal set; }
    }

    /// <summary>
    /// Walks a person's descendants down a number of generations.
    /// </summary>
    public static class TreeDescendants
    {
        private class DescendantsInfo : IDescendantsInfo
        {
            public IPerson Person { get; set; }
            public int Generation { get; set; }
            public IList<DescendantRelationshipInfo> Relationships { get; set; }
        }

        /// <summary>
        /// The person's descendants, the person being generation 1. When childMap is given, each
        /// descendant's id is mapped to the id of the parent it was reached from.
        /// </summary>
        public static IDescendantsInfo GetDescendants(IPerson person, int generations, Dictionary<PersonID, PersonID> childMap)
        {
            if (person == null)
                return null;
            return Walk(person, 1, generations, childMap, new HashSet<PersonID>());
        }

        private static IDescendantsInfo Walk(IPerson person, int generation, int generations, Dictionary<PersonID, PersonID> childMap, HashSet<PersonID> onPath)
        {
            var info = new DescendantsInfo { Person = person, Generation = generation };
            if (generation >= generations || !onPath.Add(person.ID))
                return info;
            IList<IRelationship> rels = person is FtmPerson ftmPerson ? ftmPerson.GetSortedRelationships() : person.GetRelationships(true);
            if (rels != null)
            {
                info.Relationships = new List<DescendantRelationshipInfo>();
                foreach (IRelationship rel in rels)
                {
                    if (rel == null)
                        continue;
                    var relInfo = new DescendantRelationshipInfo
                    {
                        Relationship = rel,
                        Spouse = Equals(rel.Primary, person) ? rel.Secondary : rel.Primary,
                        Children = new List<IDescendantsInfo>()
                    };
                    IList<IChild> children = rel.GetChildren(true);
                    if (children != null)
                    {
                        foreach (IChild child in children)
                        {
                            if (child?.Person == null)
                                continue;
                            if (childMap != null && !childMap.ContainsKey(child.Person.ID))
                                childMap[child.Person.ID] = person.ID;
                            relInfo.Children.Add(Walk(child.Person, generation + 1, generations, childMap, onPath));
                        }
                    }
                    info.Relationships.Add(relInfo);
                }
            }
            onPath.Remove(person.ID);
            return info;
        }
    }
}
