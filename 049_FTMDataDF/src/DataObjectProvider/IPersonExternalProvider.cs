namespace FTM.Data.DF.DataObjectProvider
{
    /// <summary>
    /// Provider of the PersonExternal table (a person's identifier at an outside service).
    /// </summary>
    public interface IPersonExternalProvider : IDataObjectProvider
    {
    }
}
