/*
 * Converts place names to and from a single slash-separated string. DecodePlaceName tries three
 * patterns in order and builds a PlaceName from the first one that matches. The result is either a
 * structured name with a country and four geo levels or a free-text name, each with an optional
 * code, latitude and longitude. EncodePlaceName writes the structured eight-field layout when Text
 * is empty and the text layout otherwise, matching what the first two patterns read.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public static class PlaceNameExtensions
    {
        /// <summary>
        /// Order matters. The eight-field pattern is tried first, then text with code and
        /// coordinates, and the last pattern accepts any non-empty string as plain text, so only an
        /// empty string decodes to null. Example: /Oldtown|12/1.5/-2 gives text Oldtown, code 12,
        /// lat 1.5, lon -2.
        /// </summary>
        private static readonly Regex[] s_parsers = new Regex[]
            {
                //[from new to old]
                new Regex(@"^/(?<geo4>.*)/(?<geo3>.*)/(?<geo2>.*)/(?<geo1>.*)/(?<country>.*)/(?<code>\-?\d*)/(?<lat>[\d\-\.E]*)/(?<lon>[\d\-\.E]*)$", RegexOptions.Compiled),
                new Regex(@"^/(?<text>.*)\|(?<code>\-?\d*)/(?<lat>[\d\-\.E]*)/(?<lon>[\d\-\.E]*)$", RegexOptions.Compiled),
                new Regex(@"^/?(?<text>.+)$", RegexOptions.Compiled),
            };

        public static PlaceName DecodePlaceName(this string s)
        {
            #region Coordinates

            float? lat = null, lon = null;
            int? code = null;

            #endregion Coordinates

            #region Name

            string text = null, country = null, geo1 = null, geo2 = null, geo3 = null, geo4 = null;

            #endregion Name

            #region Parse content

            for (int i = 0; i < s_parsers.Length; i++)
            {
                // Newlines become ", " because . does not match a newline, and multi-line input
                // would otherwise fail every pattern.
                var match = s_parsers[i].Match(s.Replace("\n", ", "));
                if (match.Success)
                {
                    // A group name that is absent from the matched pattern yields a failed group
                    // with an empty Value rather than null. The emptiness test is what skips such
                    // groups, and empty fields stay null.
                    if (match.Groups["code"] != null && !string.IsNullOrEmpty(match.Groups["code"].Value))
                    {
                        code = int.Parse(match.Groups["code"].Value);
                    }
                    if (match.Groups["lat"] != null && !string.IsNullOrEmpty(match.Groups["lat"].Value))
                    {
                        // Invariant culture makes the decimal separator a dot whatever the current
                        // culture, matching how EncodePlaceName writes coordinates.
                        lat = float.Parse(match.Groups["lat"].Value, CultureInfo.InvariantCulture);
                    }
                    if (match.Groups["lon"] != null && !string.IsNullOrEmpty(match.Groups["lon"].Value))
                    {
                        lon = float.Parse(match.Groups["lon"].Value, CultureInfo.InvariantCulture);
                    }
                    if (match.Groups["country"] != null && !string.IsNullOrEmpty(match.Groups["country"].Value))
                    {
                        country = match.Groups["country"].Value;
                    }
                    if (match.Groups["geo1"] != null && !string.IsNullOrEmpty(match.Groups["geo1"].Value))
                    {
                        geo1 = match.Groups["geo1"].Value;
                    }
                    if (match.Groups["geo2"] != null && !string.IsNullOrEmpty(match.Groups["geo2"].Value))
                    {
                        geo2 = match.Groups["geo2"].Value;
                    }
                    if (match.Groups["geo3"] != null && !string.IsNullOrEmpty(match.Groups["geo3"].Value))
                    {
                        geo3 = match.Groups["geo3"].Value;
                    }
                    if (match.Groups["geo4"] != null && !string.IsNullOrEmpty(match.Groups["geo4"].Value))
                    {
                        geo4 = match.Groups["geo4"].Value;
                    }
                    if (match.Groups["text"] != null && !string.IsNullOrEmpty(match.Groups["text"].Value))
                    {
                        text = match.Groups["text"].Value;
                    }
                    // The first pattern has no text group, so its matches always build the
                    // structured name; the other two patterns build the text form.
                    if (string.IsNullOrEmpty(text))
                    {
                        return new PlaceName(country, geo1, geo2, geo3, geo4, code, lat, lon);
                    }
                    else
                    {
                        return new PlaceName(text, code, lat, lon);
                    }
                }
            }

            #endregion Parse content

            return null;
        }
        public static string EncodePlaceName(this PlaceName pn)
        {
            // The cast selects the IPlaceName overload. Passing pn unchanged would resolve to this
            // same method and recurse without end.
            return EncodePlaceName((IPlaceName)pn);
        }
        public static string EncodePlaceName(this IPlaceName pn)
        {
            string s = null;
            if(string.IsNullOrEmpty(pn.Text))
            {
                // Fields run from Geo4 down to Country, the same order the first decode pattern
                // reads. A missing code or coordinate leaves its slot empty, e.g. /A/B/C/D/E///.
                s = string.Format(@"/{0}/{1}/{2}/{3}/{4}/{5}/{6}/{7}",
                    pn.Geo4, pn.Geo3, pn.Geo2, pn.Geo1, pn.Country,
                    !pn.Code.HasValue ? string.Empty : pn.Code.ToString(),
                    !pn.Latitude.HasValue ? string.Empty : ((float)pn.Latitude.Value).ToString(CultureInfo.InvariantCulture),
                    !pn.Longitude.HasValue ? string.Empty : ((float)pn.Longitude.Value).ToString(CultureInfo.InvariantCulture));

            }
            else
            {
                // The pipe separates the free text from the code so that the second decode pattern
                // can split them back apart.
                s = string.Format(@"/{0}|{1}/{2}/{3}",
                    pn.Text, !pn.Code.HasValue ? string.Empty : pn.Code.ToString(),
                    !pn.Latitude.HasValue ? string.Empty : ((float)pn.Latitude.Value).ToString(CultureInfo.InvariantCulture),
                    !pn.Longitude.HasValue ? string.Empty : ((float)pn.Longitude.Value).ToString(CultureInfo.InvariantCulture));

            }
            return s;
        }
    }
}
