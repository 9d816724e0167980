/*
 * Parses a 41-byte record: a 4-byte fidlistNext value, six 6-byte file identifiers and one
 * trailing byte.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace FTM.Import.FTW
{
    public class FILEIDRECORD
    {
        public uint fidlistNext;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public FILEID[] fidFree;
        public byte bContents;

        public FILEIDRECORD()
        { }
        
        public FILEIDRECORD(byte[] bytes)
        {
            // Layout: bytes 0-3, then identifiers 0 to 5 in bytes 4-39, then bContents at byte 40.
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes, 0, 41));
            this.fidlistNext = reader.ReadUInt32();
            this.fidFree = new FILEID[6];
            for (int i = 0; i < 6; i++)
            {
                this.fidFree[i] = new FILEID(reader.ReadBytes(6));
            }
            this.bContents = reader.ReadByte();
        }
    }
}
