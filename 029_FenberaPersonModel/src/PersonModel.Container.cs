/*
 * Root object that gathers persons, trees, citations, sources, repositories and media into lazily
 * created sets, with a format version written under "v". For .NET runtime serialization it stores
 * its whole JSON form as one string under "json" and rebuilds itself from that string in the
 * protected constructor. The Generator is not serialized and is tied to this container through
 * Initialize whenever a different instance is assigned.
 */
using System;
using Newtonsoft.Json;
using Fenbera.PersonModel;
using Newtonsoft.Json.Linq;

namespace Fenbera.PersonModel
{
    [Serializable]
    [JsonObject]
    public class Container : Asset, System.Runtime.Serialization.ISerializable
    {

        public const int VersionMajor = 3;
        public const int VersionMinor = 0;

        public Container()
        {
            _version = new SimpleVersion(VersionMajor, VersionMinor);
        }

        /// <summary>
        /// The current version is set first so a JSON payload without "v" still yields a valid
        /// version; PopulateObject then overwrites it and any other properties present. A null
        /// "json" value leaves an empty container.
        /// </summary>
        protected Container(System.Runtime.Serialization.SerializationInfo info,
                            System.Runtime.Serialization.StreamingContext context)
        {
            _version = new SimpleVersion(VersionMajor, VersionMinor);
            string jsonSerial = info.GetString("json");
            if (jsonSerial != null)
            {
                JsonConvert.PopulateObject(jsonSerial, this);
            }
        }

        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Must stay paired with the protected constructor, which reads the same "json" key.
            string jsonSerial = JsonConvert.SerializeObject(this);
            info.AddValue("json", jsonSerial);
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public JObject Dictionary { get; set; }

        private SimpleVersion _version;

        [JsonProperty(PropertyName = "v")]
        public virtual string Version
        {
            // Setting the string builds a new SimpleVersion from it, so a deserialized "v"
            // replaces the constructor's default.
            get { return _version.ToString(); }
            set { _version = new SimpleVersion(value); }
        }

        private Generator _generator;
        [JsonIgnore]
        public Generator Generator
        {
            // A lazily created Generator is not passed to Initialize; only the setter does that.
            get
            {
                return _generator ?? (_generator = new Generator());
            }
            set
            {
                // Reassigning the same instance skips initialization; assigning null clears the
                // field and the null-conditional call does nothing.
                if (!ReferenceEquals(_generator, value))
                {
                    _generator = value;
                    InitializeGenerator();
                }
            }
        }

        private void InitializeGenerator()
        {
            _generator?.Initialize(this);
        }

        private Set<Citation> _citations;

        /// <summary>
        /// These collections have no JsonProperty names, so they serialize under their property
        /// names; the matching ShouldSerialize methods check backing fields so that reading a
        /// getter does not make an empty array appear in the output.
        /// </summary>
        public virtual Set<Citation> Citations
        {
            get { return _citations ?? (_citations = new Set<Citation>()); }
            set { _citations = value; }
        }

        private Set<Media> _media;
        public virtual Set<Media> Media
        {
            get { return _media ?? (_media = new Set<Media>()); }
            set { _media = value; }
        }

        private Set<Person> _persons;

        public virtual Set<Person> Persons
        {
            get { return _persons ?? (_persons = new Set<Person>()); }
            set { _persons = value; }
        }

        private Set<CitationRepository> _repositories;

        public virtual Set<CitationRepository> Repositories
        {
            get { return _repositories ?? (_repositories = new Set<CitationRepository>()); }
            set { _repositories = value; }
        }

        private Set<CitationSource> _sources;
        public virtual Set<CitationSource> Sources
        {
            get { return _sources ?? (_sources = new Set<CitationSource>()); }
            set { _sources = value; }
        }

        private Set<Tree> _trees;
        public virtual Set<Tree> Trees
        {
            get { return _trees ?? (_trees = new Set<Tree>()); }
            set { _trees = value; }
        }

        public bool ShouldSerializeCitations()
        {
            return _citations != null && _citations.Count > 0;
        }

        public bool ShouldSerializeMedia()
        {
            return _media != null && _media.Count > 0;
        }

        public bool ShouldSerializePersons()
        {
            return _persons != null && _persons.Count > 0;
        }

        public bool ShouldSerializeRepositories()
        {
            return _repositories != null && _repositories.Count > 0;
        }

        public bool ShouldSerializeSources()
        {
            return _sources != null && _sources.Count > 0;
        }

        public bool ShouldSerializeTrees()
        {
            return _trees != null && _trees.Count > 0;
        }
    }
}
