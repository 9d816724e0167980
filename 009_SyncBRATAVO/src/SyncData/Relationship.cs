namespace FTM.Sync.Data
{
    /// <summary>
    /// A relationship as sync carries it between the local tree and the online tree. Its members
    /// come with the sync parts that fill and read it.
    /// </summary>
    public class Relationship : Identity
    {
        public Role Role { get; set; }
    }
}
