using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Names a kinship role string such as "FBS" (father's brother's son). The whole role is looked
    /// up first; otherwise it is cut into steps (a run of one relation letter, or one letter) and
    /// each step is named, joined as "a's b's c".
    /// </summary>
    public class RegexKinshipFormatInfo : KinshipFormatInfo
    {
        private static readonly Regex s_steps = new Regex(@"(.)\1*", RegexOptions.Compiled);

        public RegexKinshipFormatInfo()
            : this(null)
        {
        }

        public RegexKinshipFormatInfo(CultureInfo fallbackCulture)
            : base(fallbackCulture)
        {
        }

        protected override string FormatKinship(string s)
        {
            if (string.IsNullOrEmpty(s))
                return Properties.Resources.KinshipUnrelated;

            string value;
            if (TryGetTerm(s, out value))
                return value;

            List<string> words = new List<string>();
            foreach (Match step in s_steps.Matches(s))
            {
                if (TryGetTerm(step.Value, out value))
                {
                    words.Add(value);
                    continue;
                }
                foreach (char c in step.Value)
                    words.Add(TryGetTerm(c.ToString(), out value) ? value : c.ToString());
            }
            return string.Join("'s ", words);
        }
    }
}
