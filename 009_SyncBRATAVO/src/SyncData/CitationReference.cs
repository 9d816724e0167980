namespace FTM.Sync.Data
{
    public class CitationReference : Identity
    {
    }
}
