/*
 * Wraps a place authority index to turn free-text place strings into structured five-part place
 * names, look up places by code and run like-queries. The index, parser and initialization flag
 * are static, so every instance shares them and Initialize must succeed before the instance
 * methods return anything other than empty, null, 0 or false results. Parsing strips a trailing
 * level word such as "County" from each comma-separated part and parses the rest right to left.
 * The matching node chain is flattened into five slots, and each stripped word is then put back
 * where its slot allows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Augmentation.Authorities.PlaceAuthority;
using TaldaTor.Shared.Interfaces;
using System.Text.RegularExpressions;

namespace TaldaTor.Shared
{
    public class PlaceAuthority
    {
        private static PlaceAuthorityIndex _index = null;
        private static bool _initialized = false;
        /// <summary>
        /// Passed to LikeQuery by FindPlaces and FindPlacesWithFormatPlaceNameOptions; the instance
        /// LDSSupport property reads and writes this static value.
        /// </summary>
        private static bool _LDSSupport = true;
        private static PlaceParser _parser = null;
        private static string _homeCountry = "";

        private static readonly PlaceComparer _comparer = new PlaceComparer();
        private static readonly string[] s_uniqueModifiers;
        /// <summary>
        /// Row i lists the level words that AddModifiers may re-append to name part i. Row 0 is
        /// empty, so part 0 never gets a word back.
        /// </summary>
        private static readonly string[][] s_modifiers = new string[][] {
            new String[0],
            new String[] { "State", "Province", "Parish", "Par.", "Par", "District" },
            new String[] { "County", "Co.", "Co", "Shire", "Sh.", "Sh", "Parish", "Par.", "Par", "District",
                            "Community", "Hamlet" },
            new String[] { "Cty.", "Cty", "Township", "Twp.", "Twp", "Town", "Tn.", "Tn", "T.", "T", "Borough", "Boro.", "Boro", "Ward", "District",
                            "Community", "Hamlet", "Suburb" },
            new String[] { "Borough", "Boro.", "Boro", "Ward", "District", "Community", "Precinct", "Hamlet", "Suburb" }};
        /// <summary>
        /// Built once in the static constructor from the distinct words of every row, with dots
        /// escaped for the regex.
        /// </summary>
        private static readonly string s_modifierPattern;

        static PlaceAuthority()
        {
            s_uniqueModifiers = s_modifiers.SelectMany(m => m).Distinct()
                .Select(s => { return s.Replace(".", "\\."); }).ToArray();
            // Group 1 is the part before the last whitespace and group 2 is a trailing level word.
            // For example, "Cook County" gives "Cook" and "County". The match is case-sensitive,
            // and a part with no whitespace before the word, such as "County", is left alone.
            s_modifierPattern = String.Format("\\s*(.*)\\s+({0})$", String.Join("|", s_uniqueModifiers));
        }

        /// <summary>
        /// Checked against _homeCountry by CheckHomeCountry before each parse, so changing it after
        /// Initialize is picked up lazily.
        /// </summary>
        public static string HomeCountry = "";

        /// <summary>
        /// Strips level words without using the index. For example, the text "Cook County,
        /// Illinois" becomes "Cook, Illinois". Code and coordinates are carried over.
        /// </summary>
        public static IPlaceName RemoveModifiers(IPlaceName name)
        {
            // With no text, the structured parts are used instead. This requires name to be a
            // PlaceName with at least five parts, and the parts are normalized in place before the
            // new name is built.
            if (String.IsNullOrEmpty(name.Text))
            {
                string[] modifiers, subnames = ((PlaceName)name).Parts;
                NormalizeParts(subnames, out modifiers);
                return new PlaceName(subnames[0], subnames[1], subnames[2], subnames[3], subnames[4],
                    name.Code, name.Latitude, name.Longitude);
            }
            string[] normParts, mods;
            normParts = NormalizeParts(name.Text, out mods);
            return new PlaceName(String.Join(", ", normParts), name.Code, name.Latitude, name.Longitude);
        }

        public bool LDSSupport
        {
            get { return _LDSSupport; }
            set { _LDSSupport = value; }
        }

        public bool Initialized
        {
            get { return _initialized; }
        }

        /// <summary>
        /// Any exception leaves the class uninitialized with no index or parser, so later calls
        /// fall back to their empty results instead of throwing.
        /// </summary>
        public static void Initialize(string placeFile)
        {
            try
            {
                _index = new PlaceAuthorityIndex(placeFile, "PLACE_INDEX_KEY");
                _parser = _index.CreateParser();
                _parser.Synchronized = true;
                _parser.PreferCities = false;
                _initialized = true;
                // _homeCountry is recorded only when parsing HomeCountry yields at least one
                // result. CheckHomeCountry therefore retries an unparseable value.
                if (!String.IsNullOrEmpty(HomeCountry))
                {
                    foreach (var p in _index.ParseRightToLeft(HomeCountry, _parser))
                    {
                        _homeCountry = HomeCountry;
                        break;
                    }
                }
                else
                {
                    _homeCountry = HomeCountry;
                    // This parse result is discarded.
                    _index.ParseRightToLeft("USA", _parser);
                }
            }
            catch (Exception)
            {
                _index = null;
                _parser = null;
                _initialized = false;
            }
        }

        /// <summary>
        /// Returns null when there is no index or the code is unknown; otherwise it returns the
        /// node flattened into five name slots.
        /// </summary>
        public IPlace GetPlace(int code)
        {
            IPlace returnPlace = null;
            if (_index != null)
            {
                var place = _index.GetPlace(code);
                if (place != null)
                {
                    returnPlace = FlattenHierarchy(place);
                }
            }
            return returnPlace;
        }

        public List<IPlace> FindMatches(string placeStr)
        {
            // Never empty, because InnerFindMatches falls back to an unparsed place.
            return InnerFindMatches(placeStr).ToList<IPlace>();
        }

        public IPlace FindMatch(string placeStr)
        {
            var places = InnerFindMatches(placeStr);
            // Prefers a candidate whose string form equals the input exactly. Since the list is
            // never empty, this never returns null.
            return places.FirstOrDefault(pl => pl.ToString() == placeStr) ?? places.FirstOrDefault();
        }

        /// <summary>
        /// Unlike TryParsePlace this does not check Initialized first. Without an index,
        /// InnerParsePlace returns null and the exception is thrown.
        /// </summary>
        public IPlace ParsePlace(string placeStr)
        {
            var place = InnerParsePlace(placeStr);
            if (place == null)
            {
                throw new PlaceParseException();
            }
            return place;
        }

        public bool TryParsePlace(string placeStr, out IPlace place)
        {
            place = null;
            if (!Initialized)
            {
                return false;
            }
            place = InnerParsePlace(placeStr);
            return place != null;
        }

        /// <summary>
        /// Splits on commas, trims each part, then strips level words. For example, "Cook County ,
        /// Illinois" gives parts ["Cook", "Illinois"] and modifiers ["County", null].
        /// </summary>
        private static string[] NormalizeParts(string placeStr, out string[] modifiers)
        {
            string[] parts = placeStr.Split(',').Select(s => s.Trim()).ToArray();
            NormalizeParts(parts, out modifiers);
            return parts;
        }

        /// <summary>
        /// The modifiers array has the same length as parts, with null wherever no level word was
        /// stripped. Null parts are skipped and stay null.
        /// </summary>
        private static void NormalizeParts(string[] parts, out string[] modifiers)
        {
            var foundModifiers = new string[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                int j = i;
                if (parts[i] != null)
                {
                    // The evaluator records the stripped word at this part's index and keeps only
                    // the text before it.
                    parts[i] = Regex.Replace(parts[i], s_modifierPattern, m =>
                    {
                        foundModifiers[j] = m.Groups[2].Value;
                        return m.Groups[1].Value;
                    });
                }
            }
            modifiers = foundModifiers;
        }

        /// <summary>
        /// For each result part, finds input parts that were stripped of a word and whose stripped
        /// text equals it. The word is appended only if s_modifiers allows it at that result
        /// position. With input parts ["Cook", "Illinois"] and modifiers ["County", null], a result
        /// part "Cook" at index 2 becomes "Cook County". The same word at index 0 would not be
        /// added. The updated parts are written back onto the name.
        /// </summary>
        private static void AddModifiers(IPlaceName name, string[] originalParts, string[] modifiers)
        {
            string[] parts = ((PlaceName)(name)).Parts;
            for (int i = 0; i < parts.Length; i++)
            {
                for (int j = 0; j < modifiers.Length; j++)
                {
                    if (modifiers[j] != null && parts[i] == originalParts[j])
                    {
                        if (s_modifiers[i].Contains(modifiers[j]))
                        {
                            parts[i] = parts[i] + " " + modifiers[j];
                        }
                    }
                }
            }
            ((PlaceName)name).Parts = parts;
        }

        /// <summary>
        /// Parses the normalized string, not the raw one, so level words do not hinder the index
        /// lookup.
        /// </summary>
        private List<Place> InnerFindMatches(string placeStr)
        {
            List<Place> places = new List<Place> { };
            CheckHomeCountry();
            string[] modifiers;
            string[] parts = NormalizeParts(placeStr, out modifiers);
            if (_index != null)
            {
                foreach (var placeNode in _index.ParseRightToLeft(String.Join(", ", parts), _parser))
                {
                    var place = FlattenHierarchy(placeNode);
                    AddModifiers(place.Name, parts, modifiers);
                    places.Add(place);
                }
            }
            // With no index or no parse result, the raw input is returned as an unstructured place
            // so callers always get a candidate.
            if (places.Count == 0)
            {
                places.Add(new Place { Name = new PlaceName(placeStr) });
            }
            return places;
        }

        /// <summary>
        /// Returns null unless the first parse result round-trips to the input.
        /// </summary>
        private Place InnerParsePlace(string placeStr)
        {
            CheckHomeCountry();
            string[] modifiers;
            string[] parts = NormalizeParts(placeStr, out modifiers);
            if (_index != null)
            {
                var place = _index.ParseRightToLeft(String.Join(", ", parts), _parser).FirstOrDefault();
                if (place != null)
                {
                    var result = FlattenHierarchy(place);
                    AddModifiers(result.Name, parts, modifiers);
                    // The comparison string is the input with only whitespace around commas
                    // normalized. Level words stay in it, which is why AddModifiers runs first.
                    var partsString = String.Join(", ", placeStr.Split(',').Select(s => s.Trim()).ToArray());
                    var nameString = result.Name.ToString();
                    var nameNoCountryString = result.Name.ToString("FN");
                    // A result is accepted if it matches either its full string form or its "FN"
                    // format.
                    if (partsString == nameString || partsString == nameNoCountryString)
                    {
                        return result;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Walks from the node up through every ancestor. LevelIndex values 3, 5, 7, 8 and 9 fill
        /// slots 0 to 4 in the order of PlaceName's first five constructor arguments, and other
        /// levels are ignored. If a level repeats in the chain, the higher ancestor's name wins.
        /// </summary>
        private Place FlattenHierarchy(Augmentation.Authorities.PlaceAuthority.Place place)
        {
            string[] subnames = new string[5];
            int? code = place.PlaceId;
            // Single.MinValue marks a missing coordinate and becomes null. The code always comes
            // from the starting node.
            float? latitude = float.MinValue == place.Latitude ? null : (float?)place.Latitude;
            float? longitude = float.MinValue == place.Longitude ? null : (float?)place.Longitude;
            PlaceName name;
            do
            {
                switch (place.LevelIndex)
                {
                    case 3:
                        subnames[0] = place.Name;
                        break;
                    case 5:
                        subnames[1] = place.Name;
                        break;
                    case 7:
                        subnames[2] = place.Name;
                        break;
                    case 8:
                        subnames[3] = place.Name;
                        break;
                    case 9:
                        subnames[4] = place.Name;
                        break;
                }
            } while ((place = place.Parent) != null);
            name = new PlaceName(subnames[0],
                subnames[1],
                subnames[2],
                subnames[3],
                subnames[4],
                code, latitude, longitude);
            return new Place { Name = name };
        }

        /// <summary>
        /// Does nothing before initialization. When HomeCountry is empty, _homeCountry is simply
        /// synced. Otherwise the index parses HomeCountry again only when it differs from the last
        /// value that parsed.
        /// </summary>
        private void CheckHomeCountry()
        {
            if (!Initialized) return;
            if (!String.IsNullOrEmpty(HomeCountry))
            {
                if (!HomeCountry.Equals(_homeCountry))
                {
                    foreach (var p in _index.ParseRightToLeft(HomeCountry, _parser))
                    {
                        _homeCountry = HomeCountry;
                        break;
                    }
                }
            }
            else
            {
                _homeCountry = HomeCountry;
            }
        }

        /// <summary>
        /// Counts occurrences of c. A null input throws from LINQ's Count.
        /// </summary>
        public static int CountChar(string input, char c)
        {
            return input.Count(t => c == t);
        }

        /// <summary>
        /// Returns the PlaceId of the nearest ancestor whose level has none of the Region, Division
        /// or ClusterName bits. It returns 0 when not initialized, when the code is unknown, or
        /// when every ancestor is skipped.
        /// </summary>
        public int GetParentId(int code)
        {
            if (!Initialized)
            {
                return 0;
            }
            var place = _index != null ? _index.GetPlace(code) : null;
            if (place != null)
            {
                var ignoreMask = PlaceLevel.Region | PlaceLevel.Division | PlaceLevel.ClusterName;
                while (place.Parent != null)
                {
                    if ((place.Parent.Level & ignoreMask) > 0)
                    {
                        place = place.Parent;
                    }
                    else
                    {
                        return place.Parent.PlaceId;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Looks placeString up under the given parent at state, county, city or UNT level and
        /// flattens every place in the matching node. When Initialized is true, Initialize has set
        /// _index, so no null check is needed here.
        /// </summary>
        public List<IPlace> FindPlacesWithinParent(string placeString, int parentId)
        {
            List<IPlace> places = new List<IPlace>();
            if (!Initialized)
            {
                return places;
            }
            CheckHomeCountry();
            var parent = _index.GetPlace(parentId);
            PlaceNode pn = null;
            var result = _index.TryGetValue(placeString, parent, PlaceLevel.State | PlaceLevel.County | PlaceLevel.City | PlaceLevel.UNT, out pn);
            if (result)
            {
                places.AddRange(from p in pn.Places select FlattenHierarchy(p));
            }
            return places;
        }

        /// <summary>
        /// Returns true whenever the place exists, even if both coordinates come back null because
        /// they hold the Single.MinValue marker.
        /// </summary>
        public bool GetCoordinates(int gpid, out float? latitude, out float? longitude)
        {
            // Codes below -1 are negated, so -42 looks up 42. Codes -1 and 0 are used unchanged.
            if (gpid < -1)
            {
                gpid = Math.Abs(gpid);
            }
            latitude = longitude = null;
            if (!Initialized)
            {
                return false;
            }
            var place = _index.GetPlace(gpid);
            if (place != null)
            {
                latitude = place.Latitude == Single.MinValue ? null : (float?)place.Latitude;
                longitude = place.Longitude == Single.MinValue ? null : (float?)place.Longitude;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs a like-query over all levels with a five-second limit. It returns null, not an
        /// empty list, when not initialized.
        /// </summary>
        public List<PlaceName> FindPlaces(string placeString)
        {
            if (!Initialized) { return null; }
            if (_index != null)
            {
                var level = PlaceLevel.AllLevels;
                var queryResult = _index.LikeQuery(placeString, null, level, 0, TimeSpan.FromSeconds(5), _LDSSupport);
                // _comparer is the nested PlaceComparer below, which hides the public
                // PlaceComparer inside this class. The sort is by name, ordinal and
                // case-insensitive, in place.
                queryResult.Sort(_comparer);
                var places = queryResult.ConvertAll<PlaceName>(pl => GetPlaceName(pl, level));
                return places;
            }
            return null;
        }

        /// <summary>
        /// Runs the same query as FindPlaces, but each name keeps only the ancestors in placeLevel.
        /// Level names are appended to the county, city and UNT parts selected by
        /// appendPlaceLevelMask.
        /// </summary>
        public List<PlaceName> FindPlacesWithFormatPlaceNameOptions(string placeString, PlaceLevel placeLevel, PlaceLevel appendPlaceLevelMask)
        {
            if (!Initialized) { return null; }
            if (_index != null)
            {
                var level = PlaceLevel.AllLevels;
                var queryResult = _index.LikeQuery(placeString, null, level, 0, TimeSpan.FromSeconds(5), _LDSSupport);
                queryResult.Sort(_comparer);
                var places = queryResult.ConvertAll<PlaceName>(pl => GetPlaceName(pl, placeLevel, appendPlaceLevelMask));
                return places;
            }
            return null;
        }

        /// <summary>
        /// Walks from the place up through its ancestors and fills one named slot per matching
        /// level. A later ancestor at the same level overwrites an earlier one.
        /// </summary>
        private PlaceName GetPlaceName(Augmentation.Authorities.PlaceAuthority.Place place, PlaceLevel level, PlaceLevel appendLevelNameMask = PlaceLevel.None)
        {
            // A LevelIndex of 2 yields an empty name.
            if (!Initialized || place.LevelIndex == 2)
            {
                return new PlaceName("");
            }
            string country = null;
            string state = null;
            string county = null;
            string city = null;
            string township = null;
            float? latitude = place.Latitude == Single.MinValue ? null : (float?)place.Latitude;
            float? longitude = place.Longitude == Single.MinValue ? null : (float?)place.Longitude;
            // A PlaceId of -1 becomes a null code.
            int? code = place.PlaceId == -1 ? (int?)null : place.PlaceId;
            do
            {
                if (!place.IsLevel(level))
                {
                    // In a do-while, continue jumps to the loop condition, so the walk still moves
                    // on to the parent.
                    continue;
                }
                switch (place.Level)
                {
                    // A level with both Country and State bits set fills no slot.
                    case PlaceLevel.Country | PlaceLevel.State:
                        break;
                    case PlaceLevel.Country:
                        country = place.Name;
                        break;
                    case PlaceLevel.State:
                        state = place.Name;
                        break;
                    case PlaceLevel.County:
                        // With the County bit in the mask, "Cook" becomes "Cook" plus a space and
                        // the localized county level name.
                        if ((appendLevelNameMask & PlaceLevel.County) != 0)
                        {
                            county = String.Format("{0} {1}", place.Name, TaldaTor.Shared.Data.Properties.Resources.PlaceLevelNameCounty);
                        }
                        else
                        {
                            county = place.Name;
                        }
                        break;
                    case PlaceLevel.City:
                        if ((appendLevelNameMask & PlaceLevel.City) != 0)
                        {
                            city = String.Format("{0} {1}", place.Name, TaldaTor.Shared.Data.Properties.Resources.PlaceLevelNameCity);
                        }
                        else
                        {
                            city = place.Name;
                        }
                        break;
                    case PlaceLevel.UNT:
                        if ((appendLevelNameMask & PlaceLevel.UNT) != 0)
                        {
                            township = String.Format("{0} {1}", place.Name, TaldaTor.Shared.Data.Properties.Resources.PlaceLevelNameTownship);
                        }
                        else
                        {
                            township = place.Name;
                        }
                        break;
                }
            } while ((place = place.Parent) != null);
            return new PlaceName(country, state, county, city, township, code, latitude, longitude);
        }

        /// <summary>
        /// Orders raw index places by Name with ordinal case-insensitive comparison, for the result
        /// sorting in FindPlaces.
        /// </summary>
        private class PlaceComparer : IComparer<Augmentation.Authorities.PlaceAuthority.Place>
        {
            int IComparer<Augmentation.Authorities.PlaceAuthority.Place>.Compare(Augmentation.Authorities.PlaceAuthority.Place x, Augmentation.Authorities.PlaceAuthority.Place y)
            {
                return StringComparer.OrdinalIgnoreCase.Compare(x.Name, y.Name);
            }
        }
    }
}
