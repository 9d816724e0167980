namespace FTM.Data.DF.DataObjectProvider
{
    /// <summary>
    /// Provider of the Setting table (name and value pairs of the tree).
    /// </summary>
    public interface ISettingsProvider : IDataObjectProvider
    {
    }
}
