/*
 * Kinds of record that own a command, each with an explicit number; Other is 0 and the numbers
 * skip values such as 2, 4 and 8.
 */
namespace FTM.Shared.Commands
{
    public enum CommandOwner
    {
        Other = 0,

        // Owner Types
        ChildRelationship = 1,
        FactType = 3,
        Person = 5,
        Place = 6,
        Relationship = 7,
        Task = 9,
        MasterSource = 10,
        Repository = 12,
        Media = 13,
        Source = 16,
        Tag = 26,
        DynamicFilter = 33
    }
}
