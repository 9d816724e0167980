/*
 * Parses the first 58 bytes of a record: six 32-bit line values, two 32-bit floats, a 24-byte
 * reference number and a 16-bit flag word, read little-endian.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace FTM.Import.FTW
{
    public class GROUPD
    {
        public uint lineSource0;
        public uint lineSource1;
        public uint lineDeathCause;
        public uint lineDeathCauseSource;
        public uint lineMedical;
        public uint lineMedicalSource;
        public float fHeight;
        public float fWeight;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public char[] refnumRefNum;
        public UInt16 uCombined;

        public GROUPD()
        {
        }

        public GROUPD(byte[] bytes)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes, 0, 58));
            this.lineSource0 = reader.ReadUInt32();
            this.lineSource1 = reader.ReadUInt32();
            this.lineDeathCause = reader.ReadUInt32();
            this.lineDeathCauseSource = reader.ReadUInt32();
            this.lineMedical = reader.ReadUInt32();
            this.lineMedicalSource = reader.ReadUInt32();
            // Height and weight are IEEE single-precision values at bytes 24 and 28.
            this.fHeight = reader.ReadSingle();
            this.fWeight = reader.ReadSingle();
            this.refnumRefNum = new char[12];
            // Decodes the 24 bytes as UTF-16 little-endian, normally 12 chars; trailing nulls stay
            // in the array.
            this.refnumRefNum = System.Text.Encoding.Unicode.GetChars(reader.ReadBytes(24));
            // Bytes 56-57, the last two of the 58 read.
            this.uCombined = reader.ReadUInt16(); 
        }
    }
}
