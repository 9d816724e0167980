using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;

namespace TaldaTor.FTM.Import.FTW
{
    /// <summary>
    /// Sizes of the chained storage. Each data block holds 59 payload bytes and each index block
    /// fans out to 14 children, so a level-n subtree spans 59 * 14^n bytes.
    /// </summary>
    public class AltChainConst
    {
        // Base table size
        public const int BASETREESIZE = 13;
        public const int TREEMAX = 12;
        public const int INDEXLEVELSIZE = 14;
        public const int DATAAUXSIZE = 59;

        // Chain level size constants
        public const ushort LEVELMAX = 7;
        public const int LEVEL0SIZE = DATAAUXSIZE;
        /// <summary>
        /// 59 * 14 = 826 bytes reachable through one index block above data blocks.
        /// </summary>
        public const int LEVEL1SIZE = LEVEL0SIZE * INDEXLEVELSIZE;
        public const int LEVEL2SIZE = LEVEL1SIZE * INDEXLEVELSIZE;
        public const int LEVEL3SIZE = LEVEL2SIZE * INDEXLEVELSIZE;
        public const int LEVEL4SIZE = LEVEL3SIZE * INDEXLEVELSIZE;
        public const int LEVEL5SIZE = LEVEL4SIZE * INDEXLEVELSIZE;
        /// <summary>
        /// 59 * 14^6 = 442,675,136, which still fits in an int. One more level would not, which is
        /// why LEVELMAX stops at 7.
        /// </summary>
        public const int LEVEL6SIZE = LEVEL5SIZE * INDEXLEVELSIZE;
    }

    // The 64-byte aux header of an altchain
    public class AltchainBase
    {
        public uint dwHighAddr;             // The high address plus 1.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
        public uint[] auxTree;              // An array of 13 AUX values.
        public ushort wDepth;               // The depth of the chain.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] filler;

        /// <summary>
        /// Every aux block is 64 bytes, so a block number maps to byte offset number * 64. The long
        /// multiply keeps large block numbers from overflowing.
        /// </summary>
        public AltchainBase(Db db, int iOffset)
        {
            byte[] buf = new byte[64];
            db.AUXfileobj.Seek(iOffset * 64L, SeekOrigin.Begin); // Disk address to Aux file loc
            db.AUXfileobj.Read(buf, 0, 64);                    // Read 64 bytes from there

            MemoryStream ms = new MemoryStream(buf);
            BinaryReader reader = new BinaryReader(ms);

            // The field order here must match the on-disk layout: 4 + 13*4 + 2 + 6 = 64 bytes.
            dwHighAddr = reader.ReadUInt32();
            auxTree = new uint[13];
            for (int t = 0; t < 13; t++)
            {
                this.auxTree[t] = reader.ReadUInt32();
            }
            wDepth = reader.ReadUInt16();
            filler = reader.ReadBytes(6);
        }

    }

    // This is what EMFam calls CBaseIndexAux and CIndexAux
    public class AltchainIndexAux
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
        public uint[] auxTree;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] filler;

        /// <summary>
        /// An index block is 14 four-byte child block numbers (56 bytes) followed by 8 unused
        /// bytes.
        /// </summary>
        public AltchainIndexAux(Db db, int iOffset)
        {
            byte[] buf = new byte[64];
            db.AUXfileobj.Seek(iOffset * 64L, SeekOrigin.Begin); // Disk address to Aux file loc
            db.AUXfileobj.Read(buf, 0, 64);                    // Read 64 bytes from there

            MemoryStream ms = new MemoryStream(buf);
            BinaryReader reader = new BinaryReader(ms);

            this.auxTree = new uint[14];
            for (int t = 0; t < 14; t++)
            {
                this.auxTree[t] = reader.ReadUInt32();
            }
        }

    }

    // The basic 64-byte data aux entry
    public class AltchainDataAux
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 59)]
        public byte[] ucData;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public byte[] filler;

        /// <summary>
        /// This takes the stream rather than the Db, but it reads at the same 64-byte block
        /// addressing as the other aux readers.
        /// </summary>
        public AltchainDataAux(TaldaTor.FTM.Import.FTW.CompoundFile.Storage.FileObject AUXfileobj, int iOffset)
        {
            byte[] buf = new byte[64];
            AUXfileobj.Seek(iOffset * 64L, SeekOrigin.Begin); // Disk address to Aux file loc
            AUXfileobj.Read(buf, 0, 64);                    // Read 64 bytes from there

            MemoryStream ms = new MemoryStream(buf);
            BinaryReader reader = new BinaryReader(ms);

            this.ucData = new byte[59];
            // ReadBytes replaces the array allocated on the line above, so ucData is whatever
            // length was read. That is 59 here because buf is always 64 bytes.
            this.ucData = reader.ReadBytes(59);
            this.filler = reader.ReadBytes(5);
        }

    }

    // An entry on the aux stack indicating where we are
    public class AuxStackEntry
    {
        public uint auxIndexAux;
        public ushort wLevelAux;

        public AuxStackEntry() { }

        public AuxStackEntry(uint aux, ushort wLevel)
        {
            this.auxIndexAux = aux;
            this.wLevelAux = wLevel;
        }
    }

    /// <summary>
    /// Walks one chain from its base block. SetAuxStack turns a byte address into a data block and
    /// an offset, and Input copies bytes from there. The stack records the index block and child
    /// slot taken at each level.
    /// </summary>
    public class AltChain
    {
        // Diagnostics
        public short m_wTos;

        // Data

        // Used for setting the stack
        public ushort m_wCurrentLevel;
        // Depth of the chain
        public ushort m_wStackDepth;
        public Db m_db;
        public uint m_auxBaseAux;
        public bool m_bInitialized;
        // Data aux and offset within it found by SetAuxStack
        public uint m_auxDataAux;
        public ushort m_wDataOffset;
        // Current TREE level, used for setting stack data.
        public ushort m_wCurrentStackDepth;
        // Current TREE
        public ushort m_wCurrentTree;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public AuxStackEntry[] m_aseStack;

        private AltchainBase m_acb;
        private uint m_size;
        public uint[] LEVELSIZE = { AltChainConst.LEVEL0SIZE, AltChainConst.LEVEL1SIZE, AltChainConst.LEVEL2SIZE, AltChainConst.LEVEL3SIZE, AltChainConst.LEVEL4SIZE, AltChainConst.LEVEL5SIZE, AltChainConst.LEVEL6SIZE };

        // read in the header, store its data
        public AltChain(Db db, uint iOffset)
        {
            // -1 means the stack is empty and the current position is taken from the base block's
            // tree array.
            m_wTos = -1;
            this.m_acb = new AltchainBase(db, (int)iOffset);
            this.m_wStackDepth = this.m_acb.wDepth;
            this.m_db = db;
            this.m_auxBaseAux = iOffset;
            this.m_bInitialized = true;
            // The header stores the high address plus 1, and one more is added on top of that
            // here.
            this.m_size = this.m_acb.dwHighAddr + 1;
            m_aseStack = new AuxStackEntry[8];
        }

        public uint SizeOf
        {
            get { return m_size; }
        }

        /// <summary>
        /// There is no bounds check. More than 8 pushes without a pop would run past m_aseStack.
        /// </summary>
        public void push(uint aiaIndexAux, ushort wSubtree)
        {
            m_wTos++;
            m_aseStack[m_wTos] = new AuxStackEntry(aiaIndexAux, wSubtree);
        }

        public uint currentAux(Db db)
        {
            uint auxRet;

            if (m_wTos >= 0)
            {
                uint auxAux = m_aseStack[m_wTos].auxIndexAux;
                AltchainIndexAux AIAux = new AltchainIndexAux(db, (int)auxAux);
                // The top entry's level field is used as the child slot within that index block.
                auxRet = AIAux.auxTree[m_aseStack[m_wTos].wLevelAux];
            }
            else
            {
                AltchainBase acb = new AltchainBase(db, (int)m_auxBaseAux);
                auxRet = acb.auxTree[m_wCurrentTree];
            }

            // We didn't implement all that is contained here
            if (auxRet == 0)
            {
                Console.WriteLine("Need to implement currentAux() in AltChain.cs");
            }

            return auxRet;
        }

        public void topout(Db db)
        {
            AltchainBase acb = new AltchainBase(db, (int)m_auxBaseAux); // will be the seed or a tree

            if (m_wTos < 0)
            {
                // Trees below TREEMAX use the chain's depth. The last tree uses the full LEVELMAX
                // depth, so it can address everything beyond the first 12 trees.
                m_wCurrentStackDepth = m_wCurrentTree < AltChainConst.TREEMAX ? acb.wDepth : AltChainConst.LEVELMAX;

                if (m_wCurrentStackDepth > 0)
                {
                    this.push(acb.auxTree[m_wCurrentTree], 0);
                }
            }

            // Descends through slot 0 of each index level until the stack holds one entry per
            // level above the data blocks.
            while (m_wTos < m_wCurrentStackDepth - 1 && m_wCurrentStackDepth > 0)
            {
                push(currentAux(db), 0);
            }
        }

        /// <summary>
        /// Advances to the next data block in address order. It moves to the next slot at the
        /// deepest level, climbs when a block's 14 slots are used up, and moves to the next tree
        /// once the stack empties.
        /// </summary>
        public uint nextOnStack(Db db)
        {
            if (m_wTos >= 0)
            {
                if (++m_aseStack[m_wTos].wLevelAux < AltChainConst.INDEXLEVELSIZE)
                {
                    return currentAux(db);
                }

                // Each popped level is exhausted, so the next slot one level up is tried and
                // topout refills the levels below.
                while (--m_wTos >= 0)
                {
                    if (++m_aseStack[m_wTos].wLevelAux < AltChainConst.INDEXLEVELSIZE)
                    {
                        topout(db);
                        return currentAux(db);
                    }
                }
            }

            m_wCurrentTree++;
            topout(db);
            return currentAux(db);
        }

        // This function takes the lineID as specified by the UI and converts it to the correct aux
        // stack entries.
        public void SetAuxStack(Db db, uint dwAddr)
        {
            m_wTos = -1;
            // An address is split by the span of one whole tree. For example, with depth 1 a tree
            // spans 826 bytes, so address 2000 falls in tree 2, and 2000 - 1652 = 348 bytes remain
            // within it.
            uint wTree = dwAddr / LEVELSIZE[m_wStackDepth];
            // Any address past the first 12 trees lands in the last, deeper tree.
            m_wCurrentTree = wTree < AltChainConst.BASETREESIZE ? (ushort)wTree : (ushort)AltChainConst.TREEMAX;
            m_wCurrentStackDepth = m_wCurrentTree < AltChainConst.TREEMAX ? m_wStackDepth : AltChainConst.LEVELMAX;
            ushort wDepth = m_wCurrentStackDepth;

            // The cast is applied before the multiply, so the product is computed in uint.
            dwAddr -= (uint)LEVELSIZE[m_wStackDepth] * m_wCurrentTree;
            uint auxTable = m_acb.auxTree[m_wCurrentTree];
            while (wDepth > 0)
            {
                wDepth--;
                // A zero child means no storage was ever allocated there. The loop stops and a
                // zero data block is recorded, which Input treats as all zeros.
                if (auxTable == 0) break;
                // Continuing the example: 348 / 59 picks slot 5, leaving 348 - 295 = 53 as the
                // offset inside the data block.
                ushort wIndex = (ushort)(dwAddr / LEVELSIZE[wDepth]);
                push(auxTable, wIndex);
                AltchainIndexAux indexAux = new AltchainIndexAux(db, (int)auxTable);
                auxTable = indexAux.auxTree[wIndex];
                dwAddr -= LEVELSIZE[wDepth] * wIndex;
            }

            // We should now have the DataAux
            m_auxDataAux = auxTable;
            m_wDataOffset = (ushort)dwAddr;
        }

        // Currently based on how EMfam handles File IO at a rough interface level
        public void Input(Db db, byte[] vpData, uint dwDataToTransfer)
        {
            if (m_auxDataAux == 0)
            {
                // The data doesn't exist, so stuff 0's into it instead
                Array.Clear(vpData, 0, (int)dwDataToTransfer);
                return;
            }

            int vpIndex = 0;

            while (dwDataToTransfer > 0)
            {
                AltchainDataAux dataAux = new AltchainDataAux(db.AUXfileobj, (int)m_auxDataAux);

                // Read from the file, one sector, or the rest of the file
                int uiToRead = ((AltChainConst.DATAAUXSIZE - (m_wDataOffset)) < dwDataToTransfer) ? (int)(AltChainConst.DATAAUXSIZE - m_wDataOffset) : (int)dwDataToTransfer;
                Array.Copy(dataAux.ucData, m_wDataOffset, vpData, vpIndex, uiToRead);
                // Only the first block is entered mid-way. Any following block is read from its
                // start.
                m_wDataOffset = 0;
                dwDataToTransfer -= (uint)uiToRead;

                // When a read crosses a block boundary, the loop runs again against the same
                // m_auxDataAux.
                if (dwDataToTransfer > 0)
                {
                    Console.WriteLine("Need to implement Input() in AltChain.cs");
                }
            }
        }

        /// <summary>
        /// Positions at dwAddr, then copies dwDataToTransfer bytes into vpData.
        /// </summary>
        public void Read(Db db, byte[] vpData, uint dwAddr, uint dwDataToTransfer)
        {
            SetAuxStack(db, dwAddr);
            Input(db, vpData, dwDataToTransfer);
        }
    }
}
