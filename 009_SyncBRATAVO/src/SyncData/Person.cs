using System.Collections.Generic;

namespace FTM.Sync.Data
{
    /// <summary>
    /// A person as sync carries it, with the records that hang off it.
    /// </summary>
    public class Person : Identity
    {
        public Note Note { get; set; }

        public Note ResearchNote { get; set; }

        public List<Fact> Facts { get; set; } = new List<Fact>();

        public List<Relationship> Relationships { get; set; } = new List<Relationship>();

        public List<ArtifactReference> Artifacts { get; set; } = new List<ArtifactReference>();

        public List<Citation> Citations { get; set; } = new List<Citation>();

        public List<Weblink> Weblinks { get; set; } = new List<Weblink>();

        /// <summary>
        /// The person's FamilySearch link as it is to be sent; FamilySearchStored is the id the
        /// sync tables hold.
        /// </summary>
        public FamilySearch FamilySearch { get; set; }

        public string FamilySearchStored { get; set; }

        /// <summary>
        /// The online id of the person's preferred photo, and when it was set.
        /// </summary>
        public string ImageId { get; set; }

        public System.DateTime ImageIdDateStamp { get; set; }

        public bool HasMissingRelationships { get; set; }

        public bool IsMissingInFtm { get; set; }

        public bool IgnoreInChangeLog { get; set; }

        /// <summary>
        /// The person's name as the online tree gives it, for a person the tree file doesn't hold.
        /// </summary>
        public string AmtName { get; set; }

        /// <summary>
        /// The file of the person's preferred photo.
        /// </summary>
        public string ImagePath { get; set; }

        /// <summary>
        /// The person's sex (its first letter: M, F, U).
        /// </summary>
        public string Sex { get; set; }
    }
}
