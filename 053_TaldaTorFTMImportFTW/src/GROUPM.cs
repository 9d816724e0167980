/*
 * Parses a 58-byte record read strictly in this order: four uints, a 12-character reference number
 * stored as UTF-16, one more uint, three FTW_DATE_2ND_HALF dates and a closing ushort.
 */
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace TaldaTor.FTM.Import.FTW
{
    public class GROUPM
    {
        public uint lineLine2;
        public uint lineSource0;
        public uint lineSource1;
        public uint lineSource2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public char[] refnumRefNum;
        public uint chnAttchsUse;
        public FTW_DATE_2ND_HALF dateDate0;
        public FTW_DATE_2ND_HALF dateDate1;
        public FTW_DATE_2ND_HALF dateDate2;
        public ushort auxgrpOHigh;

        public GROUPM() { }

        public GROUPM(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream(bytes, 0, 58);
            BinaryReader reader = new BinaryReader(ms);
            this.lineLine2 = reader.ReadUInt32();
            this.lineSource0 = reader.ReadUInt32();
            this.lineSource1 = reader.ReadUInt32();
            this.lineSource2 = reader.ReadUInt32();
            this.refnumRefNum = new char[12];
            // Offsets 16–39: Encoding.Unicode decodes the 24 bytes as UTF-16 little-endian, two
            // bytes per char, giving 12 chars.
            this.refnumRefNum = System.Text.Encoding.Unicode.GetChars(reader.ReadBytes(24));
            this.chnAttchsUse = reader.ReadUInt32();
            this.dateDate0 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.dateDate1 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.dateDate2 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            // Offset 56, the last two bytes of the 58-byte window.
            this.auxgrpOHigh = reader.ReadUInt16();
        }

    }
}
