namespace FTM.Data.DF.DataObjectProvider
{
    /// <summary>
    /// Provider of the TagLink table (links between tags and objects).
    /// </summary>
    public interface ICategoryLinkProvider : IDataObjectProvider
    {
    }
}
