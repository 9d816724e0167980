/*
 * Six owner kinds, each pinned to a fixed integer from 0 to 5.
 */
namespace FTM.Sync.Mapping
{
    public enum OwnerType
    {
        Tree = 0,
        Person = 1,
        Fact = 2,
        Citation = 3,
        Source = 4,
        Relationship = 5
    }
}
