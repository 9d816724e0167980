/*
 * Renders a fact as a biography sentence. An FP1 to FP6 marker in the format is replaced by a
 * sentence format looked up from the fact's pattern, date and place. A date-modifier word is
 * inserted before the date token, and the fact then formats itself. Other formats and non-fact
 * arguments go to the base FormatInfo.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared {
    public sealed class BioSentenceFormatInfo : FormatInfo {
        /// <summary>
        /// The settings below, and those made through PlaceFormat, are applied to the objects Clone
        /// returns, not to the Default formatters. The fact formatter is then wired to this date
        /// formatter.
        /// </summary>
        public BioSentenceFormatInfo() {
            factFormatter = FactFormatInfo.Default.Clone() as FactFormatInfo;
            dateFormatter = DateFormatInfo.Default.Clone() as DateFormatInfo;

            // FormatDateModifier writes the modifier words itself, so the date formatter leaves
            // them out.
            dateFormatter.SuppressModifier = true;
            factFormatter.DateFormatter = dateFormatter;
        }

        #region Properties

        public string PlaceFormat {
            get { return factFormatter.PlaceFormat; }
            set { factFormatter.PlaceFormat = value; }
        }

        public bool FormatPrivateFacts {
            get { return formatPrivateFacts; }
            set { formatPrivateFacts = value; }
        }

        #endregion

        protected override string InnerFormat(string format, object arg, IFormatProvider formatProvider) {
            string result;

            IFact fact = arg as IFact;

            if (fact != null) {
                // Locate the fact pattern marker and make a substitution for the fact format/

                string factPattern = LocateFactPattern(format);

                if (!string.IsNullOrEmpty(factPattern)) {
                    string factFormat = BioSentenceFormatLookupTable.LookupFormat(factPattern, fact.Date, fact.Place, fact);
                    factFormat = FormatDateModifier(factFormat, fact);

                    // Because && binds tighter than ||, the looked-up format is used when the fact
                    // is not private or when FormatPrivateFacts is set. Otherwise the marker
                    // becomes the localized Private word in parentheses.
                    format = fact.IsPrivate && formatPrivateFacts || (!fact.IsPrivate) ? 
                        format.Replace(factPattern, factFormat) : 
                        format.Replace(factPattern, "(" + GlobalStrings.Private +")");

                    // Name facts get a fresh PersonNameFactFormatInfo; all others use
                    // factFormatter and its PlaceFormat.
                    result = ((IFormattable)fact).ToString(format,
                                (fact.Type.ID == FactTypeID.Name ? (IFormatProvider)(new PersonNameFactFormatInfo()) : (IFormatProvider)factFormatter));

                } else {
                    result = base.InnerFormat(format, arg, formatProvider);
                }

            } else {
                result = base.InnerFormat(format, arg, formatProvider);
            }

            return result;
        }

        /// <summary>
        /// Returns the first marker, so 'x FP3 y FP5' yields FP3. When nothing matches it returns
        /// the empty string, since a failed Match has no captures in group 0.
        /// </summary>
        private static string LocateFactPattern(string formatString) {
            string result = string.Empty;
            Match m = factPatternRegex.Match(formatString);

            if (m.Groups.Count > 0 && m.Groups[0].Captures.Count > 0) {
                result = m.Groups[0].Captures[0].Value;
            }

            return result;
        }

        /// <summary>
        /// Inserts words before the first 'd' in the looked-up format, which is taken as the date
        /// token. With no date or no 'd', the format is returned unchanged.
        /// </summary>
        private static string FormatDateModifier(string formatString, IFact fact) {
            string result = formatString;

            if (fact.Date != null) {
                int index = result.IndexOf("d");

                if (index != -1) {

                    if (fact.Date is IRange<IDate>) {
                        result = result.Insert(index, PersonFormatUtilities.BioSentences.Between + " ");
                    } else {

                        // The lowercased Date word goes two characters past the 'd', after the
                        // token and its space: 'd p' (index 0, length 3) becomes 'd ' + word + '
                        // p'. A trailing 'd' makes index + 2 exceed the length, so the word is
                        // appended instead. Because it lands after the 'd', index stays valid for
                        // the switch below.
                        if (fact.Date is KeywordDate &&
                            ((KeywordDate)fact.Date).Keyword == DateKeyword.Date && index != -1) {
                            if (index + 2 > result.Length) {
                                result = result + " " + GlobalStrings.Date.ToLower(CultureInfo.InvariantCulture) + " ";
                            } else if (index + 2 <= result.Length) {
                                result = result.Insert(index + 2, GlobalStrings.Date.ToLower(CultureInfo.InvariantCulture) + " ");
                            }
                        }

                        // Each modifier group maps to one word placed directly before the 'd';
                        // modifiers not listed fall back to On.
                        switch ((int)fact.Date.Modifier) {
                            case (int)DateModifier.On:
                                result = result.Insert(index, PersonFormatUtilities.BioSentences.On + " ");
                                break;
                            case (int)DateModifier.About:
                            case (int)DateModifier.AboutAfter:
                            case (int)DateModifier.AboutBefore:
                            case (int)DateModifier.AboutBetween:
                                result = result.Insert(index, PersonFormatUtilities.BioSentences.About + " ");
                                break;
                            case (int)DateModifier.After:
                            case (int)DateModifier.RoundedAfter:
                            case (int)DateModifier.RoundedBetweenAfter:
                            case (int)DateModifier.RoundedBetweenHalfAfter:
                                result = result.Insert(index, PersonFormatUtilities.BioSentences.After + " ");
                                break;
                            case (int)DateModifier.Before:
                            case (int)DateModifier.RoundedBefore:
                            case (int)DateModifier.RoundedBetweenBefore:
                            case (int)DateModifier.RoundedBetweenHalfBefore:
                                result = result.Insert(index, PersonFormatUtilities.BioSentences.Before + " ");
                                break;
                            case (int)DateModifier.RoundedBetween:
                            case (int)DateModifier.RoundedFormerlyBetween:
                                result = result.Insert(index, PersonFormatUtilities.BioSentences.In + " ");
                                break;
                            case (int)DateModifier.RoundedFormerlyDeduced:
                            case (int)DateModifier.RoundedFormerlyCalculated:
                                result = result.Insert(index, PersonFormatUtilities.BioSentences.In + " ");
                                break;
                            default:
                                result = result.Insert(index, PersonFormatUtilities.BioSentences.On + " ");
                                break;
                        }
                    }
                }
            }

            return result;
        }

        #region Members

        private readonly FactFormatInfo factFormatter;
        private readonly DateFormatInfo dateFormatter;
        private bool formatPrivateFacts;

        private static readonly Regex factPatternRegex = new Regex(@"FP[1-6]", RegexOptions.Compiled);

        #endregion
    }
}
