/*
 * Works out generation-number labels for people in a descendants graph and caches them by ID,
 * computing each label the first time it is requested. The constructor seeds the cache with the
 * graph's root person. GetGenerationNumber fills each cache miss through AddPersonToLookup, which
 * picks a rule by the numbering type. Omit and PrimaryIndividual number the root "1" and each
 * direct descendant one more than a labeled parent. OldestPaternalAncestor instead counts down the
 * root's paternal line from its oldest member. A child's label comes from whatever its parent
 * already holds in the cache, so the order of requests changes the results.
 */
using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.Models;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;

namespace FTM.Charting.Shared.Utilities
{
    public sealed class AncestorGenerationNumberHelper : IAncestorGenerationNumberHelper
    {
        public readonly IDescendantsGraph Graph;
        public readonly AncestorGenerationType GenerationNumberingType;
        /// <summary>
        /// Cache of labels by ID. Values are decimal strings, letters for the root's paternal
        /// ancestors under PrimaryIndividual, or empty for people given no number.
        /// </summary>
        private readonly Dictionary<int, string> generationNumberLookup;
        private readonly IPerson rootPerson;

        /// <summary>
        /// Built lazily on first use and then reused, so the descendant walk over the graph runs at
        /// most once per helper.
        /// </summary>
        private HashSet<PRDirectedGraph<DescendantPerson>.GraphNode> _directDescendantsOfRoot;

        public AncestorGenerationNumberHelper(
            AncestorGenerationType generationNumberingType,
            IDescendantsGraph graph)
        {
            rootPerson = graph.RootNode.Value.Person;
            GenerationNumberingType = generationNumberingType;
            generationNumberLookup = new Dictionary<int, string>();
            Graph = graph;

            // Seeding the root first puts its label in the cache before any descendant needs a
            // parent's label to derive its own.
            AddPersonToLookup(rootPerson);
        }

        private void AddPersonToLookup(IPerson person)
        {
            // A null person adds nothing, and so does a numbering type not listed below; either
            // way the person has no cache entry.
            if (person == null) { return; }

            switch (GenerationNumberingType)
            {
                case AncestorGenerationType.Omit:
                    AddOmitBasedGenerationNumber(person);
                    break;
                case AncestorGenerationType.OldestPaternalAncestor:
                    AddOldestPaternalAncestorsToLookup(person);
                    break;
                case AncestorGenerationType.PrimaryIndividual:
                    AddAncestorsToLookupWithPrimaryBasedNumber(person);
                    break;
            }
        }

        private bool IsDirectDescendantOfRoot(PRDirectedGraph<DescendantPerson>.GraphNode node)
        {
            if (_directDescendantsOfRoot == null)
            {
                _directDescendantsOfRoot = new HashSet<PRDirectedGraph<DescendantPerson>.GraphNode>(Graph.RootNode.GetDirectDescendants(false, false, false));
            }

            return _directDescendantsOfRoot.Contains(node);
        }

        private void AddAncestorsToLookupWithPrimaryBasedNumber(IPerson startPerson)
        {
            // Ancestors nearest first, not including startPerson: father, grandfather, and so on.
            var paternalLine = GetPaternalLine(startPerson);
            var startNode = Graph.GetNode((int)startPerson.ID);

            if (startPerson.ID == rootPerson.ID)
            {
                // The root is "1", and its paternal ancestors get letters by distance, since 65 is
                // 'A': father "A", grandfather "B", i = 2 gives "C".
                generationNumberLookup.Add(startNode.Value.Key, "1");

                for (int i = 0; i < paternalLine.Count; i++)
                {
                    var person = paternalLine[i];

                    if (!generationNumberLookup.ContainsKey((int)person.ID))
                    {
                        generationNumberLookup.Add((int)person.ID, ((char)(i + 65)).ToString());
                    }
                }
            }
            else if (startNode != null && IsDirectDescendantOfRoot(startNode) && !generationNumberLookup.ContainsKey(startNode.Value.Key))
            {
                // Starting from 0 means a direct descendant with no labeled father or mother gets
                // "1". Empty parent labels are skipped by the Length checks.
                var lowerNumber = 0;

                if (startNode.Value.Person.Father != null
                    && generationNumberLookup.ContainsKey((int)startNode.Value.Person.Father.ID)
                    && generationNumberLookup[(int)startNode.Value.Person.Father.ID].Length > 0)
                {
                    lowerNumber = Convert.ToInt32(generationNumberLookup[(int)startNode.Value.Person.Father.ID]);
                }
                else if (startNode.Value.Person.Mother != null
                    && generationNumberLookup.ContainsKey((int)startNode.Value.Person.Mother.ID)
                    && generationNumberLookup[(int)startNode.Value.Person.Mother.ID].Length > 0)
                {
                    lowerNumber = Convert.ToInt32(generationNumberLookup[(int)startNode.Value.Person.Mother.ID]);
                }

                // Example: a father labeled "2" makes this child "3". The father is tried before
                // the mother.
                generationNumberLookup.Add(startNode.Value.Key, (lowerNumber + 1).ToString());
            }
            else if (!generationNumberLookup.ContainsKey((int)startPerson.ID))
            {
                // we do not know this individual at all, set generation number to an empty string
                generationNumberLookup[(int)startPerson.ID] = string.Empty;
            }
        }

        private void AddOldestPaternalAncestorsToLookup(IPerson startPerson)
        {
            // The root is recognised by comparing its ID with the key of the graph's root node.
            if (startPerson.ID == (PersonID)Graph.RootNode.Value.Key)
            {
                var paternalLine = GetPaternalLine(startPerson);
                var num = 1;

                // Walks from the oldest ancestor down. With a line of father, grandfather and
                // great-grandfather, the great-grandfather gets "1", the grandfather "2", the
                // father "3", and the root "4". num grows even for entries that already exist, so
                // positions stay fixed.
                for (int i = paternalLine.Count - 1; i >= 0; i--)
                {
                    if (!generationNumberLookup.ContainsKey((int)paternalLine[i].ID))
                    {
                        generationNumberLookup.Add((int)paternalLine[i].ID, num.ToString());
                    }

                    num += 1;
                }

                if (!generationNumberLookup.ContainsKey((int)startPerson.ID))
                {
                    generationNumberLookup.Add((int)startPerson.ID, num.ToString());
                }
            }
            else if (!generationNumberLookup.ContainsKey((int)startPerson.ID))
            {
                var mother = startPerson.Mother;
                var father = startPerson.Father;

                // The father's label wins. The mother's is used only if the father gave none, and
                // if neither parent is labeled nothing is cached, so a later request tries again.
                if (father != null && generationNumberLookup.ContainsKey((int)father.ID))
                {
                    var num = Convert.ToInt32(generationNumberLookup[(int)father.ID]);

                    generationNumberLookup.Add((int)startPerson.ID, (num + 1).ToString());
                }

                if (mother != null && generationNumberLookup.ContainsKey((int)mother.ID) && !generationNumberLookup.ContainsKey((int)startPerson.ID))
                {
                    var num = Convert.ToInt32(generationNumberLookup[(int)mother.ID]);

                    generationNumberLookup.Add((int)startPerson.ID, (num + 1).ToString());
                }
            }
        }

        /// <summary>
        /// At each step follows the preferred parents' Primary when it is male, and otherwise
        /// Secondary whatever its sex. The walk stops when there are no preferred parents or the
        /// chosen parent is null. A null start returns an empty list.
        /// </summary>
        private static List<IPerson> GetPaternalLine(IPerson startPerson)
        {
            var paternalLine = new List<IPerson>();
            IPerson person;
            var done = false;

            if (startPerson != null)
            {
                person = startPerson;

                while (!done)
                {
                    var preferredParents = person.GetPreferredParents();

                    if (preferredParents != null)
                    {
                        if (preferredParents.Primary != null && preferredParents.Primary.Sex == Sex.Male)
                        {
                            person = preferredParents.Primary;
                        }
                        else
                        {
                            person = preferredParents.Secondary;
                        }
                    }
                    else
                    {
                        person = null;
                    }

                    if (person != null)
                    {
                        paternalLine.Add(person);
                    }
                    else
                    {
                        done = true;
                    }
                }
            }

            return paternalLine;
        }

        /// <summary>
        /// Under Omit the root is "1", and a direct descendant of the root is one more than its
        /// father's label, or else its mother's. Everyone else, including people not in the graph,
        /// is cached with an empty string.
        /// </summary>
        private void AddOmitBasedGenerationNumber(IPerson person)
        {
            var nameNumber = string.Empty;
            int key;
            var node = Graph.GetNode((int)person.ID);

            if (node != null)
            {
                // Inside the graph the entry is keyed by the node key; people outside the graph
                // fall back to their own ID.
                key = node.Value.Key;

                if (node.Value.Key == Graph.RootNode.Value.Key)
                {
                    nameNumber = "1";
                }
                else if (IsDirectDescendantOfRoot(node))
                {
                    if (person.Father != null && generationNumberLookup.ContainsKey((int)person.Father.ID) && generationNumberLookup[(int)person.Father.ID].Length > 0)
                    {
                        nameNumber = Convert.ToString(Convert.ToInt32(generationNumberLookup[(int)person.Father.ID]) + 1);
                    }
                    else if (person.Mother != null && generationNumberLookup.ContainsKey((int)person.Mother.ID) && generationNumberLookup[(int)person.Mother.ID].Length > 0)
                    {
                        nameNumber = Convert.ToString(Convert.ToInt32(generationNumberLookup[(int)person.Mother.ID]) + 1);
                    }
                }
            }
            else
            {
                key = (int)person.ID;
            }

            // The first label stored for a key is kept and never overwritten.
            if (!generationNumberLookup.ContainsKey(key))
            {
                generationNumberLookup.Add(key, nameNumber);
            }
        }

        /// <summary>
        /// Returns empty for a null person. On a miss it computes the label and then reads it back,
        /// which can still give empty when nothing was cached, for example an
        /// OldestPaternalAncestor person whose parents are unlabeled.
        /// </summary>
        public string GetGenerationNumber(IPerson person)
        {
            var generationNumber = string.Empty;

            if (person != null)
            {
                if (!generationNumberLookup.ContainsKey((int)person.ID))
                {
                    AddPersonToLookup(person);
                }

                if (generationNumberLookup.ContainsKey((int)person.ID))
                {
                    generationNumber = generationNumberLookup[(int)person.ID];
                }
            }

            return generationNumber;
        }
    }
}
