using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// The person model records sent to or received from the tree service.
    /// </summary>
    [DataContract]
    public class Container
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Container" /> class.
        /// </summary>
        [JsonConstructor]
        public Container(List<Person> Persons = default(List<Person>), List<Citation> Citations = default(List<Citation>), List<CitationSource> Sources = default(List<CitationSource>), List<CitationRepository> Repositories = default(List<CitationRepository>), List<Media> Media = default(List<Media>), List<Tree> Trees = default(List<Tree>))
        {
            this.Persons = Persons;
            this.Citations = Citations;
            this.Sources = Sources;
            this.Repositories = Repositories;
            this.Media = Media;
            this.Trees = Trees;
        }

        /// <summary>
        /// A container of the given API version.
        /// </summary>
        public Container(List<Person> Persons, List<Citation> Citations, List<CitationSource> Sources, List<CitationRepository> Repositories, List<Media> Media, List<Tree> Trees, List<MediaTag> Tags, string Version)
            : this(Persons, Citations, Sources, Repositories, Media, Trees)
        {
            this.Tags = Tags;
            this.Version = Version;
        }

        /// <summary>
        /// Gets or Sets Tags
        /// </summary>
        [DataMember(Name="Tags", EmitDefaultValue=false)]
        public List<MediaTag> Tags { get; set; }

        /// <summary>
        /// The API version the container is written in.
        /// </summary>
        [DataMember(Name="Version", EmitDefaultValue=false)]
        public string Version { get; set; }

        /// <summary>
        /// Gets or Sets Persons
        /// </summary>
        [DataMember(Name="Persons", EmitDefaultValue=false)]
        public List<Person> Persons { get; set; }

        /// <summary>
        /// Gets or Sets Citations
        /// </summary>
        [DataMember(Name="Citations", EmitDefaultValue=false)]
        public List<Citation> Citations { get; set; }

        /// <summary>
        /// Gets or Sets Sources
        /// </summary>
        [DataMember(Name="Sources", EmitDefaultValue=false)]
        public List<CitationSource> Sources { get; set; }

        /// <summary>
        /// Gets or Sets Repositories
        /// </summary>
        [DataMember(Name="Repositories", EmitDefaultValue=false)]
        public List<CitationRepository> Repositories { get; set; }

        /// <summary>
        /// Gets or Sets Media
        /// </summary>
        [DataMember(Name="Media", EmitDefaultValue=false)]
        public List<Media> Media { get; set; }

        /// <summary>
        /// Gets or Sets Trees
        /// </summary>
        [DataMember(Name="Trees", EmitDefaultValue=false)]
        public List<Tree> Trees { get; set; }

        /// <summary>
        /// The record's focus person.
        /// </summary>
        [DataMember(Name="Focus", EmitDefaultValue=false)]
        public Gid Focus { get; set; }
    }
}
