/*
 * Parses a 58-byte block: a uint, then 46 raw name bytes kept undecoded, then two more uints at
 * offsets 50 and 54.
 */
using System.Runtime.InteropServices;
using System.IO;

namespace TaldaTor.FTM.Import.FTW
{
    public class GROUPE
    {
        public uint chnAKAOverflow;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 46)]
        public byte[] shortnameAKA;
        public uint chnNameExt;
        public uint chnParentages;

        public GROUPE(){}

        public GROUPE(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream(bytes, 0, 58);
            BinaryReader reader = new BinaryReader(ms);
            this.chnAKAOverflow = reader.ReadUInt32();
            this.shortnameAKA = new byte[46];
            // ReadBytes returns a fresh 46-byte array, which becomes the field.
            this.shortnameAKA = reader.ReadBytes(46);
            this.chnNameExt = reader.ReadUInt32();
            this.chnParentages = reader.ReadUInt32();
        }
    }
}
