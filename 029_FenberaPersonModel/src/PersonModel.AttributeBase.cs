/*
 * Shared base for dated, placed attribute entities that serialize under short JSON keys.
 * Collection properties create empty instances on first read, so the ShouldSerialize methods test
 * backing fields instead of the getters to keep empty collections out of the JSON. NormalizedPlace
 * is a single-list view onto NormalizedPlaces, and the two ShouldSerialize methods for them decide
 * which of the keys "np" or "nps" carries the places. Overlay merges another attribute into this
 * one field by field, then lets EntityBase merge the update state.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
    public class AttributeBase : EntityBase
    {
        [JsonProperty(PropertyName = "as", NullValueHandling = NullValueHandling.Ignore)]
        public AlternateSource AlternateSource { get; set; }

        [JsonProperty(PropertyName = "c", NullValueHandling = NullValueHandling.Ignore)]
        public int? Confidence { get; set; }

        [JsonProperty(PropertyName = "d", NullValueHandling = NullValueHandling.Ignore)]
        public virtual string Date { get; set; }

        [JsonProperty(PropertyName = "ed", NullValueHandling = NullValueHandling.Ignore)]
        public virtual string EnhancedDate { get; set; }

        private Set<EvidencePointer> _evidence;

        [JsonProperty(PropertyName = "ep")]
        public virtual Set<EvidencePointer> Evidence
        {
            // Reading Evidence never yields null unless null was assigned through the setter; the
            // getter stores a fresh empty set on first read.
            get { return _evidence ?? (_evidence = new Set<EvidencePointer>()); }
            set { _evidence = value; }
        }

        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public virtual string Id { get; set; }

        private Set<MediaPointer> _media;

        [JsonProperty(PropertyName = "mp")]
        public Set<MediaPointer> Media
        {
            get { return _media ?? (_media = new Set<MediaPointer>()); }
            set { _media = value; }
        }

        [JsonProperty(PropertyName = "nd", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(NormalizedDateJsonConverter))]
        public virtual NormalizedDate NormalizedDate { get; set; }

        [JsonProperty(PropertyName = "ned", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(NormalizedDateJsonConverter))]
        public virtual NormalizedDate NormalizedEndDate { get; set; }

        /// <summary>
        /// Reads return the components of the first entry whose UserSpecified is not true, meaning
        /// false or null. When no such entry exists the getter appends a new NormalizedPlace and
        /// returns its components, so a read changes the list: one user-specified entry becomes two
        /// entries, which then makes ShouldSerializeNormalizedPlaces true.
        /// </summary>
        [JsonProperty(PropertyName = "np")]
        public virtual List<PlaceComponent> NormalizedPlace
        {
            get
            {
                var firstAutoNormalizedPlace = NormalizedPlaces.FirstOrDefault(np => np.UserSpecified != true);
                if (firstAutoNormalizedPlace != null)
                {
                    return firstAutoNormalizedPlace.PlaceComponents;
                }
                NormalizedPlaces.Add(new NormalizedPlace());
                return NormalizedPlaces.First(np => np.UserSpecified != true).PlaceComponents;
            }
            set
            {
                // The backing field is checked first so the getter does not build a list just for
                // this test. An existing automatic entry has its components replaced; otherwise a
                // new NormalizedPlace built from value is appended, leaving user-specified entries
                // in place.
                if (_normalizedPlaces != null)
                {
                    if (_normalizedPlaces.FirstOrDefault(np => np.UserSpecified != true) != null)
                    {
                        _normalizedPlaces.First(np => np.UserSpecified != true).PlaceComponents = value;
                    }
                    else
                    {
                        NormalizedPlaces.Add(new NormalizedPlace(value));
                    }
                }
                else
                {
                    NormalizedPlaces.Add(new NormalizedPlace(value));
                }
            }

        }


        [JsonProperty(PropertyName = "nps")]
        public List<NormalizedPlace> NormalizedPlaces
        {
            get { return _normalizedPlaces ?? (_normalizedPlaces = new List<NormalizedPlace>()); }
            set { _normalizedPlaces = value; }
        }

        [JsonProperty(PropertyName = "p", NullValueHandling = NullValueHandling.Ignore)]
        public virtual string Place { get; set; }

        [JsonProperty(PropertyName = "pty", NullValueHandling = NullValueHandling.Ignore)]
        public virtual int? Priority { get; set; }

        [JsonProperty(PropertyName = "q", NullValueHandling = NullValueHandling.Ignore)]
        public int? Quality { get; set; }

        [JsonProperty(PropertyName = "t", NullValueHandling = NullValueHandling.Ignore)]
        public virtual string TypeString { get; set; }

        /// <summary>
        /// Each scalar is taken from the source only when the source value is non-null: a source
        /// Date of null leaves this Date, say "1900", unchanged, while a source Confidence of 3
        /// replaces any value here. Evidence and Media are merged by Set.Overlay rather than
        /// replaced. An argument that is not an AttributeBase still reaches base.Overlay.
        /// </summary>
        public override void Overlay(EntityBase from)
        {
            var fromAttributeBase = from as AttributeBase;
            if (fromAttributeBase != null)
            {
                AlternateSource = fromAttributeBase.AlternateSource ?? AlternateSource;
                Confidence = fromAttributeBase.Confidence ?? Confidence;
                Date = fromAttributeBase.Date ?? Date;
                EnhancedDate = fromAttributeBase.EnhancedDate ?? EnhancedDate;
                NormalizedDate = fromAttributeBase.NormalizedDate ?? NormalizedDate;
                NormalizedEndDate = fromAttributeBase.NormalizedEndDate ?? NormalizedEndDate;
                // The source's backing field is read so its getter does not create a list; only a
                // non-empty source replaces the places here, and it is copied into a new list.
                if (fromAttributeBase._normalizedPlaces != null && fromAttributeBase._normalizedPlaces.Count > 0)
                {
                    NormalizedPlaces = new List<NormalizedPlace>(fromAttributeBase._normalizedPlaces);
                }
                Place = fromAttributeBase.Place ?? Place;
                Priority = fromAttributeBase.Priority ?? Priority;
                Quality = fromAttributeBase.Quality ?? Quality;
                TypeString = fromAttributeBase.TypeString ?? TypeString;
                Evidence.Overlay(fromAttributeBase.Evidence);
                Media.Overlay(fromAttributeBase.Media);
            }
            base.Overlay(from);
        }

        #region backing data

        // These are called by the serializer to see if the porperty "should" be serialized
        // We use backing values because the underlying value may have been created if it was referenced

        private List<NormalizedPlace> _normalizedPlaces;
        public bool ShouldSerializeEvidence()
        {
            return _evidence != null && _evidence.Count > 0;
        }
        public bool ShouldSerializeMedia()
        {
            return _media != null && _media.Count > 0;
        }
        /// <summary>
        /// Writes the single-list "np" form only when there is exactly one entry, it is not
        /// user-specified, and it has at least one component.
        /// </summary>
        public bool ShouldSerializeNormalizedPlace()
        {
            if (_normalizedPlaces != null && _normalizedPlaces.Count == 1)
            {
                if (_normalizedPlaces.First().UserSpecified != true)
                {
                    return _normalizedPlaces.First().PlaceComponents.Any();
                }
            }
            return false;
        }
        /// <summary>
        /// Writes the full "nps" list when there is more than one entry or the only entry is
        /// user-specified; these conditions never overlap with ShouldSerializeNormalizedPlace, and
        /// an empty list or a single automatic entry with no components writes neither key.
        /// </summary>
        public bool ShouldSerializeNormalizedPlaces()
        {
            if (_normalizedPlaces != null)
            {
                if (_normalizedPlaces.Count > 1)
                {
                    return true;
                }
                if (_normalizedPlaces.Count == 1 && _normalizedPlaces.First().UserSpecified == true)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion //backing data



    }
}
