/*
 * Decodes two fixed-size little-endian records from byte buffers, a 41-byte file-id list record
 * and a 12-byte source record, each read field by field through a BinaryReader in declaration
 * order.
 */
using System.Runtime.InteropServices;
using System.IO;

namespace TaldaTor.FTM.Import.FTW
{
    public class FILEIDRECORD
    {
        public uint fidlistNext;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public FILEID[] fidFree;
        public byte bContents;

        public FILEIDRECORD() { }

        public FILEIDRECORD(byte[] bytes) {
            // Only the first 41 bytes are used: 4 for the next value, six 6-byte FILEIDs and 1
            // content byte. A shorter buffer makes the MemoryStream constructor throw.
            MemoryStream ms = new MemoryStream(bytes, 0, 41);
            BinaryReader reader = new BinaryReader(ms);
            this.fidlistNext = reader.ReadUInt32();
            this.fidFree = new FILEID[6];
            for (int i = 0; i < 6; i++) {
                this.fidFree[i] = new FILEID(reader.ReadBytes(6));
            }
            this.bContents = reader.ReadByte();
        }
    }

    // AUX file record for SOURCE structure
    public class SOURCE
    {
        public uint lineSourceLine;
        public uint dwRefCount;
        public uint bDeleted;
        public SOURCE() { }

        public SOURCE(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream(bytes, 0, 12);
            BinaryReader reader = new BinaryReader(ms);
            this.lineSourceLine = reader.ReadUInt32();
            this.dwRefCount = reader.ReadUInt32();
            this.bDeleted = reader.ReadUInt32();
        }
    }
}
