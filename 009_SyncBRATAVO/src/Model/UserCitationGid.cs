using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// The gid of a citation a user made in a tree (kind 9000); it equals any Gid of the same value.
    /// </summary>
    [DataContract]
    public class UserCitationGid : Gid
    {
        public UserCitationGid(string V = default(string)) : base(V)
        {
        }
    }
}
