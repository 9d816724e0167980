using System;

namespace FTM.Sync.Data
{
    /// <summary>
    /// What every record that sync carries has: its local id, its online id and its dates.
    /// </summary>
    public class Identity
    {
        /// <summary>
        /// The local (tree file) id of the record.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The id of the record online.
        /// </summary>
        public string AmtId { get; set; }

        /// <summary>
        /// The local id the online tree keeps for the record.
        /// </summary>
        public string ClientId { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime UpdateDate { get; set; }

        /// <summary>
        /// What the next sync does with the record.
        /// </summary>
        public OperationType Operation { get; set; }
    }
}
