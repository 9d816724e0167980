using FTM.Charting.Shared.Models;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Containers.Graphs
{
    /// <summary>
    /// The ancestors of a person up to a number of generations (the person is generation 0), each
    /// with its Ahnentafel number (the person 1, a father 2n, a mother 2n + 1); a father and mother
    /// are each other's spouses in the graph.
    /// </summary>
    public sealed class AncestorDirectedGraph : PRDirectedGraph<AncestorPerson>
    {
        public AncestorDirectedGraph(IPerson rootPerson, int generations)
        {
            if (rootPerson == null)
                return;
            GraphNode root = AddRootNode(new AncestorPerson(rootPerson) { AhnentafelNumber = 1 });
            AddParents(root, generations);
        }

        private void AddParents(GraphNode child, int generations)
        {
            // Generation numbers fall going up, so generation -k holds the k-th generation of parents.
            if (-child.Generation + 1 >= generations)
                return;
            IPerson person = child.Value.Person;
            long number = child.Value.AhnentafelNumber;
            GraphNode father = null;
            GraphNode mother = null;
            if (person.Father != null)
            {
                father = AddParent(child, new AncestorPerson(person.Father) { AhnentafelNumber = number * 2 });
                AddParents(father, generations);
            }
            if (person.Mother != null)
            {
                mother = AddParent(child, new AncestorPerson(person.Mother) { AhnentafelNumber = number * 2 + 1 });
                AddParents(mother, generations);
            }
            if (father != null && mother != null)
            {
                father.Spouses.Add(mother);
                mother.Spouses.Add(father);
            }
        }
    }
}
