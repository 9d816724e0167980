namespace FTM.Sync.Shared
{
    /// <summary>
    /// The form in which a tree's data is written for the online tree: the whole tree, its
    /// changes, or its media only.
    /// </summary>
    public enum SchemaType
    {
        Full,
        ATM,
        API3,
        IncrementalApi3,
        IncrementalApi3Media,
        /// <summary>A FamilySearch tree export read into a project.</summary>
        FamilySearchTrees
    }
}
