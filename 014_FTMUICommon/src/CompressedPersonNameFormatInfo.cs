/*
 * Shortens a person's name in the "G" and "LFM" layouts until its rendered width in a given font
 * falls below a pixel limit, and hands any other layout to the base name formatter. InnerFormat
 * chooses the layout from the instance's stored format, not the format argument. It then passes
 * FormatCompressed the name, either as given or taken from a person. FormatCompressed measures the
 * full name with TextRenderer and shortens it pass by pass, re-measuring after each pass: first
 * the given names, then the suffix is dropped, then the family name is cut.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    public class CompressedPersonNameFormatInfo : PersonNameFormatInfo
    {
        private readonly Font _font;
        private readonly int _maxWidth;
        /// <summary>
        /// Null after the two-argument constructor; InnerFormat then sets it to "G" for this call
        /// and every later call.
        /// </summary>
        private string _format;


        public CompressedPersonNameFormatInfo(Font font, int maxWidth)
        {
            _font = font;
            _maxWidth = maxWidth;
        }

        public CompressedPersonNameFormatInfo(Font font, int maxWidth, string format)
        {
            _font = font;
            _maxWidth = maxWidth;
            _format = format;
        }

        /// <summary>
        /// Supplies no cache key, since the output depends on this instance's font and width as
        /// well as on the argument.
        /// </summary>
        protected override string GetCacheKey(object obj)
        {
            return null;
        }


        protected override string InnerFormat(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg == null)
            {
                throw new ArgumentNullException("arg");
            }

            if (_format == null)
            {
                _format = "G";
            }

            
            var ret = String.Empty;
            // Switches on the stored format; the format argument only reaches the base formatter.
            switch (_format)
            {
                case "G": case "LFM":
                    ret = FormatCompressed(arg as IPersonName ?? (arg as IPerson)?.Name, formatProvider);
                    break;
                default:
                    ret = base.InnerFormat(format, arg, formatProvider);
                    break;
            }
            return ret;
        }

        private string FormatCompressed(IPersonName name, IFormatProvider formatProvider)
        {
            string stringOutput = name.ToString(_format);

            var firstNameArray = (name.GivenName ?? string.Empty);
            var familyName = (name.FamilyName ?? String.Empty);
            var suffixArray = (name.NameSuffix ?? String.Empty);

            int lastPeriod = 0;
            var prefix = stringOutput;
            var lastName = familyName;


            var size = TextRenderer.MeasureText(stringOutput, _font);

            // When invalid string width is 0, suppress these 
            if (_maxWidth <= 0)
            {
                return String.Empty;
            }

            // Caps the loop at 100 passes, so a name that can no longer shrink still stops once
            // the count runs out.
            int count = 0;
            // first name should be truncated at a space
            while (size.Width >= _maxWidth && count++ < 100)
            {

                firstNameArray = firstNameArray.Trim();
                lastPeriod = firstNameArray.LastIndexOf(" ");
                lastPeriod = lastPeriod + 1;

                // For "John Paul" the last space is at 4, so lastPeriod is 5, and 8 > 5 means
                // Remove(6) gives "John P". The next pass uses Remove(5) to leave "John ", which
                // is trimmed to "John"; then Remove(1) keeps "J".
                if (lastPeriod > 1)
                {
                    if (firstNameArray.Length - 1 > lastPeriod)
                    {
                        firstNameArray = firstNameArray.Remove(lastPeriod + 1);
                    }
                    else
                    {
                        firstNameArray = firstNameArray.Remove(lastPeriod);
                    }
                }
                else if (firstNameArray.Length > 1)
                {
                    firstNameArray = firstNameArray.Remove(1);
                }
                    //if there is a name suffix remove it
                //surname might be long
                else if (suffixArray.Length > 0)
                {
                    suffixArray = "";
                }
                else if (0 < lastName.Length)
                {
                    // Once the given names are one letter and the suffix is gone, each pass cuts
                    // the family name's last character.
                    lastName = lastName.Remove(lastName.Length - 1);
                }
                

                // "LFM" puts the family name first, followed by a comma; any other format puts it
                // after the given names.
                if (_format == "LFM")
                {
                    prefix = string.Format("{0}, {1} {2}", lastName, firstNameArray, suffixArray).Trim();
                    stringOutput = string.Format("{0}, {1} {2}", familyName, firstNameArray, suffixArray).Trim();
                }
                else
                {
                    prefix = string.Format("{0} {1} {2}", firstNameArray, lastName, suffixArray).Trim();
                    stringOutput = string.Format("{0} {1} {2}", firstNameArray, familyName, suffixArray).Trim();
                }
                // always add this result (compacted or not) to the string to display
                prefix = CollapseWhitespace(prefix);
                stringOutput = CollapseWhitespace(stringOutput);
                // Only the shortened form is measured, so the loop tests exactly the text that is
                // returned.
                size = TextRenderer.MeasureText(prefix, _font);
            }
            return prefix;
        }
    }
}
