/*
 * Sizes and sentinels for the source B-tree, plus a 10-byte attachment header read as a 4-byte
 * field code, a 4-byte source reference and a 2-byte entry count.
 */
using System; using FTM.Shared;
using System.IO;

namespace FTM.Import.FTW
{
    /*****Source B tree******/

    public class SrcBtreeConst
    {
        /// <summary>
        /// All-ones values mean that there is no sector or index.
        /// </summary>
        public const uint BTRSECTOR_NONE = 0xffffffff;
        public const uint BTRINDEX_NONE = 0xffffffff;
        public const int uSECTORSIZE = 1024;
        public const int LEAFOVERHEAD = 14;
        public const int uLEAFMAX = 252;
        public const int SIZEOFSOURCEKEY = 306;
        public const int SIZEOFBRANCHENTRY = 314;
        public const int BRANCH_FACTOR = 3;
        public const ushort SIZEOFSRCATTCHHEADER = 10;
    }

    public class SRCATTCHHEADER
    {
        public FIELDCODE fcChain;
        public uint src;
        public ushort wNumEntries;

        public SRCATTCHHEADER(byte[] bytes)
        {
            BinaryReader m_binr = new BinaryReader(new MemoryStream(bytes));
            fcChain = (FIELDCODE)((int)m_binr.ReadUInt32());
            src = m_binr.ReadUInt32();
            wNumEntries = m_binr.ReadUInt16();
        }
    }
}
