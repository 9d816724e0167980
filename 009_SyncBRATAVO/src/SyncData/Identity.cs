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

        /// <summary>
        /// Who made the change online (a tree invitee's user id); empty when the tree owner did.
        /// </summary>
        public Guid ModifyUid { get; set; }

        /// <summary>
        /// The record is sent with its id only, to close a reference to it.
        /// </summary>
        public bool IsSelfClosing { get; set; }

        /// <summary>
        /// No local-to-online id mapping is saved for the record after the sync.
        /// </summary>
        public bool SkipMapping { get; set; }

        /// <summary>
        /// "f" gives the record's kind, ids and operation, for the sync log.
        /// </summary>
        public string ToString(string format)
        {
            if (format == "f")
            {
                return string.Format("{0} Id={1} AmtId={2} ClientId={3} Operation={4}", GetType().Name, Id, AmtId, ClientId, Operation);
            }
            return ToString();
        }
    }
}
