using System;
using System.Linq;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Manager;

namespace FTM.UI.PlanModule.Views.SyncUI.SyncDuplicate
{
    /// <summary>
    /// A sync person compared with another by the facts that identify someone: the preferred
    /// name, sex, birth and death.
    /// </summary>
    public class SyncComparablePerson
    {
        private static readonly FactTokenName[] IdentifyingFacts =
            { FactTokenName.Name, FactTokenName.Sex, FactTokenName.Birth, FactTokenName.Death };

        private readonly Person _person;
        private readonly SyncManager _syncManager;

        public SyncComparablePerson(Person person, SyncManager syncManager)
        {
            _person = person;
            _syncManager = syncManager;
        }

        /// <summary>
        /// Equal when each identifying fact is on both people with the same name parts (a name),
        /// value (sex) or date and place (birth, death), or on neither. Two people without any
        /// of these facts are not equal.
        /// </summary>
        public bool IsEqualByFacts(SyncComparablePerson other)
        {
            if (_person == null || other?._person == null)
            {
                return false;
            }

            bool anyCompared = false;
            foreach (FactTokenName token in IdentifyingFacts)
            {
                Fact fact = GetFact(_person, token);
                Fact otherFact = GetFact(other._person, token);
                if (fact == null && otherFact == null)
                {
                    continue;
                }

                if (fact == null || otherFact == null || !IsFactEqual(fact, otherFact))
                {
                    return false;
                }

                anyCompared = true;
            }

            return anyCompared;
        }

        private static Fact GetFact(Person person, FactTokenName token)
        {
            var facts = person.Facts?.Where(f => f != null && f.Token == token && f.Operation != OperationType.Delete).ToList();
            return facts?.FirstOrDefault(f => f.Preferred) ?? facts?.FirstOrDefault();
        }

        private static bool IsFactEqual(Fact a, Fact b)
        {
            switch (a.Token)
            {
                case FactTokenName.Name:
                    return Utils.AreEqual(a.Given, b.Given, StringComparison.CurrentCultureIgnoreCase)
                           && Utils.AreEqual(a.Family, b.Family, StringComparison.CurrentCultureIgnoreCase)
                           && Utils.AreEqual(a.Suffix, b.Suffix, StringComparison.CurrentCultureIgnoreCase);
                case FactTokenName.Sex:
                    return Utils.AreEqual(a.Value, b.Value, StringComparison.CurrentCultureIgnoreCase);
                default:
                    return Utils.IsDateEqual(a.Date, b.Date) && Utils.IsPlaceEqual(a.Place, b.Place);
            }
        }
    }
}
