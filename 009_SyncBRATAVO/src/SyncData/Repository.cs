namespace FTM.Sync.Data
{
    public class Repository : Identity
    {
        public bool IsPrivate { get; set; }
    }
}
