namespace FTM.Data
{
    /// <summary>
    /// Adds the status value used on FamilySearch.org servers to a fact.
    /// </summary>
    public interface IFamilySearchFact
    {
        /// <summary>
        /// Fact status used in FamilySearch.org servers.
        /// </summary>
        string Status { get; set; }
    }
}
