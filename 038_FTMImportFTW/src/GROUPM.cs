/*
 * Parses the first 58 bytes of a record: four 32-bit line values, a 24-byte reference number
 * decoded as UTF-16, chnAttchsUse, three date second halves and a 16-bit auxgrpOHigh at bytes
 * 56-57.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace FTM.Import.FTW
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
        public UInt16 auxgrpOHigh;

        public GROUPM()
        {
        }

        public GROUPM(byte[] bytes)
        {
            // The array needs at least 58 bytes; the reference number occupies bytes 16-39.
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes, 0, 58));
            this.lineLine2 = reader.ReadUInt32();
            this.lineSource0 = reader.ReadUInt32();
            this.lineSource1 = reader.ReadUInt32();
            this.lineSource2 = reader.ReadUInt32();
            this.refnumRefNum = new char[12];
            // Same decoding as GROUPD's reference number: 24 bytes give 12 chars with any trailing
            // nulls kept.
            this.refnumRefNum = System.Text.Encoding.Unicode.GetChars(reader.ReadBytes(24));
            this.chnAttchsUse = reader.ReadUInt32();
            // The three date second halves fill bytes 44-55.
            this.dateDate0 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.dateDate1 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.dateDate2 = new FTW_DATE_2ND_HALF(reader.ReadUInt32());
            this.auxgrpOHigh = reader.ReadUInt16();
        }
    }
}
