/*
 * Keeps person IDs in a managed sorted list, and can remove a person together with the entry
 * stored under the negated ID.
 */
using System.Collections.Generic;
using System.Collections;

using TaldaTor.Shared.Interfaces;

namespace FTM.Shared {
    public class PersonList : ManagedSortedList<PersonID> {
        public PersonList(IComparer<PersonID> comparer) : base(comparer) { }

        // Without a comparer the people keep the order given, as a recently-used list needs.
        public PersonList(IEnumerable<PersonID> collection) : base(collection, null, true) { }

        public PersonList(IEnumerable<PersonID> collection, IComparer<PersonID> comparer) : base(collection, comparer) { }

        public PersonList(IEnumerable<PersonID> collection, IComparer<PersonID> comparer, bool preSorted) :
            base(collection, comparer, preSorted) { }

        /// <summary>
        /// Always removes personID. When the flag is set, it also removes the negated ID if
        /// present, so 42 drops 42 and then -42.
        /// </summary>
        public void Remove(PersonID personID, bool withAkaIfContains) {
            Remove(personID);
            if (withAkaIfContains && Contains((PersonID)(-(int)personID))) {
                Remove((PersonID)(-(int)personID));
            }
        }
    }
}
