/*
 * Parses the first 58 bytes of a record: a 4-byte chnAKAOverflow, a 46-byte name buffer kept as
 * raw bytes, then chnNameExt and chnParentages at bytes 50 and 54.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace FTM.Import.FTW
{
    public class GROUPE
    {
        public uint chnAKAOverflow;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 46)]
        public byte[] shortnameAKA;
        public uint chnNameExt;
        public uint chnParentages;

        public GROUPE()
        {
        }

        public GROUPE(byte[] bytes)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes, 0, 58));
            this.chnAKAOverflow = reader.ReadUInt32();
            this.shortnameAKA = new byte[46];
            this.shortnameAKA = reader.ReadBytes(46);
            this.chnNameExt = reader.ReadUInt32();
            this.chnParentages = reader.ReadUInt32();
        }
    }
}
