namespace FTM.Services.Research
{
    /// <summary>
    /// The search form a provider returns for a SearchCriteria (ISearchService.GetTemplate).
    /// </summary>
    public class SearchTemplate
    {
    }
}
