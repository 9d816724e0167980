/*
 * Reads records from an FTW family-file database and turns them into objects. Citation holds the
 * fields of one source citation and a Db handle. It uses that handle on demand to look up its
 * source's title and its attached pictures. For a picture, the attachment is resolved to a 48-bit
 * FILEID, converted to a file name and loaded as a bitmap. Each structure class decodes one
 * fixed-layout record from a byte array with a little-endian BinaryReader, reading its fields in
 * declaration order.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace TaldaTor.FTM.Import.FTW
{
    /// <summary>
    /// Summary description for Citation.
    /// </summary>
    public class Citation
    {
        /// <summary>
        /// Stores the values as given and checks none of them; the Db handle is kept for the
        /// lookups that later properties and methods make.
        /// </summary>
        public Citation(Db db, string annotation, string text, string page, string inctext, uint src, uint attchchain, string pid)
        {
            m_db = db;
            m_annotation = annotation;
            m_text = text;
            m_page = page;
            m_inctext = inctext;
            m_src = src;
            m_attchchain = attchchain;
            m_pid = pid;
        }

        private Db m_db;
        private string m_annotation;
        public string Annotation
        {
            get { return m_annotation; }
            set { m_annotation = value; }
        }

        private string m_text;
        public string Text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        private string m_page;
        public string Page
        {
            get { return m_page; }
            set { m_page = value; }
        }

        /// <summary>
        /// Asks the database for the source at SourceIndex on every read, so the title follows any
        /// change to SourceIndex.
        /// </summary>
        public string SourceTitle
        {
            get
            {
                Source source = m_db.DBSourceGetSource(m_src);
                return source.Title;
            }
        }

        private string m_pid;
        public string Pid
        {
            get { return m_pid; }
            set { m_pid = value; }
        }

        private string m_inctext;
        /// <summary>
        /// True when the stored include-text string has at least one character.
        /// </summary>
        public bool bIncText
        {
            get { return m_inctext.Length != 0; }
        }

        private uint m_src;
        public uint SourceIndex
        {
            get { return m_src; }
            set { m_src = value; }
        }

        /// <summary>
        /// Head of this citation's attachment chain in the database; the attachment count and the
        /// nth-attachment lookups both start from it.
        /// </summary>
        public uint m_attchchain;
        public UInt16 GetNumAttachments()
        {
            return m_db.DBSrcAttch_GetNumAttchs(m_attchchain);
        }
        /// <summary>
        /// Finds the uNth attachment in the chain, maps it to a file id and loads the bitmap named
        /// by that id.
        /// </summary>
        public System.Drawing.Bitmap GetAttachedBitmap(UInt16 uNth, bool bThumbnail, out string fidName)
        {
            UInt32 attch = m_db.DBSrcAttch_GetAttchsNth(m_attchchain, uNth);

            FILEID fid = m_db.DBGetFileID(attch);
            // fidName is set before the bitmap is loaded, so the caller gets the file name even if
            // loading gives no bitmap.
            fidName = fid.FileIdName();
            return m_db.DBGetBitmap(fidName, false);
        }
    }

    public class FTWException : Exception
    {
        public FTWException()
        {
        }
    }

    #region Structures

    /// <summary>
    /// BTRHEADER structure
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

        /// <summary>
        /// Reads seven 32-bit values from the first 28 bytes; shorter input throws
        /// EndOfStreamException, and extra bytes are ignored.
        /// </summary>
        public BTRHEADER(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream(bytes);
            BinaryReader br = new BinaryReader(ms);
            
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
    /// NAMEFASTFIND structure
    /// </summary>
    public class NAMEFASTFIND
    {
        public UInt32 indPerson;
        public UInt32 niPersonIndex;
        public Name nameName;
        public byte bIsAKA;

        /// <summary>
        /// Reads 115 bytes: two 32-bit values, a 106-byte block handed whole to Name, then a
        /// one-byte flag.
        /// </summary>
        public NAMEFASTFIND(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream(bytes);
            BinaryReader br = new BinaryReader(ms);

            indPerson = br.ReadUInt32();
            niPersonIndex = br.ReadUInt32();
            nameName = new Name(br.ReadBytes(106));
            bIsAKA = br.ReadByte();
        }
    }

    /// <summary>
    /// FILEID structure
    /// </summary>
    public class FILEID
    {
        public UInt16 uHigh;
        public UInt32 ulLow;

        /// <summary>
        /// Reads only the first six bytes, high word first, then the low 32 bits; an array shorter
        /// than six bytes makes the MemoryStream constructor throw.
        /// </summary>
        public FILEID(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream(bytes, 0, 6);
            BinaryReader br = new BinaryReader(ms);

            uHigh = br.ReadUInt16();
            ulLow = br.ReadUInt32();
        }

        /// <summary>
        /// The pair is one 48-bit number: uHigh holds bits 47 to 32 and ulLow holds bits 31 to 0.
        /// </summary>
        public FILEID(UInt16 high, UInt32 low)
        {
            uHigh = high;
            ulLow = low;
        }

        /// <summary>
        /// Two ids are equal when both halves match.
        /// </summary>
        public override bool Equals(object obj)
        {
            FILEID fid = (FILEID)obj;
            return uHigh == fid.uHigh && ulLow == fid.ulLow;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Builds the ancestor-numbered id by reversing the bit order of the simple id below its
        /// leading 1 bit, with a new leading 1 kept at the top. A zero id gives zero, which names no
        /// file.
        /// </summary>
        public FILEID FileIdSimpleToAhnentafel()
        {
            if (Equals(new FILEID(0, 0)))
                return new FILEID(0, 0);
            // Worked example: simple id 6 (binary 110). Pass one takes bit 0, leaves 3 and moves
            // the marker to 0x4000. Pass two takes bit 1, leaves 1, moves the marker to 0x2000 and
            // sets the top bit, giving 0xA000:00000000.
            FILEID fidAnc = new FILEID(0x8000, 0);
            FILEID fidSrc = new FILEID(uHigh, ulLow);
            FILEID fidOne = new FILEID(0x0000, 0x00000001);

            // Stops when only the leading 1 is left, so the loop runs once per bit below it. An id
            // of 1 gives 0x8000:00000000.
            while (!fidSrc.Equals(fidOne))
            {
                /* Extract the right-most bit from the Source ID */
                bool bRightBit = ((fidSrc.ulLow & 0x00000001) != 0);
                fidSrc.ulLow >>= 1;
                // Carries bit 32 into bit 31, so the halves shift right as one 48-bit value. The
                // same carry is applied to fidAnc below.
                if ((fidSrc.uHigh & 0x0001) > 0)
                {
                    fidSrc.ulLow |= 0x80000000;
                }
                fidSrc.uHigh >>= 1;

                /* Shift the Ancestral ID to the right */
                fidAnc.ulLow >>= 1;
                if ((fidAnc.uHigh & 0x0001) > 0)
                {
                    fidAnc.ulLow |= 0x80000000;
                }
                fidAnc.uHigh >>= 1;

                /* Add the right-most bit into the new
                 * Ancestral ID Top bit of High WORD */
                if (bRightBit)
                {
                    fidAnc.uHigh |= 0x8000;
                }
            }
            return fidAnc;
        }

        /// <summary>
        /// Example: simple id 6 becomes 0xA000:00000000 and gives the name "FA00000000000.FIN",
        /// with four and then eight uppercase hex digits.
        /// </summary>
        public string FileIdName()
        {
            FILEID fidAnc = FileIdSimpleToAhnentafel();
            return String.Format(
                "F{0:X04}{1:X08}.FIN",
                fidAnc.uHigh,
                fidAnc.ulLow);
        }
    }

    /// <summary>
    /// BTICACHE structure
    /// </summary>
    public class BTICACHE
    {
        public UInt32 biExternal;
        public UInt32 btsLeaf;
        public Int16 uOffset;

        /// <summary>
        /// Reads 10 bytes: two 32-bit values and a signed 16-bit offset.
        /// </summary>
        public BTICACHE(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream(bytes);
            BinaryReader br = new BinaryReader(ms);

            biExternal = br.ReadUInt32();
            btsLeaf = br.ReadUInt32();
            uOffset = br.ReadInt16();
        }
    }

    /// <summary>
    /// CACHEINDEX structure
    /// </summary>
    public class CACHEINDEX
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public UInt16[] uCacheId;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public UInt16[] bnBuffer;

        /// <summary>
        /// Reads 1024 bytes: all 256 cache ids come first, then all 256 buffer numbers. The two
        /// arrays are stored one after the other, not interleaved, and the constructor ignores the
        /// MarshalAs attributes.
        /// </summary>
        public CACHEINDEX(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream(bytes);
            BinaryReader br = new BinaryReader(ms);

            uCacheId = new UInt16[256];
            for (int i = 0; i < 256; i++)
            {
                uCacheId[i] = br.ReadUInt16();
            }

            bnBuffer = new UInt16[256];
            for (int i = 0; i < 256; i++)
            {
                bnBuffer[i] = br.ReadUInt16();
            }
        }
    }

    /// <summary>
    /// BTRCACHE structure
    /// </summary>
    public class BTRCACHE
    {
        public UInt32 biExternal;
        public UInt32 btsLeaf;
        public UInt16 uOffset;

        public INDEXMODES imPrevMode;
        public UInt32 ulLastUsed;
        public UInt16 bnLastUsed;

        public UInt32 ulSortedEntries;
        public UInt32 ulSortedEntriesMax;
        public UInt32 lpindSortedInds;
        public UInt32 lpulSortedIsAKAs;

        /// <summary>
        /// Reads 36 bytes in field order; the two 16-bit fields sit among the 32-bit ones with no
        /// padding.
        /// </summary>
        public BTRCACHE(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream(bytes);
            BinaryReader br = new BinaryReader(ms);

            biExternal = br.ReadUInt32();
            btsLeaf = br.ReadUInt32();
            uOffset = br.ReadUInt16();

            // The mode is stored as a 4-byte value and cast without any range check, so unknown
            // numbers pass through as undeclared enum values.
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
    /// INDGROUPCACHE structure
    /// </summary>
    public class INDGROUPCACHE
    {
        public UInt16 bUseAll;

        public INDGROUPSORT indgrpsortSortOrderAll;
        public UInt32 indgrp;
        public UInt32 indgrpindexSize;
        public UInt32 indgrpindexAllocated;
        public UInt32 lpindUnsorted;
        public UInt32 lpindSorted;
        public INDGROUPSORT indgrpsortedSortOrder;

        public UInt16 bDirty;

        /// <summary>
        /// Reads 32 bytes: a 16-bit flag, seven 32-bit values and a closing 16-bit flag. Both sort
        /// orders are cast from 32-bit values without any check.
        /// </summary>
        public INDGROUPCACHE(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream(bytes);
            BinaryReader br = new BinaryReader(ms);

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

    #endregion Structures
}
