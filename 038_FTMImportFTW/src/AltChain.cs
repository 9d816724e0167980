/*
 * Reads byte ranges from a chain stored as a tree of 64-byte records in the aux file. A base
 * record holds 13 subtree pointers and the tree depth, index records hold 14 child pointers each,
 * and data records carry 59 bytes of payload. SetAuxStack turns a byte address into a path of
 * (index record, slot) pairs on a small stack and leaves the data record and offset where the
 * address lands; Input then copies from there, and Read runs the two in that order. nextOnStack
 * and topout walk the same stack forward to the next pointer.
 */
using System;

namespace FTM.Import.FTW
{   
    /// <summary>
    /// One level of the descent: the index record number and the slot within it that the walk is
    /// on.
    /// </summary>
    public class AuxStackEntry
    {
        public uint auxIndexAux;
        public ushort wLevelAux;

        public AuxStackEntry()
        {
        }

        public AuxStackEntry(uint aux, ushort wLevel)
        {
            auxIndexAux = aux;
            wLevelAux = wLevel;
        }
    }

    public class AltChain
    {
        /// <summary>
        /// Bytes covered by one pointer at each level, 59 times 14 to the power of the level;
        /// indexed by tree depth.
        /// </summary>
        public uint[] LEVELSIZE = { AltChainConst.LEVEL0SIZE, AltChainConst.LEVEL1SIZE,
        AltChainConst.LEVEL2SIZE, AltChainConst.LEVEL3SIZE, AltChainConst.LEVEL4SIZE,
        AltChainConst.LEVEL5SIZE, AltChainConst.LEVEL6SIZE };

        /// <summary>
        /// Index of the top stack entry; -1 means the stack is empty and the walk is at the base
        /// record.
        /// </summary>
        public short m_wTos;
        public ushort m_wCurrentLevel;
        public ushort m_wStackDepth;
        public Db m_db;
        public uint m_auxBaseAux;
        public bool m_bInitialized;
        public uint m_auxDataAux;
        public ushort m_wDataOffset;
        public ushort m_wCurrentStackDepth;
        public ushort m_wCurrentTree;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 8)]
        public AuxStackEntry[] m_aseStack;
        private AltchainBase m_acb;
        private uint m_size;

        /// <summary>
        /// Reads the base record at the given record number to cache its depth and high address,
        /// and starts with an empty eight-entry stack.
        /// </summary>
        public AltChain(Db db, uint iOffset)
        {
            m_wTos = -1;
            m_acb = new AltchainBase(db, (int)iOffset);
            m_wStackDepth = m_acb.wDepth;
            m_db = db;
            m_auxBaseAux = iOffset;
            m_bInitialized = true;
            m_size = m_acb.dwHighAddr + 1;
            m_aseStack = new AuxStackEntry[8];
        }

        /// <summary>
        /// One more than the high address in the base record, so a high address of 99 gives a size
        /// of 100.
        /// </summary>
        public uint SizeOf
        {
            get { return m_size; }
        }

        /// <summary>
        /// The top index must be below 7 before the call, since the stack has eight entries.
        /// </summary>
        public void push(uint aiaIndexAux, ushort wSubtree)
        {
            m_wTos++;
            m_aseStack[m_wTos] = new AuxStackEntry(aiaIndexAux, wSubtree);
        }

        /// <summary>
        /// With a non-empty stack, reads the index record named by the top entry and returns the
        /// pointer in that entry's slot; with an empty stack, returns the base record's pointer for
        /// the current tree. SetAuxStack and Input treat a zero pointer as absent.
        /// </summary>
        public uint currentAux(Db db)
        {
            uint result;

            if (m_wTos >= 0)
            {
                uint auxIndexAux = m_aseStack[m_wTos].auxIndexAux;
                AltchainIndexAux acia = new AltchainIndexAux(db, (int)auxIndexAux);
                result = acia.auxTree[m_aseStack[m_wTos].wLevelAux];
            }
            else
            {
                AltchainBase acb = new AltchainBase(db, (int)m_auxBaseAux);
                result = acb.auxTree[m_wCurrentTree];
            }
            if (result == 0)
            {
                Console.WriteLine("Need to implement currentAux() in AltChain.cs");
            }
            return result;
        }

        /// <summary>
        /// Refills the stack down to the current depth, always taking slot 0, so after a move to a
        /// new subtree the walk starts at its first pointer. An empty stack is first seeded from
        /// the base record, with the LEVELMAX depth once the tree index has reached TREEMAX.
        /// </summary>
        public void topout(Db db)
        {
            AltchainBase acb = new AltchainBase(db, (int)m_auxBaseAux);
            if (m_wTos < 0)
            {
                m_wCurrentStackDepth = m_wCurrentTree < AltChainConst.TREEMAX ? acb.wDepth : AltChainConst.LEVELMAX;
                if (m_wCurrentStackDepth > 0)
                {
                    push(acb.auxTree[m_wCurrentTree], 0);
                }
            }
            // Stops at the current depth, and also at the array's last entry so push never runs
            // past eight entries.
            while (m_wTos < m_wCurrentStackDepth - 1 && m_wCurrentStackDepth > 0 && m_wTos < m_aseStack.Length - 1)
            {
                push(currentAux(db), 0);
            }
        }

        /// <summary>
        /// Bumps the slot at the top; if it reaches 14, pops levels until a parent slot can advance
        /// and refills below it; if every level is used up, moves to the next base tree and
        /// descends. For example a top slot of 13 rolls over, the parent moves from slot 2 to 3,
        /// and topout pushes slot 0 beneath it.
        /// </summary>
        public uint nextOnStack(Db db)
        {
            if (m_wTos >= 0)
            {
                if (++m_aseStack[m_wTos].wLevelAux < AltChainConst.INDEXLEVELSIZE)
                    return currentAux(db);
                while (--m_wTos >= 0)
                {
                    if (++m_aseStack[m_wTos].wLevelAux < AltChainConst.INDEXLEVELSIZE)
                    {
                        topout(db);
                        return currentAux(db);
                    }
                }
            }
            // Reached with an empty stack, either from the start or after every level was popped.
            m_wCurrentTree++;
            topout(db);
            return currentAux(db);
        }

        /// <summary>
        /// Clears the stack and rebuilds it for dwAddr; an address past the reach of the base trees
        /// lands in the last tree with depth LEVELMAX.
        /// </summary>
        public void SetAuxStack(Db db, uint dwAddr)
        {
            m_wTos = -1;
            // A stored depth of 7 or more has no LEVELSIZE entry, so the target is treated as
            // absent and Input will zero-fill.
            if (m_wStackDepth >= LEVELSIZE.Length)
            {
                m_auxDataAux = 0;
                m_wDataOffset = 0;
                return;
            }
            // Example with depth 1: 1000 / 826 gives tree 1, leaving 174; at level 0, 174 / 59
            // gives slot 2, so slot 2 of the index record under tree 1 is pushed, and the data
            // record it names is read from offset 174 - 118 = 56.
            uint dwSubtree = dwAddr / LEVELSIZE[m_wStackDepth];
            m_wCurrentTree = (ushort)(dwSubtree < AltChainConst.BASETREESIZE ? dwSubtree : AltChainConst.TREEMAX);
            m_wCurrentStackDepth = m_wCurrentTree < AltChainConst.TREEMAX ? m_wStackDepth : AltChainConst.LEVELMAX;
            ushort wStackDepth = m_wCurrentStackDepth;
            dwAddr -= LEVELSIZE[m_wStackDepth] * m_wCurrentTree;
            uint auxIndexAux = m_acb.auxTree[m_wCurrentTree];
            // Each pass consumes one level and pushes the slot taken so nextOnStack can resume
            // from it; a zero pointer or a slot of 14 or more stops the descent with the data
            // pointer zero.
            while (wStackDepth > 0)
            {
                --wStackDepth;
                if (auxIndexAux == 0) break;
                uint dwLevelSubtree = dwAddr / LEVELSIZE[wStackDepth];
                if (dwLevelSubtree >= AltChainConst.INDEXLEVELSIZE)
                {
                    auxIndexAux = 0;
                    break;
                }
                ushort wSubtree = (ushort)dwLevelSubtree;
                push(auxIndexAux, wSubtree);
                AltchainIndexAux aia1 = new AltchainIndexAux(db, (int)auxIndexAux);
                auxIndexAux = aia1.auxTree[wSubtree];
                dwAddr -= LEVELSIZE[wStackDepth] * wSubtree;
            }
            // After a full descent auxIndexAux names a data record and dwAddr, now below 59, is
            // the offset into it.
            m_auxDataAux = auxIndexAux;
            m_wDataOffset = (ushort)dwAddr;
        }

        /// <summary>
        /// Relies on SetAuxStack having set the data record and offset.
        /// </summary>
        public void Input(Db db, byte[] vpData, uint dwDataToTransfer)
        {
            if (m_auxDataAux == 0)
            {
                // An absent data record reads as zeros; vpData must hold at least dwDataToTransfer
                // bytes.
                Array.Clear(vpData, 0, (int)dwDataToTransfer);
                return;
            }
            int iOffset = 0;
            while (dwDataToTransfer > 0)
            {
                AltchainDataAux d = new AltchainDataAux(db.AUXfileobj, (int)m_auxDataAux);
                // Copies no further than the end of the current data record: from offset 56 a
                // request for 10 bytes copies 3.
                int iTransfer = (AltChainConst.DATAAUXSIZE - m_wDataOffset) < dwDataToTransfer ? (int)(AltChainConst.DATAAUXSIZE - m_wDataOffset) : (int)dwDataToTransfer;
                Array.Copy(d.ucData, m_wDataOffset, vpData, iOffset, iTransfer);
                // Any later data record is read from its first byte.
                m_wDataOffset = 0;
                dwDataToTransfer -= (uint)iTransfer;
                if (dwDataToTransfer > 0)
                    Console.WriteLine("Need to implement Input() in AltChain.cs");
            }
        }

        /// <summary>
        /// The order matters: Input reads the data record and offset that SetAuxStack leaves.
        /// </summary>
        public void Read(Db db, byte[] vpData, uint dwAddr, uint dwDataToTransfer)
        {
            SetAuxStack(db, dwAddr);
            Input(db, vpData, dwDataToTransfer);
        }
    }
}
