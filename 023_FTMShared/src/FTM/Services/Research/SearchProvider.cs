namespace FTM.Services.Research
{
    /// <summary>
    /// A search provider as listed by ISearchService.GetProviders.
    /// </summary>
    public class SearchProvider
    {
    }
}
