/*
 * Parses the first 12 bytes of a record into three date second halves: date2Date13, date2Date14
 * and date2DateSearch, in that order.
 */
using System.IO;

namespace FTM.Import.FTW
{
    public class GROUPJ
    {
        public FTW_DATE_2ND_HALF date2Date13;
        public FTW_DATE_2ND_HALF date2Date14;
        public FTW_DATE_2ND_HALF date2DateSearch;

        public GROUPJ()
        {
        }

        public GROUPJ(byte[] bytes)
        {
            
            // The array needs at least 12 bytes.
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes, 0, 12));
            this.date2Date13 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.date2Date14 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.date2DateSearch = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
        }
    }
}
