using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Augmentation.Shared.Utility;

namespace Augmentation.Authorities.PlaceAuthority
{
    /// <summary>
    /// Represent a Place
    /// </summary>
    [Serializable]
    public class Place : IComparable<Place>
    {
        /// <summary>
        /// Used as "no place to ignore" by GetFullHierarchy, so a real place with this id could
        /// never be skipped.
        /// </summary>
        public const int UnknownGPid = -1;

        /// <summary>
        /// Indexes run from coarse (1) to fine (9). HasParent stops early and CompareTo sorts on
        /// this ordering, so ancestors must always have smaller indexes.
        /// </summary>
        public const byte LevelIndexContinent = 1;
        public const byte LevelIndexCountryRegion = 2;
        public const byte LevelIndexCountry = 3;
        public const byte LevelIndexStateRegion = 4;
        public const byte LevelIndexState = 5;
        public const byte LevelIndexCountyRegion = 6;
        public const byte LevelIndexCounty = 7;
        public const byte LevelIndexCity = 8;
        public const byte LevelIndexTownship = 9;

        /// <summary>
        /// Minimum possible LevelIndex value.
        /// </summary>
        public const byte MinLevelIndex = LevelIndexContinent;

        /// <summary>
        /// Maximum possible LevelIndex value.
        /// </summary>
        public const byte MaxLevelIndex = LevelIndexTownship;

        /// <summary>
        /// Unknown latitude value.
        /// </summary>
        public const float UnknownLatitude = Single.MinValue;

        /// <summary>
        /// Unknown longitude value.
        /// </summary>
        public const float UnknownLongitude = Single.MinValue;

        /// <summary>
        /// Unknown weight value.
        /// </summary>
        public const byte UnknownWeight = Byte.MaxValue;

        /// <summary>
        /// Unknown population tier value.
        /// </summary>
        public const byte UnknownPopulationTier = Byte.MinValue;

        /// <summary>
        /// Convenient mask value for ignoring certain levels.
        /// </summary>
        public const PlaceLevel FullHierarchyIgnoreLevels = PlaceLevel.StateRegion | PlaceLevel.Continent;

        /// <summary>
        /// Bits of the leading byte of the binary form. Each set bit means its optional field
        /// follows; a clear bit means the reader keeps the field's default.
        /// </summary>
        [Flags]
        private enum PlaceFlags : byte
        {
            None = 0,
            LatitudeLongitude = 1 << 0,
            Weight = 1 << 1,
            Parent = 1 << 2,
            PopulationTier = 1 << 3,
            All = 0xFF
        }

        private static readonly Type placeType = typeof(Place);

        private string name;
        private Place parent;
        private PlaceLevel level;
        private byte levelIndex;
        private int placeId;
        private byte populationTier;
        /// <summary>
        /// Starts as unknown so a record without the LatitudeLongitude flag reads back as unknown.
        /// </summary>
        private float latitude = Single.MinValue;
        private float longitude = Single.MinValue;
        /// <summary>
        /// Starts as unknown so a record without the Weight flag reads back as UnknownWeight.
        /// </summary>
        internal byte weight = UnknownWeight;

        /// <summary>
        /// Used exclusively with deserialization.
        /// </summary>
        private Place() { }

        /// <summary>
        /// Renames this place and every ancestor in place. A parent handed to the reading
        /// constructor is therefore renamed as well.
        /// </summary>
        private void Localize(IDictionary<int, string> localizedNames)
        {
            string langName;

            for (Place node = this; node != null; node = node.Parent)
            {
                if (localizedNames.TryGetValue(node.PlaceId, out langName))
                {
                    node.name = langName;
                }
            }
        }

        /// <summary>
        /// Create a Place from its properties.
        /// </summary>
        /// <param name="props">Place properties.</param>
        public Place(PlaceProperties props)
            : this(props, (PlaceLevel)0xFFFF)
        {
        }

        /// <summary>
        /// Create a Place from its properties and levels to keep.
        /// </summary>
        /// <param name="props">Place properties.</param>
        /// <param name="levelsToKeep">Levels to keep, filter out other levels.</param>
        public Place(PlaceProperties props, PlaceLevel levelsToKeep)
        {
            // GetLevelIndex throws ArgumentException for level combinations it does not list, so
            // such properties cannot be constructed.
            name = props.Name;
            level = props.Level;
            levelIndex = GetLevelIndex(level);
            placeId = props.PlaceId;

            latitude = props.Latitude;
            longitude = props.Longitude;
            weight = props.Weight;
            populationTier = props.PopulationTier;

            // The nearest ancestor whose level overlaps levelsToKeep becomes the parent, and
            // ancestors between are dropped. The recursive call filters the rest of the chain the
            // same way.
            for (PlaceProperties parentProps = props.Parent; parentProps != null; parentProps = parentProps.Parent)
            {
                if (parentProps != null && (parentProps.Level & levelsToKeep) != 0)
                {
                    parent = new Place(parentProps, levelsToKeep);
                    break;
                }
            }
        }

        /// <summary>
        /// Extract a Place from a BiinaryReader.
        /// </summary>
        /// <param name="reader">Binary reader to extract from.</param>
        public Place(BinaryReader reader)
            : this(reader, null)
        {
        }

        /// <summary>
        /// Extract a Place from a BiinaryReader.
        /// </summary>
        /// <param name="reader">Binary reader to extract from.</param>
        public Place(BinaryReader reader, IDictionary<int, string> localizedNames)
            : this(reader, localizedNames, null)
        {
        }

        /// <summary>
        /// Extract a Place from a BiinaryReader.
        /// </summary>
        /// <param name="reader">Binary reader to extract from.</param>
        /// <param name="localizedNames">Providers alternate place names based on language.</param>
        /// <param name="parent">If not null then we use this as the parent instead of extracting the hierarchy from the reader.</param>
        public Place(BinaryReader reader, IDictionary<int, string> localizedNames, Place parent)
        {
            // Reads must mirror ToBinary exactly: flags, id, name, level index, coordinates,
            // weight, nested parent, then population tier.
            PlaceFlags flags = (PlaceFlags)reader.ReadByte();

            placeId = Binary.Read7BitEncodedInt(reader);
            name = reader.ReadString();
            levelIndex = reader.ReadByte();
            // Combined levels do not survive a round trip. Country|CountryRegion is written as
            // index 3 and reads back as Country alone. An unknown index gives None rather than an
            // error.
            level = GetLevel(levelIndex);

            if ((flags & PlaceFlags.LatitudeLongitude) != 0)
            {
                latitude = reader.ReadSingle();
                longitude = reader.ReadSingle();
            }

            if ((flags & PlaceFlags.Weight) != 0)
            {
                weight = reader.ReadByte();
            }

            if ((flags & PlaceFlags.Parent) != 0)
            {
                // The nested parent is read without localization or a supplied parent. The
                // Localize call below still covers it by walking the whole chain.
                this.parent = new Place(reader);
            }
            else
            {
                // Used only when the record carries no parent, for example when it was written
                // with writeHierarchy false.
                this.parent = parent;
            }

            if ((flags & PlaceFlags.PopulationTier) != 0)
            {
                populationTier = reader.ReadByte();
            }

            // Runs after the parent is set so the whole chain is localized.
            if (localizedNames != null)
            {
                Localize(localizedNames);
            }
        }

        /// <summary>
        /// Serializes a Place to a BinaryWriter.
        /// </summary>
        /// <param name="writer">Stream writer to use</param>
        public void ToBinary(BinaryWriter writer)
        {
            ToBinary(writer, true);
        }

        /// <summary>
        /// writeHierarchy affects only this record. Ancestors are written through the one-argument
        /// overload, so each one carries its own parent.
        /// </summary>
        public void ToBinary(BinaryWriter writer, bool writeHierarchy)
        {
            PlaceFlags flags = PlaceFlags.None;

            // Both coordinates must be known. If either is unknown, neither is written and both
            // read back as unknown.
            if (latitude != Single.MinValue && longitude != Single.MinValue)
            {
                flags |= PlaceFlags.LatitudeLongitude;
            }

            // Unknown weight (255) and unknown tier (0) are not written. The reader's defaults
            // restore the same values.
            if (weight != Byte.MaxValue)
            {
                flags |= PlaceFlags.Weight;
            }

            if (writeHierarchy && parent != null)
            {
                flags |= PlaceFlags.Parent;
            }

            if (populationTier != UnknownPopulationTier)
            {
                flags |= PlaceFlags.PopulationTier;
            }

            writer.Write((byte)flags);
            Binary.Write7BitEncodedInt(writer, placeId);
            // BinaryWriter.Write(string) writes a length prefix and throws ArgumentNullException
            // for a null name.
            writer.Write(name);
            writer.Write(levelIndex);

            if ((flags & PlaceFlags.LatitudeLongitude) != 0)
            {
                writer.Write(latitude);
                writer.Write(longitude);
            }

            if ((flags & PlaceFlags.Weight) != 0)
            {
                writer.Write(weight);
            }

            if ((flags & PlaceFlags.Parent) != 0)
            {
                parent.ToBinary(writer);
            }

            if ((flags & PlaceFlags.PopulationTier) != 0)
            {
                writer.Write(populationTier);
            }
        }

        /// <summary>
        /// Orders coarse to fine and can be passed as a Comparison&lt;Place&gt;.
        /// </summary>
        public static int CompareLevelIndex(Place x, Place y)
        {
            return x.levelIndex.CompareTo(y.levelIndex);
        }

        /// <summary>
        /// Determines if two places are related to each other by level.
        /// </summary>
        /// <param name="place">Place to compare.</param>
        /// <returns>True if there is a relationship; otherwise, false.</returns>
        public bool IsRelated(Place place)
        {
            // place must not be null.
            return HasParent(place) || place.HasParent(this);
        }

        /// <summary>
        /// Determines if the Place contains the specified Place as its parent.
        /// </summary>
        /// <param name="parent">Place to lookup.</param>
        /// <returns>True if the specified Place is the parent; otherwise, false.</returns>
        public bool HasParent(Place parent)
        {
            // A null parent returns false.
            if (parent != null)
            {
                for (Place node = this.parent; node != null; node = node.parent)
                {
                    // Going up, indexes only shrink. Once below the target's index no ancestor can
                    // match it, so the search ends.
                    if (node.LevelIndex < parent.LevelIndex)
                    {
                        break;
                    }

                    // Matches by PlaceId only.
                    if (node.Equals(parent))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks ancestors only, never this place, and always scans the full chain.
        /// </summary>
        public bool HasParent(int placeId)
        {
            for (Place node = parent; node != null; node = node.parent)
            {
                if (node.placeId == placeId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the parent for the Place by level.
        /// </summary>
        /// <param name="level">Level to lookup.</param>
        /// <returns>Parent Place if at least one of the levels match; otherwise, null.</returns>
        public Place GetParent(PlaceLevel level)
        {
            // level may be a mask. The nearest ancestor sharing any flag is returned; this place
            // itself is not considered.
            for (Place node = parent; node != null; node = node.parent)
            {
                if (node.IsLevel(level))
                {
                    return node;
                }
            }

            return null;
        }
		
        /// <summary>
        /// Calculates the distance between the two Place longitude latitude values.
        /// </summary>
        /// <param name="other">Other place</param>
        /// <returns>Distance between the two Places.</returns>
        public float GetDistance(Place other)
        {
            // other must not be null. Any unknown coordinate on either side yields NaN instead of
            // a distance.
            float lat = latitude;

            if (lat == Single.MinValue)
            {
                return Single.NaN;
            }

            float lon = longitude;

            if (lon == Single.MinValue)
            {
                return Single.NaN;
            }

            float otherLat = other.latitude;
            
            if (otherLat == Single.MinValue)
            {
                return Single.NaN;
            }

            float otherLon = other.longitude;

            if (otherLon == Single.MinValue)
            {
                return Single.NaN;
            }

            return PlaceAuthority.ComputeDistance(lat, lon, otherLat, otherLon);
        }

        /// <summary>
        /// Overridden method that displays the state of the Place.
        /// </summary>
        /// <returns>A string that represents the current Place.</returns>
        public override string ToString()
        {
            StringBuilder parentNames = new StringBuilder();

            for (Place node = this.parent; node != null; node = node.parent)
            {
                parentNames.Append(node.Name);
                parentNames.Append(" (");
                parentNames.Append(node.Level);
                parentNames.Append("), ");
            }

            if (parentNames.Length > 0)
            {
                // Drops the trailing ", ", giving for example "A (City), B (Country)".
                parentNames.Length -= 2;
            }

            return String.Format("Id: {0}, Name: {1}, Level: {2}, LevelIndex: {3}, Hierarchy: {4}", placeId, name, level, levelIndex, parentNames.ToString());
        }

        public string GetFullHierarchy()
        {
            return GetFullHierarchy(new StringBuilder(64), null, UnknownGPid, null);
        }

        public string GetFullHierarchy(StringBuilder b)
        {
            return GetFullHierarchy(b, null, UnknownGPid, null);
        }

        public string GetFullHierarchy(StringBuilder b, string usaCountySuffix, int ignorePlaceId, IDictionary<int, string> localization)
        {
            string langName;
            // Only decides whether usaCountySuffix is appended after county names.
            bool isUSA = HasParent(2);

            // The caller's builder is cleared and reused, so its previous contents are lost.
            b.Length = 0;

            for (Place node = this; node != null; node = node.Parent)
            {
                // Until something has been appended, a node is written regardless of the filters;
                // normally that is just this place. Later nodes are skipped if their level
                // overlaps StateRegion|Continent or their id equals ignorePlaceId. Example:
                // City→County→State→StateRegion→Country→Continent gives "City, County suffix,
                // State, Country".
                if (b.Length == 0 || !node.IsLevel(FullHierarchyIgnoreLevels) && (ignorePlaceId == Place.UnknownGPid || ignorePlaceId != node.placeId))
                {
                    // Unlike Localize, this lookup leaves the place names unchanged.
                    if (localization == null || !localization.TryGetValue(node.PlaceId, out langName))
                    {
                        langName = node.Name;
                    }

                    if (b.Length > 0)
                    {
                        b.Append(", ");
                    }

                    b.Append(langName);

                    // Only the exact County level qualifies; County|CountyRegion does not.
                    if (isUSA && node.level == PlaceLevel.County && usaCountySuffix != null)
                    {
                        b.Append(' ');
                        b.Append(usaCountySuffix);
                    }
                }
            }

            return b.ToString();
        }

        /// <summary>
        /// Paired flags map to the finer level: City|Township gives 8 and Country|CountryRegion
        /// gives 3. None and any other combination throw ArgumentException.
        /// </summary>
        public static byte GetLevelIndex(PlaceLevel level)
        {
            switch (level)
            {
                case PlaceLevel.Continent:
                    return LevelIndexContinent;

                case PlaceLevel.CountryRegion:
                    return LevelIndexCountryRegion;

                case PlaceLevel.Country | PlaceLevel.CountryRegion:
                case PlaceLevel.Country:
                    return LevelIndexCountry;

                case PlaceLevel.StateRegion:
                    return LevelIndexStateRegion;

                case PlaceLevel.State | PlaceLevel.StateRegion:
                case PlaceLevel.State:
                    return LevelIndexState;

                case PlaceLevel.CountyRegion:
                    return LevelIndexCountyRegion;

                case PlaceLevel.County | PlaceLevel.CountyRegion:
                case PlaceLevel.County:
                    return LevelIndexCounty;

                case PlaceLevel.City | PlaceLevel.Township:
                case PlaceLevel.City:
                    return LevelIndexCity;

                case PlaceLevel.Township:
                    return LevelIndexTownship;

                default:
                    throw new ArgumentException(String.Format("Invalid place level, level = {0}", level));
            }
        }

        /// <summary>
        /// Inverse for single levels only; any index outside 1 to 9 returns None.
        /// </summary>
        public static PlaceLevel GetLevel(byte index)
        {
            switch (index)
            {
                case 1:
                    return PlaceLevel.Continent;

                case 2:
                    return PlaceLevel.CountryRegion;

                case 3:
                    return PlaceLevel.Country;

                case 4:
                    return PlaceLevel.StateRegion;

                case 5:
                    return PlaceLevel.State;

                case 6:
                    return PlaceLevel.CountyRegion;

                case 7:
                    return PlaceLevel.County;

                case 8:
                    return PlaceLevel.City;

                case 9:
                    return PlaceLevel.Township;

                default:
                    return PlaceLevel.None;
            }
        }

        /// <summary>
        /// Determines if this PlaceId is of the specified level.
        /// </summary>
        /// <param name="level">Level to lookup.</param>
        /// <returns>True if the level of this PlaceId matches; otherwise, false.</returns>
        public bool IsLevel(PlaceLevel level)
        {
            // Any shared flag counts, so a mask matches several levels and None matches nothing.
            return (this.level & level) != 0;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Place);
        }

        /// <summary>
        /// Identity is PlaceId alone. Name, level and coordinates are ignored, in line with
        /// GetHashCode.
        /// </summary>
        public bool Equals(Place place)
        {
            return place != null && placeId == place.placeId;
        }

        public override int GetHashCode()
        {
            return placeId;
        }

        public int CompareTo(Place place)
        {
            // Sorts by level index, then by id; place must not be null.
            int c = levelIndex.CompareTo(place.levelIndex);

            if (c != 0)
            {
                return c;
            }

            return placeId.CompareTo(place.placeId);
        }

        /// <summary>
        /// Bounds are inclusive. An unknown tier (0) matches whenever min is 0.
        /// </summary>
        public bool HasPopulationTier(byte min, byte max)
        {
            return populationTier >= min && populationTier <= max;
        }
		
        /// <summary>
        /// Geonames Id
        /// </summary>
        public int PlaceId
        {
            get { return placeId; }
        }

        /// <summary>
        /// Gets the name for this Place, use PlaceAuthority.GetName to return it's full string name.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets the parent for this Place, if there is one.
        /// </summary>
        public Place Parent
        {
            get { return parent; }
        }

		/// <summary>
        /// Gets the level type for the Place.
        /// </summary>
        public PlaceLevel Level
        {
            get { return level; }
        }

        /// <summary>
        /// Gets the level index value for the Place.
        /// </summary>
        public byte LevelIndex
        {
            get { return levelIndex; }
        }

        /// <summary>
        /// Gets the latitude value for the Place.
        /// </summary>
        public float Latitude
        {
            get { return latitude; }
        }

        /// <summary>
        /// Gets the longitude value for the Place.
        /// </summary>
        public float Longitude
        {
            get { return longitude; }
        }

        /// <summary>
        /// Gets the weight value for the Place.
        /// </summary>
        public byte Weight
        {
            get { return weight; }
        }

        /// <summary>
        /// 0 means unknown.
        /// </summary>
        public byte PopulationTier
        {
            get { return populationTier; }
        }
    }
}
