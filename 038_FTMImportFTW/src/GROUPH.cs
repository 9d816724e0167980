/*
 * Parses 30 bytes from a given offset: seven little-endian 32-bit values, the fourth a date first
 * half, then a 16-bit flag word. Its first three fields share the byte layout of GROUPO.
 */
using System;
using System.IO;

namespace FTM.Import.FTW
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
        public UInt16 uCombined;

        public GROUPH()
        {
        }

        public GROUPH(byte[] bytes, uint iOffset)
        {
            // bytes must hold at least iOffset + 30 elements; iOffset is cast to int for the
            // stream.
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes, (int)iOffset, 30));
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
