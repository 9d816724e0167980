/*
 * Produces person text in which the given name of a living person is hidden. The constructor
 * copies capitalisation, default format and options from an existing PersonFormatInfo. The custom
 * formatter answers the terms "ng", "ga", "gf" and "gi" with the privatized text from resources
 * unless the person is marked dead. Every other term, and those four terms for a dead person, go
 * through the base person formatter.
 */
using TaldaTor.Shared.Data.Properties;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public class PrivatizedPersonFormatInfo : PersonFormatInfo
    {

        /// <summary>
        /// Only these three settings are copied from the given formatter.
        /// </summary>
        public PrivatizedPersonFormatInfo(PersonFormatInfo formatter)
        {
            this._caps = formatter.FamilyNamesInAllCaps;
            this.defaultFormat = formatter.DefaultFormat;
            this.Options = formatter.Options;
        }

        /// <summary>
        /// The cast throws InvalidCastException if arg is not an IPerson, so this formatter must
        /// only be asked to format people.
        /// </summary>
        protected override FormatInfo.CustomFormatter GetCustomFormatter(object arg)
        {
            // We know that in all cases, the argument will be a person
            return new MyCustomFormatter((IPerson)arg, _caps);
        }

        private class MyCustomFormatter : PersonFormatInfo.MyCustomFormatter
        {

            private bool _privatize;

            public MyCustomFormatter(IPerson person, bool caps)
                : base(person, caps)
            {
                // Determine whether the content of the first name should be privatized
                _privatize = !_person.IsDead;
            }

            public override string ReplaceTerm(string term)
            {
                string result = string.Empty;
                // Only these four terms are affected; all other terms behave as in
                // PersonFormatInfo.
                if (term == "ng" || term == "ga" || term == "gf" || term == "gi")
                {
                    result = _privatize ? Resources.PrivatizedGivenName : base.ReplaceTerm(term);
                }
                else
                {
                    result = base.ReplaceTerm(term);
                }
                return result;
            }
        }
    }
}
