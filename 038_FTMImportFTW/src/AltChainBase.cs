/*
 * Loads the root record of an aux-file chain: the 64-byte record at the given record number,
 * holding the high address, 13 subtree pointers, the tree depth and six filler bytes, read
 * little-endian.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace FTM.Import.FTW
{
    public class AltchainBase
    {
        public uint dwHighAddr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = AltChainConst.BASETREESIZE)]
        public UInt32[] auxTree;
        public ushort wDepth;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Byte[] filler;

        public AltchainBase(Db db, int iOffset)
        {
            byte[] bytes = new byte[64];
            // Record n starts at byte n * 64; the multiply is done in long so large record numbers
            // do not overflow int.
            db.AUXfileobj.Seek(iOffset * 64L, SeekOrigin.Begin);
            db.AUXfileobj.Read(bytes, 0, 64);
            BinaryReader br = new BinaryReader(new MemoryStream(bytes));

            this.dwHighAddr = br.ReadUInt32();
            this.auxTree = new UInt32[AltChainConst.BASETREESIZE];
            for (int i = 0; i < AltChainConst.BASETREESIZE; i++)
            {
                this.auxTree[i] = br.ReadUInt32();
            }
            this.wDepth = br.ReadUInt16();
            this.filler = br.ReadBytes(6);
        }
    }
}
