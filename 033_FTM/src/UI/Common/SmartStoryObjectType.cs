namespace FTM.UI.Common
{
    /// <summary>
    /// The kind of tree object an inserted story item stands for. Older stories store the number,
    /// newer ones the type name, so the numbers must not change. Person, Relationship and Source
    /// name the same kinds as PersonID, RelationshipID and Citation.
    /// </summary>
    public enum SmartStoryObjectType
    {
        Invalid = 0,
        Person = PersonID,
        PersonID = 2,
        Relationship = RelationshipID,
        RelationshipID = 4,
        Fact,
        Note,
        Citation,
        Source = Citation,
        TextFile = 9,
        Age,
        AgeAtFact,
        ChildNumber,
        Sibling,
        SiblingCount
    }
}
