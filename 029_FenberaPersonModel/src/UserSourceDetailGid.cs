using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
    /// <summary>
    /// Defines a detail Id for a User Source.
    /// </summary>
    public class UserSourceDetailGid : DetailGidBase
    {
        #region Properties

        /// <summary>
        /// Returns true if the SourceId is the temporary identifier.
        /// </summary>
        [JsonIgnore]
        public bool IsTemporary
        {
            // Collection 11 marks a temporary source; UserSourceGID uses 11 when isTemporary is
            // true and 9001 otherwise.
            get { return GidRef.CollectionId == 11; }
        }

        /// <summary>
        /// Returns the Identifier for this SourceId.
        /// </summary>
        [JsonIgnore]
        public long SourceId
        {
            // Read through GidRef, which GID<T> sets when it binds this detail, so it is unset on
            // a detail built alone.
            get { return GidRef.Identifier; }
        }

        /// <summary>
        /// Returns the Tree Id for this SourceId.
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
