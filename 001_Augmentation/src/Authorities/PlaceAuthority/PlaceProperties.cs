/*
 * Holds an editable, serializable copy of a place's fields, along with adjacency, child-place and
 * alias lists that start empty for callers to fill. The copying constructor builds one
 * PlaceProperties per ancestor by following the parent chain. The default constructor starts
 * coordinates at Single.MinValue, weight at 255 and id at -1. PlaceAlias pairs a name with a
 * locale id and alias type, all fixed at construction.
 */
using System;
using System.Collections.Generic;

namespace Augmentation.Authorities.PlaceAuthority
{
    /// <summary>
    /// Place helper class used for editing places
    /// </summary>
    [Serializable]
    public class PlaceProperties
    {
        /// <summary>
        /// Both constructors call this first because the three lists have private setters and
        /// nothing else here creates them; skipping it would leave them null.
        /// </summary>
        private void Initialize()
        {
            Adjacencies = new List<int>();
            ChildPlaces = new List<int>();
            Aliases = new List<PlaceAlias>();
        }
        #region Constructors
        public PlaceProperties()
        {
            Initialize();
            Latitude = Single.MinValue;
            Longitude = Single.MinValue;
            Weight = 255;
            PopulationTier = 0;
			PlaceId = -1;
        }
        
		public PlaceProperties(Place place)
        {
            Initialize();
            Name = place.Name;
            Level = place.Level;
            PlaceId = place.PlaceId;
            Latitude = place.Latitude;
            Longitude = place.Longitude;
            Weight = place.weight;
            PopulationTier = place.PopulationTier;

            // The recursion adds one level per ancestor, so the copy carries the whole chain up to
            // the place whose Parent is null. DisplayFlags and the three lists are not copied from
            // the place.
            if (place.Parent != null)
            {
                Parent = new PlaceProperties(place.Parent);
            }
        }
        #endregion
        #region Properties
        public string Name
        {
            get;
            set;
        }

        public PlaceLevel Level
        {
            get;
            set;
        }

        public int PlaceId
        {
            get;
            set;
        }

        public float Latitude
        {
            get;
            set;
        }

        public float Longitude
        {
            get;
            set;
        }

        public byte Weight
        {
            get;
            set;
        }

        public byte PopulationTier
        {
            get;
            set;
        }

        public PlaceDisplayFlags DisplayFlags
        {
            get;
            set;
        }

        /// <summary>
        /// The private setter means callers change the list's contents but cannot replace the list
        /// itself.
        /// </summary>
        public List<int> Adjacencies
        {
            get;
            private set;
        }

        public List<int> ChildPlaces
        {
            get;
            private set;
        }

        public List<PlaceAlias> Aliases
        {
            get;
            private set;
        }

        public PlaceProperties Parent
        {
            get;
            set;
        }
        #endregion

        public override string ToString()
        {
            return String.Format(
                "Name = {0}, Level = {1}, PlaceId = {2}, Lat = {3}, Lon = {4}, Weight = {5}, PopTier = {6}, DisplayFlags = {7}", 
                Name, Level, PlaceId, Latitude, Longitude, Weight, PopulationTier, DisplayFlags);
        }
    }

    [Serializable]
    public class PlaceAlias
    {
        public PlaceAlias(string name, int lcid, PlaceAliasType aliasType)
        {
            Name = name;
            LCID = lcid;
            AliasType = aliasType;
        }

        public override string ToString()
        {
            return String.Format(
                "Name = {0}, LCID = {1}, AliasType = {2}", Name, LCID, AliasType);
        }
        public string Name
        {
            get;
            private set;
        }

        public int LCID
        {
            get;
            private set;
        }

        public PlaceAliasType AliasType
        {
            get;
            private set;
        }
    }
}
