/*
 * Parses the first 56 bytes of a record as fourteen little-endian 32-bit values: six date first
 * halves, dateDate9 to dateDate14, in bytes 0-23; six line values, lineLine9 to lineLine14, in
 * bytes 24-47; then chnAttchsUse at 48-51 and lineNameSource at 52-55.
 */
using System.IO;

namespace FTM.Import.FTW
{
    public class GROUPB
    {
        public FTW_DATE_1ST_HALF dateDate9;
        public FTW_DATE_1ST_HALF dateDate10;
        public FTW_DATE_1ST_HALF dateDate11;
        public FTW_DATE_1ST_HALF dateDate12;
        public FTW_DATE_1ST_HALF dateDate13;
        public FTW_DATE_1ST_HALF dateDate14;
        public uint lineLine9;
        public uint lineLine10;
        public uint lineLine11;
        public uint lineLine12;
        public uint lineLine13;
        public uint lineLine14;
        public uint chnAttchsUse;
        public uint lineNameSource;

        /// <summary>
        /// Leaves every field at its default.
        /// </summary>
        public GROUPB()
        {
        }

        public GROUPB(byte[] bytes)
        {
            // The array needs at least 56 bytes; dates and lines are stored in two runs, not
            // interleaved.
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes, 0, 56));
            this.dateDate9 = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
            this.dateDate10 = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
            this.dateDate11 = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
            this.dateDate12 = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
            this.dateDate13 = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
            this.dateDate14 = new FTW_DATE_1ST_HALF(reader.ReadUInt32());
            this.lineLine9 = reader.ReadUInt32();
            this.lineLine10 = reader.ReadUInt32();
            this.lineLine11 = reader.ReadUInt32();
            this.lineLine12 = reader.ReadUInt32();
            this.lineLine13 = reader.ReadUInt32();
            this.lineLine14 = reader.ReadUInt32();
            this.chnAttchsUse = reader.ReadUInt32();
            this.lineNameSource = reader.ReadUInt32();
        }

    }
}
