/*
 * Decodes several fixed-layout records, each read field by field in little-endian order from a
 * byte array. FILEID also holds a 48-bit id split into a 16-bit high part and a 32-bit low part.
 * It reorders that id's bits with FileIdSimpleToAhnentafel and formats the result as a file name,
 * caching the name per instance. The other classes only hold fields filled in their constructors.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace FTM.Import.FTW
{
    /// <summary>
    /// 28 bytes: seven 32-bit values in field order.
    /// </summary>
    public class BTRHEADER
    {
        public UInt32 btsNextFree;
        public UInt32 btsFreeList;
        public UInt32 btsRoot;
        public UInt32 btsFirstLeaf;
        public UInt32 btsFinalLeaf;
        public UInt32 biEntries;
        public UInt32 ulLevels;

        public BTRHEADER(byte[] bytes)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(bytes));

            btsNextFree = br.ReadUInt32();
            btsFreeList = br.ReadUInt32();
            btsRoot = br.ReadUInt32();
            btsFirstLeaf = br.ReadUInt32();
            btsFinalLeaf = br.ReadUInt32();
            biEntries = br.ReadUInt32();
            ulLevels = br.ReadUInt32();
        }
    }

    /// <summary>
    /// 115 bytes: two 32-bit values, then 106 bytes passed to Name, then a one-byte flag.
    /// </summary>
    public class NAMEFASTFIND
    {
        public UInt32 indPerson;
        public UInt32 niPersonIndex;
        public Name nameName;
        public byte bIsAKA;

        public NAMEFASTFIND(byte[] bytes)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(bytes));

            indPerson = br.ReadUInt32();
            niPersonIndex = br.ReadUInt32();
            nameName = new Name(br.ReadBytes(106));
            bIsAKA = br.ReadByte();
        }
    }

    /// <summary>
    /// The byte form is 6 bytes, with the 16-bit high part first.
    /// </summary>
    public class FILEID
    {
        public ushort uHigh;
        public uint ulLow;
        private string fileIDname;

        public FILEID(byte[] bytes)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(bytes, 0, 6));

            uHigh = br.ReadUInt16();
            ulLow = br.ReadUInt32();
            fileIDname = null;
        }
        public FILEID(ushort high, uint low)
        {
            uHigh = high;
            ulLow = low;
        }

        /// <summary>
        /// Equal when both parts match; the cast throws InvalidCastException for any object that is
        /// not a FILEID.
        /// </summary>
        public override bool Equals(object obj)
        {
            FILEID fid = (FILEID)obj;
            return (uHigh == fid.uHigh) && (ulLow == fid.ulLow);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Mutates this id, shifting it down to 1 while feeding each dropped low bit into the top
        /// of the result, so the significant bits come out reversed. A zero id gives zero, which
        /// names no file.
        /// </summary>
        public FILEID FileIdSimpleToAhnentafel()
        {
            if (Equals(new FILEID(0, 0)))
                return new FILEID(0, 0);
            // 0x8000 in the high part is bit 47. This marker moves down one bit per step and ends
            // just below the reversed bits.
            FILEID ahnentafel = new FILEID(0x8000, 0);
            // For id 6 (binary 110), step one drops 0, the id becomes 3 and the result becomes
            // 0x4000:0. Step two drops 1, the id becomes 1, and the result shifts to 0x2000 and
            // gains 0x8000, giving 0xA000:00000000.
            while (!Equals(new FILEID(0, 1)))
            {
                bool lowWasOdd = (ulLow & 1) != 0;
                ulLow >>= 1;
                if ((uHigh & 1) > 0)    //if oldHigh is odd...
                    ulLow |= 0x80000000;    //.. set the high bit in newLow
                uHigh >>= 1;
                ahnentafel.ulLow >>= 1;
                // The result also shifts as a single 48-bit value, carrying its high part's low
                // bit into the top of its low part.
                if ((ahnentafel.uHigh & 1) > 0)
                    ahnentafel.ulLow |= 0x80000000;
                ahnentafel.uHigh >>= 1;
                // Each dropped 1 enters at bit 47, so the first bits dropped end up lowest.
                if (lowWasOdd)
                    ahnentafel.uHigh |= 0x8000;
            }

            return (ahnentafel);
        }

        public string FileIdName()
        {
            // Conversion runs on a copy, so this id keeps its value; the name is cached to avoid
            // repeating it.
            if (string.IsNullOrEmpty(fileIDname))
            {
                FILEID ahn = new FILEID(uHigh, ulLow).FileIdSimpleToAhnentafel();
                // Four hex digits of the high part, then eight of the low part; id 6 gives
                // "FA00000000000.FIN".
                fileIDname = string.Format("F{0:X04}{1:X08}.FIN", ahn.uHigh, ahn.ulLow);
            }
            return fileIDname;
        }
    }

    /// <summary>
    /// 10 bytes: two 32-bit values, then a signed 16-bit offset.
    /// </summary>
    public class BTICACHE
    {
        public UInt32 biExternal;
        public UInt32 btsLeaf;
        public short uOffset;

        public BTICACHE(byte[] bytes )
        {
            BinaryReader br = new BinaryReader(new MemoryStream(bytes));

            biExternal = br.ReadUInt32();
            btsLeaf = br.ReadUInt32();
            uOffset = br.ReadInt16();
        }
    }

    /// <summary>
    /// 1024 bytes: 256 16-bit values for uCacheId, then 256 for bnBuffer. The MarshalAs attributes
    /// only affect interop marshalling; the constructor sizes and fills both arrays itself.
    /// </summary>
    public class CACHEINDEX
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public ushort[] uCacheId;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public ushort[] bnBuffer;

        public CACHEINDEX(byte[] bytes)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(bytes));

            uCacheId = new ushort[256];
            for (int i = 0; i < 256; i++)
                uCacheId[i] = br.ReadUInt16();

            bnBuffer = new ushort[256];
            for (int i = 0; i < 256; i++)
                bnBuffer[i] = br.ReadUInt16();
        }
    }

    /// <summary>
    /// 36 bytes in field order. imPrevMode is read as 32 bits and cast to INDEXMODES, which accepts
    /// any value, and the lp fields are kept as raw 32-bit numbers.
    /// </summary>
    public class BTRCACHE
    {
        public UInt32 biExternal;
        public UInt32 btsLeaf;
        public ushort uOffset;
        public INDEXMODES imPrevMode;
        public UInt32 ulLastUsed;
        public ushort bnLastUsed;

        public UInt32 ulSortedEntries;
        public UInt32 ulSortedEntriesMax;
        public UInt32 lpindSortedInds;
        public UInt32 lpulSortedIsAKAs;

        public BTRCACHE(byte[] bytes)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(bytes));

            biExternal = br.ReadUInt32();
            btsLeaf = br.ReadUInt32();
            uOffset = br.ReadUInt16();
            imPrevMode = (INDEXMODES)br.ReadUInt32();
            ulLastUsed = br.ReadUInt32();
            bnLastUsed = br.ReadUInt16();

            ulSortedEntries = br.ReadUInt32();
            ulSortedEntriesMax = br.ReadUInt32();
            lpindSortedInds = br.ReadUInt32();
            lpulSortedIsAKAs = br.ReadUInt32();
        }
    }

    /// <summary>
    /// 32 bytes: a 16-bit flag, seven 32-bit values (two cast to INDGROUPSORT), then a closing
    /// 16-bit flag.
    /// </summary>
    public class INDGROUPCACHE
    {
        public ushort bUseAll;
        public INDGROUPSORT indgrpsortSortOrderAll;
        public UInt32 indgrp;
        public UInt32 indgrpindexSize;
        public UInt32 indgrpindexAllocated;
        public UInt32 lpindUnsorted;
        public UInt32 lpindSorted;
        public INDGROUPSORT indgrpsortedSortOrder;
        public ushort bDirty;

        public INDGROUPCACHE(byte[] bytes)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(bytes));
            bUseAll = br.ReadUInt16();
            indgrpsortSortOrderAll = (INDGROUPSORT)br.ReadUInt32();
            indgrp = br.ReadUInt32();
            indgrpindexSize = br.ReadUInt32();
            indgrpindexAllocated = br.ReadUInt32();
            lpindUnsorted = br.ReadUInt32();
            lpindSorted = br.ReadUInt32();
            indgrpsortedSortOrder = (INDGROUPSORT)br.ReadUInt32();
            bDirty = br.ReadUInt16();
        }

    }
}
