/*
 * Enums for the connect-or-create choice, fact grouping and a three-state loading status.
 */
namespace FTM.UI.FamilySearch
{
    public enum ConnectPersonState
    {
        Connect,
        Create
    }

    internal enum FactGroup
    {
        Personal,
        Family,
        Other
    }

    public enum LoadingState
    {
        Loading,
        Value,
        Error
    }
}
