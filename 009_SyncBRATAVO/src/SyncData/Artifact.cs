namespace FTM.Sync.Data
{
    /// <summary>
    /// A media record as sync carries it between the local tree and the online tree.
    /// </summary>
    public class Artifact
    {
        /// <summary>
        /// The id of the media item online.
        /// </summary>
        public string AmtId { get; set; }
    }
}
