namespace FTM.Data.NextDB.Managers.Data
{
    /// <summary>
    /// One cited fact found for a person: the fact, the citation on it and the person it is
    /// reported for (its owner, or for a relationship fact each partner asked for).
    /// </summary>
    public class FindFactAndCitationsForPersonSearchResult
    {
        public FindFactAndCitationsForPersonSearchResult(int factId, int citationId, int personId)
        {
            FactID = factId;
            CitataionID = citationId;
            PersonID = personId;
        }

        public int FactID { get; }

        public int CitataionID { get; }

        public int PersonID { get; }

        public override bool Equals(object obj)
        {
            var other = obj as FindFactAndCitationsForPersonSearchResult;
            return other != null && other.FactID == FactID && other.CitataionID == CitataionID && other.PersonID == PersonID;
        }

        public override int GetHashCode()
        {
            return (FactID * 397 ^ CitataionID) * 397 ^ PersonID;
        }
    }
}
