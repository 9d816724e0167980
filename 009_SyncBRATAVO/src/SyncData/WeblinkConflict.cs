namespace FTM.Sync.Data
{
    public class WeblinkConflict : Conflict<Weblink>
    {
        public WeblinkConflict(Weblink ftm, Weblink amt)
            : base(ftm, amt)
        {
        }
    }
}
