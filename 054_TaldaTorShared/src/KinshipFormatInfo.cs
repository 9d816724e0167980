/*
 * Turns kinships and kinship role strings into localized text taken from the Properties.Resources
 * tables under "Kinship_" keys. InnerFormat maps null to the unrelated text and self-kinship to
 * "Kinship_I", passes any other kinship's role string to the abstract FormatKinship, and leaves
 * other arguments to the base formatter. Subclasses use TryGetTerm, which retries a lookup with
 * progressively gender-neutral codes via Ungenderize. Every lookup tries the current UI culture
 * first and then an optional fallback culture.
 */
using System;
using System.Text;
using System.Globalization;

namespace TaldaTor.Shared
{
    public abstract class KinshipFormatInfo : FormatInfo
    {
        /// <summary>
        /// Kept only when it differs from the UI culture current at construction, so the second
        /// lookup does not repeat the first.
        /// </summary>
        private CultureInfo _fallbackCulture = null;

        public static KinshipFormatInfo Default
        {
            get
            {
                return GetDefault<IKinship, RegexKinshipFormatInfo>();
            }
        }

        public KinshipFormatInfo(CultureInfo fallbackCulture)
        {
            if (null != fallbackCulture)
            {
                if (CultureInfo.CurrentUICulture.LCID != fallbackCulture.LCID)
                {
                    _fallbackCulture = fallbackCulture;
                }
            }
        }

        protected override string InnerFormat(string format, object arg, IFormatProvider formatProvider)
        {
            // A null argument formats as the "unrelated" text.
            if (arg == null)
                return Properties.Resources.KinshipUnrelated;

            if (arg is IKinship)
            {
                IKinship arg1 = (IKinship)arg;
                if (arg1.Ego == arg1.Other)
                {
                    // Self-kinship uses the "Kinship_I" resource, or an empty string when it is
                    // missing.
                    return GetResourceString("Kinship_I") ?? string.Empty;
                }
                // Any other kinship is reduced to its role string and formatted below.
                arg = ((IKinship)arg).Role;
            }

            if (arg is string)
            {
                string role = (string)arg;
                return FormatKinship(role);
            }

            return base.InnerFormat(format, arg, formatProvider);
        }

        protected abstract string FormatKinship(string s);

        /// <summary>
        /// Looks up from most to least specific. For "FB" it tries "Kinship_FB", then "Kinship_PB"
        /// with only the last letter kept gendered, then "Kinship_PG" with no letter gendered.
        /// </summary>
        protected bool TryGetTerm(string term, out string value)
        {
            string rawTerm = term;

            // Step 1: Try a direct literal lookup, even for invalid terms
            value = GetResourceString("Kinship_" + term);
            if (null != value)
            {
                return true;
            }

            // Step 2: Neutralize the gender of all but the last term character
            term = Ungenderize(rawTerm, rawTerm.Length - 1);
            value = GetResourceString("Kinship_" + term);
            if (null != value)
            {
                return true;
            }

            // Step 3: Neutralize the gender of every term character
            term = Ungenderize(rawTerm, rawTerm.Length);
            value = GetResourceString("Kinship_" + term);
            if (null != value)
            {
                return true;
            }

            value = null;
            return false;
        }

        protected string GetResourceString(string name)
        {
            string s = Properties.Resources.ResourceManager.GetString(name);
            // GetString without a culture uses the current UI culture; the fallback culture is
            // asked only when that returns null.
            if ((s == null) && (_fallbackCulture != null))
            {
                s = Properties.Resources.ResourceManager.GetString(name, _fallbackCulture);
            }
            return s;
        }

        protected string Ungenderize(string term, int numChars)
        {
            numChars = Math.Min(term.Length, numChars);
            
            // One-letter terms come back unchanged, so for them the three steps of TryGetTerm look
            // up the same key.
            if (term.Length <= 1)
            {
                return term;
            }

            StringBuilder result = new StringBuilder();
            // Only the first numChars letters are neutralised; the rest are appended unchanged
            // below.
            for (int i = 0; i < numChars; ++i)
            {
                switch (term[i])
                {
                    case 'F':
                    case 'M':
                        result.Append(KinshipRole.Parent);
                        break;
                    case 'D':
                    case 'S':
                        result.Append(KinshipRole.Child);
                        break;
                    case 'B':
                    case 'Z':
                        result.Append(KinshipRole.Sibling);
                        break;
                    case 'H':
                    case 'W':
                        result.Append(KinshipRole.Spouse);
                        break;
                    // Neutral and unknown letters pass through as they are.
                    default:
                        result.Append(term[i]);
                        break;
                }
            }
            if (numChars < term.Length)
            {
                result.Append(term.Substring(numChars));
            }
            return result.ToString();
        }
    }
}
