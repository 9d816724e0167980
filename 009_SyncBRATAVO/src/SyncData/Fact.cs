namespace FTM.Sync.Data
{
    public class Fact : Identity
    {
    }
}
