namespace FTM.Services
{
    /// <summary>
    /// A search provider the search service offers (ISearchService.GetProviders).
    /// </summary>
    public class SearchProviderType
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
        public SearchProviderTypeType Type { get; set; }
    }
}
