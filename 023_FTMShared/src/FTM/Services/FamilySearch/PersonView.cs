namespace FTM.Services.FamilySearch
{
    /// <summary>
    /// Which view of a person IFamilySearchService.GetPersonAsync asks for.
    /// </summary>
    public enum PersonView
    {
        Simple,
        Standard,
        Descendants,
        Ordinances,
        Full,
        Summary,
        FamilytreeGenerations
    }
}
