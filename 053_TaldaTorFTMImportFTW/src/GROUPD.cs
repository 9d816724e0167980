using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace TaldaTor.FTM.Import.FTW
{
    // We're manually reading the GROUPD structure because we don't know the byte alignment of the
    // c# compiler, and if it's not byte-aligned, there are going to be incorrect values due to 
    // index slippage.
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
        public ushort uCombined;

        public GROUPD() { }
        
        /// <summary>
        /// 58-byte record: 24 bytes of references, two 4-byte floats, 24 bytes of UTF-16 text and a
        /// 2-byte field.
        /// </summary>
        public GROUPD(byte[] bytes) {
            MemoryStream ms = new MemoryStream(bytes, 0, 58);
            BinaryReader reader = new BinaryReader(ms);
            this.lineSource0 = reader.ReadUInt32();
            this.lineSource1 = reader.ReadUInt32();
            this.lineDeathCause = reader.ReadUInt32();
            this.lineDeathCauseSource = reader.ReadUInt32();
            this.lineMedical = reader.ReadUInt32();
            this.lineMedicalSource = reader.ReadUInt32();

            this.fHeight = reader.ReadSingle(); 
            this.fWeight = reader.ReadSingle(); 

            this.refnumRefNum = new char[12];
            // The 24 bytes decode as UTF-16LE into 12 chars, replacing the array allocated above.
            // Unused positions are kept as they are in the file.
            this.refnumRefNum = System.Text.Encoding.Unicode.GetChars(reader.ReadBytes(24));
            
            this.uCombined = reader.ReadUInt16();
        }
    }
}
