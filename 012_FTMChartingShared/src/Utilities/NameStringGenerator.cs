using System;
using System.Linq;
using FTM.Charting.Shared.Models;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Utilities
{
    /// <summary>
    /// Writes a person's name as reports show it: given names, surname, suffix; built with the
    /// report's name options (format, capitals, nickname, married names, title) and privacy, it
    /// writes the name as the report's name settings say.
    /// </summary>
    public class NameStringGenerator
    {
        private readonly bool _privatize;
        private readonly IncludedItemOptions _nameOptions;

        public NameStringGenerator()
        {
        }

        public NameStringGenerator(bool privatize, IncludedItemOptions nameOptions)
        {
            _privatize = privatize;
            _nameOptions = nameOptions;
        }

        public virtual string GetFormattedPersonName(IPerson person)
        {
            if (person == null || person.Name == null)
            {
                return string.Empty;
            }
            if (_privatize || _nameOptions != null)
            {
                PersonFormatInfo pfi = new PersonFormatInfo();
                if (_privatize)
                    pfi = new PrivatizedPersonFormatInfo(pfi);
                if (_nameOptions != null)
                {
                    pfi.FamilyNamesInAllCaps = _nameOptions.NameLastNameInCapps;
                    pfi.Options |= _nameOptions.NameUseAKA ? PersonFormatInfo.FormatOptions.UseNickname : PersonFormatInfo.FormatOptions.None;
                    pfi.Options |= _nameOptions.NameUseMarriedNames ? PersonFormatInfo.FormatOptions.IncludeMarriedNames : PersonFormatInfo.FormatOptions.None;
                    pfi.Options |= _nameOptions.NameIncludeTitle ? PersonFormatInfo.FormatOptions.IncludeTitle : PersonFormatInfo.FormatOptions.None;
                }
                return person.ToString(_nameOptions?.NameFormatString, pfi);
            }
            IPersonName name = person.Name;
            return String.Join(" ", new[] { name.GivenName, name.FamilyName, name.NameSuffix }
                .Where(part => !String.IsNullOrEmpty(part)));
        }
    }
}
