namespace FTM.Data
{
    public enum FtmPersonSortOrder
    {
        /// <summary>
        /// The values count up from zero in this order, so adding a member in the middle shifts the
        /// numbers of the later ones.
        /// </summary>
        FamilyName = 0,
        GivenName,
        BirthDate,
        MarrDate,
        DeathDate,
        FullName,
        FullNameReversed,
        PersonNameFormatterFunction,
        PersonNameFormatterFunctionReversed,

        /// <summary>
        /// Descriptor-only orders (FtmPersonManager.GetSortedBySortOrder's descriptor form): whether
        /// the person's id passes the predicate given with the order; the name as the
        /// PersonFormatInfo given writes it.
        /// </summary>
        IfPassesFilter,
        Name,

        /// <summary>
        /// The names the change-fact-data dialog gives the surname, given-name and birth-date orders.
        /// </summary>
        ByLastNameThenFirstNameThenLocation = FamilyName,
        ByFirstNameThenLastNameThenLocation = GivenName,
        ByBirthDateThenLastNameThenFirstNameThenLocation = BirthDate,
    }
}
