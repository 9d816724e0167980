namespace FTM.Sync.Data
{
    public class Weblink : Identity
    {
    }
}
