namespace FTM.Services
{
    /// <summary>
    /// The search form a provider answers with: the page to show.
    /// </summary>
    public class SearchTemplateType
    {
        public string Location { get; set; }
    }
}
