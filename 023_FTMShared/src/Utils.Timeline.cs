using System.Collections.Generic;
using System.Linq;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared
{
    public static partial class Utils
    {
        /// <summary>
        /// The person's lifetime for a timeline: the recorded birth and death dates; a missing one
        /// is placed DeathAgeQuestionable years from the other; with neither, the earliest and
        /// latest dates of the person's facts. False when no lifetime can be built.
        /// </summary>
        public static bool BuildEstimatedBirthDeathDates(IPerson person, out IDate birth, out IDate death)
        {
            birth = person.Birth == null ? null : person.Birth.Date;
            death = person.Death == null ? null : person.Death.Date;

            if (birth != null && death == null)
            {
                death = Date.CreateInstance(SDNDate.Encode(birth.Year + DataChecker.DeathAgeQuestionable, birth.Month, birth.Day, birth.Modifier));
            }
            else if (death != null && birth == null)
            {
                birth = Date.CreateInstance(SDNDate.Encode(death.Year - DataChecker.DeathAgeQuestionable, death.Month, death.Day, death.Modifier));
            }
            else if (birth == null && death == null)
            {
                List<IDate> factDates = person.Facts.FindAll(f => f.Date != null && f.Date.Year.HasValue).Select(f => f.Date).ToList();
                if (factDates.Count > 0)
                {
                    factDates.Sort((a, b) => a.CompareTo(b));
                    birth = factDates[0];
                    death = factDates[factDates.Count - 1];
                }
            }
            return birth != null && death != null;
        }

        /// <summary>
        /// The historical facts dated within the person's (estimated) lifetime; none when no
        /// lifetime can be built.
        /// </summary>
        public static ICollection<HistoricalFact> GetHistoricalFactListForPerson(IPerson person)
        {
            IDate birth, death;
            var list = new List<HistoricalFact>();
            if (person == null || !BuildEstimatedBirthDeathDates(person, out birth, out death))
                return list;
            foreach (HistoricalFact fact in new FactServiceAgent().GetHistoricalFacts().OfType<HistoricalFact>())
            {
                if (fact.Date != null && birth.CompareTo(fact.Date) <= 0 && death.CompareTo(fact.Date) >= 0)
                    list.Add(fact);
            }
            return list;
        }
    }
}
