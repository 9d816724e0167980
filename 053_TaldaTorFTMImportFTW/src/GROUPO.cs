/*
 * Reads the first 12 bytes of a buffer as three little-endian uints, stored as they are in field
 * order. A shorter buffer throws.
 */
using System.IO;

namespace TaldaTor.FTM.Import.FTW
{
    public class GROUPO
    {
        public uint grpI;
        public uint grpJ;
        public uint auxFacts;

        public GROUPO() { }

        public GROUPO(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream(bytes, 0, 12);
            BinaryReader reader = new BinaryReader(ms);
            this.grpI = reader.ReadUInt32();
            this.grpJ = reader.ReadUInt32();
            this.auxFacts = reader.ReadUInt32();
        }
    }

}
