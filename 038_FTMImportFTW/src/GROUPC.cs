/*
 * Parses the first 56 bytes of a record as fourteen little-endian 32-bit values: lineSource2
 * through lineSource14 in bytes 0-51, then chnIds in bytes 52-55.
 */
using System.IO;

namespace FTM.Import.FTW
{
    public class GROUPC
    {
        public uint lineSource2;
        public uint lineSource3;
        public uint lineSource4;
        public uint lineSource5;
        public uint lineSource6;
        public uint lineSource7;
        public uint lineSource8;
        public uint lineSource9;
        public uint lineSource10;
        public uint lineSource11;
        public uint lineSource12;
        public uint lineSource13;
        public uint lineSource14;
        public uint chnIds;

        /// <summary>
        /// Leaves all fields zero.
        /// </summary>
        public GROUPC()
        {
        }

        /// <summary>
        /// The array needs at least 56 bytes; the numbering starts at 2, so lineSource14 is the
        /// thirteenth value and chnIds the fourteenth.
        /// </summary>
        public GROUPC(byte[] bytes)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes, 0, 56));
            this.lineSource2 = reader.ReadUInt32();
            this.lineSource3 = reader.ReadUInt32();
            this.lineSource4 = reader.ReadUInt32();
            this.lineSource5 = reader.ReadUInt32();
            this.lineSource6 = reader.ReadUInt32();
            this.lineSource7 = reader.ReadUInt32();
            this.lineSource8 = reader.ReadUInt32();
            this.lineSource9 = reader.ReadUInt32();
            this.lineSource10 = reader.ReadUInt32();
            this.lineSource11 = reader.ReadUInt32();
            this.lineSource12 = reader.ReadUInt32();
            this.lineSource13 = reader.ReadUInt32();
            this.lineSource14 = reader.ReadUInt32();
            this.chnIds = reader.ReadUInt32();
        }
    }
}
