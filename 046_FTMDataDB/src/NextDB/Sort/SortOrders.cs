namespace FTM.Data.NextDB.Sort
{
    /// <summary>
    /// The person columns a person list is sorted by; the two PersonNameFormatterFunction orders sort by
    /// the name as the name formatter shows it.
    /// </summary>
    public enum PersonSortOrder
    {
        surname,
        givenname,
        birthdate,
        firstmarrdate,
        deathdate,
        fullname,
        fullnamereversed,
        PersonNameFormatterFunction,
        PersonNameFormatterFunctionReversed
    }

    /// <summary>
    /// Media sorted by file name or by caption; the By names are the same orders.
    /// </summary>
    public enum MediaFileSortOrder
    {
        Filename,
        MediaCaption,
        ByFilename = Filename,
        ByCaption = MediaCaption
    }
}
