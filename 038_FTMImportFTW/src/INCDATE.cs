namespace FTM.Import.FTW
{
    /// <summary>
    /// Status words stored in a date's month field when day and year are zero. They follow the
    /// twelve calendar months, in the order DATE.DateToString tests them.
    /// </summary>
    public enum INCDATE : ushort
    {
        INCDATE_PRIVATE = 13,
        INCDATE_Q,
        INCDATE_DEC,
        INCDATE_DEAD,
        INCDATE_DONE,
        INCDATE_CHILD,
        INCDATE_BIC,
        INCDATE_DNS,
        INCDATE_DNS_CAN,
        INCDATE_INFANT,
        INCDATE_STILLBORN,
        INCDATE_CANCELLED,
        INCDATE_COMPLETED,
        INCDATE_UNCLEARED,
        INCDATE_CLEARED,
        INCDATE_SUBMITTED,
        INCDATE_SEE_NOTES,
    }
}
