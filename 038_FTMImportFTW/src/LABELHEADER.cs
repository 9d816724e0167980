/*
 * Parses the header at the start of a byte array: three 16-bit values, two 32-bit values and four
 * 16-bit values, 22 bytes in all, read little-endian.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace FTM.Import.FTW
{
    public class LABELHEADER
    {
        public UInt16 wSignature;
        public UInt16 wVer;
        public UInt16 wLength;
        public UInt32 acIndLabels;
        public UInt32 acMrgLabels;
        public UInt16 factIndNext;
        public UInt16 factMrgNext;
        public UInt16 liIndLabelNext;
        public UInt16 liMrgLabelNext;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 37)]
        public byte[] bPad;

        public LABELHEADER(byte[] bytes)
        {
            // The stream spans the whole array, so any array of at least 22 bytes works; AuxRecord
            // passes its 59-byte payload.
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes));            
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
