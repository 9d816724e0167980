/*
 * Holds a pair of string ids with an integer type and an owner id, and no behaviour.
 */
using System;
using FTM.Data.DF.Utils;

namespace FTM.Data.DF.Sync.DataObjects
{
    public class ArtifactReference
    {
        public string FtmId { get; set; }
        public string AmtId { get; set; }
        public int Type { get; set; }
        public long OwnerId { get; set; }
    }
}
