using System.Collections.Generic;

using TaldaTor.Shared.Interfaces;

namespace FTM.Shared
{
    /// <summary>
    /// Table for looking up fact pattern formats
    /// </summary>
    public static class BioSentenceFormatLookupTable
    {
        /// <summary>
        /// Pattern names are matched ordinally and case-sensitively against the factPattern
        /// argument. Any other name gives an empty format.
        /// </summary>
        private const string factPatternOne = "FP1";
        private const string factPatternTwo = "FP2";
        private const string factPatternThree = "FP3";
        private const string factPatternFour = "FP4";
        private const string factPatternFive = "FP5";
        private const string factPatternSix = "FP6";
        /// <summary>
        /// The outer key is the pattern name. The inner table maps the presence code from Encode to
        /// a template.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> lookupTable;

        static BioSentenceFormatLookupTable()
        {
            // initialize the table
            lookupTable = new Dictionary<string, Dictionary<string, string>>(6);
            InitTable();
        }

        /// <summary>
        /// Initialize the lookup table
        /// </summary>
        private static void InitTable()
        {
            //Fact pattern one.
            Dictionary<string, string> combinationLookup = new Dictionary<string, string>(7);

            // key - encoded facts: "D" = date, "P" = place
            // value - corresponding fact pattern
            combinationLookup.Add("D", "d");
            // Keys list their letters in the fixed order D, P, T that Encode produces, so a key
            // such as "PD" would never match. There is no entry for the empty code, so a fact with
            // no date, place or text gets an empty format.
            combinationLookup.Add("DP", "d " + GlobalStrings.In + " p");
            combinationLookup.Add("DPT", "d " + GlobalStrings.In + " p (t)");
            combinationLookup.Add("DT", "d (t)");
            combinationLookup.Add("P", GlobalStrings.In + " p");
            combinationLookup.Add("PT", GlobalStrings.In + " p (t)");
            combinationLookup.Add("T", "t");
            lookupTable.Add(factPatternOne, combinationLookup);

            // Fact pattern two.
            combinationLookup = new Dictionary<string, string>(7);

            // key - encoded facts: "D" = date, "P" = place
            // value - corresponding fact pattern
            combinationLookup.Add("D", "d");
            combinationLookup.Add("DP", "d " + GlobalStrings.In + " p");
            // This pattern puts the text first and without parentheses.
            combinationLookup.Add("DPT", "t d " + GlobalStrings.In + " p");
            combinationLookup.Add("DT", "t d");
            combinationLookup.Add("P", GlobalStrings.In + " p");
            combinationLookup.Add("PT", "t " + GlobalStrings.In + " p");
            combinationLookup.Add("T", "t");
            lookupTable.Add(factPatternTwo, combinationLookup);

            // Fact pattern three.
            combinationLookup = new Dictionary<string, string>(7);

            // key - encoded facts: "D" = date, "P" = place
            // value - corresponding fact pattern
            combinationLookup.Add("D", "d");
            // Patterns three and four put the place before the date.
            combinationLookup.Add("DP", GlobalStrings.In + " p d");
            combinationLookup.Add("DPT", GlobalStrings.In + " p d (t)");
            combinationLookup.Add("DT", "d (t)");
            combinationLookup.Add("P", GlobalStrings.In + " p");
            combinationLookup.Add("PT", GlobalStrings.In + " p (t)");
            combinationLookup.Add("T", "t");
            lookupTable.Add(factPatternThree, combinationLookup);

            // Fact pattern four.
            combinationLookup = new Dictionary<string, string>(7);

            // key - encoded facts: "D" = date, "P" = place
            // value - corresponding fact pattern
            combinationLookup.Add("D", "d");
            combinationLookup.Add("DP", GlobalStrings.In + " p d");
            combinationLookup.Add("DPT", "t " + GlobalStrings.In + " p d");
            combinationLookup.Add("DT", "t d");
            combinationLookup.Add("P", GlobalStrings.In + " p");
            combinationLookup.Add("PT", "t " + GlobalStrings.In + " p");
            combinationLookup.Add("T", "t");
            lookupTable.Add(factPatternFour, combinationLookup);

            // Fact pattern five.
            combinationLookup = new Dictionary<string, string>(7);

            // key - encoded facts: "D" = date, "P" = place
            // value - corresponding fact pattern
            combinationLookup.Add("D", "d");
            // Pattern five uses From before the place, and pattern six uses To, where the others
            // use In.
            combinationLookup.Add("DP", GlobalStrings.From + " p d");
            combinationLookup.Add("DPT", GlobalStrings.From + " p d (t)");
            combinationLookup.Add("DT", "d (t)");
            combinationLookup.Add("P", GlobalStrings.From + " p");
            combinationLookup.Add("PT", GlobalStrings.From + " p (t)");
            combinationLookup.Add("T", "t");
            lookupTable.Add(factPatternFive, combinationLookup);

            // Fact pattern six.
            combinationLookup = new Dictionary<string, string>(7);

            // key - encoded facts: "D" = date, "P" = place
            // value - corresponding fact pattern
            combinationLookup.Add("D", "d");
            combinationLookup.Add("DP", GlobalStrings.To + " p d");
            combinationLookup.Add("DPT", GlobalStrings.To + " p d (t)");
            combinationLookup.Add("DT", "d (t)");
            combinationLookup.Add("P", GlobalStrings.To + " p");
            combinationLookup.Add("PT", GlobalStrings.To + " p (t)");
            combinationLookup.Add("T", "t");
            lookupTable.Add(factPatternSix, combinationLookup);
        }

        /// <summary>
        /// Looks up a format for one of six fact patterns
        /// </summary>
        /// <param name="factPattern">the fact pattern</param>
        /// <param name="date">a date</param>
        /// <param name="place">a place</param>
        /// <param name="txt">text</param>
        /// <returns>
        /// a format string, where:
        /// d = date
        /// p = place
        /// (t) = text in parenthesis
        /// t = text not in parenthesis
        /// </returns>
        public static string LookupFormat(string factPattern
            , IDate date
            , IPlace place
            , IText txt)
        {
            string result = string.Empty;
            // An unknown pattern name returns the empty string, never null.
            if (lookupTable.ContainsKey(factPattern))
            {
                Dictionary<string, string> combinationLookup = lookupTable[factPattern];
                // Text counts as present only when it is non-null and non-empty. A date or place
                // counts as present whenever the object is non-null, even if it holds no value.
                // For example, a date, no place and empty text encode as "D", which gives the
                // template "d".
                string Encounter_Text = (txt == null) ? null : txt.Text;
                string key = Encode(date, place, Encounter_Text);
                if (combinationLookup.ContainsKey(key))
                {
                    result = combinationLookup[key];
                }
            }

            return result;
        }

        /// <summary>
        /// Encodes fact data, indidicating which of date,place,text is NOT null
        /// </summary>
        /// <param name="date">a date</param>
        /// <param name="place">a place</param>
        /// <param name="txt">text</param>
        /// <returns>
        /// "D" if "date" is NOT null, 
        /// "P" if "place" is NOT null, "T" if 
        /// "text" is not null and not Empty
        /// </returns>
        private static string Encode(IDate date
            , IPlace place
            , string txt)
        {
            // The letter order here must match the keys written in InitTable.
            return (string.Empty +
                    (date == null ? string.Empty : "D") +
                    (place == null ? string.Empty : "P") +
                    ((string.IsNullOrEmpty(txt)) ? string.Empty : "T"));
        }
    }
}
