namespace FTM.Services.Research
{
    /// <summary>
    /// What a search template is asked for (ISearchService.GetTemplate).
    /// </summary>
    public class SearchCriteria
    {
    }
}
