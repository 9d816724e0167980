using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Formats person names and name facts. Layouts: "G"/"FML" given family suffix, "R"/"LFM"
    /// "Family, Given Suffix", "L/FM" "Family/Given Suffix", "FL"/"F/L" first given name and family,
    /// "FM/L", "FmL" and "Fm/L" all given names, "fL"/"fmL" initials, "L" family, "FM" given names.
    /// Terms: "nf" family, "ng" given, "nx" suffix, "ga"/"gf" given names, "gi" initials, "fi"
    /// first given name, "fc" family in capitals.
    /// </summary>
    public class PersonNameFormatInfo : FormatInfo
    {
        public static readonly PersonNameFormatInfo Default = FormatInfo.GetDefault<IPersonName, PersonNameFormatInfo>();

        private bool _caps;

        /// <summary>
        /// Family names are written in capitals.
        /// </summary>
        public bool FamilyNamesInAllCaps
        {
            get { return _caps; }
            set { _caps = value; FlushCache(); }
        }

        protected override string InnerFormat(string format, object obj, IFormatProvider formatProvider)
        {
            IPersonName name = obj as IPersonName;
            if (name == null && obj is IFact)
                name = new PersonName(((IFact)obj).Text);
            if (name == null && obj is IPerson)
                name = ((IPerson)obj).Name;
            if (name != null)
                return FormatName(format, name);
            return base.InnerFormat(format, obj, formatProvider);
        }

        private static string Join(params string[] parts)
        {
            List<string> list = new List<string>();
            foreach (string part in parts)
                if (!string.IsNullOrEmpty(part))
                    list.Add(part);
            return string.Join(" ", list);
        }

        private static string FirstGiven(string given)
        {
            string[] words = (given ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return words.Length > 0 ? words[0] : string.Empty;
        }

        private static string Initials(string given)
        {
            List<string> initials = new List<string>();
            foreach (string word in (given ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                initials.Add(word.Substring(0, 1) + ".");
            return string.Join(" ", initials);
        }

        private string FormatName(string format, IPersonName name)
        {
            string given = name.GivenName, family = name.FamilyName, suffix = name.NameSuffix;
            if (_caps && family != null)
                family = family.ToUpper();
            switch (format)
            {
                case null:
                case "G":
                case "FML":
                    return Join(given, family, suffix);
                case "R":
                case "LFM":
                    if (string.IsNullOrEmpty(family))
                        return Join(given, suffix);
                    return string.IsNullOrEmpty(given) && string.IsNullOrEmpty(suffix) ? family : family + ", " + Join(given, suffix);
                case "L/FM":
                    return family + "/" + Join(given, suffix);
                case "FL":
                    return Join(FirstGiven(given), family);
                case "F/L":
                    return FirstGiven(given) + "/" + family;
                case "FM/L":
                case "Fm/L":
                    return given + "/" + family;
                case "FmL":
                    return Join(given, family);
                case "fL":
                case "fmL":
                    return Join(Initials(given), family);
                case "f/L":
                case "fm/L":
                    return Initials(given) + "/" + family;
                case "L":
                    return family;
                case "FM":
                    return given;
                case "nf":
                    return family;
                case "ng":
                case "ga":
                case "gf":
                    return given;
                case "nx":
                    return suffix;
                case "gi":
                    return Initials(given);
                case "fi":
                    return FirstGiven(given);
                case "fc":
                    return family.ToUpper();
                default:
                    return new NameTerms(this, name).FormatTerms(format);
            }
        }

        private class NameTerms : CustomFormatter
        {
            private readonly PersonNameFormatInfo _outer;
            private readonly IPersonName _name;

            public NameTerms(PersonNameFormatInfo outer, IPersonName name)
            {
                _outer = outer;
                _name = name;
            }

            public override string ReplaceTerm(string term)
            {
                switch (term)
                {
                    case "nf": case "ng": case "nx": case "ga": case "gf": case "gi": case "fi": case "fc":
                        return _outer.FormatName(term, _name);
                    default:
                        return base.ReplaceTerm(term);
                }
            }
        }
    }
}
