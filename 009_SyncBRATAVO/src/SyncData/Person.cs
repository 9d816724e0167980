namespace FTM.Sync.Data
{
    public class Person : Identity
    {
    }
}
