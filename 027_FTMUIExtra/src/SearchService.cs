namespace FTM.UI.Extra
{
    /// <summary>
    /// The online services a user signs in to from the login/logout control; the member name
    /// picks the control's title and icons.
    /// </summary>
    public enum SearchService
    {
        Fenbera,
        FamilySearch
    }
}
