/*
 * Parses the first 56 bytes of a record into seven date first halves followed by seven line
 * values, all little-endian 32-bit. The numbering pairs dateDate2 with lineLine2 through dateDate8
 * with lineLine8, but all dates come before all lines, so lineLine2 starts at byte 28.
 */
using System.IO;

namespace FTM.Import.FTW
{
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

        /// <summary>
        /// Leaves every field at its default.
        /// </summary>
        public GROUPA()
        {
        }

        public GROUPA(byte[] bytes) 
        {
            // The array needs at least 56 bytes; each date half is built from its raw 32-bit
            // value.
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes, 0, 56));
            this.dateDate2 = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
            this.dateDate3 = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
            this.dateDate4 = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
            this.dateDate5 = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
            this.dateDate6 = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
            this.dateDate7 = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
            this.dateDate8 = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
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
