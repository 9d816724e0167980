namespace FTM.Services
{
    /// <summary>
    /// A hint the search service found for search criteria.
    /// </summary>
    public class HintType
    {
    }
}
