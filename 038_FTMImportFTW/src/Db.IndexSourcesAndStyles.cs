/*
 * Parses fixed-layout binary records read from a Db or a FileObject. Source B-tree branch and leaf
 * nodes are each read as one sector, at a sector index times the sector size. Source and Citation
 * hold fields that have already been read, and Citation passes title, attachment and image lookups
 * to its Db. A Style reads its whole chain into a buffer, then parses the header at the start and
 * the bit field at the header's offset. An attribute query checks that bit field, probes up to six
 * hash buckets and can fall back to the parent and then the grandparent style.
 */
using FTM.Import.FTW.CompoundFile.Storage;
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FTM.Import.FTW
{
    /// <summary>
    /// Shared state for a source B-tree: the owning database, the tree header, a lookup cache and
    /// the buffer type that is used for the index.
    /// </summary>
    public class CSrcBTree
    {
        public Db m_dbDataBase;
        public BTRHEADER m_btrHeader;
        public BTICACHE m_btiCache;
        public BUFFERTYPE m_buftypeIndex;
        /// <summary>
        /// Reports the entry count stored in the tree header, not a count of nodes that have been
        /// read.
        /// </summary>
        public uint Count { get { return m_btrHeader.biEntries; } }

        /// <summary>
        /// Protected, so only derived tree types can build one.
        /// </summary>
        protected CSrcBTree(Db dbDb, BTRHEADER btrHeader, BTICACHE btiCache, BUFFERTYPE buftypeType)
        {
            m_dbDataBase = dbDb;
            m_btrHeader = btrHeader;
            m_btiCache = btiCache;
            m_buftypeIndex = buftypeType;

            // Overwrites whatever the passed-in cache held with sentinels: UInt32.MaxValue for the
            // external index and the leaf sector, and -1 for the offset.
            m_btiCache.biExternal = UInt32.MaxValue;
            m_btiCache.btsLeaf = UInt32.MaxValue;
            m_btiCache.uOffset = -1;
        }
    }

    /// <summary>
    /// One slot of a branch sector: a child node number, a count and a fixed-length key.
    /// </summary>
    internal class CBtrBranchEntry
    {
        uint ucBtsNode;
        public uint ucDwCount;
        /// <summary>
        /// The MarshalAs attribute only matters for interop marshalling; the byte parser below
        /// fills the array by hand.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = SrcBtreeConst.SIZEOFSOURCEKEY)]
        public Char[] ucKey;
        public CBtrBranchEntry()
        {
        }
        /// <summary>
        /// The layout is a 4-byte node, a 4-byte count, then SIZEOFSOURCEKEY key bytes, all
        /// little-endian as BinaryReader reads them.
        /// </summary>
        public CBtrBranchEntry(byte[] bytes)
        {
            System.IO.BinaryReader mfile = new System.IO.BinaryReader(new System.IO.MemoryStream(bytes));
            ucBtsNode = mfile.ReadUInt32();
            ucDwCount = mfile.ReadUInt32();
            ucKey = new Char[SrcBtreeConst.SIZEOFSOURCEKEY];
            // Each key byte is widened to a Char with the same code (0 to 255), so the key holds
            // no multi-byte characters.
            for (uint i = 0; i < SrcBtreeConst.SIZEOFSOURCEKEY; i++)
                ucKey[i] = (Char)mfile.ReadByte();
        }

        public uint BtsNode { get => ucBtsNode; set => ucBtsNode = value; }
        public uint DwCount { get => ucDwCount; set => ucDwCount = value; }
    }
    internal class CBtrBranch
    {
        public uint btsParent;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = SrcBtreeConst.BRANCH_FACTOR)]
        public CBtrBranchEntry[] bbeBranchEntry;
        public ushort uEntries;
        /// <summary>
        /// Reads the branch node stored in sector idx; the byte offset is idx * uSECTORSIZE.
        /// </summary>
        public CBtrBranch(FileObject srcfileobj, uint idx)
        {
            byte[] bytes = new byte[SrcBtreeConst.uSECTORSIZE];
            srcfileobj.Seek(idx * SrcBtreeConst.uSECTORSIZE, System.IO.SeekOrigin.Begin);
            srcfileobj.Read(bytes, 0, SrcBtreeConst.uSECTORSIZE);
            System.IO.BinaryReader bfile = new System.IO.BinaryReader(new System.IO.MemoryStream(bytes));
            btsParent = bfile.ReadUInt32();
            bbeBranchEntry = new CBtrBranchEntry[SrcBtreeConst.BRANCH_FACTOR];
            // All BRANCH_FACTOR slots are parsed whether they are used or not; the count uEntries
            // comes after the slots in the sector.
            for (uint i = 0; i < SrcBtreeConst.BRANCH_FACTOR; i++)
                bbeBranchEntry[i] = new CBtrBranchEntry(bfile.ReadBytes(SrcBtreeConst.SIZEOFBRANCHENTRY));
            uEntries = bfile.ReadUInt16();
        }
    }
    public class CBtrLeaf
    {
        public uint btsNext;
        public uint btsPrev;
        public uint btsParent;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = SrcBtreeConst.uLEAFMAX)]
        public uint[] entryEntry;
        public ushort uEntries;

        /// <summary>
        /// Reads the leaf stored in sector btsBts: next, previous and parent sector numbers,
        /// uLEAFMAX 32-bit entries, then a 16-bit entry count.
        /// </summary>
        public CBtrLeaf(FileObject srcfileobj, uint btsBts)
        {
            byte[] bytes = new byte[SrcBtreeConst.uSECTORSIZE];
            srcfileobj.Seek(btsBts * SrcBtreeConst.uSECTORSIZE, System.IO.SeekOrigin.Begin);
            srcfileobj.Read(bytes, 0, SrcBtreeConst.uSECTORSIZE);
            System.IO.BinaryReader bfile = new System.IO.BinaryReader(new System.IO.MemoryStream(bytes));
            btsNext = bfile.ReadUInt32();
            btsPrev = bfile.ReadUInt32();
            btsParent = bfile.ReadUInt32();
            entryEntry = new uint[SrcBtreeConst.uLEAFMAX];
            for (uint i = 0; i < SrcBtreeConst.uLEAFMAX; i++)
                entryEntry[i] = bfile.ReadUInt32();
            uEntries = bfile.ReadUInt16();
        }
    }
    /// <summary>
    /// A plain holder for one source record's text fields, its index and the chain number in
    /// m_srcchain, which has no property.
    /// </summary>
    public class Source
    {
        public uint m_srcndx;
        public string m_title;
        public string m_author;
        public string m_pubfacts;
        public string m_medium;
        public string m_callnumber;
        public string m_location;
        public string m_comments;
        public string m_quality;
        public uint m_srcchain;

        public Source(uint srcndx, string title, string author, string pubfacts, string medium, string callnumber, string location, string comments, string quality, uint srcchain)
        {
            m_srcndx = srcndx;
            m_title = title;
            m_author = author;
            m_pubfacts = pubfacts; m_medium = medium; m_callnumber = callnumber; m_location = location; m_comments = comments;
            m_quality = quality;
            m_srcchain = srcchain;
        }
        public uint SourceIndex { get { return m_srcndx; } set { m_srcndx = value; } }
        public string Title { get { return m_title; } set { m_title = value; } }
        public string Author { get { return m_author; } set { m_author = value; } }
        public string PubFacts { get { return m_pubfacts; } set { m_pubfacts = value; } }
        public string Medium { get { return m_medium; } set { m_medium = value; } }
        public string CallNumber { get { return m_callnumber; } set { m_callnumber = value; } }
        public string Location { get { return m_location; } set { m_location = value; } }
        public string Comments { get { return m_comments; } set { m_comments = value; } }
        public string Quality { get { return m_quality; } set { m_quality = value; } }
    }
    /// <summary>
    /// A citation's text, plus the source index and the attachment chain that it resolves through
    /// its Db on demand.
    /// </summary>
    public class Citation
    {
        Db m_db;
        private string m_annotation;
        private string m_text;
        private string m_page;
        private string m_inctext;
        private string m_pid;
        private uint m_src;
        string m_sourceTitle;
        public uint m_attchchain;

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

        public string Annotation { get { return m_annotation; } set { m_annotation = value; } }
        public string Text { get { return m_text; } set { m_text = value; } }
        public string Page { get { return m_page; } set { m_page = value; } }
        /// <summary>
        /// The source title is fetched from the Db on first use and then cached. A null result is
        /// not cached, so the next read queries again.
        /// </summary>
        public string SourceTitle
        {
            get
            {
                if (m_sourceTitle == null)
                {
                    m_sourceTitle = m_db.DBSourceGetSourceTitle(m_src);
                }
                return m_sourceTitle;
            }
        }
        public string Pid { get { return m_pid; } set { m_pid = value; } }

        /// <summary>
        /// True when the included-text string is non-empty.
        /// </summary>
        public bool bIncText { get { return m_inctext.Length != 0; } }
        public uint SourceIndex { get { return m_src; } set { m_src = value; } }

        public ushort GetNumAttachments()
        {
            return m_db.DBSrcAttch_GetNumAttchs(m_attchchain);
        }
        /// <summary>
        /// Follows the attachment chain to the uNth record, turns that record's file ID into a
        /// name, then loads the bitmap by that name. The name and the raw image bytes are returned
        /// through the out parameters. The thumbnail flag is not passed on: false is always given.
        /// </summary>
        public Bitmap GetAttachedBitmap(ushort uNth, bool bThumbnail, out string fidName, out byte[] imageData)
        {
            uint src = m_db.DBSrcAttch_GetAttchsNth(m_attchchain, uNth);
            FILEID fid = m_db.DBGetFileID(src);
            fidName = fid.FileIdName();
            return m_db.DBGetBitmap(fidName, false, out imageData);
        }
        /// <summary>
        /// Same path as GetAttachedBitmap, but returns only the stored image bytes, without
        /// building a Bitmap.
        /// </summary>
        public byte[] GetAttachedImageData(ushort uNth, bool bThumbnail, out string fidName)
        {
            uint src = m_db.DBSrcAttch_GetAttchsNth(m_attchchain, uNth);
            FILEID fid = m_db.DBGetFileID(src);
            fidName = fid.FileIdName();
            return m_db.DBGetBitmapData(fidName, false);
        }
    }
    public class STP_CONSTANT
    {
        /// <summary>
        /// Its low 11 bits are zero, so FIELDNUMBER gives 0 for it, and lookups of it skip the
        /// three base-parameter probes.
        /// </summary>
        public const uint STP_BOOK_ATTCHRTF = 0x00060800;
    }
    /// <summary>
    /// The first eight 32-bit values of a style buffer. oBitField and oHashTable are byte offsets
    /// into that same buffer, and ulSize is the number of hash buckets.
    /// </summary>
    public class STYLE_HEADER
    {
        public uint stParent;
        public uint stSelf;
        public uint ulBlockSize;
        public uint ulBytesUsed;
        public uint ulCount;
        public uint ulSize;
        public uint oBitField;
        public uint oHashTable;

        public STYLE_HEADER(byte[] bytes)
        {
            System.IO.BinaryReader mfile = new System.IO.BinaryReader(new System.IO.MemoryStream(bytes, 0, FtwConstant.SIZEOFSTYLEHEADER));
            stParent = mfile.ReadUInt32();
            stSelf = mfile.ReadUInt32();
            ulBlockSize = mfile.ReadUInt32();
            ulBytesUsed = mfile.ReadUInt32();
            ulCount = mfile.ReadUInt32();
            ulSize = mfile.ReadUInt32();
            oBitField = mfile.ReadUInt32();
            oHashTable = mfile.ReadUInt32();
        }
    }
    public class BitField
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = FtwConstant.BITFIELDSZ)]
        public byte[] m_bitfields;
        public BitField(byte[] bytes, uint offset)
        {
            // Copies BITFIELDSZ bytes from the given offset. ReadBytes returns a new array that
            // replaces the one allocated just before.
            System.IO.BinaryReader mfile = new System.IO.BinaryReader(new System.IO.MemoryStream(bytes, (int)offset, FtwConstant.BITFIELDSZ));
            m_bitfields = new byte[FtwConstant.BITFIELDSZ];
            m_bitfields = mfile.ReadBytes(FtwConstant.BITFIELDSZ);
        }
    }
    /// <summary>
    /// The three-part key of a style entry. The top bit of sparam doubles as an end-of-chain flag
    /// inside the hash table.
    /// </summary>
    public class ID
    {
        public uint ind;
        public uint inst;
        public uint sparam;

        public ID(byte[] bytes)
        {
            System.IO.BinaryReader mfile = new System.IO.BinaryReader(new System.IO.MemoryStream(bytes, 0, FtwConstant.SIZEOFID));
            ind = mfile.ReadUInt32();
            inst = mfile.ReadUInt32();
            sparam = mfile.ReadUInt32();
        }
    }
    public class STHASHENTRY
    {
        public ID id = null;
        public uint ulData;

        /// <summary>
        /// Each hash entry is 16 bytes: a 12-byte ID followed by a 32-bit data value.
        /// </summary>
        public STHASHENTRY(byte[] bytes, uint offset)
        {
            System.IO.BinaryReader mfile = new System.IO.BinaryReader(new System.IO.MemoryStream(bytes, (int)offset, 16));
            id = new ID(mfile.ReadBytes(FtwConstant.SIZEOFID));
            ulData = mfile.ReadUInt32();
        }
    }
    public class Style
    {
        public Db m_db;
        public uint m_style;
        public uint m_ind;
        public uint m_inst;
        public uint m_sparam;
        public uint m_level;
        public STYLE_HEADER m_header = null;
        public BitField m_bitField;
        /// <summary>
        /// Loads the style's chain into a buffer that is sized to the chain length truncated to
        /// ushort, then parses the header and the bit field from it.
        /// </summary>
        public Style(Db db, uint style)
        {
            m_db = db;
            m_style = style;
            ushort lengthOfStyle = (ushort)m_db.DBChainLength(m_style);
            byte[] bytes = new byte[lengthOfStyle];
            m_db.DBChainRead(m_style, bytes, 0, lengthOfStyle);
            m_header = new STYLE_HEADER(bytes);
            // m_level starts at 0 and is set to 1 only when a parent is named and its chain is
            // non-empty. Any other level must be set from outside.
            if (m_header.stParent == 0)
                m_level = 0;
            else if ((ushort)m_db.DBChainLength(m_header.stParent) != 0)
                m_level = m_level + 1;
            m_bitField = new BitField(bytes, m_header.oBitField);
        }
        /// <summary>
        /// Low 11 bits of a parameter (0 to 2047). For example, 0x00060805 gives 5.
        /// </summary>
        public uint FIELDNUMBER(uint sparam)
        {
            return sparam & 0x000007ff;
        }
        /// <summary>
        /// Bits 11 to 30: the parameter with its field number and top bit cleared. For example,
        /// 0x00060805 gives 0x00060800.
        /// </summary>
        public uint BASE_SPARAM(uint sparam)
        {
            return sparam & 0x7ffff800;
        }
        public uint SPARAM(uint sparam)
        {
            return sparam & 0x7fffffff;
        }
        /// <summary>
        /// Adds the high and low 16-bit halves of the base parameter, plus 1 if inst is 0 and 1 if
        /// ind is below 2, then takes the result modulo the table size. Example: for 0x00060800
        /// with ind and inst 0, 6 + 2048 + 1 + 1 = 2056, and with a size of 101 that gives bucket
        /// 36. A size of 0 returns 0, which StyleHashLookup then rejects.
        /// </summary>
        public ushort StyleHash(uint ind, uint inst, uint sparam, uint uSize)
        {
            if (uSize == 0)
                return 0;
            uint temp = sparam & 0x7ffff800;
            return (ushort)(((ushort)(temp >> 16) + (ushort)(temp & 0xffff) + (inst < 1 ? 1 : 0) + (ind < 2 ? 1 : 0)) % uSize);
        }

        /// <summary>
        /// Ignores ind and inst and depends only on the base parameter, so the result ranges from 0
        /// to 510. Example: 0x00060800 &gt;&gt; 9 = 772, and 772 % 511 = 261.
        /// </summary>
        public ushort bf_hash(uint ind, uint inst, uint sparam)
        {
            return (ushort)(((sparam & 0x7ffff800) >> 9) % 511);
        }

        /// <summary>
        /// Tests bit uHVal &amp; 7 of byte uHVal &gt;&gt; 3. For bit 261, that is bit 5 of byte 32.
        /// </summary>
        public bool StyleBitFieldLookup(byte[] bf, ushort uHVal)
        {
            return (bf[uHVal >> 3] & (1 << (uHVal & 7))) != 0;
        }
        /// <summary>
        /// Rereads the chain on every call. The bucket holds the byte offset of the first entry in
        /// its chain, and 0 means the bucket is empty. On a miss or a bounds failure the method
        /// returns false with ulData set to 0.
        /// </summary>
        public bool StyleHashLookup(ushort uHVal, uint ind, uint inst, uint sparam, out uint ulData)
        {
            ulData = 0;
            STHASHENTRY ehst;
            ushort lengthOfStyle = (ushort)m_db.DBChainLength(m_style);
            byte[] bytes = new byte[lengthOfStyle];
            m_db.DBChainRead(m_style, bytes, 0, lengthOfStyle);
            if (m_header.ulSize == 0 || uHVal >= m_header.ulSize)
                return false;
            // Rejects a table that would extend past the end of the buffer before it reads ulSize
            // 32-bit offsets.
            if ((long)m_header.oHashTable + (long)m_header.ulSize * 4 > bytes.Length)
                return false;
            uint[] stHashTable = new uint[m_header.ulSize];
            uint[] stHash;
            System.IO.BinaryReader mfile = new System.IO.BinaryReader(new System.IO.MemoryStream(bytes, (int)m_header.oHashTable, (int)(m_header.ulSize * 4)));
            for (int i = 0; i < m_header.ulSize; i++)
            {
                stHashTable[i] = mfile.ReadUInt32();
            }
            stHash = stHashTable;
            if (stHash[uHVal] != 0)
            {
                uint entryOffset = stHash[uHVal];
                if ((long)entryOffset + 16 > bytes.Length)
                    return false;
                ehst = new STHASHENTRY(bytes, entryOffset);
                for (; ; )
                {
                    // The stored sparam has its end-of-chain bit masked off before the comparison,
                    // so a query whose own top bit is set never matches.
                    if ((ehst.id.sparam & 0x7fffffff) == sparam &&
                        ehst.id.ind == ind &&
                        ehst.id.inst == inst)
                    {
                        ulData = ehst.ulData;
                        return true;
                    }
                    // A chain is a run of adjacent 16-byte entries, and the last one has bit 31 of
                    // sparam set.
                    if (0 != (ehst.id.sparam & 0x80000000))
                        break; /* done with chain */
                    // Stops if the following 16-byte entry would not fit in the buffer.
                    if ((long)entryOffset + 32 > bytes.Length)
                        break;
                    entryOffset += 16;
                    ehst = new STHASHENTRY(bytes, entryOffset); /* advance to next element */
                }
            }
            return false;
        }
        /// <summary>
        /// The bit field is a quick filter: if its bit is clear, no bucket is read. Otherwise the
        /// probes run from most to least specific: exact ind/inst/sparam, then inst 0, then ind and
        /// inst both 0. Each of these is followed by its base-parameter form, which runs only when
        /// the field number is non-zero. The first hit wins.
        /// </summary>
        public bool CompleteStyleHashLookup(uint ulFieldNumber, ushort uBFHashValue
            , ushort uHashValue0, ushort uHashValue1, ushort uHashValue2
            , ushort uHashValue3, ushort uHashValue4, ushort uHashValue5
            , uint ind, uint inst, uint sparam, out uint ulData
            )
        {
            ulData = 0;
            uint baseSparam = BASE_SPARAM(sparam);
            if (StyleBitFieldLookup(m_bitField.m_bitfields, uBFHashValue))
            {

                if (StyleHashLookup(uHashValue0, ind, inst, sparam, out ulData))
                    return true;
                if (ulFieldNumber != 0 &&
                    StyleHashLookup(uHashValue1, ind, inst, baseSparam, out ulData))
                    return true;
                if (StyleHashLookup(uHashValue2, ind, 0, sparam, out ulData))
                    return true;
                if (ulFieldNumber != 0 &&
                    StyleHashLookup(uHashValue3, ind, 0, baseSparam, out ulData))
                    return true;
                if (StyleHashLookup(uHashValue4, 0, 0, sparam, out ulData))
                    return true;
                if (ulFieldNumber != 0 &&
                    StyleHashLookup(uHashValue5, 0, 0, baseSparam, out ulData))
                    return true;
                return false;
            }
            return false;
        }
        /// <summary>
        /// Returns the stored value, or 0 if no level of the style hierarchy holds the key. Because
        /// not-found and a stored 0 look the same, callers cannot tell them apart.
        /// </summary>
        public uint StyleGetAttribute(uint ind, uint inst, uint sparam)
        {
            uint ulData;
            uint ulFieldNumber = FIELDNUMBER(sparam);
            uint baseSparam = BASE_SPARAM(sparam);
            // (ind, inst, sparam)
            ushort[] arHashValue = new ushort[6];
            // The six bucket values are computed once here with this style's table size. Parent
            // and grandparent lookups recompute them with their own table sizes.
            arHashValue[0] = StyleHash(ind, inst, sparam, m_header.ulSize);
            arHashValue[1] = StyleHash(ind, inst, baseSparam, m_header.ulSize);
            arHashValue[2] = StyleHash(ind, 0, sparam, m_header.ulSize);
            arHashValue[3] = StyleHash(ind, 0, baseSparam, m_header.ulSize);
            arHashValue[4] = StyleHash(0, 0, sparam, m_header.ulSize);
            arHashValue[5] = StyleHash(0, 0, baseSparam, m_header.ulSize);

            // This one bit-field index is also used for the parents, which is valid because
            // bf_hash does not depend on any table size.
            ushort uBFHashValue = bf_hash(ind, inst, sparam);
            uint result = 0;
            // At level 0 only this style's own table is searched.
            if (m_level == 0)
            {
                CompleteStyleHashLookup(ulFieldNumber, uBFHashValue
                    , arHashValue[0], arHashValue[1], arHashValue[2]
                    , arHashValue[3], arHashValue[4], arHashValue[5]
                    , ind, inst, sparam, out ulData);
                result = ulData;
            }
            else if (m_level == 1)
            {
                if (CompleteStyleHashLookup(ulFieldNumber, uBFHashValue
                    , arHashValue[0], arHashValue[1], arHashValue[2]
                    , arHashValue[3], arHashValue[4], arHashValue[5]
                    , ind, inst, sparam, out ulData))
                {
                    result = ulData;
                }
                else
                {
                    // The parent is rebuilt from the Db on each fallback, because nothing caches
                    // it.
                    Style parentStyle = new Style(m_db, m_header.stParent);
                    LookupWithOwnSize(parentStyle, ulFieldNumber, uBFHashValue, ind, inst, sparam, out ulData);
                    result = ulData;
                }
            }
            else if (m_level != 0 && m_level != 1)
            {
                if (CompleteStyleHashLookup(ulFieldNumber, uBFHashValue
                        , arHashValue[0], arHashValue[1], arHashValue[2]
                        , arHashValue[3], arHashValue[4], arHashValue[5]
                        , ind, inst, sparam, out ulData))
                {
                    result = ulData;
                }
                else
                {
                    Style parentStyle = new Style(m_db, m_header.stParent);
                    if (LookupWithOwnSize(parentStyle, ulFieldNumber, uBFHashValue, ind, inst, sparam, out ulData))
                    {
                        result = ulData;
                    }
                    else
                    {
                        Style grandParStyle = new Style(m_db, parentStyle.m_header.stParent);
                        LookupWithOwnSize(grandParStyle, ulFieldNumber, uBFHashValue, ind, inst, sparam, out ulData);
                        result = ulData;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Runs the full lookup against another style. Bucket numbers are recomputed with that
        /// style's own table size, since they are taken modulo the size.
        /// </summary>
        private bool LookupWithOwnSize(Style style, uint ulFieldNumber, ushort uBFHashValue, uint ind, uint inst, uint sparam, out uint ulData)
        {
            uint baseSparam = BASE_SPARAM(sparam);
            uint size = style.m_header.ulSize;
            return style.CompleteStyleHashLookup(ulFieldNumber, uBFHashValue
                , style.StyleHash(ind, inst, sparam, size), style.StyleHash(ind, inst, baseSparam, size), style.StyleHash(ind, 0, sparam, size)
                , style.StyleHash(ind, 0, baseSparam, size), style.StyleHash(0, 0, sparam, size), style.StyleHash(0, 0, baseSparam, size)
                , ind, inst, sparam, out ulData);
        }
        /// <summary>
        /// Looks up the attachment-RTF attribute with ind and inst set to 0. Its field number is 0,
        /// so only the three non-base probes run.
        /// </summary>
        public uint StyleGetAttchRTF()
        {
            return StyleGetAttribute(0, 0, STP_CONSTANT.STP_BOOK_ATTCHRTF);

        }
    }
}
