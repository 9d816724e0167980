using System;
using System.Linq;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Utilities
{
    /// <summary>
    /// Writes a person's name as reports show it: given names, surname, suffix.
    /// </summary>
    public class NameStringGenerator
    {
        public virtual string GetFormattedPersonName(IPerson person)
        {
            if (person == null || person.Name == null)
            {
                return string.Empty;
            }
            IPersonName name = person.Name;
            return String.Join(" ", new[] { name.GivenName, name.FamilyName, name.NameSuffix }
                .Where(part => !String.IsNullOrEmpty(part)));
        }
    }
}
