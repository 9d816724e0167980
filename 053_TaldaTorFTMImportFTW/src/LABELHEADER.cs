using System.Runtime.InteropServices;
using System.IO;


namespace TaldaTor.FTM.Import.FTW
{
    public class LABELHEADER
    {
        public ushort wSignature;      // struct signature {'A', 'b'}
        public ushort wVer;            // struct version
        public ushort wLength;

        public uint acIndLabels;       // char count of the indi labels 
        public uint acMrgLabels;       // char count of the merge labels 

        public ushort factIndNext;     // next fact number to assg for indiv. 
        public ushort factMrgNext;     // next fact number to assg for merg. 

        public ushort liIndLabelNext;  // offset for next index indi label 
        public ushort liMrgLabelNext;  // offset for next index merg label 

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 37)]
        public byte[] bPad;          // padding

        // Constructor
        public LABELHEADER(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream(bytes);
            BinaryReader reader = new BinaryReader(ms);
            this.wSignature = reader.ReadUInt16();
            this.wVer = reader.ReadUInt16();
            this.wLength = reader.ReadUInt16();
            this.acIndLabels = reader.ReadUInt32();
            this.acMrgLabels = reader.ReadUInt32();
            this.factIndNext = reader.ReadUInt16();
            this.factMrgNext = reader.ReadUInt16();
            this.liIndLabelNext = reader.ReadUInt16();
            this.liMrgLabelNext = reader.ReadUInt16();
        }

    }
}
