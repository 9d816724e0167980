/*
 * Extension methods that work over lists of person-model attributes, events and place components.
 * Attribute lists are ordered by Prioritize, read through Best, and folded by MergeDuplicates or
 * inspected by CheckForDuplicates, all using each type's own Equals. A normalized place is a flat
 * list of PlaceComponent entries, each tagged with a level (city, county, state or country) and a
 * representation (Full name or GPID). Set, SetGpid and SetGpidHierarchy rebuild that list from
 * scratch, and the level getters read back the first matching entry. The event helpers group
 * specific event types under Birth, Death or Marriage so callers can gather related events
 * together.
 */
namespace Fenbera.PersonModel
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Extension methods for PersonModel attributes and places
    /// </summary>
    public static class AttributeExtensions
    {
        /// <summary>
        /// Number of comma-separated fields SetGpidHierarchy requires. The four constants below are
        /// zero-based positions within that split, so a string with any other field count yields an
        /// empty place.
        /// </summary>
        private const int GpidHierarchyLength = 10;
        private const int GpidHierarchyCity = 8;
        private const int GpidHierarchyCounty = 7;
        private const int GpidHierarchyState = 5;
        private const int GpidHierarchyCountry = 3;

        /// <summary>
        /// Returns the first item is the given set as the "best" item
        /// </summary>
        /// <typeparam name="T">Any of the IIdentifiedAsset derived types</typeparam>
        /// <param name="set">The set attributes to pick a best one from</param>
        /// <returns>The "best" item in the set, in this instance there is no indication for choosing this.</returns>
        public static T Best<T>(this List<T> set) where T : AttributeBase
        {
            // Returns null for an empty list. Once Prioritize has run, this is the entry with the
            // smallest Priority.
            return set.FirstOrDefault();
        }

        /// <summary>
        /// Returns a dictionary of which items/dupes contain the same information for a given set.
        /// </summary>
        /// <typeparam name="T">IIdentifiedAsset derived types</typeparam>
        /// <param name="set">The set of assets to test for duplicates against</param>
        /// <returns>A dictionary of the duplicates in the set, Key/Value is Duplicate Item/Best Item.</returns>
        public static Dictionary<T, T> CheckForDuplicates<T>(this List<T> set) where T : AttributeBase
        {
            // Each item is compared with every other item, so the cost grows with the square of
            // the list size.
            Dictionary<T, T> duplicateItems = new Dictionary<T, T>();

            foreach (T item in set)
            {
                // The reference comparison keeps an item from matching itself, while Equals
                // decides whether two items hold the same content. The first Equal item in list
                // order is the one taken.
                var dupItem = set.FirstOrDefault(i => (object)item != (object)i && item.Equals(i));

                if (dupItem != null)
                {
                    // Skips the mirror of a pair already recorded. Example: in [A, B] with A Equal
                    // to B, A finds B and A→B is added; B then finds A, sees that A already maps
                    // to B, and nothing is added, leaving {A: B}. The dictionary itself keys by
                    // T's Equals and GetHashCode, so Equal items count as the same key.
                    if (!duplicateItems.ContainsKey(dupItem) || (object)duplicateItems[dupItem] != (object)item)
                    {
                        duplicateItems.Add(item, dupItem);
                    }
                }
            }

            return duplicateItems;
        }

        /// <summary>
        /// Each level getter returns the Value of the first component with the wanted level and
        /// representation, or null when there is none. A place holding only GPIDs therefore returns
        /// null here.
        /// </summary>
        public static string City(this List<PlaceComponent> normalizedPlace)
        {
            var place = normalizedPlace.FirstOrDefault(pc => pc.RepresentationType == PlaceRepresentationType.Full && pc.LevelType == PlaceLevelType.City);
            return place == null ? null : place.Value;
        }

        /// <summary>
        /// Same lookup as City but for the GPID representation, so a place holding only a city name
        /// returns null.
        /// </summary>
        public static string CityGpid(this List<PlaceComponent> normalizedPlace)
        {
            var place = normalizedPlace.FirstOrDefault(pc => pc.RepresentationType == PlaceRepresentationType.GPID && pc.LevelType == PlaceLevelType.City);
            return place == null ? null : place.Value;
        }

        public static string Country(this List<PlaceComponent> normalizedPlace)
        {
            var place = normalizedPlace.FirstOrDefault(pc => pc.RepresentationType == PlaceRepresentationType.Full && pc.LevelType == PlaceLevelType.Country);
            return place == null ? null : place.Value;
        }

        public static string CountryGpid(this List<PlaceComponent> normalizedPlace)
        {
            var place = normalizedPlace.FirstOrDefault(pc => pc.RepresentationType == PlaceRepresentationType.GPID && pc.LevelType == PlaceLevelType.Country);
            return place == null ? null : place.Value;
        }

        public static string County(this List<PlaceComponent> normalizedPlace)
        {
            var place = normalizedPlace.FirstOrDefault(pc => pc.RepresentationType == PlaceRepresentationType.Full && pc.LevelType == PlaceLevelType.County);
            return place == null ? null : place.Value;
        }

        public static string CountyGpid(this List<PlaceComponent> normalizedPlace)
        {
            var place = normalizedPlace.FirstOrDefault(pc => pc.RepresentationType == PlaceRepresentationType.GPID && pc.LevelType == PlaceLevelType.County);
            return place == null ? null : place.Value;
        }

        /// <summary>
        /// Lazily yields every event whose type equals generalEventType, then in a second pass the
        /// related specific events. Exact matches therefore always come first and none is returned
        /// twice. For Death, [Burial, Death, Cremation] comes out as Death, Burial, Cremation. The
        /// list is read twice on demand, so changing it during enumeration throws.
        /// </summary>
        public static IEnumerable<Event> GetApproximateEvents(this List<Event> events, EventType generalEventType)
        {
            foreach (var @event in events.Where(@event => @event.Type == generalEventType))
            {
                yield return @event;
            }

            // Passing false excludes the exact general type already yielded above. For a specific
            // type such as Burial this pass yields nothing. For Unknown it yields every event
            // outside the three groups whose type is not Unknown itself.
            foreach (var @event in events.Where(@event => @event.Type.IsGeneralEventType(generalEventType, false)))
            {
                yield return @event;
            }
        }

        /// <summary>
        /// Collapses a specific type into its group. Christening maps to Birth; Burial, Cremation,
        /// Funeral and CauseOfDeath map to Death; engagement, marriage and dissolution types such
        /// as Divorce or Annulment map to Marriage. Every other type gives Unknown.
        /// </summary>
        public static EventType GetGeneralEventType(this EventType eventType)
        {
            switch (eventType)
            {
                case EventType.Birth:
                case EventType.Christening:
                    return EventType.Birth;

                case EventType.Burial:
                case EventType.CauseOfDeath:
                case EventType.Cremation:
                case EventType.Death:
                case EventType.Funeral:
                    return EventType.Death;

                case EventType.Annulment:
                case EventType.Divorce:
                case EventType.DivorceFiled:
                case EventType.Engagement:
                case EventType.Marriage:
                case EventType.MarriageBann:
                case EventType.MarriageContract:
                case EventType.MarriageLicense:
                case EventType.MarriageSettlement:
                case EventType.Separation:
                    return EventType.Marriage;
            }

            return EventType.Unknown;
        }

        /// <summary>
        /// Example: Cremation tested against Death is true either way. Death tested against Death
        /// is true with the default but false when includeGeneralEventType is false, which is how
        /// GetApproximateEvents avoids yielding it twice.
        /// </summary>
        public static bool IsGeneralEventType(this EventType eventType, EventType generalEventType, bool includeGeneralEventType = true)
        {
            var testGeneralEventType = eventType.GetGeneralEventType();

            if (includeGeneralEventType)
            {
                return testGeneralEventType == generalEventType;
            }

            return testGeneralEventType == generalEventType && eventType != generalEventType;
        }

        public static void MergeDuplicates<T>(this List<T> set) where T : AttributeBase
        {
            // Each item takes in every later item Equal to it, so however many are equal only the
            // first survives. CheckForDuplicates is not used, as its map throws on a third Equal
            // item.
            for (var i = 0; i < set.Count; i++)
            {
                var item = set[i];
                // ToList snapshots the matches before RemoveAll changes the list, which would
                // otherwise break the running Skip/Where enumeration. Removals only touch indices
                // after i, so i still points at item. Example: [A, B, A'] with A Equal to A'
                // merges A' into A and leaves [A, B].
                foreach (var dupItem in set.Skip(i + 1).Where(d => item.Equals(d)).ToList())
                {
                    // can pass null MergeOptions since we are merging with same tree and same source
                    item.Merge(dupItem, null);
                    // Drops the instance that was merged from, comparing by reference so the Equal
                    // survivor stays in the list.
                    set.RemoveAll(d => (object)d == (object)dupItem);
                }
            }
        }

        public static void Prioritize<T>(this List<T> set) where T : AttributeBase
        {
            // Items with no priority sort last. Ties keep their current order, since OrderBy is
            // stable while List.Sort is not.
            var ordered = set.OrderBy(x => x.Priority ?? int.MaxValue).ToList();
            // Clear and AddRange reorder the caller's own list instead of returning a new one.
            // Example: priorities [3, null, 1] become [1, 3, null].
            set.Clear();
            set.AddRange(ordered);
        }

        /// <summary>
        /// Rebuilds the place from scratch. The list is cleared, then GPID entries are added in
        /// city, county, state, country order, followed by Full entries in the same order. Null,
        /// empty or whitespace arguments add nothing, other values are stored untrimmed, and a call
        /// with no arguments leaves the list empty.
        /// </summary>
        public static void Set(this List<PlaceComponent> normalizedPlace, string city = null, string cityGpid = null, string county = null, string countyGpid = null, string state = null, string stateGpid = null, string country = null, string countryGpid = null)
        {
            normalizedPlace.Clear();

            if (!string.IsNullOrWhiteSpace(cityGpid))
            {
                var placeComponent = new PlaceComponent
                {
                    LevelType = PlaceLevelType.City,
                    RepresentationType = PlaceRepresentationType.GPID,
                    Value = cityGpid
                };

                normalizedPlace.Add(placeComponent);
            }

            if (!string.IsNullOrWhiteSpace(countyGpid))
            {
                var placeComponent = new PlaceComponent
                {
                    LevelType = PlaceLevelType.County,
                    RepresentationType = PlaceRepresentationType.GPID,
                    Value = countyGpid
                };

                normalizedPlace.Add(placeComponent);
            }

            if (!string.IsNullOrWhiteSpace(stateGpid))
            {
                var placeComponent = new PlaceComponent
                {
                    LevelType = PlaceLevelType.State,
                    RepresentationType = PlaceRepresentationType.GPID,
                    Value = stateGpid
                };

                normalizedPlace.Add(placeComponent);
            }

            if (!string.IsNullOrWhiteSpace(countryGpid))
            {
                var placeComponent = new PlaceComponent
                {
                    LevelType = PlaceLevelType.Country,
                    RepresentationType = PlaceRepresentationType.GPID,
                    Value = countryGpid
                };

                normalizedPlace.Add(placeComponent);
            }

            if (!string.IsNullOrWhiteSpace(city))
            {
                var placeComponent = new PlaceComponent
                {
                    LevelType = PlaceLevelType.City,
                    RepresentationType = PlaceRepresentationType.Full,
                    Value = city
                };

                normalizedPlace.Add(placeComponent);
            }

            if (!string.IsNullOrWhiteSpace(county))
            {
                var placeComponent = new PlaceComponent
                {
                    LevelType = PlaceLevelType.County,
                    RepresentationType = PlaceRepresentationType.Full,
                    Value = county
                };

                normalizedPlace.Add(placeComponent);
            }

            if (!string.IsNullOrWhiteSpace(state))
            {
                var placeComponent = new PlaceComponent
                {
                    LevelType = PlaceLevelType.State,
                    RepresentationType = PlaceRepresentationType.Full,
                    Value = state
                };

                normalizedPlace.Add(placeComponent);
            }

            if (!string.IsNullOrWhiteSpace(country))
            {
                var placeComponent = new PlaceComponent
                {
                    LevelType = PlaceLevelType.Country,
                    RepresentationType = PlaceRepresentationType.Full,
                    Value = country
                };

                normalizedPlace.Add(placeComponent);
            }
        }

        public static void SetGpid(this List<PlaceComponent> normalizedPlace, string cityGpid = null, string countyGpid = null, string stateGpid = null, string countryGpid = null)
        {
            // Full names are passed as null, so any names held before the call are lost along with
            // the old GPIDs.
            normalizedPlace.Set(null, cityGpid, null, countyGpid, null, stateGpid, null, countryGpid);
        }

        /// <summary>
        /// Example: "0,0,0,12,0,34,0,56,78,0" splits into ten fields, giving city 78, county 56,
        /// state 34 and country 12, added in that order. Fields equal to "0" are skipped, but an
        /// empty or padded field is stored as given. A null string throws at Split, after the list
        /// has already been cleared.
        /// </summary>
        public static void SetGpidHierarchy(this List<PlaceComponent> normalizedPlace, string gpidHierarchy)
        {
            normalizedPlace.Clear();

            var gpids = gpidHierarchy.Split(',');

            // Any other field count leaves the list empty, because it was cleared first.
            if (gpids.Length == GpidHierarchyLength)
            {
                if (gpids[GpidHierarchyCity] != "0")
                {
                    var placeComponent = new PlaceComponent
                    {
                        LevelType = PlaceLevelType.City,
                        RepresentationType = PlaceRepresentationType.GPID,
                        Value = gpids[GpidHierarchyCity]
                    };

                    normalizedPlace.Add(placeComponent);
                }

                if (gpids[GpidHierarchyCounty] != "0")
                {
                    var placeComponent = new PlaceComponent
                    {
                        LevelType = PlaceLevelType.County,
                        RepresentationType = PlaceRepresentationType.GPID,
                        Value = gpids[GpidHierarchyCounty]
                    };

                    normalizedPlace.Add(placeComponent);
                }

                if (gpids[GpidHierarchyState] != "0")
                {
                    var placeComponent = new PlaceComponent
                    {
                        LevelType = PlaceLevelType.State,
                        RepresentationType = PlaceRepresentationType.GPID,
                        Value = gpids[GpidHierarchyState]
                    };

                    normalizedPlace.Add(placeComponent);
                }

                if (gpids[GpidHierarchyCountry] != "0")
                {
                    var placeComponent = new PlaceComponent
                    {
                        LevelType = PlaceLevelType.Country,
                        RepresentationType = PlaceRepresentationType.GPID,
                        Value = gpids[GpidHierarchyCountry]
                    };

                    normalizedPlace.Add(placeComponent);
                }
            }
        }

        /// <summary>
        /// Same first-match lookup as City, for the state level and Full representation.
        /// </summary>
        public static string State(this List<PlaceComponent> normalizedPlace)
        {
            var place = normalizedPlace.FirstOrDefault(pc => pc.RepresentationType == PlaceRepresentationType.Full && pc.LevelType == PlaceLevelType.State);
            return place == null ? null : place.Value;
        }

        public static string StateGpid(this List<PlaceComponent> normalizedPlace)
        {
            var place = normalizedPlace.FirstOrDefault(pc => pc.RepresentationType == PlaceRepresentationType.GPID && pc.LevelType == PlaceLevelType.State);
            return place == null ? null : place.Value;
        }
    }
}
