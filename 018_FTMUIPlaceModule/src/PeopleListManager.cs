using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PlaceModule
{
    /// <summary>
    /// Lists the people whose places the person panel shows: the central person, their immediate
    /// family (parents, spouses, children) when asked, and their ancestors up to AncestorGenerations.
    /// The list may name someone twice; callers skip repeats.
    /// </summary>
    internal class PeopleListManager
    {
        private readonly IPerson _person;

        public PeopleListManager(IPerson person)
        {
            _person = person;
        }

        public bool IncludeImmediateFamily { get; set; }

        public int AncestorGenerations { get; set; }

        public List<IPerson> GetPeopleList()
        {
            List<IPerson> people = new List<IPerson>();
            if (_person == null) return people;
            people.Add(_person);
            if (IncludeImmediateFamily)
            {
                foreach (IRelationship r in _person.GetParents())
                {
                    AddPartners(people, r, null);
                }
                foreach (IRelationship r in _person.GetRelationships())
                {
                    AddPartners(people, r, _person);
                }
                foreach (IChild c in _person.GetChildren())
                {
                    if (c != null && c.Person != null) people.Add(c.Person);
                }
            }
            AddAncestors(people, _person, AncestorGenerations);
            return people;
        }

        private static void AddPartners(List<IPerson> people, IRelationship r, IPerson except)
        {
            if (r == null) return;
            if (r.Primary != null && !r.Primary.Equals(except)) people.Add(r.Primary);
            if (r.Secondary != null && !r.Secondary.Equals(except)) people.Add(r.Secondary);
        }

        private static void AddAncestors(List<IPerson> people, IPerson person, int generations)
        {
            if (generations <= 0) return;
            foreach (IRelationship r in person.GetParents())
            {
                if (r == null) continue;
                foreach (IPerson parent in new[] { r.Primary, r.Secondary })
                {
                    if (parent == null) continue;
                    // Parents already listed as immediate family still lead to their own parents.
                    if (!people.Contains(parent)) people.Add(parent);
                    AddAncestors(people, parent, generations - 1);
                }
            }
        }
    }
}
