/*
 * Parses the first 12 bytes of a record into grpI, grpJ and auxFacts, three little-endian 32-bit
 * values laid out as the first 12 bytes of GROUPH.
 */
using System.IO;

namespace FTM.Import.FTW
{
    public class GROUPO
    {
        public uint grpI;
        public uint grpJ;
        public uint auxFacts;

        public GROUPO()
        {
        }

        public GROUPO(byte[] bytes)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes, 0, 12));
            this.grpI = reader.ReadUInt32();
            this.grpJ = reader.ReadUInt32();
            this.auxFacts = reader.ReadUInt32();
        }
    }
}
