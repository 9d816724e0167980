/*
 * Public fields: id, two string ids, a type code, person, other and owner ids, and created and
 * modified times.
 */
using System;

namespace FTM.Data.DF.Sync.DataObjects
{
    public class Relationship
    {
        public long ID;
        public string AmtID;
        public string FtmID;
        public int Type;
        public long PersonID;
        public long OtherID;
        public long OwnerID;
        public DateTime CreatedTime;
        public DateTime ModifiedTime;
    }
}
