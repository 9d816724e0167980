using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TaldaTor.Shared.Contacts;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// Matches a contact to the tree's people exactly: a person whose e-mail fact is one of the
    /// contact's e-mails, or whose given and family names are the contact's (case aside) and whose
    /// sex and birth date, where both are known, agree with it. An e-mail match ranks before a
    /// name match.
    /// </summary>
    public class ExactContactMatcher : IContactMatcher
    {
        private const int EmailScore = 2;
        private const int NameScore = 1;

        public IDictionary<PersonID, int> Matches { get; private set; } = new Dictionary<PersonID, int>();

        public void FindMatches(IDataService dataService, IList<PersonID> candidates, IContactWithGender contact, IMatchProgress progress, CancellationToken ct)
        {
            var found = new List<(PersonID Id, int Score)>();
            var emails = new HashSet<string>(
                (contact.EmailAddresses ?? Enumerable.Empty<IEmailAddress>()).Select(e => e?.Address?.Trim()).Where(a => !string.IsNullOrEmpty(a)),
                StringComparer.OrdinalIgnoreCase);

            progress?.BottomSetRange(0, candidates.Count);
            progress?.BottomSetPosition(0);
            foreach (PersonID id in candidates)
            {
                ct.ThrowIfCancellationRequested();
                IPerson person = dataService.People.Get(id);
                if (person != null)
                {
                    if (person.Facts.FindAll(FactTypeID.Email).Any(f => emails.Contains(f.Text?.Trim() ?? string.Empty)))
                    {
                        found.Add((id, EmailScore));
                    }
                    else if (NamesAgree(person, contact) && SexAgrees(person, contact) && BirthAgrees(person, contact))
                    {
                        found.Add((id, NameScore));
                    }
                }
                progress?.BottomIncrementPosition();
            }

            var matches = new Dictionary<PersonID, int>();
            foreach (var match in found.OrderByDescending(m => m.Score))
            {
                matches[match.Id] = match.Score;
            }
            Matches = matches;
        }

        private static bool NamesAgree(IPerson person, IContactWithGender contact)
        {
            string given = contact.Name?.GivenName?.Trim();
            string family = contact.Name?.FamilyName?.Trim();
            return !string.IsNullOrEmpty(given) && !string.IsNullOrEmpty(family)
                && string.Equals(person.Name?.GivenName?.Trim(), given, StringComparison.OrdinalIgnoreCase)
                && string.Equals(person.Name?.FamilyName?.Trim(), family, StringComparison.OrdinalIgnoreCase);
        }

        private static bool SexAgrees(IPerson person, IContactWithGender contact) =>
            contact.Gender == Sex.Unknown || person.Sex == Sex.Unknown || person.Sex == contact.Gender;

        private static bool BirthAgrees(IPerson person, IContactWithGender contact)
        {
            IDate wanted = contact.PersonBirthday;
            IDate born = person.Birth?.Date;
            if (wanted == null || born == null)
            {
                return true;
            }
            return Agree(wanted.Year, born.Year) && Agree(wanted.Month, born.Month) && Agree(wanted.Day, born.Day);
        }

        private static bool Agree(int? a, int? b) => a == null || b == null || a == b;
    }
}
