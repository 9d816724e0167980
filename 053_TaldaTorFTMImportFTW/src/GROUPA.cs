/*
 * Parses a 56-byte little-endian block into seven date values followed by seven line values, in
 * that fixed order. The first 28 bytes are handed one uint at a time to FTW_DATE_1ST_HALF, and the
 * last 28 are kept as raw uints.
 */
using System.IO;

namespace TaldaTor.FTM.Import.FTW
{
    // Since this structure is completely set up slightly differently than layers of binary 
    // functions, it's easier to just read the file stream manually.
    public class GROUPA
    {
        public FTW_DATE_1ST_HALF dateDate2;
        public FTW_DATE_1ST_HALF dateDate3;
        public FTW_DATE_1ST_HALF dateDate4;
        public FTW_DATE_1ST_HALF dateDate5;
        public FTW_DATE_1ST_HALF dateDate6;
        public FTW_DATE_1ST_HALF dateDate7;
        public FTW_DATE_1ST_HALF dateDate8;
        public uint lineLine2;
        public uint lineLine3;
        public uint lineLine4;
        public uint lineLine5;
        public uint lineLine6;
        public uint lineLine7;
        public uint lineLine8;

        public GROUPA() { }

        public GROUPA(byte[] bytes) {
            // The stream covers only bytes 0–55, so the tail of a longer buffer is ignored. A
            // buffer under 56 bytes fails here, before any field is set.
            MemoryStream ms = new MemoryStream(bytes, 0, 56);
            BinaryReader reader = new BinaryReader(ms);
            this.dateDate2 = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
            this.dateDate3 = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
            this.dateDate4 = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
            this.dateDate5 = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
            this.dateDate6 = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
            this.dateDate7 = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
            this.dateDate8 = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
            // At offset 28 the dates end, and from here the raw uints are stored unchanged,
            // lineLine2 through lineLine8, ending at byte 55.
            this.lineLine2 = reader.ReadUInt32();
            this.lineLine3 = reader.ReadUInt32();
            this.lineLine4 = reader.ReadUInt32();
            this.lineLine5 = reader.ReadUInt32();
            this.lineLine6 = reader.ReadUInt32();
            this.lineLine7 = reader.ReadUInt32();
            this.lineLine8 = reader.ReadUInt32();
        }
    }
}
