using System;

namespace TaldaTor.Shared
{
    #region Error type
    /// <summary>
    /// Values are distinct powers of two so errors can combine. For example, TitleFound |
    /// NickNameFound is 12.
    /// </summary>
    [Flags]
    public enum NameParseErrorType
    {
        /// <summary>
        /// Zero means no flag is set; test it with equality, not HasFlag.
        /// </summary>
        None = 0,
        Unknown = 1,
        NameEmpty = 2,
        TitleFound = 4,
        NickNameFound = 8,
        FamilyNameMissing = 16,
        GivenNameMissing = 32,
        // The names the data checker gives the two flags above.
        FoundTitle = TitleFound,
        FoundNickname = NickNameFound,
        // The names the person name box and name dialog give: an empty name, a title, and a
        // nickname (the text in quotes).
        EmptyName = NameEmpty,
        Titles = TitleFound,
        Title = TitleFound,
        SurroundingQuotes = NickNameFound,
        Nicknames = NickNameFound,
    }
    #endregion
}
