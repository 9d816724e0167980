using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared
{
    public static partial class Utils
    {
        /// <summary>
        /// A report's "extended family" of a person: the immediate family, then the grandparents
        /// and the grandchildren, each once. A null person gives an empty list.
        /// </summary>
        public static List<IPerson> GetExtendedFamily(IPerson person)
        {
            if (person == null)
            {
                return new List<IPerson>();
            }
            var family = GetImmediateFamily(person);
            foreach (IRelationship parents in person.GetParents())
            {
                foreach (IPerson parent in new[] { parents.Primary, parents.Secondary })
                {
                    if (parent == null)
                    {
                        continue;
                    }
                    foreach (IRelationship grandparents in parent.GetParents())
                    {
                        AddFamilyMember(family, grandparents.Primary);
                        AddFamilyMember(family, grandparents.Secondary);
                    }
                }
            }
            foreach (IChild child in person.GetChildren())
            {
                if (child.Person == null)
                {
                    continue;
                }
                foreach (IChild grandchild in child.Person.GetChildren())
                {
                    AddFamilyMember(family, grandchild.Person);
                }
            }
            return family;
        }

        /// <summary>
        /// What a parent is to a child, in words: father, mother, or parent when the sex is not
        /// known (a timeline names the parents' events so).
        /// </summary>
        public static string GetParentKinship(IPerson parent)
        {
            switch (parent?.Sex)
            {
                case Sex.Male:
                    return GlobalStrings.Father;
                case Sex.Female:
                    return GlobalStrings.Mother;
                default:
                    return GlobalStrings.Parent;
            }
        }

        /// <summary>
        /// The other person of a shared (relationship) fact, seen from one of its people; null for
        /// a fact of one person.
        /// </summary>
        public static IPerson GetOtherPersonFromSharedFact(IPerson person, IFact fact)
        {
            var relationship = (fact as IOwned)?.Owner as IRelationship;
            return relationship == null ? null : GetSpouse(person, relationship);
        }

        /// <summary>
        /// The reports' parallel loops.
        /// </summary>
        public static ParallelLoopResult FtmParallelFor(int fromInclusive, int toExclusive, Action<int, ParallelLoopState> body)
        {
            return Parallel.For(fromInclusive, toExclusive, body);
        }

        public static ParallelLoopResult FtmParallelFor(int fromInclusive, int toExclusive, Action<int, ParallelLoopState> body, ParallelOptions options)
        {
            return Parallel.For(fromInclusive, toExclusive, options, body);
        }

        public static ParallelLoopResult FtmParallelForEach<T>(IEnumerable<T> source, Action<T, ParallelLoopState> body)
        {
            return Parallel.ForEach(source, body);
        }

        [ThreadStatic]
        private static RichTextBox threadRichTextBox;

        /// <summary>
        /// A rich text box of the calling thread's own, made on first use, for rich-text work off
        /// the screen (a report's superscripts); the user clears it when done.
        /// </summary>
        public static RichTextBox ThreadSafeRichTextBox
        {
            get { return threadRichTextBox ?? (threadRichTextBox = new RichTextBox()); }
        }

        /// <summary>
        /// The source numbers of a fact's citations as the superscript cross-reference shows
        /// them: in the given order, joined by commas.
        /// </summary>
        public static string GetSourceXRefString(IList<int> sourceNumbers)
        {
            return string.Join(",", sourceNumbers);
        }

        private static void AddFamilyMember(List<IPerson> family, IPerson person)
        {
            if (person != null && !family.Exists(p => p.ID.Equals(person.ID)))
            {
                family.Add(person);
            }
        }
    }
}
