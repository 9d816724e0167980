using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.Kinship
{
    /// <summary>
    /// A person of an ancestor walk with the generation it was met in (the start person is 1) and
    /// its parent couples.
    /// </summary>
    public class AncestorInfo
    {
        public AncestorInfo(IPerson person, int generation)
        {
            Person = person;
            Generation = generation;
        }

        public IPerson Person { get; }

        public int Generation { get; }

        /// <summary>
        /// One entry per parent relationship of the person (the preferred one first); null when
        /// the walk stopped at this generation or the person has no parents.
        /// </summary>
        public IList<AncestorParentsInfo> Parents { get; internal set; }
    }

    /// <summary>
    /// The father and mother of one parent relationship, each with their own ancestors.
    /// </summary>
    public class AncestorParentsInfo
    {
        public AncestorInfo Father { get; internal set; }

        public AncestorInfo Mother { get; internal set; }
    }

    /// <summary>
    /// Walks a person's ancestors up to a number of generations.
    /// </summary>
    public static class TreeAncestors
    {
        /// <summary>
        /// The person's ancestors, the person being generation 1. When parentMap is given, each
        /// ancestor's id is mapped to the id of the child it was reached from.
        /// </summary>
        public static AncestorInfo GetAncestors(IPerson person, int generations, Dictionary<PersonID, PersonID> parentMap)
        {
            if (person == null)
                return null;
            return Walk(person, 1, generations, parentMap, new HashSet<PersonID>());
        }

        private static AncestorInfo Walk(IPerson person, int generation, int generations, Dictionary<PersonID, PersonID> parentMap, HashSet<PersonID> onPath)
        {
            var info = new AncestorInfo(person, generation);
            if (generation >= generations || !onPath.Add(person.ID))
                return info;
            IList<IRelationship> parentRels = person.GetParents();
            if (parentRels != null && parentRels.Count > 0)
            {
                var preferred = person.GetPreferredParents();
                var ordered = new List<IRelationship>();
                if (preferred != null)
                    ordered.Add(preferred);
                foreach (IRelationship rel in parentRels)
                    if (rel != null && !ordered.Contains(rel))
                        ordered.Add(rel);
                info.Parents = new List<AncestorParentsInfo>();
                foreach (IRelationship rel in ordered)
                {
                    var parents = new AncestorParentsInfo();
                    foreach (IPerson parent in new[] { rel.Primary, rel.Secondary })
                    {
                        if (parent == null)
                            continue;
                        if (parentMap != null && !parentMap.ContainsKey(parent.ID))
                            parentMap[parent.ID] = person.ID;
                        AncestorInfo parentInfo = Walk(parent, generation + 1, generations, parentMap, onPath);
                        if (parent.Sex == Sex.Female)
                            parents.Mother = parentInfo;
                        else if (parents.Father == null)
                            parents.Father = parentInfo;
                        else
                            parents.Mother = parentInfo;
                    }
                    info.Parents.Add(parents);
                }
            }
            onPath.Remove(person.ID);
            return info;
        }
    }
}
