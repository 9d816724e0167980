/*
 * Loads a leaf record of an aux chain: of the 64-byte record at the given record number, the first
 * 59 bytes are payload and the last 5 are filler.
 */
using System;
using FTM.Import.FTW.CompoundFile.Storage;
using System.Runtime.InteropServices;
using System.IO;

namespace FTM.Import.FTW
{
    public class AltchainDataAux
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = AltChainConst.DATAAUXSIZE)]
        public Byte[] ucData;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public Byte[] filler;

        public AltchainDataAux(FileObject AUXfileobj, int iOffset)
        {
            byte[] bytes = new byte[64];
            // Record n starts at byte n * 64 of the aux file, computed in long.
            AUXfileobj.Seek(iOffset * 64L, SeekOrigin.Begin);
            AUXfileobj.Read(bytes, 0, 64);
            BinaryReader br = new BinaryReader(new MemoryStream(bytes));

            this.ucData = new Byte[AltChainConst.DATAAUXSIZE];
            this.ucData = br.ReadBytes(AltChainConst.DATAAUXSIZE);
            this.filler = br.ReadBytes(5);
        }
    }
}
