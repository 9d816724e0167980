namespace FTM.Sync.Data
{
    /// <summary>
    /// The part a person plays in a relationship. An online relationship id ends with the role's
    /// number (see RelationshipComposite).
    /// </summary>
    public enum Role
    {
        None,
        Child,
        HusbandFather,
        WifeMother,
        Husband,
        Wife,
        Spouse,
        Parent,
        /// <summary>A parent relationship whose parent's sex is not known.</summary>
        Unspecified,
        Target,
        Pedigree,
        Godparent,
        Guardian,
        Witness,
        Partner,
        SyncAssociateFamily,
        /// <summary>The person's own end of a relationship, kept on the other person too.</summary>
        Self
    }
}
