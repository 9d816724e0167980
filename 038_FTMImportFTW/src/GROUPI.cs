/*
 * Parses the first 52 bytes of a record into thirteen date second halves, date2Date0 to
 * date2Date12, each from the little-endian 32-bit value at byte 4 times its number, so date2Date8
 * is at bytes 32-35.
 */
using System.IO;

namespace FTM.Import.FTW
{
    public class GROUPI
    {
        public FTW_DATE_2ND_HALF date2Date0;
        public FTW_DATE_2ND_HALF date2Date1;
        public FTW_DATE_2ND_HALF date2Date2;
        public FTW_DATE_2ND_HALF date2Date3;
        public FTW_DATE_2ND_HALF date2Date4;
        public FTW_DATE_2ND_HALF date2Date5;
        public FTW_DATE_2ND_HALF date2Date6;
        public FTW_DATE_2ND_HALF date2Date7;
        public FTW_DATE_2ND_HALF date2Date8;
        public FTW_DATE_2ND_HALF date2Date9;
        public FTW_DATE_2ND_HALF date2Date10;
        public FTW_DATE_2ND_HALF date2Date11;
        public FTW_DATE_2ND_HALF date2Date12;

        /// <summary>
        /// Leaves all fields at their defaults.
        /// </summary>
        public GROUPI()
        {
        }

        /// <summary>
        /// The array needs at least 52 bytes. A full DATE combines a first half with one of these
        /// second halves, as ATTCHRECORD.GetDateOrigin does for its own date.
        /// </summary>
        public GROUPI(byte[] bytes)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes, 0, 52));
            this.date2Date0 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.date2Date1 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.date2Date2 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.date2Date3 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.date2Date4 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.date2Date5 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.date2Date6 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.date2Date7 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.date2Date8 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.date2Date9 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.date2Date10 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.date2Date11 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.date2Date12 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
        }
    }
}
