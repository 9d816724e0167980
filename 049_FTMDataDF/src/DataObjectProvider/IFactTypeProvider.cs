namespace FTM.Data.DF.DataObjectProvider
{
    /// <summary>
    /// Provider of the FactType table (built-in and user fact types).
    /// </summary>
    public interface IFactTypeProvider : IDataObjectProvider
    {
    }
}
