using System;
using System.Collections.Generic;

namespace FTM.Sync.Data
{
    /// <summary>
    /// A relationship's local id is made of three local ids joined by ':': the owning family
    /// record, then the person and the other person of the relationship.
    /// </summary>
    public class RelationshipComposite
    {
        public string Id { get; set; }

        public string Source { get; set; }

        public string Target { get; set; }

        /// <summary>
        /// The part the target plays, read from an online relationship id.
        /// </summary>
        public Role Role { get; set; }

        /// <summary>
        /// False, with nothing set, when the id is not made of three parts.
        /// </summary>
        public bool ParseFtmRelationship(string ftmId)
        {
            string[] parts = (ftmId ?? string.Empty).Split(':');
            if (parts.Length != 3)
            {
                return false;
            }
            Id = parts[0];
            Source = parts[1];
            Target = parts[2];
            return true;
        }

        /// <summary>
        /// Reads an online relationship id, "source_target_role" (the role as its number), as in
        /// "A_B_2". Without three parts nothing is read and Role stays None.
        /// </summary>
        public bool ParseAmtRelationship(string amtId)
        {
            string[] parts = (amtId ?? string.Empty).Split('_');
            if (parts.Length != 3)
            {
                Role = Role.None;
                return false;
            }
            Source = parts[0];
            Target = parts[1];
            int role;
            Role = int.TryParse(parts[2], out role) && Enum.IsDefined(typeof(Role), role) ? (Role)role : Role.None;
            return true;
        }

        /// <summary>
        /// The same relationship's online id as kept on the target's side, "target_source_role".
        /// </summary>
        public IEnumerable<string> GetAlternateAmtId()
        {
            if (!string.IsNullOrEmpty(Source) && !string.IsNullOrEmpty(Target))
            {
                yield return Target + "_" + Source + "_" + (int)Role;
            }
        }
    }
}
