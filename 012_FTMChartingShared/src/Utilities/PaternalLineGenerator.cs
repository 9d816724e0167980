/*
 * Turns a person's paternal ancestry into an inline text run such as " (John1, Henry2)". It
 * collects the father chain by following Father links, then asks the descendant graph for the
 * shortest path to the person. Path members come first, followed by father-chain members not
 * already on the path. Each name is formatted, stripped of a matching family name, and written as
 * chunks with the helper's generation number placed after the given name. The string overload
 * feeds a plain processor and returns its text.
 */
using FTM.Shared.PersonFormatUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Shared;
using FTM.Shared.Interfaces;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Containers.Graphs;

namespace FTM.Charting.Shared.Utilities
{
    public class PaternalLineGenerator : IPaternalLineGenerator
    {
        /// <summary>
        /// Taken from the helper at construction; it decides whether the father walk stops at a
        /// root person.
        /// </summary>
        private readonly AncestorGenerationType _ancestorGenerationType;
        private readonly IDescendantsGraph _descendantGraph;
        private readonly NameStringGenerator _nameStringGenerator;
        private readonly AncestorGenerationNumberHelper _generationNumberHelper;

        public PaternalLineGenerator(NameStringGenerator nameStringGenerator,
                                        AncestorGenerationNumberHelper generationNumberHelper,
                                        IDescendantsGraph descendantGraph)
        {
            _ancestorGenerationType = generationNumberHelper.GenerationNumberingType;
            _nameStringGenerator = nameStringGenerator;
            _generationNumberHelper = generationNumberHelper;
            _descendantGraph = descendantGraph;
        }
        
        /// <summary>
        /// Gets the paternal line.
        /// </summary>
        /// <param name="person">The person.</param>
        /// <param name="familyName"></param>
        public string GetPaternalLine(IPerson person, string familyName) {
            var textProcessor = new PlainStringFormatProcessor();
            GetPaternalLine(person, familyName, null, textProcessor);
            return textProcessor.ToString();
        }
        public void GetPaternalLine(IPerson person, string familyName, IPerson rootPerson, IInlinedTextProcessor result) 
        {
            List<IPerson> parentList = new List<IPerson>();
            IPerson temp = person;
            bool k_UseAllForFatherOf1 = _ancestorGenerationType == AncestorGenerationType.M_1_N_2_O_3;
            while (temp != null) {
                // Under M_1_N_2_O_3 numbering the walk ends at the root person, so no ancestors
                // above the root are listed. If the person is the root, the father list stays
                // empty.
                if (k_UseAllForFatherOf1 && rootPerson != null && temp.ID == rootPerson.ID) {
                    break;
                }
                if (temp.Father != null) {
                    parentList.Add(temp.Father);
                }
                temp = temp.Father;
            }
            
            //Now get the paternal line from the direct descendant graph
            PRDirectedGraph<DescendantPerson>.GraphNode personNode = _descendantGraph.GetNode((int)person.ID);
            // A node without a value yields no minimal path, so only father-chain entries are
            // written, and all of them are compared against familyName.
            var minpath = personNode.Value == null ? null: _descendantGraph.GetMinPathForPersonWithId(personNode.Value.Key);
            
            List<IPerson> nameList = new List<IPerson>();
            var nameCheckList = new HashSet<int>();
            if (minpath != null) {
                foreach (var graphNode in minpath) {
                    // The person is on its own path and is skipped, so only the other path members
                    // become names.
                    if (graphNode.Value.Key != personNode.Value.Key) {
                        temp = graphNode.Value.Person;
                        nameList.Add(temp);
                        nameCheckList.Add((int)temp.ID);
                    }
                }
            }
            //Make sure to clip out any portion of the rest of the path that intersects with the minimal path
            int minPathCount = nameList.Count;
            // Entries up to minPathCount come from the graph path. Father-chain ancestors already
            // on that path are skipped so no one is listed twice.
            foreach ( var parent in parentList) {
                if (!nameCheckList.Contains((int)parent.ID)) {
                    nameList.Add(parent);
                }
            }

            bool associateWritten = false;
            int index = 0;
            foreach (IPerson name in nameList) {
                string personName = _nameStringGenerator.GetFormattedPersonName(name);
                // Path members are compared with the person's own family name and the rest with
                // the familyName argument. A match removes the first occurrence of that surname
                // from the display name.
                string compareToFamilyName = index < minPathCount ? personNode.Value.Person.Name.FamilyName : familyName;
                if (string.Compare(name.Name.FamilyName, compareToFamilyName, StringComparison.InvariantCultureIgnoreCase) == 0) {
                    int k = personName.IndexOf(name.Name.FamilyName, 0, StringComparison.InvariantCultureIgnoreCase);
                    if (k != -1) {
                        personName = personName.Remove(k, name.Name.FamilyName.Length).Trim();
                    }
                }
                var given = name.Name.GivenName;
                // Splits only when the given name is shorter than the remaining text and appears
                // in it. For example, "John Henry" with given name "John" gives "John", the
                // number, then " Henry"; "John" alone stays whole with the number after it.
                bool startWithFirstName = given.Length < personName.Length;
                if (startWithFirstName && personName.IndexOf(given, 0, StringComparison.InvariantCultureIgnoreCase) < 0)
                {
                    startWithFirstName = false;
                }
                int givenLength = startWithFirstName ? given.Length : -1;

                var generationNumber = _generationNumberHelper.GetGenerationNumber(name);
                // The first entry opens with " (" and later ones are separated by ", ". The
                // closing parenthesis below is written only if a name was, so an empty list adds
                // no text.
                if (associateWritten) {
                    result.AddChunk(", ", ChunkType.Plain);
                } else {
                    result.AddChunk(" (", ChunkType.Plain);
                }
                result.AddChunk(startWithFirstName ? personName.Substring(0, givenLength) : personName, ChunkType.AssociateName);
                result.AddChunk(generationNumber, ChunkType.GenerationNumber);
                if (startWithFirstName) {
                    result.AddChunk(personName.Substring(givenLength), ChunkType.AssociateName);
                }
                associateWritten = true;
                ++index;
            }
            if (associateWritten) {
                result.AddChunk(")", ChunkType.Plain);
            }
        }
    }

}
