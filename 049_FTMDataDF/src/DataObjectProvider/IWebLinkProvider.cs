namespace FTM.Data.DF.DataObjectProvider
{
    /// <summary>
    /// Provider of the WebLink table (web links of persons and other objects).
    /// </summary>
    public interface IWebLinkProvider : IDataObjectProvider
    {
    }
}
