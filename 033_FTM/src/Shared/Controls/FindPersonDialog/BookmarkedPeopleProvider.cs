using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data.NextDB.Managers;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared.Controls.FindPersonDialog
{
    /// <summary>
    /// The bookmarked people offered by the find-person dialog's bookmark menu, as
    /// (name, id) pairs sorted by the reversed name ("Surname, Given") the dialog lists people by.
    /// People that no longer resolve are left out.
    /// </summary>
    public class BookmarkedPeopleProvider
    {
        private readonly IList<PersonID> _bookmarkedPeople;
        private readonly PersonManager _people;
        private readonly IDbPersonManager _dbManager;

        public BookmarkedPeopleProvider(IList<PersonID> bookmarkedPeople, PersonManager people, IDbPersonManager dbManager)
        {
            _bookmarkedPeople = bookmarkedPeople ?? new List<PersonID>();
            _people = people;
            _dbManager = dbManager;
        }

        public int Count => _bookmarkedPeople.Count;

        /// <summary>
        /// Resolves each bookmark through the person manager; meant for small sets on the UI thread.
        /// </summary>
        public (string, PersonID)[] GetPeopleSortedInMemory()
        {
            return Sort(_bookmarkedPeople.Select(id => _people?.Get(id)));
        }

        /// <summary>
        /// Reads the bookmarked records from the tree file; meant for large sets, off the UI thread.
        /// Without a database manager the people are resolved as GetPeopleSortedInMemory does.
        /// </summary>
        public (string, PersonID)[] GetPeopleSortedInDb()
        {
            if (_dbManager == null)
            {
                return GetPeopleSortedInMemory();
            }

            HashSet<PersonID> wanted = new HashSet<PersonID>(_bookmarkedPeople);
            List<IPerson> people = new List<IPerson>();
            _dbManager.IteratePersonID(id =>
            {
                if (wanted.Contains(id))
                {
                    people.Add(_people?.Get(id));
                }
            });
            return Sort(people);
        }

        private static (string, PersonID)[] Sort(IEnumerable<IPerson> people)
        {
            return people
                .Where(p => p != null)
                .Select(p => (p.ToString("R"), p.ID))
                .OrderBy(t => t.Item1, StringComparer.CurrentCultureIgnoreCase)
                .ToArray();
        }
    }
}
