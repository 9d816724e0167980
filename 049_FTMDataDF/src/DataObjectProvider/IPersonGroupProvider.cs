namespace FTM.Data.DF.DataObjectProvider
{
    /// <summary>
    /// Provider of the PersonGroup table and its per-group member tables.
    /// </summary>
    public interface IPersonGroupProvider : IDataObjectProvider, IPersonGroup
    {
    }
}
