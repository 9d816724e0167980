/*
 * Gathers a person's parts into sets during a merge, under a single GID, and turns the result into
 * a Person. Each collection property creates an empty Set on first read, so reading one never
 * returns null. ToPerson copies most sets into new lists. Media and Evidence are handed over
 * without ToList, and the primary photo pointer is carried across. Equality and hashing use only
 * the Gid.
 */
using System.Linq;
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
    class MergePerson : Asset, IIdentifiedAsset, IHashCodeChangedNotification
    {
        private Set<Event> _events;
        private Set<EvidencePointer> _evidence;
        private Set<FamilyRelation> _family;
        private Set<Gender> _genders;
        private Set<Identifier> _identifiers;
        private Set<MediaPointer> _media;
        private Set<Name> _names;
        private Set<Relation> _relations;

        /// <summary>
        /// Gid here is a plain property, so setting it raises no callbacks.
        /// </summary>
        public MergePerson(GID gid)
        {
            Gid = gid;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // The cast is to MergePerson, so two MergePerson objects with the same Gid are equal.
            MergePerson other = obj as MergePerson;
            if (other == null)
            {
                return false;
            }

            return Gid == other.Gid;
        }

        public override int GetHashCode()
        {
            if (Gid != null)
            {
                // The Gid's hash times 17; a null Gid gives 0.
                return 17*Gid.GetHashCode();
            }
            return 0;
        }

        /// <summary>
        /// Neither callback method stores anything, so Gid changes are not reported to containers.
        /// </summary>
        public void RemoveIdentifierChangedCallback(object container,
                                                    IdentiferChangedCallback idChangedCallback)
        {
        }

        public void SetIdentifierChangedCallback(object container,
                                                 IdentiferChangedCallback idChangedCallback)
        {
        }

        public Person ToPerson()
        {
            // Reading each property forces its set into existence, so empty collections become
            // empty lists rather than nulls. ToList gives the Person new list objects for names,
            // genders, events, family, relations and identifiers; the elements themselves are
            // shared.
            return new Person(Gid)
                {
                    Media = Media,
                    Evidence = Evidence,
                    Names = Names.ToList(),
                    Genders = Genders.ToList(),
                    Events = Events.ToList(),
                    Family = Family.ToList(),
                    Relations = Relations.ToList(),
                    Identifiers = Identifiers.ToList(),
                    PrimaryPhotoMediaPointer = this.PrimaryPhotoMediaPointer
                };
        }

        /// <summary>
        ///     The <see cref="Event" />s involving this person
        /// </summary>
        public virtual Set<Event> Events
        {
            // The first read stores a new empty Set, and assigning null resets it so the next read
            // creates another.
            get { return _events ?? (_events = new Set<Event>()); }
            set { _events = value; }
        }

        /// <summary>
        /// Only Evidence, Media, Gid, IsLiving and PrimaryPhotoMediaPointer carry explicit JSON
        /// names.
        /// </summary>
        [JsonProperty(PropertyName = "ep")]
        public Set<EvidencePointer> Evidence
        {
            get { return _evidence ?? (_evidence = new Set<EvidencePointer>()); }
            set { _evidence = value; }
        }

        /// <summary>
        ///     This person's family relations
        /// </summary>
        public Set<FamilyRelation> Family
        {
            get { return _family ?? (_family = new Set<FamilyRelation>()); }
            set { _family = value; }
        }

        public virtual Set<Gender> Genders
        {
            get { return _genders ?? (_genders = new Set<Gender>()); }
            set { _genders = value; }
        }

        /// <summary>
        ///     The person's globally unique identifier
        /// </summary>
        [JsonProperty(PropertyName = "gid")]
        public GID Gid { get; set; }

        public Set<Identifier> Identifiers
        {
            get { return _identifiers ?? (_identifiers = new Set<Identifier>()); }
            set { _identifiers = value; }
        }

        /// <summary>
        ///     True if the person should be considered living
        /// </summary>
        [JsonProperty(PropertyName = "l", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsLiving { get; set; }

        [JsonProperty(PropertyName = "mp")]
        public Set<MediaPointer> Media
        {
            get { return _media ?? (_media = new Set<MediaPointer>()); }
            set { _media = value; }
        }

        public virtual Set<Name> Names
        {
            get { return _names ?? (_names = new Set<Name>()); }
            set { _names = value; }
        }

        /// <summary>
        /// Passed to the Person by ToPerson as the same object.
        /// </summary>
        [JsonProperty(PropertyName = "ppmp", NullValueHandling = NullValueHandling.Ignore)]
        public MediaPointer PrimaryPhotoMediaPointer { get; set; }

        /// <summary>
        ///     This person's relations
        /// </summary>
        public Set<Relation> Relations
        {
            get { return _relations ?? (_relations = new Set<Relation>()); }
            set { _relations = value; }
        }
    }
}
