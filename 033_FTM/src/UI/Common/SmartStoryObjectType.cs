namespace FTM.UI.Common
{
    /// <summary>
    /// The kind of tree object an inserted story item stands for. Older stories store the number,
    /// newer ones the type name, so the numbers must not change.
    /// </summary>
    public enum SmartStoryObjectType
    {
        Invalid = 0,
        Person,
        PersonID,
        Relationship,
        RelationshipID,
        Fact,
        Note,
        Citation,
        Source,
        TextFile,
        Age,
        AgeAtFact,
        ChildNumber,
        Sibling,
        SiblingCount
    }
}
