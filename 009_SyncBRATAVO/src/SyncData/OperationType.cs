namespace FTM.Sync.Data
{
    /// <summary>
    /// What sync does with a record (a person, fact, source, crop ...) on the next upload or
    /// download. The numeric values are stored in the sync tables, so keep them unchanged.
    /// </summary>
    public enum OperationType
    {
        None = 0,
        Add = 1,
        Modify = 2,
        Delete = 3,
        /// <summary>A record the online tree already holds: it is only matched, not sent.</summary>
        Identify = 4,
        /// <summary>A placeholder record whose own data is cleared before it is sent.</summary>
        Clean = 5,
        /// <summary>A record sent self-closing (its id only) to close a reference.</summary>
        CloseOpenToClose = 6,
        Undelete = 7
    }
}
