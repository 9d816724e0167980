/*
 * Decodes a 5-byte parentage entry: a marriage reference and an option byte whose bits 1 to 3 and
 * 5 to 7 hold two statuses, so 0x46 gives 3 and 2.
 */
using System; using FTM.Shared;
using System.IO;

namespace FTM.Import.FTW
{
    public class Parentage
    {
        public uint mrgParents;
        private byte bOption;

        public Parentage(byte[] bytes)
        {
            BinaryReader m_binr = new BinaryReader(new MemoryStream(bytes));
            mrgParents = m_binr.ReadUInt32();
            bOption = m_binr.ReadByte();
        }

        public INDSTATUS istatParentage1 { get { return (INDSTATUS)((bOption & 0xE) >> 1); } }
        public INDSTATUS istatParentage2 { get { return (INDSTATUS)((bOption & 0xE0) >> 5); } }
    }
}
