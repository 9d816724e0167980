namespace FTM.Sync.Data
{
    public class FactConflict : Conflict<Fact>
    {
        public FactConflict(Fact ftm, Fact amt)
            : base(ftm, amt)
        {
        }
    }
}
