namespace FTM.Data.DF.DataObjectProvider
{
    /// <summary>
    /// Provider of the FamilySearch match decisions kept for each person.
    /// </summary>
    public interface IFamilySearchHintProvider : IDataObjectProvider, IFamilySearchHint
    {
    }
}
