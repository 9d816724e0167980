/*
 * A single component of a place: a representation-type code, a level-type code, a value and an
 * optional sequence, serialized under one-letter JSON names. Equality and hashing use exactly
 * these four stored values and compare the string codes rather than the parsed enums. LevelType
 * and RepresentationType are lazily parsed, cached enum views, and the string setters clear those
 * caches.
 */
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
	public class PlaceComponent : EntityBase
	{
		private string _levelTypeString;

		private PlaceLevelType? _placeLevelType;

		private PlaceRepresentationType? _representationType;

		private string _representationTypeString;

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			var other = obj as PlaceComponent;
			return other != null && Equals(this, other);
		}

		public static bool Equals(PlaceComponent x, PlaceComponent y)
		{
			// Compares the raw string codes with ordinal string equality, so two codes that differ
			// only in case make the components unequal.
			if (!string.Equals(x.RepresentationTypeString, y.RepresentationTypeString)
			    || !string.Equals(x.LevelTypeString, y.LevelTypeString)
			    || !string.Equals(x.Value, y.Value)
			    || x.Sequence != y.Sequence)
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Null parts contribute the fixed seeds 7, 11, 13 and 17, and any overflow wraps
				// inside the unchecked block. For a component with all four parts null, the result
				// is ((7*31+11)*37+13)*41+17 = 346426.
				var hashCode = this.RepresentationTypeString != null ? this.RepresentationTypeString.GetHashCode() : 7;
				hashCode = (hashCode * 31) + (this.LevelTypeString != null ? this.LevelTypeString.GetHashCode() : 11);
				hashCode = (hashCode * 37) + (this.Value != null ? this.Value.GetHashCode() : 13);
				hashCode = (hashCode * 41) + (this.Sequence.HasValue ? this.Sequence.GetHashCode() : 17);

				return hashCode;
			}
		}

		[JsonIgnore]
		public virtual PlaceLevelType LevelType
		{
			get
			{
				// Parses LevelTypeString on first read and keeps the result until the string is
				// set again.
				return (PlaceLevelType)(this._placeLevelType
				                        ?? (this._placeLevelType
				                            = EnumHelper.ToEnum<PlaceLevelType>(
					                            this.LevelTypeString)));
			}
			set
			{
				// The string is set before the cache because the string setter clears the cache.
				this.LevelTypeString = EnumHelper.ToEnumString<PlaceLevelType>(value);
				this._placeLevelType = value;
			}
		}

		[JsonProperty(PropertyName = "l", NullValueHandling = NullValueHandling.Ignore)]
		public string LevelTypeString
		{
			get
			{
				return this._levelTypeString;
			}
			set
			{
				this._levelTypeString = value;
				this._placeLevelType = null;
			}
		}

		[JsonIgnore]
		public virtual PlaceRepresentationType RepresentationType
		{
			get
			{
				return (PlaceRepresentationType) (this._representationType
				                                  ?? (this._representationType =
					                                  EnumHelper.ToEnum
						                                  <PlaceRepresentationType>(
						                                  this.RepresentationTypeString)));
			}
			set
			{
				this.RepresentationTypeString = EnumHelper.ToEnumString<PlaceRepresentationType>(value);
				this._representationType = value;
			}
		}

		[JsonProperty(PropertyName = "t", NullValueHandling = NullValueHandling.Ignore)]
		public string RepresentationTypeString
		{
			get
			{
				return this._representationTypeString;
			}
			set
			{
				this._representationTypeString = value;
				// Clearing the cache makes RepresentationType parse the new string on its next
				// read.
				this._representationType = null;
			}
		}

		[JsonProperty(PropertyName = "s", NullValueHandling = NullValueHandling.Ignore)]
		public virtual int? Sequence { get; set; }

		[JsonProperty(PropertyName = "v")]
		public virtual string Value { get; set; }

		public PlaceComponent()
			: base()
		{
		}
	}
}
