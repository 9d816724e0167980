/*
 * Parses the first 12 bytes of a record into lineSourceLine, dwRefCount and bDeleted, three
 * little-endian 32-bit values.
 */
using System.IO;

namespace FTM.Import.FTW
{
    public class SOURCE
    {
        public uint lineSourceLine;
        public uint dwRefCount;
        public uint bDeleted;

        public SOURCE()
        {
        }

        public SOURCE(byte[] bytes)
        {
            // The array needs at least 12 bytes.
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes, 0, 12));
            this.lineSourceLine = reader.ReadUInt32();
            this.dwRefCount = reader.ReadUInt32();
            this.bDeleted = reader.ReadUInt32();
        }
    }
}
