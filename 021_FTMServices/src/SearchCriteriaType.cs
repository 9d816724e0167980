namespace FTM.Services
{
    /// <summary>
    /// What a search template or hint is asked for: the people to search for.
    /// </summary>
    public class SearchCriteriaType
    {
        public PersonType[] People { get; set; }
    }
}
