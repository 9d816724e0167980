namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Search category JSON type of the search API (IFenberaSearchService).
    /// </summary>
    public class CategorySearchFormMetadataRequest
    {
    }
}
