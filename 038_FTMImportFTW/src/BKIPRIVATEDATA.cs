/*
 * Parses a 26-byte block at a given offset of a byte array into seven fields read in order as
 * little-endian values: one 4-byte value, the 2-byte uDepth, then five more 4-byte values.
 */
using System;
using System.IO;

namespace FTM.Import.FTW
{
    public class BKIPRIVATEDATA
    {
        public uint lnName;        
        public UInt16 uDepth;        
        public uint ulNumPages;
        public uint ulStartingPage;
        public uint indPrimary;
        public uint mrgPrimary;
        public uint ulUnused;
        
        public BKIPRIVATEDATA(byte[] bytes, int iOffset)
        {
            // bytes must have at least iOffset + 26 elements.
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes, iOffset, 26));            
            lnName = reader.ReadUInt32();
            uDepth = reader.ReadUInt16();
            ulNumPages = reader.ReadUInt32();
            ulStartingPage = reader.ReadUInt32();
            indPrimary = reader.ReadUInt32();
            mrgPrimary = reader.ReadUInt32();
            ulUnused = reader.ReadUInt32();
        }
    }
}
