using System.Linq;
using System.IO;

namespace TaldaTor.FTM.Import.FTW
{
    // Since this structure is completely set up slightly differently than layers of binary 
    // functions, it's easier to just read the file stream manually.
    public class GROUPI
    {
        // Since a GROUPI structure is 52 bytes and doesn't lend
        // itself to row-buffer reading, we can simply create
        // a stream buffer and read from the structure, or capture
        // bytes as a sub-structure.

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

        public GROUPI() { }

        /// <summary>
        /// The fields are read strictly in file order. Adding or reordering a field changes the
        /// offsets of every later date.
        /// </summary>
        public GROUPI(byte[] bytes) {
            MemoryStream ms = new MemoryStream(bytes, 0, 52);
            BinaryReader reader = new BinaryReader(ms);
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
