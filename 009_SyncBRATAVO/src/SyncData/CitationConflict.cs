namespace FTM.Sync.Data
{
    public class CitationConflict : Conflict<Citation>
    {
        public CitationConflict(Citation ftm, Citation amt)
            : base(ftm, amt)
        {
        }
    }
}
