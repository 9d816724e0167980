using System;
using System.Text;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Formats a person's name. Each term of the format ("G", "R", "FmL", "nf", ...) is a name
    /// layout or name term of PersonNameFormatInfo; the options add the person's title, the name
    /// the person was also known as, and a wife's married name, and FamilyNamesInAllCaps writes
    /// family names in capitals. With every option, "G" gives Dr John "Jack" Smith Jones Jr and
    /// "R" gives Jones, Dr John "Jack" Smith Jr.
    /// </summary>
    public class PersonFormatInfo : FormatInfo
    {
        /// <summary>
        /// Several names stand for each option, as the callers know them.
        /// </summary>
        [Flags]
        public enum FormatOptions
        {
            None = 0,
            NoOptions = None,
            /// <summary>The person's preferred title goes before the given names.</summary>
            QualifiersInNames = 1,
            IncludeTitle = QualifiersInNames,
            Title = QualifiersInNames,
            /// <summary>The preferred also-known-as name goes after the given names, in quotes.</summary>
            AlsoCalledNames = 2,
            Aka = AlsoCalledNames,
            IncludeAka = AlsoCalledNames,
            IsAKA = AlsoCalledNames,
            AlternateName = AlsoCalledNames,
            UseNickname = AlsoCalledNames,
            UseAkaFamilyName = AlsoCalledNames,
            /// <summary>A woman's husband's family name is added to hers.</summary>
            IncludeMarriedNames = 4,
            IncludeMarriedName = IncludeMarriedNames,
            IncludeAllMarriedNames = IncludeMarriedNames,
            Married = IncludeMarriedNames,
            MarriedName = IncludeMarriedNames,
            UseMarriedNameForWives = IncludeMarriedNames,
            ShowMarriageInfo = IncludeMarriedNames,
        }

        protected bool _caps;
        private FormatOptions _options;

        public static PersonFormatInfo Default
        {
            get { return FormatInfo.GetDefault<IPerson, PersonFormatInfo>(); }
        }

        public bool FamilyNamesInAllCaps
        {
            get { return _caps; }
            set { _caps = value; FlushCache(); }
        }

        public FormatOptions Options
        {
            get { return _options; }
            set { _options = value; FlushCache(); }
        }

        protected override string GetCacheKey(object obj)
        {
            IPerson person = obj as IPerson;
            return person != null ? person.ID.ToString() : base.GetCacheKey(obj);
        }

        protected override string InnerFormat(string format, object arg, IFormatProvider formatProvider)
        {
            if (format == null)
                format = defaultFormat;
            if (arg is IPerson)
                return FormatPerson(format, (IPerson)arg, formatProvider);
            if (arg is IPersonName)
                return FormatName(format, (IPersonName)arg, formatProvider);
            return base.InnerFormat(format, arg, formatProvider);
        }

        protected virtual string FormatPerson(string format, IPerson arg, IFormatProvider formatProvider)
        {
            return GetCustomFormatter(arg).FormatTerms(format);
        }

        protected virtual string FormatName(string format, IPersonName arg, IFormatProvider formatProvider)
        {
            return new NameFormatter(Caps(arg, _caps), null, null, null).FormatTerms(format);
        }

        protected override FormatInfo.CustomFormatter GetCustomFormatter(object arg)
        {
            return new MyCustomFormatter((IPerson)arg, _caps) { _options = _options };
        }

        private static IPersonName Caps(IPersonName name, bool caps)
        {
            if (name == null)
                return new PersonName(string.Empty, string.Empty, string.Empty);
            return caps ? new PersonName(name.GivenName, (name.FamilyName ?? string.Empty).ToUpper(), name.NameSuffix) : name;
        }

        private static string FactText(IPerson person, int factTypeID)
        {
            IFact fact = person.Facts == null ? null : person.Facts.GetPreferred(factTypeID);
            return fact == null ? null : fact.Text;
        }

        /// <summary>
        /// Writes the layouts "G"/"FML" and "R"/"LFM" with title, also-known-as and married name;
        /// every other term is the PersonNameFormatInfo term of the name.
        /// </summary>
        private class NameFormatter : CustomFormatter
        {
            private readonly IPersonName _name;
            private readonly string _title, _aka, _married;

            public NameFormatter(IPersonName name, string title, string aka, string married)
            {
                _name = name;
                _title = title;
                _aka = aka;
                _married = married;
            }

            public override string ReplaceTerm(string term)
            {
                switch (term)
                {
                    case "G":
                    case "FML":
                        return Join(_title, _name.GivenName, Quote(_aka), _name.FamilyName, _married, _name.NameSuffix);
                    case "R":
                    case "LFM":
                        string lead = string.IsNullOrEmpty(_married) ? _name.FamilyName : _married;
                        string rest = Join(_title, _name.GivenName, Quote(_aka), string.IsNullOrEmpty(_married) ? null : _name.FamilyName, _name.NameSuffix);
                        if (string.IsNullOrEmpty(lead))
                            return rest;
                        return rest.Length == 0 ? lead : lead + ", " + rest;
                    default:
                        return PersonNameFormatInfo.Default.Format(term, _name, null);
                }
            }

            private static string Quote(string aka)
            {
                return string.IsNullOrEmpty(aka) ? null : "\"" + aka + "\"";
            }

            private static string Join(params string[] parts)
            {
                StringBuilder sb = new StringBuilder();
                foreach (string part in parts)
                {
                    if (string.IsNullOrEmpty(part))
                        continue;
                    if (sb.Length > 0)
                        sb.Append(' ');
                    sb.Append(part);
                }
                return sb.ToString();
            }
        }

        protected class MyCustomFormatter : CustomFormatter
        {
            protected IPerson _person;
            protected bool _caps;
            internal FormatOptions _options;

            public MyCustomFormatter(IPerson person, bool caps)
            {
                _person = person;
                _caps = caps;
            }

            public override string ReplaceTerm(string term)
            {
                string title = null, aka = null, married = null;
                if ((_options & FormatOptions.QualifiersInNames) != 0)
                    title = FactText(_person, FactTypeID.Title);
                if ((_options & FormatOptions.AlsoCalledNames) != 0)
                    aka = FactText(_person, FactTypeID.AKA);
                if ((_options & FormatOptions.IncludeMarriedNames) != 0 && _person.Sex == Sex.Female && _person.Spouse != null && _person.Spouse.Name != null)
                {
                    married = _person.Spouse.Name.FamilyName;
                    if (_caps && married != null)
                        married = married.ToUpper();
                }
                return new NameFormatter(Caps(_person.Name, _caps), title, aka, married).ReplaceTerm(term);
            }
        }
    }
}
