/*
 * Groups the enums for tree-sharing state, filters, sub-tabs, dialog results, and sticky note
 * lists and sorting, all with explicit values.
 */
namespace FTM.UI.TreeSharingModule
{
    public enum AntennaTreeIssues
    {
        /// <summary>
        /// Default is 0, so an unset field reads as Default, not None, which is 1.
        /// </summary>
        Default = 0,
        None = 1,
        NoData = 2,
        NotLoggedIn = 3,
        TrialExpired = 4,
        SubscriptionExpired = 5,
        GuestAccount = 6,
        NotSourceTree = 7,
        NoAntennaTree = 8,
        NoSourceTree = 9,
        Offline = 10,
        ClientOutOfDate = 11,
        HasConnectionError = 12,
        ServerMaintenance = 13,
        AntennaTreeCreating = 14
    }

    public enum ComputerAddressBookFilter
    {
        /// <summary>
        /// Same values as FamilySearchFilter: Selected 0, NotSelected 1, All 2.
        /// </summary>
        Selected = 0,
        NotSelected = 1,
        All = 2
    }

    internal enum FamilySearchFilter
    {
        Selected = 0,
        NotSelected = 1,
        All = 2
    }

    internal enum FamilySearchRange
    {
        ImmediateFamily = 0,
        ExtendedFamily = 1,
        AllLivingPeople = 2
    }

    public enum FindSubTab
    {
        ComputerAddressBook = 0,
        TreeIndex = 1,
        InputManually = 2
    }

    public enum InviteGuestsDialog_Result
    {
        /// <summary>
        /// None is 0, the value of an unset result.
        /// </summary>
        None = 0,
        FromAddressBook = 1,
        FromTreeIndex = 2,
        TypeItIn = 3
    }

    internal enum StickyNoteListFilter
    {
        /// <summary>
        /// All is 0 and so the default filter.
        /// </summary>
        All = 0,
        New = 1,
        Viewed = 2,
        Liked = 3,
        Merged = 4
    }

    public enum StickyNoteSortType
    {
        Newest = 0,
        Oldest = 1,
        Unread = 2,
        Read = 3,
        Done = 4
    }
}
