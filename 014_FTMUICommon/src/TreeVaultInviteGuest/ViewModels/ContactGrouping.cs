namespace FTM.UI.Common.TreeVaultInviteGuest.ViewModels
{
    /// <summary>
    /// How an address-book list is laid out (for a collection), and whether a row stands for one
    /// of several e-mails of its contact (for a row).
    /// </summary>
    public enum ContactGrouping
    {
        /// <summary>A row of its own.</summary>
        None,
        /// <summary>A row among its contact's other e-mails.</summary>
        Group,
        /// <summary>One row per contact e-mail.</summary>
        Flat,
        /// <summary>One row per contact e-mail, the rows of a contact grouped together.</summary>
        GroupByContact,
        /// <summary>The address book's own groups (folders, lists) as rows, then the contacts.</summary>
        Source
    }
}
