using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using FTM.Data.DB;
using TaldaTor.Shared.Interfaces;
using FTM.Data.NextDB.Managers.Extended;

namespace FTM.Data.NextDB.Managers.Extended
{
    /// <summary>
    /// Fact searches the find-and-replace dialog runs over the tree file.
    /// </summary>
    public interface IExtendedDbFactManager
    {
        /// <summary>
        /// The first fact, in id order from position startPos on, whose text, date or place
        /// matches the regular expression, as (the position after it, its id); null when none is left.
        /// </summary>
        Tuple<int, int> FindFactsByRegexp(string regexp, int startPos);

        /// <summary>
        /// (id, text) of every fact with text that spell check reads: names, also-known-as and the
        /// types 48 and 85 are left out.
        /// </summary>
        IList<Tuple<int, string>> GetFactInfoForSpellCheck();
    }
}

namespace FTM.Data.NextDB.Managers
{
    internal sealed partial class NextDbFactManager : IExtendedDbFactManager
    {
        public Tuple<int, int> FindFactsByRegexp(string regexp, int startPos)
        {
            var expr = new Regex(regexp, RegexOptions.IgnoreCase);
            var facts = EnumerateAllObjects().OrderBy(f => f.ID).ToList();
            for (int i = Math.Max(0, startPos); i < facts.Count; i++)
            {
                var fact = facts[i];
                var date = fact.Date.DecodeDate();
                var place = fact.PlaceID > 0 ? fact.Place : null;
                if (expr.IsMatch(fact.Text ?? string.Empty) || (date != null && expr.IsMatch(date.ToString()))
                    || (place != null && (expr.IsMatch(place.Name ?? string.Empty) || expr.IsMatch(place.DisplayName ?? string.Empty))))
                    return Tuple.Create(i + 1, fact.ID);
            }
            return null;
        }

        public IList<Tuple<int, string>> GetFactInfoForSpellCheck()
        {
            var skipped = new[] { 48, (int)FactTypeID.Name, 85, (int)FactTypeID.AlsoKnownAs };
            return EnumerateAllObjects().Where(f => f.Text != null && !skipped.Contains(f.FactTypeId))
                .Select(f => Tuple.Create(f.ID, f.Text)).ToList();
        }
    }
}
