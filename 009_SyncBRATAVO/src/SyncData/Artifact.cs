namespace FTM.Sync.Data
{
    /// <summary>
    /// A media record as sync carries it between the local tree and the online tree.
    /// </summary>
    public class Artifact : Identity
    {
        /// <summary>
        /// The size of the media file, as text.
        /// </summary>
        public string Size { get; set; }
    }
}
