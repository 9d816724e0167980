namespace FTM.Data.DB
{
    /// <summary>
    /// A color-coding group of people; its values are reached through the row data.
    /// </summary>
    public interface IDbPersonGroup : IDbDataObject, IDbDataObjectMetaData
    {
    }
}
