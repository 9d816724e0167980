/*
 * Detail views over a GID held in the internal GidRef, each exposing the parts a given GID kind
 * uses under its own names: CollectionId, GroupId and Identifier. GidRef must be set before any
 * getter is read. The tree and tree-person views decide IsTemporary by comparing the collection id
 * with the ITreeSystem passed to their constructor.
 */
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
    public abstract class DetailGidBase
    {
        protected DetailGidBase()
        {
        }
 
        /// <summary>
        /// Internal and excluded from JSON, so the serializer neither writes nor reads it.
        /// </summary>
        [JsonIgnore]
        internal GID GidRef { get; set; }
    }

    public class FenberaRecordRepositoryDetailGid : DetailGidBase
    {
        public FenberaRecordRepositoryDetailGid()
        {
        }
    }

    public class RecordGidDetailGid : DetailGidBase
    {
        /// <summary>
        /// Unlike the other getters here, this one has no JsonIgnore, so it appears in serialized
        /// output.
        /// </summary>
        public int CollectionId
        {
            get { return GidRef.CollectionId; }
        }

        [JsonIgnore]
        public int HouseholdId
        {
            get { return GidRef.GroupId; }
        }

        [JsonIgnore]
        public long RecordId
        {
            get { return GidRef.Identifier; }
        }
        public RecordGidDetailGid()
        {
        }
    }

    public class RecordSourceDetailGid : DetailGidBase
    {
        [JsonIgnore]
        public int CollectionId
        {
            get { return GidRef.CollectionId; }
        }

        public RecordSourceDetailGid()
        {
        }
    }

    public class TreeDetailGid : DetailGidBase
    {
        private readonly ITreeSystem treeType;

        public TreeDetailGid(ITreeSystem treeSystem)
        {
            treeType = treeSystem;
        }
        [JsonIgnore]
        public bool IsTemporary
        {
            // True only when the GID's collection id equals the tree system's TemporaryId.
            get { return GidRef.CollectionId == treeType.TemporaryId; }
        }

        [JsonIgnore]
        public int TreeId
        {
            // Reads the GID's GroupId, the same part HouseholdId uses in the record view.
            get { return GidRef.GroupId; }
        }
    }

    public class TreePersonDetailGid : DetailGidBase
    {
        private readonly ITreeSystem treeType;

        public TreePersonDetailGid(ITreeSystem treeSystem)
        {
            treeType = treeSystem;
        }

        [JsonIgnore]
        public bool IsTemporary
        {
            get { return GidRef.CollectionId == treeType.TemporaryId; }
        }

        [JsonIgnore]
        public long PersonId
        {
            get { return GidRef.Identifier; }
        }

        [JsonIgnore]
        public int TreeId
        {
            get { return GidRef.GroupId; }
        }
    }

    public class UserCitationDetailGid : DetailGidBase
    {
        [JsonIgnore]
        public long CitationId
        {
            get { return GidRef.Identifier; }
        }
        [JsonIgnore]
        public bool IsTemporary
        {
            // Compares against the fixed value 10 instead of an ITreeSystem.
            get { return GidRef.CollectionId == 10; }
        }
        [JsonIgnore]
        public int TreeId
        {
            get { return GidRef.GroupId; }
        }

        public UserCitationDetailGid()
        {
        }
    }
}
