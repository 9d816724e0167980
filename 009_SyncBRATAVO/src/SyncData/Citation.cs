namespace FTM.Sync.Data
{
    public class Citation : Identity
    {
    }
}
