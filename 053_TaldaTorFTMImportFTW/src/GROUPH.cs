/*
 * Reads a 30-byte record starting at a caller-given offset inside a larger buffer. It holds seven
 * four-byte values, the fourth of which is passed to FTW_DATE_1ST_HALF, and a closing ushort.
 */
using System.IO;

namespace TaldaTor.FTM.Import.FTW
{
    public class GROUPH
    {
        public uint grpI;
        public uint grpJ;
        public uint auxFacts;
        public FTW_DATE_1ST_HALF date1DateSearch;
        public uint dwTotalMatch;
        public uint dwRank;
        public uint lineUUID;
        public ushort uCombined;

        public GROUPH() { }

        public GROUPH(byte[] bytes, uint iOffset) {
            // With iOffset 30 the record is bytes 30–59, so the buffer must hold at least iOffset
            // + 30 bytes.
            MemoryStream ms = new MemoryStream(bytes, (int)iOffset, 30);
            BinaryReader reader = new BinaryReader(ms);
            this.grpI = reader.ReadUInt32();
            this.grpJ = reader.ReadUInt32();
            this.auxFacts = reader.ReadUInt32();
            this.date1DateSearch = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
            this.dwTotalMatch = reader.ReadUInt32();
            this.dwRank = reader.ReadUInt32();
            this.lineUUID = reader.ReadUInt32();
            this.uCombined = reader.ReadUInt16();
        }
    }

}
