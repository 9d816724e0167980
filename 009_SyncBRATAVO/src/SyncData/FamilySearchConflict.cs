namespace FTM.Sync.Data
{
    public class FamilySearchConflict : Conflict<FamilySearch>
    {
        public FamilySearchConflict(FamilySearch ftm, FamilySearch amt)
            : base(ftm, amt)
        {
        }
    }
}
