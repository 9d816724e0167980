/*
 * Wraps an injected data service to look up people by ID and to flatten their spouses and children
 * into lists of (person, position) pairs. It also offers count, index and null helpers, so callers
 * can walk those lists one step at a time. Every lookup goes through the service, so lookups need
 * the constructor that supplies it. Positions start at 1.
 */
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;

namespace ViewerManagerWrap
{
    public class ViewerManagerWrap
    {
        private IDataService _dataService = null;
        public ViewerManagerWrap(IDataService ds) { _dataService = ds; }
        public ViewerManagerWrap() { _dataService = null; }

        public TaldaTor.Shared.Interfaces.IPerson GetPerson(int personId) { return _dataService.People.Get((PersonID)personId); }
        public TaldaTor.Shared.Interfaces.IPerson GetPerson(string personId) { return _dataService.People.Get((PersonID)personId); }

        public List<System.Tuple<IPerson, int>> GetSpouses (int personId)
        {
            IPerson p = _dataService.People.Get((PersonID)personId);
            List<System.Tuple<IPerson, int>> lsp = new List<Tuple<IPerson, int>> ();

            if (p != null)
            {
                var rls = p.GetRelationships(true);

                if (rls.Count > 0)
                {
                    // The position advances for every relationship, even one that yields no
                    // spouse, so if the second of three relationships is skipped, the spouses are
                    // numbered 1 and 3.
                    int indice = 1;
                    foreach (IRelationship rs in rls)
                    {
                        // The person may sit on either side of a relationship, and the other side
                        // is taken as the spouse.
                        if (rs.Primary != null && rs.Primary.Equals(p))
                            if (rs.Secondary != null)
                                lsp.Add(new Tuple<IPerson, int>(rs.Secondary, indice));

                        if (rs.Secondary != null && rs.Secondary.Equals(p))
                            if (rs.Primary != null)
                                lsp.Add(new Tuple<IPerson, int>(rs.Primary, indice));

                        indice++;
                    }
                }
            }

            return lsp;
        }

        public bool IsPreferedSpouse (IPerson p1, IPerson p2)
        {
            // Matches compare IDs rather than references, and p2 counts if it sits on either side
            // of p1's preferred relationship.
            IRelationship rs = p1.GetPreferredRelationship();
            if (rs != null && (rs.Primary != null && rs.Primary.ID == p2.ID)) return true;
            if (rs != null && (rs.Secondary != null && rs.Secondary.ID == p2.ID)) return true;

            return false;
        }

        /// <summary>
        /// The flag picks the birth date or the marriage date, and an empty string comes back when
        /// that event or its date is missing.
        /// </summary>
        public string GetDate (IPerson person, bool isBirth)
        {
            if (isBirth)
            {
                if (person.Birth != null) {
                    if (person.Birth.Date != null) return person.Birth.Date.ToString();
                }
            }
            else
            {
                if (person.Marriage != null)
                {
                    if (person.Marriage.Date != null) return person.Marriage.Date.ToString();
                }
            }

            return "";
        }

        public List<Tuple<IPerson, int>> GetChildren (int personId) { return GetChildren((PersonID)personId); }

        private List<Tuple<IPerson, int>> GetChildren (PersonID personId)
        { 
            IPerson p = _dataService.People.Get(personId);
            List<Tuple<IPerson, int>> list = new List<Tuple<IPerson, int>> ();

            if (p == null)
                return list;

            // Children share one running count across all relationships, so two children in the
            // first and one in the second are numbered 1, 2, 3.
            int indice = 1;
            var rels = p.GetRelationships (false);
            foreach (var r in rels)
            {
                var childs = r.GetChildren (true);

                foreach (var c in childs)
                {
                    list.Add(new Tuple<IPerson, int>(c.Person, indice));
                    indice++;
                }
            }

            return list;
        }

        public int GetListCount (List<IPerson> list) { return list.Count; }
        public int GetListCount(List<Tuple<IPerson, int>> list) { return list.Count; }

        /// <summary>
        /// An index outside the list makes the list indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public IPerson GetElementAt (List<IPerson> list, int idx) { return list[idx]; }
        public Tuple<IPerson, int> GetElementAt(List<Tuple<IPerson, int>> list, int idx) { return list[idx]; }

        public bool IsNull (IPerson person) { return person == null; }
    }
}
