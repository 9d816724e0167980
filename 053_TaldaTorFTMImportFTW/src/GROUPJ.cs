/*
 * Turns a 12-byte little-endian block into three FTW_DATE_2ND_HALF values, each built from one
 * uint in read order.
 */
using System.IO;

namespace TaldaTor.FTM.Import.FTW
{
    // Manually read this because we don't know where C# puts its structure alignment
    public class GROUPJ
    {
        public FTW_DATE_2ND_HALF date2Date13;
        public FTW_DATE_2ND_HALF date2Date14;
        public FTW_DATE_2ND_HALF date2DateSearch;

        public GROUPJ() { }

        public GROUPJ(byte[] bytes)
        {
            // Only bytes 0–11 are read, and a buffer shorter than 12 bytes throws here.
            MemoryStream ms = new MemoryStream(bytes, 0, 12);
            BinaryReader reader = new BinaryReader(ms);
            this.date2Date13 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.date2Date14 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.date2DateSearch = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
        }
        
    }
}
