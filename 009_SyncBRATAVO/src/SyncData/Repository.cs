namespace FTM.Sync.Data
{
    public class Repository : Identity
    {
    }
}
