namespace FTM.Sync.Data
{
    public class Source : Identity
    {
    }
}
