namespace Sync.BRATAVO.JSON
{
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Sync.BRATAVO;
    using Sync.BRATAVO.Model;

    /// <summary>
    /// Holds one tree download. Persons, citations, sources and repositories are lists, and media
    /// sits in a nested dictionary keyed by strings.
    /// </summary>
    public class API3DownloadTreeResponse : Sync.BRATAVO.Model.BaseResponse
    {
        /// <summary>
        /// Root person
        /// </summary>
        public Gid RootPersonGid;
        /// <summary>
        /// Tree persons
        /// </summary>
        public List<Person> PersonsCollection = new List<Person>();

        /// <summary>
        /// Tree citations
        /// </summary>
        public List<Citation> CitationsCollection = new List<Citation>();

        /// <summary>
        /// Tree sources
        /// </summary>
        public List<CitationSource> SourcesCollection = new List<CitationSource>();

        /// <summary>
        /// Tree repositories
        /// </summary>
        public List<CitationRepository> RepositoriesCollection = new List<CitationRepository>();

        /// <summary>
        /// TreeMediaRecords
        /// </summary>
        public Dictionary<string, Dictionary<string, Media>> MediaCollection = new Dictionary<string, Dictionary<string, Media>>();

        /// <summary>
        /// Total number of persons included in the tree. (Filled in incremental download version)
        /// </summary>
        public int TotalPersonsCount { get; set; }

        /// <summary>
        /// The collection of deleted persons,
        /// </summary>
        public HashSet<Gid> DeletedPersonsIDs { get; set; }

        /// <summary>
        /// The collection of deleted citations,
        /// </summary>
        public HashSet<Gid> DeletedCitationsIDs { get; set; }

        /// <summary>
        /// The collection of deleted citation sources,
        /// </summary>
        public HashSet<Gid> DeletedSourcesIDs { get; set; }

        /// <summary>
        /// The collection of deleted citation repositories,
        /// </summary>
        public HashSet<Gid> DeletedRepoIDs { get; set; }

        /// <summary>
        /// The collection of deleted media.
        /// </summary>
        public HashSet<string> DeletedMediasIDs { get; set; }
        /// <summary>
        /// Version of the last Tree service operation.
        /// </summary>
        public string Version { get; set; }
    }
}
