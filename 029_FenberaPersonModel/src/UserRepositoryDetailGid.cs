using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
    /// <summary>
    /// Defines a detail Id for a User Repository.
    /// </summary>
    public class UserRepositoryDetailGid : DetailGidBase
    {
        #region Properties

        /// <summary>
        /// Returns true if the repository id is the temporary identifier.
        /// </summary>
        [JsonIgnore]
        public bool IsTemporary
        {
            // Collection 12 marks a temporary repository; UserRepositoryGID uses 12 when
            // isTemporary is true and 9002 otherwise.
            get { return GidRef.CollectionId == 12; }
        }

        /// <summary>
        /// Returns the Identifier for this repository.
        /// </summary>
        [JsonIgnore]
        public long RepositoryId
        {
            // Read through GidRef, which GID<T> sets when it binds this detail, so it is unset on
            // a detail built alone.
            get { return GidRef.Identifier; }
        }

        /// <summary>
        /// Returns the Tree Id for this repository.
        /// </summary>
        [JsonIgnore]
        public int TreeId
        {
            // The group part of the GID string holds the tree id; it reads 0 when no group was
            // given.
            get { return GidRef.GroupId; }
        }

        #endregion Properties
    }
}
