/*
 * Loads an interior record of an aux chain: the 64-byte record at the given record number begins
 * with 14 little-endian child pointers, 56 bytes, which AltChain picks from by slot.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace FTM.Import.FTW
{
    public class AltchainIndexAux
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = AltChainConst.INDEXLEVELSIZE)]
        public UInt32[] auxTree;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public Byte[] filler;

        public AltchainIndexAux(Db db, int iOffset)
        {
            byte[] bytes = new byte[64];
            // Record n starts at byte n * 64 of the aux file, computed in long.
            db.AUXfileobj.Seek(iOffset * 64L, SeekOrigin.Begin);
            db.AUXfileobj.Read(bytes, 0, 64);
            BinaryReader br = new BinaryReader(new MemoryStream(bytes));

            this.auxTree = new UInt32[AltChainConst.INDEXLEVELSIZE];
            for (int i = 0; i < AltChainConst.INDEXLEVELSIZE; i++)
            {
                this.auxTree[i] = br.ReadUInt32();
            }
        }
    }
}
